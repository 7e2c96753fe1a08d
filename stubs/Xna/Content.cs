// Plain stand-in for XNA Game Studio 3.1 on the Xbox 360 (see README): the content manager. It reads
// placeholder files "<asset name>.<any extension>" beside the program instead of built .xnb assets:
// PNG files give a texture's size, WAV files a sound's or song's duration; fonts and models are empty.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>Thrown when an asset cannot be loaded.</summary>
    public class ContentLoadException : Exception
    {
        /// <summary>Makes the exception with a message.</summary>
        public ContentLoadException(string message)
            : base(message)
        {
        }
    }

    /// <summary>Loads assets by name and keeps them until unloaded.</summary>
    public class ContentManager : IDisposable
    {
        Dictionary<string, object> loaded = new Dictionary<string, object>();
        List<IDisposable> disposables = new List<IDisposable>();

        /// <summary>Makes a content manager reading from the program's folder.</summary>
        public ContentManager(IServiceProvider serviceProvider)
            : this(serviceProvider, "")
        {
        }

        /// <summary>Makes a content manager reading from a folder under the program's folder.</summary>
        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            ServiceProvider = serviceProvider;
            RootDirectory = rootDirectory;
        }

        /// <summary>The folder, under the program's folder, that asset names start from.</summary>
        public string RootDirectory { get; set; }

        /// <summary>The services the manager was made with.</summary>
        public IServiceProvider ServiceProvider { get; }

        /// <summary>Loads an asset, or gives the instance already loaded under that name.</summary>
        public virtual T Load<T>(string assetName)
        {
            object asset;
            if (!loaded.TryGetValue(assetName, out asset))
            {
                asset = ReadAsset<T>(assetName, null);
                loaded[assetName] = asset;
            }
            return (T)asset;
        }

        /// <summary>
        /// Reads an asset afresh from its placeholder file. The disposable asset is passed to
        /// recordDisposableObject, or kept by this manager for Unload when that is null.
        /// </summary>
        protected virtual T ReadAsset<T>(string assetName, Action<IDisposable> recordDisposableObject)
        {
            string path = Path.Combine(AppContext.BaseDirectory, RootDirectory, assetName.Replace('\\', '/'));
            string folder = Path.GetDirectoryName(path);
            string file = Path.GetFileName(path);
            path = Directory.Exists(folder)
                ? Directory.GetFiles(folder, file + ".*").FirstOrDefault(
                    f => Path.GetFileNameWithoutExtension(f) == file)
                : null;
            if (path == null)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.");
            }
            object asset = typeof(T).Name switch
            {
                nameof(Texture2D) => ReadPng(assetName, path),
                nameof(SpriteFont) => new SpriteFont(assetName),
                nameof(Model) => new Model(assetName),
                nameof(Song) => new Song(assetName, WavDuration(path)),
                nameof(SoundEffect) => new SoundEffect(assetName, WavDuration(path)),
                _ => throw new ContentLoadException("Error loading \"" + assetName + "\". No reader for " + typeof(T))
            };
            (recordDisposableObject ?? disposables.Add)((IDisposable)asset);
            return (T)asset;
        }

        /// <summary>Disposes all assets this manager loaded and forgets them.</summary>
        public virtual void Unload()
        {
            foreach (IDisposable disposable in disposables)
            {
                disposable.Dispose();
            }
            disposables.Clear();
            loaded.Clear();
        }

        /// <summary>Unloads all assets.</summary>
        public void Dispose()
        {
            Unload();
        }

        /// <summary>Makes a texture of the size in a PNG file's IHDR chunk.</summary>
        static Texture2D ReadPng(string assetName, string path)
        {
            byte[] png = File.ReadAllBytes(path);
            return new Texture2D(assetName, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)),
                BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
        }

        /// <summary>Gives a WAV file's duration: its data chunk size over its fmt chunk's byte rate.</summary>
        static TimeSpan WavDuration(string path)
        {
            byte[] wav = File.ReadAllBytes(path);
            int byteRate = 0;
            int dataSize = 0;
            for (int i = 12; i + 8 <= wav.Length; i += 8 + ((BitConverter.ToInt32(wav, i + 4) + 1) & ~1))
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, i, 4);
                if (id == "fmt ")
                {
                    byteRate = BitConverter.ToInt32(wav, i + 16);
                }
                else if (id == "data")
                {
                    dataSize = BitConverter.ToInt32(wav, i + 4);
                }
            }
            return TimeSpan.FromSeconds((double)dataSize / byteRate);
        }
    }
}
