/*
 * Shows one page from a set of instruction textures, chosen by the public current index, and draws
 * two arrow images from Game1.backnext beside it. Code outside this class changes current to turn
 * pages. Draw indexes splash with it directly, so it must stay within the array passed in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using PotentialEngine;

namespace Escapism
{
    public class Instructions : Component, I2DComponent
    {
        public Rectangle Rectangle { get { return new Rectangle(0, 0, Width, Height); }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }
 
        int Width = Engine.GraphicsDevice.Viewport.Width;
        int Height = Engine.GraphicsDevice.Viewport.Height;
        /// <summary>
        /// The two-element array made here is replaced by the constructor's argument, so the page
        /// count is whatever the caller passes.
        /// </summary>
        Texture2D[] splash = new Texture2D[2];
        public int current=0;

        public Instructions(Texture2D[] p)
        {
            splash = p;
            // Unlike the parented constructor, this one takes its size from the viewport's
            // title-safe area rather than an 80 percent share.
            Rectangle = Engine.GraphicsDevice.Viewport.TitleSafeArea;
        }

        public Instructions(Texture2D[] p, GameScreen Parent)
            : base(Parent)
        {
            splash = p;
            Rectangle = GetTitleSafeArea(0.8f);
        }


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

            // Top and Left are both 0 because the Rectangle setter keeps only the size, so the
            // page is drawn at the screen origin.
            Vector2 position = new Vector2(Rectangle.Top, Rectangle.Left);

            Engine.SpriteBatch.Draw(splash[current], position, Color.White);
            // The two arrow images sit 20 pixels to the right and 20 pixels to the left of the
            // page's corner.
            Engine.SpriteBatch.Draw(Game1.backnext[0], position + new Vector2(20f, 0f), Color.White);
            Engine.SpriteBatch.Draw(Game1.backnext[1], position - new Vector2(20f, 0f), Color.White);
            Engine.SpriteBatch.End();
        }
        
    }
}
