// Plain stand-in for XNA Game Studio 3.1 on the Xbox 360 (see README): the graphics device, sprites,
// textures, fonts and models. Nothing is rendered; each frame that differs from the last one shown is
// printed to Console.Out as text (clears, textures, strings and model meshes, in draw order).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>Sets up the graphics device of a game.</summary>
    public class GraphicsDeviceManager : IGraphicsDeviceService
    {
        /// <summary>Makes the manager of the given game's graphics.</summary>
        public GraphicsDeviceManager(Game game)
        {
            game.graphicsManager = this;
        }

        /// <summary>The width of the back buffer the device is made with.</summary>
        public int PreferredBackBufferWidth { get; set; } = 800;

        /// <summary>The height of the back buffer the device is made with.</summary>
        public int PreferredBackBufferHeight { get; set; } = 600;

        /// <summary>Whether multisampling is wanted (no effect here).</summary>
        public bool PreferMultiSampling { get; set; }

        /// <summary>The device, once the game has made it.</summary>
        public GraphicsDevice GraphicsDevice { get; private set; }

        /// <summary>Makes the device with a viewport of the preferred back buffer size.</summary>
        internal void CreateDevice()
        {
            GraphicsDevice = new GraphicsDevice(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }
    }
}

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>A colour with red, green, blue and alpha bytes.</summary>
    public struct Color
    {
        /// <summary>The red, green, blue and alpha bytes.</summary>
        public byte R, G, B, A;

        /// <summary>Red (255, 0, 0).</summary>
        public static readonly Color Red = new Color(255, 0, 0, 255);

        /// <summary>Green (0, 128, 0).</summary>
        public static readonly Color Green = new Color(0, 128, 0, 255);

        /// <summary>Blue (0, 0, 255).</summary>
        public static readonly Color Blue = new Color(0, 0, 255, 255);

        /// <summary>Black.</summary>
        public static readonly Color Black = new Color(0, 0, 0, 255);

        /// <summary>White.</summary>
        public static readonly Color White = new Color(255, 255, 255, 255);

        /// <summary>Makes a colour from its bytes.</summary>
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        /// <summary>Makes a colour with the red, green and blue of another and the given alpha.</summary>
        public Color(Color rgb, byte a)
            : this(rgb.R, rgb.G, rgb.B, a)
        {
        }

        /// <summary>Makes an opaque colour from red, green and blue between 0 and 1.</summary>
        public Color(Vector3 rgb)
            : this(ToByte(rgb.X), ToByte(rgb.Y), ToByte(rgb.Z), 255)
        {
        }

        /// <summary>Gives red, green and blue between 0 and 1.</summary>
        public Vector3 ToVector3()
        {
            return new Vector3(R / 255f, G / 255f, B / 255f);
        }

        static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
        }
    }

    /// <summary>Gives access to a graphics device.</summary>
    public interface IGraphicsDeviceService
    {
        /// <summary>The graphics device.</summary>
        GraphicsDevice GraphicsDevice { get; }
    }

    /// <summary>The graphics device: collects what a frame draws and prints it as text at the frame's end.</summary>
    public class GraphicsDevice
    {
        /// <summary>The device made last; model meshes draw on it.</summary>
        internal static GraphicsDevice current;

        List<string> lines = new List<string>();
        Dictionary<Texture2D, int> textureLines = new Dictionary<Texture2D, int>();
        List<string> printed = new List<string>();

        internal GraphicsDevice(int width, int height)
        {
            Viewport = new Viewport { Width = width, Height = height, MaxDepth = 1 };
            current = this;
        }

        /// <summary>The area drawn to: the whole back buffer.</summary>
        public Viewport Viewport { get; }

        /// <summary>Clears the screen, forgetting what this frame drew before.</summary>
        public void Clear(Color color)
        {
            BeginFrame();
            lines.Add("clear " + color.R + "," + color.G + "," + color.B);
        }

        /// <summary>Starts collecting a new frame.</summary>
        internal void BeginFrame()
        {
            lines.Clear();
            textureLines.Clear();
        }

        /// <summary>Prints the frame when it differs from the last one printed.</summary>
        internal void EndFrame(TimeSpan totalGameTime)
        {
            if (lines.SequenceEqual(printed))
            {
                return;
            }
            printed = new List<string>(lines);
            Console.Out.WriteLine("--- " + totalGameTime.TotalSeconds.ToString("0.00", CultureInfo.InvariantCulture)
                + " s");
            foreach (string line in lines)
            {
                Console.Out.WriteLine(line);
            }
        }

        /// <summary>Records a texture drawn at a position; drawn again, its line says "many times".</summary>
        internal void AddTexture(Texture2D texture, float x, float y)
        {
            int index;
            if (textureLines.TryGetValue(texture, out index))
            {
                lines[index] = texture.Name + " many times";
            }
            else
            {
                textureLines[texture] = lines.Count;
                AddLine(texture.Name, x, y);
            }
        }

        /// <summary>Records the line "&lt;what&gt; at x,y[,z]" (numbers "0.##", invariant).</summary>
        internal void AddLine(string what, params float[] position)
        {
            lines.Add(what + " at "
                + string.Join(",", position.Select(v => (v + 0f).ToString("0.##", CultureInfo.InvariantCulture))));
        }
    }

    /// <summary>The area of the back buffer drawn to.</summary>
    public struct Viewport
    {
        /// <summary>The top left corner and the size in pixels.</summary>
        public int X, Y, Width, Height;

        /// <summary>The depth range (0 to 1).</summary>
        public float MinDepth, MaxDepth;

        /// <summary>Width divided by height.</summary>
        public float AspectRatio => (float)Width / Height;

        /// <summary>The centred 80% of the viewport that a television surely shows.</summary>
        public Rectangle TitleSafeArea
            => new Rectangle(X + Width / 10, Y + Height / 10, Width * 8 / 10, Height * 8 / 10);

        /// <summary>Projects a point from model space to screen space.</summary>
        public Vector3 Project(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            float x, y, z, w;
            Matrix.Transform(source.X, source.Y, source.Z, 1, world * view * projection, out x, out y, out z, out w);
            x /= w;
            y /= w;
            z /= w;
            return new Vector3((x + 1) * 0.5f * Width + X, (-y + 1) * 0.5f * Height + Y,
                z * (MaxDepth - MinDepth) + MinDepth);
        }
    }

    /// <summary>A 2D texture: only its size and name.</summary>
    public class Texture2D : IDisposable
    {
        /// <summary>Makes a texture in code; it is named "texture WxH".</summary>
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : this("texture " + width + "x" + height, width, height)
        {
        }

        internal Texture2D(string name, int width, int height)
        {
            Name = name;
            Width = width;
            Height = height;
        }

        /// <summary>The width in pixels.</summary>
        public int Width { get; }

        /// <summary>The height in pixels.</summary>
        public int Height { get; }

        /// <summary>The asset name, or "texture WxH" for one made in code.</summary>
        public string Name { get; }

        /// <summary>Sets the pixels (kept nowhere).</summary>
        public void SetData<T>(T[] data) where T : struct
        {
        }

        /// <summary>Frees the texture (nothing to free).</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>A font for drawing strings.</summary>
    public class SpriteFont : IDisposable
    {
        internal SpriteFont(string name)
        {
            Name = name;
        }

        /// <summary>The asset name.</summary>
        public string Name { get; }

        /// <summary>Frees the font (nothing to free).</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>Draws textures and strings on a device's text screen.</summary>
    public class SpriteBatch
    {
        GraphicsDevice device;

        /// <summary>Makes a sprite batch drawing on the given device.</summary>
        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
        }

        /// <summary>Starts a batch (nothing to do).</summary>
        public void Begin()
        {
        }

        /// <summary>Ends a batch (nothing to do).</summary>
        public void End()
        {
        }

        /// <summary>Draws a texture with its top left corner at a position.</summary>
        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            device.AddTexture(texture, position.X, position.Y);
        }

        /// <summary>Draws a texture into a rectangle.</summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            device.AddTexture(texture, destinationRectangle.X, destinationRectangle.Y);
        }

        /// <summary>Draws a string with its top left corner at a position.</summary>
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            device.AddLine("\"" + text + "\"", position.X, position.Y);
        }
    }

    /// <summary>A 3D model: one bone and one mesh with one BasicEffect.</summary>
    public class Model : IDisposable
    {
        internal Model(string name)
        {
            Name = name;
            ModelBone bone = new ModelBone();
            Bones = new ModelBoneCollection(new[] { bone });
            Meshes = new ModelMeshCollection(new[] { new ModelMesh(this, bone) });
        }

        /// <summary>The bones.</summary>
        public ModelBoneCollection Bones { get; }

        /// <summary>The meshes.</summary>
        public ModelMeshCollection Meshes { get; }

        /// <summary>The asset name.</summary>
        public string Name { get; }

        /// <summary>Copies each bone's transform relative to the model into the array.</summary>
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            for (int i = 0; i < Bones.Count; i++)
            {
                destinationBoneTransforms[i] = Bones[i].Transform;
            }
        }

        /// <summary>Frees the model (nothing to free).</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>The bones of a model.</summary>
    public class ModelBoneCollection : ReadOnlyCollection<ModelBone>
    {
        internal ModelBoneCollection(IList<ModelBone> bones)
            : base(bones)
        {
        }
    }

    /// <summary>A bone of a model (here only the root, index 0).</summary>
    public class ModelBone
    {
        /// <summary>The bone's index in the model.</summary>
        public int Index { get; }

        /// <summary>The transform relative to the parent bone.</summary>
        public Matrix Transform { get; set; } = Matrix.Identity;
    }

    /// <summary>The meshes of a model.</summary>
    public class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        internal ModelMeshCollection(IList<ModelMesh> meshes)
            : base(meshes)
        {
        }
    }

    /// <summary>A mesh of a model.</summary>
    public class ModelMesh
    {
        Model model;

        internal ModelMesh(Model model, ModelBone parentBone)
        {
            this.model = model;
            ParentBone = parentBone;
            Effects = new ModelEffectCollection(new Effect[] { new BasicEffect() });
        }

        /// <summary>The effects the mesh is drawn with.</summary>
        public ModelEffectCollection Effects { get; }

        /// <summary>The bone the mesh hangs on.</summary>
        public ModelBone ParentBone { get; }

        /// <summary>Draws the mesh: records "&lt;model&gt; at x,y,z", its effect's World translation.</summary>
        public void Draw()
        {
            Vector3 p = ((BasicEffect)Effects[0]).World.Translation;
            GraphicsDevice.current.AddLine(model.Name, p.X, p.Y, p.Z);
        }
    }

    /// <summary>The effects of a mesh.</summary>
    public class ModelEffectCollection : ReadOnlyCollection<Effect>
    {
        internal ModelEffectCollection(IList<Effect> effects)
            : base(effects)
        {
        }
    }

    /// <summary>A shader effect.</summary>
    public class Effect
    {
    }

    /// <summary>The standard effect: only its matrices and texture are kept.</summary>
    public class BasicEffect : Effect
    {
        /// <summary>The world matrix.</summary>
        public Matrix World { get; set; } = Matrix.Identity;

        /// <summary>The view matrix.</summary>
        public Matrix View { get; set; } = Matrix.Identity;

        /// <summary>The projection matrix.</summary>
        public Matrix Projection { get; set; } = Matrix.Identity;

        /// <summary>The texture.</summary>
        public Texture2D Texture { get; set; }

        /// <summary>Whether the texture is used.</summary>
        public bool TextureEnabled { get; set; }

        /// <summary>Turns on the standard lights (nothing to do).</summary>
        public void EnableDefaultLighting()
        {
        }
    }
}
