/*
 * Shows the credits: the constructors store the credits texture and size the component to 80% of
 * the viewport. Draw clears the device to black, then draws that texture and the first back/next
 * button image in one sprite batch. Field initializers read the viewport, so the engine's graphics
 * device must exist before construction.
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
    /// Credits screen. Presents the credits image with a back button.
    /// </summary>
    public class Credit : Component, I2DComponent
    {
        Texture2D splash;
        /// <summary>
        /// The getter always reports origin (0,0) with the stored size; the setter keeps only Width
        /// and Height, so any X and Y passed in are dropped.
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
        /// Set from the viewport before the constructor body runs, then replaced with the 80% size
        /// through the Rectangle setter.
        /// </summary>
        int Height = Engine.GraphicsDevice.Viewport.Height;

        public Credit(Texture2D p)
        {
            splash = p;
            Rectangle = GetTitleSafeArea(.8f);
        }

        public Credit(Texture2D p, PotentialEngine.GameScreen Parent) : base(Parent)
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
            // With percent .8 on a 1280x720 viewport, border is 0.1, giving X 128, Y 72, Width
            // 1024, Height 576; only the size is kept once assigned to Rectangle.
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
            // The Rectangle getter fixes Left and Top at 0, so this is always (0,0).
            Vector2 position = new Vector2(Rectangle.Left, Rectangle.Top);
            Engine.SpriteBatch.Draw(splash, position, Color.White);
            // Drawn second in the batch, 20 pixels right of the splash origin, so it sits over the
            // splash; Game1.backnext must hold at least one texture.
            Engine.SpriteBatch.Draw(Game1.backnext[0], position + new Vector2(20, 0), Color.White);
            Engine.SpriteBatch.End();
        }
    }
}
