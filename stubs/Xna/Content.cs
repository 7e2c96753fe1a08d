// Plain stand-in for XNA Game Studio 3.1 on the Xbox 360 (see README): the content manager. It reads
// placeholder files "<asset name>.<any extension>" beside the program instead of built .xnb assets:
// PNG files give a texture's size, WAV files a sound's or song's duration; fonts and models are empty.
using System;
using System.Buffers.Binary;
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

    /// <summary>Loads assets by name from their placeholder files.</summary>
    public class ContentManager
    {
        /// <summary>Makes a content manager reading from the program's folder.</summary>
        public ContentManager(IServiceProvider serviceProvider)
        {
        }

        /// <summary>Loads an asset (the engine's manager overrides this to keep one per name).</summary>
        public virtual T Load<T>(string assetName)
        {
            return ReadAsset<T>(assetName, null);
        }

        /// <summary>
        /// Reads an asset afresh from its placeholder file and passes it to recordDisposableObject.
        /// </summary>
        protected virtual T ReadAsset<T>(string assetName, Action<IDisposable> recordDisposableObject)
        {
            string path = Path.Combine(AppContext.BaseDirectory, assetName);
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
            recordDisposableObject?.Invoke((IDisposable)asset);
            return (T)asset;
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
