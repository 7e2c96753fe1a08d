/*
 * Clears the screen to black and draws one texture given at construction, as a component of a
 * parent GameScreen. The constructor stores an 80 percent share of the viewport, yet drawing uses
 * only the corner, which stays at the origin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using PotentialEngine;

namespace Escapism
{
    public class PurchaseScreen : Component
    {
        Texture2D p;

        /// <summary>
        /// The setter copies only Width and Height, so Left and Top are fixed at 0.
        /// </summary>
        public Rectangle Rectangle { get { return new Rectangle(0, 0, Width, Height); }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }
 
        /// <summary>
        /// These initialisers run before the constructor, so Engine.GraphicsDevice has to be ready
        /// first.
        /// </summary>
        int Width = Engine.GraphicsDevice.Viewport.Width;
        int Height = Engine.GraphicsDevice.Viewport.Height;

        public PurchaseScreen(Texture2D pg, GameScreen Parent)
            : base(Parent)
        {
            p = pg;
            Rectangle = GetTitleSafeArea(0.8f);
        }


        /// <summary>
        /// For example, 1280x720 at 0.8 gives border 0.1, so X 128, Y 72, Width 1024, Height 576.
        /// </summary>
        protected Rectangle GetTitleSafeArea(float percent)
        {
            Rectangle retval = new Rectangle(Engine.GraphicsDevice.Viewport.X,
                                             Engine.GraphicsDevice.Viewport.Y,
                                             Engine.GraphicsDevice.Viewport.Width,
                                             Engine.GraphicsDevice.Viewport.Height);
            // Calculate the percentage size of the safe area
            float border = (1f - percent) / 2f;

            // update the safe area values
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

            Vector2 position = new Vector2(Rectangle.Left, Rectangle.Top);

            Engine.SpriteBatch.Draw(p, position, Color.White);

            Engine.SpriteBatch.End();
        }
        
    }
}
