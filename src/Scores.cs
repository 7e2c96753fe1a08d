/*
 * Draws a high-score screen: a background texture, then either a red notice when no saved data is
 * available, or the level, ten scores and ten names from a LoadSave.HighScoreData record. The
 * first back/next button image is drawn on top. One constructor takes the record and the other
 * takes only the no-data flag, leaving the record unassigned. Both size the component to 80% of
 * the viewport and load a font, while Draw writes every string with Engine.SpriteFont. Draw issues
 * no Clear, so it paints over whatever the frame already holds.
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
    /// High score screen. Shows the saved scores and names for a level, or a warning when no data is available.
    /// </summary>
    public class Scores : Component, I2DComponent
    {
        /// <summary>
        /// Supplies Level, NameLevel and the Score and Name sequences; Draw indexes both from 0 to
        /// 9, so each needs at least ten entries whenever nodata is false.
        /// </summary>
        LoadSave.HighScoreData leaderboard;
        SpriteFont text;
        Texture2D splash;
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
        int Height = Engine.GraphicsDevice.Viewport.Height;
        /// <summary>
        /// Selects the Draw branch: true shows only the red notice and never reads leaderboard.
        /// </summary>
        bool nodata = false;

        /// <summary>
        /// Data constructor: nodata is set false here, so Draw always takes the branch that reads
        /// leaderboard.
        /// </summary>
        public Scores(LoadSave.HighScoreData data, Texture2D p, PotentialEngine.GameScreen Parent) : base(Parent)
        {
            leaderboard = data;
            splash = p;
            Rectangle = GetTitleSafeArea(.8f);
            nodata = false;
            // ContentManager.Load throws if the asset cannot be found, and repeated loads of the
            // same name return the cached asset.
            text = Engine.Content.Load<SpriteFont>("Content/SmallMiramo");
        }

        /// <summary>
        /// leaderboard is never assigned here; only the nodata branch of Draw avoids reading it.
        /// </summary>
        public Scores(bool nd, Texture2D p, PotentialEngine.GameScreen Parent) : base (Parent)
        {
            nodata = nd;
            splash = p;
            Rectangle = GetTitleSafeArea(.8f);
            text = Engine.Content.Load<SpriteFont>("Content/SmallMiramo");
        }

        public override void Draw()
        {
            // Unlike the credits and title screens, no device Clear precedes this batch;
            // everything between Begin and End is drawn in call order.
            Engine.SpriteBatch.Begin();
            Vector2 position = new Vector2(Rectangle.Left, Rectangle.Top);
            // The background is drawn first in the batch, so all text lands on top of it.
            Engine.SpriteBatch.Draw(splash, position, Color.White);
               // The notice sits at a fixed (175,105) whatever the viewport size.
               if (nodata) Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("No data found! Storage device was never selected or disconnected."), new Vector2(175, 105), Color.Red);
            else
            {
                // Level and NameLevel share row y 175, at x 800 and 850. Each string is drawn in
                // black and then in white at the same point, so the white copy, drawn last, sits
                // over the black one.
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Level), new Vector2(800, 175), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Level, leaderboard.NameLevel), new Vector2(800, 175), Color.White);
                // Score column at x 660: rows start at y 247 and step 36 pixels, so Score[9] lands
                // at 247 + 9 × 36 = 571.
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[0]), new Vector2(660, 247), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[0]), new Vector2(660, 247), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[1]), new Vector2(660, 283), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[1]), new Vector2(660, 283), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[2]), new Vector2(660, 319), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[2]), new Vector2(660, 319), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[3]), new Vector2(660, 355), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[3]), new Vector2(660, 355), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[4]), new Vector2(660, 391), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[4]), new Vector2(660, 391), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[5]), new Vector2(660, 427), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[5]), new Vector2(660, 427), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[6]), new Vector2(660, 463), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[6]), new Vector2(660, 463), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[7]), new Vector2(660, 499), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[7]), new Vector2(660, 499), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[8]), new Vector2(660, 535), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[8]), new Vector2(660, 535), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[9]), new Vector2(660, 571), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Score[9]), new Vector2(660, 571), Color.White);
                // Name column at x 850 reuses the score rows' y values, so Name[i] lines up with
                // Score[i] on the same row.
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.NameLevel), new Vector2(850, 175), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.NameLevel), new Vector2(850, 175), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[0]), new Vector2(850, 247), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[0]), new Vector2(850, 247), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[1]), new Vector2(850, 283), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[1]), new Vector2(850, 283), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[2]), new Vector2(850, 319), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[2]), new Vector2(850, 319), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[3]), new Vector2(850, 355), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[3]), new Vector2(850, 355), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[4]), new Vector2(850, 391), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[4]), new Vector2(850, 391), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[5]), new Vector2(850, 427), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[5]), new Vector2(850, 427), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[6]), new Vector2(850, 463), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[6]), new Vector2(850, 463), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[7]), new Vector2(850, 499), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[7]), new Vector2(850, 499), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[8]), new Vector2(850, 535), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[8]), new Vector2(850, 535), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[9]), new Vector2(850, 571), Color.Black);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", leaderboard.Name[9]), new Vector2(850, 571), Color.White);
            }
            // Drawn after all text so the button image sits above it, 20 pixels right of the
            // background origin; this is the same image the credits screen uses.
            Engine.SpriteBatch.Draw(Game1.backnext[0], position + new Vector2(20, 0), Color.White);
            Engine.SpriteBatch.End();
        }

        /// <summary>
        /// Same centred 80% computation as the other screens; only its Width and Height survive the
        /// Rectangle setter.
        /// </summary>
        protected Rectangle GetTitleSafeArea(float percent)
        {
            Rectangle retval = new Rectangle(
                    Engine.GraphicsDevice.Viewport.X,
                    Engine.GraphicsDevice.Viewport.Y,
                    Engine.GraphicsDevice.Viewport.Width,
                    Engine.GraphicsDevice.Viewport.Height);
            // For percent .8 the border is 0.1 of each dimension, so a 1280x720 viewport yields a
            // 1024x576 size.
            float border = (1 - percent) / 2;
            retval.X = (int)(border * retval.Width);
            retval.Y = (int)(border * retval.Height);
            retval.Width = (int)(percent * retval.Width);
            retval.Height = (int)(percent * retval.Height);

            return retval;
        }
    }
}
