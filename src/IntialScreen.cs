/*
 * Shows the title splash: the constructors store a texture and size the component to 80% of the
 * viewport. Draw clears the device to black and draws that texture alone in one sprite batch, with
 * no button image. The viewport is read by field initializers, so the engine's graphics device
 * must exist before construction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PotentialEngine;
namespace Escapism
{
    /// <summary>
    /// Intial screen of game. Presents the title splash image.
    /// </summary>
    public class IntialScreen : Component, I2DComponent
    {
        Texture2D splash;
        /// <summary>
        /// The getter always reports origin (0,0) with the stored size; the setter stores only
        /// Width and Height and drops X and Y.
        /// </summary>
        public Microsoft.Xna.Framework.Rectangle Rectangle
        {
            get
            {
                return new Microsoft.Xna.Framework.Rectangle(0, 0, Width, Height);
            }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }
        // Cached viewport size
        int Width = Engine.GraphicsDevice.Viewport.Width;
        /// <summary>
        /// Filled from the viewport before the constructor body runs, then overwritten through the
        /// Rectangle setter.
        /// </summary>
        int Height = Engine.GraphicsDevice.Viewport.Height;

        public IntialScreen(Texture2D p)
        {
            splash = p;
            Rectangle = GetTitleSafeArea(.8f);
        }

        public IntialScreen(Texture2D p, PotentialEngine.GameScreen Parent) : base (Parent)
        {
            splash = p;
            Rectangle = GetTitleSafeArea(.8f);
        }

        protected Rectangle GetTitleSafeArea(float percent)
        {
            Rectangle retval = new Rectangle(
                    Engine.GraphicsDevice.Viewport.X,
                    Engine.GraphicsDevice.Viewport.Y,
                    Engine.GraphicsDevice.Viewport.Width,
                    Engine.GraphicsDevice.Viewport.Height);
            // Half of the leftover fraction goes on each side to centre the area: percent .8
            // leaves border 0.1, and a 1280x720 viewport gives X 128, Y 72, Width 1024, Height
            // 576; the int casts drop any fraction.
            float border = (1 - percent) / 2;
            retval.X = (int)(border * retval.Width);
            retval.Y = (int)(border * retval.Height);
            retval.Width = (int)(percent * retval.Width);
            retval.Height = (int)(percent * retval.Height);

            return retval;
        }

        public override void Draw()
        {
            Engine.GraphicsDevice.Clear(Color.Black);
            Engine.SpriteBatch.Begin();
            // The Rectangle getter fixes Left and Top at 0, so the splash's top-left corner is
            // drawn at (0,0).
            Vector2 position = new Vector2(Rectangle.Left, Rectangle.Top);
            Engine.SpriteBatch.Draw(splash, position, Color.White);
            Engine.SpriteBatch.End();
        }
    }
}
