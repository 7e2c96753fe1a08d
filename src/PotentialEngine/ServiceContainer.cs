using System;
using System.Collections.Generic;

namespace PotentialEngine
{
    /// <summary>
    /// The services shared by the components, one per type.
    /// </summary>
    public class ServiceContainer : IServiceProvider
    {
        Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>
        /// Adds a service under a type.
        /// </summary>
        public void AddService(Type type, object service)
        {
            services[type] = service;
        }

        /// <summary>
        /// Gives the service of a type.
        /// </summary>
        public T GetService<T>()
        {
            return (T)GetService(typeof(T));
        }

        /// <summary>
        /// Gives the service of a type, or null.
        /// </summary>
        public object GetService(Type type)
        {
            object service;
            services.TryGetValue(type, out service);
            return service;
        }
    }
}
