// Plain stand-in for XNA Game Studio 3.1 on the Xbox 360 (see README): the storage device the
// Guide's selector picks is a folder on disk (GAME_STORAGE, default Storage under the working
// folder), and each container is a subfolder of it.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>A storage device: a folder on disk.</summary>
    public class StorageDevice
    {
        string folder;

        internal StorageDevice(string folder)
        {
            this.folder = folder;
        }

        /// <summary>Always true: the folder stays available.</summary>
        public bool IsConnected => true;

        /// <summary>
        /// Opens the game's container, the subfolder titleName, making it when missing.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine(folder, titleName)).FullName);
        }
    }

    /// <summary>An open container: a folder the game reads and writes its files in.</summary>
    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        /// <summary>The container's folder.</summary>
        public string Path { get; }

        /// <summary>Closes the container.</summary>
        public void Dispose()
        {
        }
    }
}
