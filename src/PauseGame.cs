#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using PotentialEngine;
#endregion

namespace Escapism
{
    /// <summary>
    /// Represents the pausing part of the games lifecycle.
    /// </summary>
    /// 
    public class PauseGame : Component, I2DComponent
    {
        #region Attributes
        
        /// <summary>
        /// These field initializers read the viewport when the object is built, so
        /// Engine.GraphicsDevice must already exist.
        /// </summary>
        int Width = Engine.GraphicsDevice.Viewport.Width;
        int Height = Engine.GraphicsDevice.Viewport.Height;

        Texture2D p;
        Texture2D pt;
        #endregion

        #region Constructors

        /// <summary>
        /// Both textures stay null.
        /// </summary>
        public PauseGame() { }

        /// <summary>
        /// pausetrail is drawn in place of pause while the game runs in trial mode.
        /// </summary>
        public PauseGame(Texture2D pause, Texture2D pausetrail, GameScreen Parent)
            : base(Parent)
        {
            p = pause;
            pt = pausetrail;
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// The function that controls the drawing of the graphics which are part
        /// of the PauseGame class.
        /// </summary>
        public override void Draw()
        {
            Vector2 pos = new Vector2(Rectangle.Left, Rectangle.Top);
            Engine.SpriteBatch.Begin();

            //specific texture needs to be drawn depending on what mode the game is running in
            if ( Guide.IsTrialMode )
                Engine.SpriteBatch.Draw(pt, pos, Color.White);
            else
                Engine.SpriteBatch.Draw(p, pos, Color.White);

            Engine.SpriteBatch.End();
        }

        /// <summary>
        /// Gets or sets the Boundary Rectangle of the PauseGame object.
        /// </summary>
        public Rectangle Rectangle
        {
            // Always anchored at 0,0. The setter keeps only the size and drops X and Y.
            get { return new Rectangle(0, 0, Width, Height); }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        #endregion
    }
}
