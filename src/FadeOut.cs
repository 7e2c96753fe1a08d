using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PotentialEngine;

namespace Escapism
{
    /// <summary>
    /// Covers the screen in a colour over half a second, reports the one update in which it is
    /// fully covered (clearout), then clears again over half a second and disables itself.
    /// </summary>
    public class FadeOut : Component
    {
        static readonly TimeSpan halfway = TimeSpan.FromSeconds(0.5);
        Texture2D texture;
        TimeSpan elapsed = TimeSpan.Zero;

        /// <summary>The colour the screen is covered in.</summary>
        public Color Color;

        /// <summary>Whether a fade is running; setting it starts one.</summary>
        public bool Enabled;

        /// <summary>True only during the update in which the screen is fully covered.</summary>
        public bool clearout;

        /// <summary>
        /// Makes a disabled fade on a screen.
        /// </summary>
        public FadeOut(GameScreen parent)
            : base(parent)
        {
            texture = new Texture2D(Engine.GraphicsDevice, 1, 1);
            texture.SetData(new Color[] { Color.White });
        }

        /// <summary>
        /// Moves the fade on by the frame's game time.
        /// </summary>
        public override void Update()
        {
            clearout = false;
            if (!Enabled)
            {
                return;
            }
            bool covered = elapsed >= halfway;
            elapsed += Engine.GameTime.ElapsedGameTime;
            if (!covered && elapsed >= halfway)
            {
                elapsed = halfway;
                clearout = true;
            }
            else if (elapsed >= halfway + halfway)
            {
                // The next fade starts again from a clear screen.
                elapsed = TimeSpan.Zero;
                Enabled = false;
            }
        }

        /// <summary>
        /// Covers the viewport in Color, with the alpha of the fade; nothing while disabled.
        /// </summary>
        public override void Draw()
        {
            if (!Enabled)
            {
                return;
            }
            double fraction = elapsed <= halfway ? elapsed / halfway : 2 - elapsed / halfway;
            Viewport viewport = Engine.GraphicsDevice.Viewport;
            Engine.SpriteBatch.Begin();
            Engine.SpriteBatch.Draw(texture, new Rectangle(viewport.X, viewport.Y, viewport.Width, viewport.Height),
                new Color(Color, (byte)(fraction * 255)));
            Engine.SpriteBatch.End();
        }
    }
}
