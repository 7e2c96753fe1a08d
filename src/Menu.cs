/*
 * Draws the main menu: a full or trial splash image, an overlay texture describing the highlighted
 * option, and a marker image beside that option. The highlighted option comes from the static
 * Game1.selectedmenuoption, which other code updates; Menu only reads it. Both constructors set
 * the size to 80 percent of the viewport and load the SmallMiramo font. They differ only in
 * whether a parent GameScreen is passed to the base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using PotentialEngine;

namespace Escapism
{
    public class Menu : Component, I2DComponent
    {
        Texture2D splash;
        Texture2D trialsplash;
        Texture2D a;
        SpriteFont text;
        public Rectangle Rectangle { get { return new Rectangle(0, 0, Width, Height); }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }
 
        /// <summary>
        /// These are read in field initialisers, which run before either constructor, so the
        /// graphics device must already exist.
        /// </summary>
        int Width = Engine.GraphicsDevice.Viewport.Width;
        int Height = Engine.GraphicsDevice.Viewport.Height;

        public Menu(Texture2D p, Texture2D t, Texture2D button)
        {
            splash = p;
            trialsplash = t;
            a = button;
            Rectangle = GetTitleSafeArea(0.8f);
            text = Engine.Content.Load<SpriteFont>("Content/SmallMiramo");
        }

        public Menu(Texture2D p, Texture2D t, Texture2D button, GameScreen Parent)
            : base(Parent)
        {
            splash = p;
            trialsplash = t;
            a = button;
            Rectangle = GetTitleSafeArea(0.8f);
            text = Engine.Content.Load<SpriteFont>("Content/SmallMiramo");
        }


        /// <summary>
        /// With a 1280x720 viewport and 0.8 this yields a 1024x576 rectangle at (128, 72). Only the
        /// size survives the Rectangle setter.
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

            // Left and Top are always 0, so every layer below is drawn at the screen origin.
            Vector2 position = new Vector2(Rectangle.Left, Rectangle.Top);
            // Marker coordinates are fixed screen pixels and do not follow the viewport size. This
            // default applies to option 0 and to any value outside 0 to 5.
            Vector2 markerposition = new Vector2(770, 265);

            // Guide.IsTrialMode selects the trial splash and adds a TRIAL label in the engine's
            // default font at a fixed point.
            if (Guide.IsTrialMode)
            {
                Engine.SpriteBatch.Draw(trialsplash, position, Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("TRIAL"), new Vector2(1080, 70), Color.Black);
            }
            else
            {
                Engine.SpriteBatch.Draw(splash, position, Color.White);
            }

            // Each option index draws the matching Game1.description texture over the splash,
            // reading entries 0 to 5. An out-of-range index draws no description.
            if (Game1.selectedmenuoption == 0)
                Engine.SpriteBatch.Draw(Game1.description[0], position, Color.White);

            if (Game1.selectedmenuoption == 1)
            {
                markerposition = new Vector2(775, 305);
                Engine.SpriteBatch.Draw(Game1.description[1], position, Color.White);
            }

            if (Game1.selectedmenuoption == 2)
            {
                markerposition = new Vector2(790, 350);
                Engine.SpriteBatch.Draw(Game1.description[2], position, Color.White);
            }

            if (Game1.selectedmenuoption == 3)
            {
                markerposition = new Vector2(770, 390);
                Engine.SpriteBatch.Draw(Game1.description[3], position, Color.White);
            }

            if (Game1.selectedmenuoption == 4)
            {
                markerposition = new Vector2(735, 435);
                Engine.SpriteBatch.Draw(Game1.description[4], position, Color.White);
            }

            if (Game1.selectedmenuoption == 5)
            {
                markerposition = new Vector2(710, 475);
                Engine.SpriteBatch.Draw(Game1.description[5], position, Color.White);
            }

            // The marker is drawn last so it sits on top of the splash and the description.
            Engine.SpriteBatch.Draw(a, markerposition, Color.White);
            
            Engine.SpriteBatch.End();
        }

    }
}
