using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace PotentialEngine
{
    /// <summary>
    /// A content manager that can unload a single asset and load it again later.
    /// </summary>
    public class EngineContentManager : ContentManager
    {
        Dictionary<string, object> assets = new Dictionary<string, object>();

        /// <summary>
        /// Makes the content manager; asset names start from the program's folder.
        /// </summary>
        public EngineContentManager(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        /// <summary>
        /// Loads an asset, or gives the instance already loaded under that name.
        /// </summary>
        public override T Load<T>(string assetName)
        {
            object asset;
            if (!assets.TryGetValue(assetName, out asset))
            {
                asset = ReadAsset<T>(assetName, null);
                assets[assetName] = asset;
            }
            return (T)asset;
        }

        /// <summary>
        /// Disposes and forgets one asset; nothing happens when it is not loaded.
        /// </summary>
        public void Unload(string assetName)
        {
            object asset;
            if (assets.TryGetValue(assetName, out asset))
            {
                (asset as IDisposable)?.Dispose();
                assets.Remove(assetName);
            }
        }
    }
}
