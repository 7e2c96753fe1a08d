#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using PotentialEngine;
#endregion

namespace Escapism
{
    /// <summary>
    /// This is the main class that controls the gameplay.
    /// </summary>
    /// 
    /// <remarks>
    /// This class contains main game loop and most of the game logic.    
    /// </remarks>
    /// 
    public partial class Board : Component
    {
        #region Public Properties

        /// <summary>
        /// Static, so shared by every Board instance. While any of these is set, Draw hides the
        /// Time Hand.
        /// </summary>
        public static bool specialA = false ;
        public static bool specialB = false ;
        public static bool specialX = false ;
        #endregion

        #region Public Methods

        /// <summary>
        /// This public method draws all graphics which the game has.
        /// </summary>        
        public override void Draw()
        {

            //position of 2D images
            Vector2 pos = new Vector2(Rectangle.Left, Rectangle.Top);
            //gamertag of the player
            string gamertag;
            //string that specifies the state of the rotation mode of the spheres' colors
            string mode;

            //When returning to the menu the game-over screen is drawn
            if (back2menu)
            {
                //gets the gamertag of the profile
                if (Gamer.SignedInGamers[Engine.index] == null)
                    gamertag = "???";
                else
                    gamertag = Gamer.SignedInGamers[Engine.index].Gamertag;

                //clears the Graphics Device
                Engine.GraphicsDevice.Clear(Color.Black);
                //prepares the SpriteBatch object for rendering
                Engine.SpriteBatch.Begin();

                //draws the game over screen depending on what is mode of the game
                if (Guide.IsTrialMode)
                    Engine.SpriteBatch.Draw(endt, pos, Color.White);
                else
                    Engine.SpriteBatch.Draw(end, pos, Color.White);

                //draws the profile name, score, level and the storage device notice
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", gamertag), new Vector2(635, 234), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", score), new Vector2(635, 270), Color.White);
                Engine.SpriteBatch.DrawString(Engine.SpriteFont, string.Format("{0}", currentlevel), new Vector2(635, 306), Color.White);

                // Only one notice is shown, checked in this order: trial mode, then the storage
                // device, then the profile.
                if (Guide.IsTrialMode)
                    Engine.SpriteBatch.DrawString(Engine.SpriteFont, "Score is not saved in trial mode.", new Vector2( 425, 450), Color.White);
                else
                {
                    if (Engine.device == null || !Engine.device.IsConnected)
                        Engine.SpriteBatch.DrawString(Engine.SpriteFont, "Storage device was never " +
                            "selected or disconnected. Score will not be saved!", new Vector2(150, 450), Color.White);
                    else
                    {
                        // Matches SaveHighScore, which stores "???" as the name when no gamer is
                        // given.
                        if (Gamer.SignedInGamers[Engine.index] == null)
                            Engine.SpriteBatch.DrawString(Engine.SpriteFont, "Game will be saved under " +
                            "the name '???' due to not signing in with a profile!", new Vector2(150, 450), Color.White);
                    }
                }
                //finishes the drawing of SpriteBatch
                Engine.SpriteBatch.End();
            }
            else
            {
                //clears the graphics device
                Engine.GraphicsDevice.Clear(Color.White);
                //flag used for draving the rotating Time Hand on the Board
                bool drawTimeHand = true;

                //draws 2D map of the current level
                DrawLevel2d();
                //draws texture of the type of level
                DrawBoard(boardtexture);

                //during a special move the Time Hand is hidden unless on the start screen
                if ((currentstate.Buttons.B == ButtonState.Pressed && Bcanbeused) || (currentstate.Buttons.A == ButtonState.Pressed && Acanbeused) ||
                    (currentstate.Buttons.X == ButtonState.Pressed && Xcanbeused) || specialA || specialB || specialX)
                {
                    // On the start screen the hand stays visible even while a special is held or
                    // active.
                    if (newgame == false)
                        drawTimeHand = false;
                }

                //draws The Time Hand provided that there are no special moves
                if (drawTimeHand)
                    DrawTimeHand(null);

                // This batch runs after the board and the hand, so the HUD is drawn over the 3D
                // scene.
                Engine.SpriteBatch.Begin();
                //sets the mode
                mode = string.Format("Off");
                if (randomness == true)
                { 
                    mode = string.Format("On");
                }

                //draws all 2D images needed for HUD
                Engine.SpriteBatch.Draw(scoreboard, Vector2.Zero, Color.White);

                // HUD values in order: high score, score, onerevscore, level and mode. They sit at
                // fixed y positions from 70 to 240.
                Engine.SpriteBatch.DrawString(scoretext, string.Format("{0}", highscore), new Vector2(80, 70), Color.White);
                Engine.SpriteBatch.DrawString(scoretext, string.Format("{0}", score), new Vector2(80, 110), Color.White);
                Engine.SpriteBatch.DrawString(scoretext, string.Format("{0}", onerevscore), new Vector2(80, 155), Color.White);
                Engine.SpriteBatch.DrawString(scoretext, string.Format("{0}", currentlevel), new Vector2(80, 195), Color.White);
                Engine.SpriteBatch.DrawString(scoretext, string.Format("{0}", mode), new Vector2(80, 240), Color.White);
                
                //displays one of the three specials if there is amount for that
                if (specialready)
                    Engine.SpriteBatch.Draw(special_colors[0], Vector2.Zero, Color.White);
                // special_colors slots are 0 for specialready, 1 for B, 2 for A and 3 for X. Each
                // is drawn at the origin like the scoreboard.
                if ( Bcanbeused )
                    Engine.SpriteBatch.Draw(special_colors[1], Vector2.Zero, Color.White);
                if (Acanbeused)
                    Engine.SpriteBatch.Draw(special_colors[2], Vector2.Zero, Color.White);
                if (Xcanbeused)
                    Engine.SpriteBatch.Draw(special_colors[3], Vector2.Zero, Color.White);

                if ( Guide.IsTrialMode )
                    Engine.SpriteBatch.DrawString(Engine.SpriteFont, "TRIAL", new Vector2(1080, 70), Color.White);

                //draws the game start screen
                if (newgame == true && !Game1.Pause.Visible) 
                    Engine.SpriteBatch.Draw(start, new Vector2(10, 0), Color.White);
                Engine.SpriteBatch.End();

                //draws the Spheres
                foreach (Sphere sph in Spheres)
                {
                    // Grid slots may be null. Only filled cells inside the circle are drawn.
                    if (sph != null)
                    {
                        //ignores the Spheres in the external grid 
                        if (!sph.OutsideCircle)
                        {
                            sph.Draw();
                        }
                    }
                }

                //particle systems
                foreach (Sphere sph in Spheres)
                {
                    // This second pass starts only after every sphere is drawn, so the emitters
                    // render over all spheres and not between them.
                    if (sph != null)
                    {
                        //ignores the Spheres in the external grid
                        if (!sph.OutsideCircle)
                        {
                            // The emitter scale is set from sphereemitterscale every frame, before
                            // Update.
                            sph.Escale = sphereemitterscale;
                            sph.Update();
                            Engine.PointRenderer.RenderEmitter(sph.RectangleEmitter);
                        }
                    }
                }
                // The three colour emitters are rendered last, on top of everything else.
                Engine.PointRenderer.RenderEmitter(emitterRed);
                Engine.PointRenderer.RenderEmitter(emitterGreen);
                Engine.PointRenderer.RenderEmitter(emitterBlue);
            }
        }

        /// <summary>
        /// This public method runs the game for one frame: the pad, the start screen, the specials,
        /// the falling sphere, the time hand and the end of each of its revolutions.
        /// </summary>
        public override void Update()
        {
            // last keeps the previous update's pad state, so that presses count on their edge. A
            // screen with its input disabled reads as a released pad.
            GamePadState last = currentstate;
            if (Parent.InputDisabled)
                currentstate = new GamePadState();
            else
                currentstate = Engine.gpad.State;

            //the game-over screen is run by Game1
            if (back2menu)
                return;

            //the three colour emitters keep their particles moving
            float elapsed = (float)Engine.GameTime.ElapsedGameTime.TotalSeconds;
            emitterRed.Update(elapsed);
            emitterGreen.Update(elapsed);
            emitterBlue.Update(elapsed);

            //on the start screen nothing moves until A starts the level
            if (newgame)
            {
                if (currentstate.Buttons.A == ButtonState.Pressed && last.Buttons.A == ButtonState.Released)
                {
                    newgame = false;
                    gamestarted = true;
                    // Game1.currentsong already holds this song (set in the constructor).
                    MediaPlayer.Play(currentlevelsong);
                    musicplaying = true;
                    MediaPlayer.ActiveSongChanged += new EventHandler(MediaPlayer_MediaStateChanged);
                }
                // Returning here keeps this A from also starting special A.
                return;
            }

            // The level change clears musicplaying before it plays the next song, so it is set
            // again once that song plays.
            if (MediaPlayer.State == MediaState.Playing)
                musicplaying = true;

            //specials: each one bursts the spheres of its colour until the revolution ends
            StartSpecial(currentstate.Buttons.A, last.Buttons.A, ref Acanbeused, ref Aused, ref specialA, emitterGreen);
            StartSpecial(currentstate.Buttons.B, last.Buttons.B, ref Bcanbeused, ref Bused, ref specialB, emitterRed);
            StartSpecial(currentstate.Buttons.X, last.Buttons.X, ref Xcanbeused, ref Xused, ref specialX, emitterBlue);

            //with no sphere falling, either the game is over or a new sphere enters at [0,4]
            if (!spherefalling)
            {
                if (IsGameOver())
                {
                    gameOver = true;
                    back2menu = true;
                    // Game1 opens the storage selector once when the full game has no device to
                    // save the score to.
                    if (!Guide.IsTrialMode && (Engine.device == null || !Engine.device.IsConnected))
                        devicemissing = true;
                    return;
                }
                fallingsphere = new Sphere();
                x = 0;
                y = 4;
                PlaceSphere(fallingsphere, x, y);
                spherefalling = true;
                seconds = 0;
            }
            else
            {
                seconds += Engine.GameTime.ElapsedGameTime.TotalSeconds;
            }

            //the triggers move the falling sphere to the lane on either side
            UpdateLane(currentstate.Triggers.Left, last.Triggers.Left, ref lefttime, ref leftheld, -1);
            UpdateLane(currentstate.Triggers.Right, last.Triggers.Right, ref righttime, ref rightheld, 1);

            // The sphere drops one cell every fallinterval seconds. A sphere that entered in this
            // update has seconds at 0, so it waits a whole interval first.
            if (spherefalling && seconds >= fallinterval)
            {
                seconds = 0;
                if (!MoveFallingSphere(x + 1, y))
                {
                    //it cannot drop any further, so it lands
                    spherefalling = false;
                    DetectPattern();
                    uint patterns = 0;
                    foreach (Sphere sph in Spheres)
                    {
                        if (sph != null && sph.Pattern)
                            patterns++;
                    }
                    onerevscore = 10 * patterns;
                }
            }

            //the time hand turns, and each time it passes 360 degrees a revolution ends
            timerotation += timehandrate;
            if (timerotation >= 360)
            {
                timerotation -= 360;
                EndRevolution();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The game is over as soon as cell [0,4] holds any sphere. Limits never fills that cell,
        /// so a board with only boundary spheres is not over.
        /// </summary>
        private bool IsGameOver()
        {
            if (Spheres[0,4] != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the title safe area of the monitor in which the game is running.
        /// </summary>
        /// <param name="percent">part of the viewport that is title safe</param>
        /// <returns>the centered title safe rectangle</returns>
        protected Rectangle GetTitleSafeArea(float percent)
        {
            Rectangle area = new Rectangle(Engine.GraphicsDevice.Viewport.X, Engine.GraphicsDevice.Viewport.Y,
                                    Engine.GraphicsDevice.Viewport.Width, Engine.GraphicsDevice.Viewport.Height);

            // With percent 0.9 on a 1280x720 viewport, ratio is 0.05. That gives X 64, Y 36, width
            // 1152 and height 648. With percent above 1 the ratio is negative and the area is
            // larger than the viewport.
            float ratio = (1.0f - percent) / 2.0f;
            area.X = (int)(ratio * area.Width);
            area.Y = (int)(ratio * area.Height);
            area.Width = (int)(percent * area.Width);
            area.Height = (int)(percent * area.Height);
            return area;
        }

        /// <summary>
        /// Notifies which spheres are part of the limit of the play area.
        /// </summary>
        private void Limits()
        {
            // Twelve cells, three in an L at each corner of the 8x8 grid, get placeholder spheres
            // that mark them as outside the play area. Only these cells are written, so after
            // ClearBoard this must run again.
            Spheres[0, 0] = new Sphere();
            Spheres[0, 0].OutsideCircle = true;
            Spheres[0, 1] = new Sphere();
            Spheres[0, 1].OutsideCircle = true;
            Spheres[1, 0] = new Sphere();
            Spheres[1, 0].OutsideCircle = true;
            Spheres[6, 0] = new Sphere();
            Spheres[6, 0].OutsideCircle = true;
            Spheres[7, 0] = new Sphere();
            Spheres[7, 0].OutsideCircle = true;
            Spheres[7, 1] = new Sphere();
            Spheres[7, 1].OutsideCircle = true;
            Spheres[7, 6] = new Sphere();
            Spheres[7, 6].OutsideCircle = true;
            Spheres[7, 7] = new Sphere();
            Spheres[7, 7].OutsideCircle = true;
            Spheres[6, 7] = new Sphere();
            Spheres[6, 7].OutsideCircle = true;
            Spheres[0, 6] = new Sphere();
            Spheres[0, 6].OutsideCircle = true;
            Spheres[0, 7] = new Sphere();
            Spheres[0, 7].OutsideCircle = true;
            Spheres[1, 7] = new Sphere();
            Spheres[1, 7].OutsideCircle = true;
            //color of these spheres should be set to 0 (default)
            Spheres[0, 0].Color = 0;
            // Colour 0 matches none of the pattern colours 1 to 3. DetectPattern skips
            // OutsideCircle only for the anchor cell, so this keeps boundary spheres out of
            // patterns when they are checked as neighbours.
            Spheres[0, 1].Color = 0;
            Spheres[1, 0].Color = 0;
            Spheres[6, 0].Color = 0;
            Spheres[7, 0].Color = 0;
            Spheres[7, 1].Color = 0;
            Spheres[7, 6].Color = 0;
            Spheres[7, 7].Color = 0;
            Spheres[6, 7].Color = 0;
            Spheres[0, 6].Color = 0;
            Spheres[0, 7].Color = 0;
            Spheres[1, 7].Color = 0;
        }

        /// <summary>
        /// Clears the array of Spheres ie removes all spheres from the game.
        /// </summary>
        private void ClearBoard()
        {
            // Nulls all 64 cells, including the boundary spheres placed by Limits.
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    Spheres[i,j] = null;
                }
            }
            // spherefalling is reset too, so a pending fall does not carry over to the empty
            // board.
            spherefalling = false;
        }

        /// <summary>
        /// Detects the pattern (2x2 block, line of three, or diagonal of three)
        /// within the Spheres array and marks the spheres formed in such pattern.
        /// </summary>
        private void DetectPattern()
        {
            // Scans from the bottom-right. Each pattern is matched from its highest-index cell,
            // looking back towards lower indices. Flags are only set and never cleared here, so
            // the scan order does not change the result. A sphere shared by overlapping patterns
            // is flagged by each of them.
            for (int i = 7; i >= 0; i--)
            {
                for (int j = 7; j >= 0; j--)
                {
                    if (Spheres[i, j] != null)
                    {
                        if (!Spheres[i, j].OutsideCircle)
                        {
                            //detect 2x2 block pattern of same colored spheres
                            if ((Spheres[i, j].Color == 1) && (i > 0 && j > 0))
                            {
                                // The check i > 0 && j > 0 above keeps i - 1 and j - 1 in range.
                                if (Spheres[i, j - 1] != null && Spheres[i, j - 1].Color == 1)
                                {
                                    if (Spheres[i - 1, j] != null && Spheres[i - 1, j].Color == 1)
                                    {
                                        if (Spheres[i - 1, j - 1] != null && Spheres[i - 1, j - 1].Color == 1)
                                        {
                                            Spheres[i, j].Block = true;
                                            Spheres[i, j - 1].Block = true;
                                            Spheres[i - 1, j].Block = true;
                                            Spheres[i - 1, j - 1].Block = true;
                                            Spheres[i, j].Pattern = true;
                                            Spheres[i, j - 1].Pattern = true;
                                            Spheres[i - 1, j].Pattern = true;
                                            Spheres[i - 1, j - 1].Pattern = true;
                                        }
                                    }

                                }
                            }
                            //detect pattern like this: ||

                            if (Spheres[i, j].Color == 2)
                            {
                                // j > 1 keeps j - 2 in range.
                                if (j > 1)
                                {
                                    if (Spheres[i, j - 1] != null && Spheres[i, j - 1].Color == 2)
                                    {
                                        if (Spheres[i, j - 2] != null && Spheres[i, j - 2].Color == 2)
                                        {
                                            Spheres[i, j].Three = true;
                                            Spheres[i, j - 1].Three = true;
                                            Spheres[i, j - 2].Three = true;
                                            Spheres[i, j].Pattern = true;
                                            Spheres[i, j - 1].Pattern = true;
                                            Spheres[i, j - 2].Pattern = true;
                                        }
                                    }
                                }
                                //detect pattern like this: -
                                if (i > 1)
                                {
                                    // i > 1 keeps i - 2 in range.
                                    if (Spheres[i - 1, j] != null && Spheres[i - 1, j].Color == 2)
                                    {
                                        if (Spheres[i - 2, j] != null && Spheres[i - 2, j].Color == 2)
                                        {
                                            Spheres[i, j].Three = true;
                                            Spheres[i - 1, j].Three = true;
                                            Spheres[i - 2, j].Three = true;
                                            Spheres[i, j].Pattern = true;
                                            Spheres[i - 1, j].Pattern = true;
                                            Spheres[i - 2, j].Pattern = true;
                                        }
                                    }
                                }
 
                            }
                            //detect diagonal line of three spheres of the third color
                            if (Spheres[i, j].Color == 3)
                            {
                                // Anti-diagonal towards lower rows and higher columns. j < 6 keeps
                                // j + 2 at most 7. For example, [5,2] checks [4,3] and [3,4].
                                if ((i > 1) && (j < 6))
                                {
                                    if (Spheres[i - 1, j + 1] != null && Spheres[i - 1, j + 1].Color == 3)
                                    {
                                        if (Spheres[i - 2, j + 2] != null && Spheres[i - 2, j + 2].Color == 3)
                                        {
                                            Spheres[i, j].Cross = true;
                                            Spheres[i - 1, j + 1].Cross = true;
                                            Spheres[i - 2, j + 2].Cross = true;
                                            Spheres[i, j].Pattern = true;
                                            Spheres[i - 1, j + 1].Pattern = true;
                                            Spheres[i - 2, j + 2].Pattern = true;
                                        }
                                    }
                                }
                                // Main diagonal back to [i - 2, j - 2]. For example, [5,5] checks
                                // [4,4] and [3,3].
                                if ((i > 1 && j > 1))
                                {
                                    if (Spheres[i - 1, j - 1] != null && Spheres[i - 1, j - 1].Color == 3)
                                    {
                                        if (Spheres[i - 2, j - 2] != null && Spheres[i - 2, j - 2].Color == 3)
                                        {
                                            Spheres[i, j].Cross = true;
                                            Spheres[i - 1, j - 1].Cross = true;
                                            Spheres[i - 2, j - 2].Cross = true;
                                            Spheres[i, j].Pattern = true;
                                            Spheres[i - 1, j - 1].Pattern = true;
                                            Spheres[i - 2, j - 2].Pattern = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Puts a sphere in cell [i, j] and moves its model there. Column i runs across the screen
        /// and row j up and down, 10 units a cell, centred on the origin.
        /// </summary>
        private void PlaceSphere(Sphere sphere, int i, int j)
        {
            Spheres[i, j] = sphere;
            sphere.Position = new Vector3(10 * (i - 3.5f), 10 * (3.5f - j), 0);
        }

        /// <summary>
        /// Moves the falling sphere to cell [i, j] when one is falling and that cell is inside the
        /// grid and empty. Returns whether it moved.
        /// </summary>
        private bool MoveFallingSphere(int i, int j)
        {
            // Cells outside the circle hold the placeholder spheres from Limits, so they block the
            // move like any other sphere.
            if (spherefalling && i >= 0 && i < 8 && j >= 0 && j < 8 && Spheres[i, j] == null)
            {
                Spheres[x, y] = null;
                x = i;
                y = j;
                PlaceSphere(fallingsphere, x, y);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts a special when its button is pressed while it can be used: the spheres of its
        /// colour burst until the revolution ends, and its emitter fires at the middle of the screen.
        /// </summary>
        private void StartSpecial(ButtonState button, ButtonState lastbutton, ref bool canbeused, ref bool used,
            ref bool active, ProjectMercury.Emitters.LineEmitter emitter)
        {
            if (button == ButtonState.Pressed && lastbutton == ButtonState.Released && canbeused)
            {
                active = true;
                used = true;
                canbeused = false;
                specialready = false;
                emitter.Trigger(new Vector2(Width / 2, Height / 2));
            }
        }

        /// <summary>
        /// Reads one trigger. A press moves the falling sphere one lane by step. Once the trigger
        /// has been held a second, the move repeats every quarter second with the key spam sound.
        /// </summary>
        private void UpdateLane(float trigger, float lasttrigger, ref int time, ref bool held, int step)
        {
            if (trigger > 0.5f)
            {
                if (lasttrigger <= 0.5f)
                {
                    time = 0;
                    held = false;
                    MoveFallingSphere(x, y + step);
                }
                else
                {
                    // time counts updates of 1/60 s since the press: 60 make a second and 15 a
                    // quarter second.
                    time++;
                    if (time >= 60)
                        held = true;
                    if (held && time % 15 == 0)
                    {
                        Game1.soundeffect[0].Play();
                        MoveFallingSphere(x, y + step);
                    }
                }
            }
            else
            {
                time = 0;
                held = false;
            }
        }

        /// <summary>
        /// Ends a revolution of the time hand. Landed spheres in a pattern or of a special's colour
        /// leave and score, the rest slide along their lanes towards x = 7, and every 30 spheres
        /// cleared make the used specials usable again.
        /// </summary>
        private void EndRevolution()
        {
            uint removed = 0;
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    Sphere sph = Spheres[i, j];
                    // The placeholders outside the circle and the sphere still falling stay.
                    if (sph != null && !sph.OutsideCircle && !(spherefalling && sph == fallingsphere))
                    {
                        // Colour 1 is red (B), 2 green (A) and 3 blue (X).
                        if (sph.Pattern || (specialB && sph.Color == 1) || (specialA && sph.Color == 2) || (specialX && sph.Color == 3))
                        {
                            Spheres[i, j] = null;
                            removed++;
                        }
                    }
                }
            }
            score += 10 * removed;
            special += removed;
            if (removed > 0)
                sphereSE.Play();
            onerevscore = 0;
            specialA = false;
            specialB = false;
            specialX = false;

            // Each lane is walked from x = 6 back to 0, so every landed sphere slides down onto the
            // ones already settled below it. Placeholders and the falling sphere stop it.
            for (int j = 0; j < 8; j++)
            {
                for (int i = 6; i >= 0; i--)
                {
                    Sphere sph = Spheres[i, j];
                    if (sph != null && !sph.OutsideCircle && !(spherefalling && sph == fallingsphere))
                    {
                        int k = i;
                        while (k < 7 && Spheres[k + 1, j] == null)
                            k++;
                        if (k != i)
                        {
                            Spheres[i, j] = null;
                            PlaceSphere(sph, k, j);
                        }
                    }
                }
            }

            //every 30 spheres cleared, the specials used so far can be used again
            while (special >= 30)
            {
                special -= 30;
                specialready = true;
                Acanbeused |= Aused;
                Bcanbeused |= Bused;
                Xcanbeused |= Xused;
                Aused = false;
                Bused = false;
                Xused = false;
            }
        }

        /// <summary>
        /// Draws Time Hand.
        /// </summary>
        /// <param name="texture">texture for Time Hand</param>
        private void DrawTimeHand(Texture2D texture)
        {
            Matrix[] transforms = new Matrix[timehand.Bones.Count];
            timehand.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (ModelMesh mesh in timehand.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    // Draw passes null, so the model keeps the texture it already has.
                    if ( texture != null )
                        effect.Texture = texture;
                    effect.Projection = camera.Projection;
                    effect.View = camera.View;
                    // 360 - timerotation turns the hand opposite to a positive Z rotation. For
                    // example, timerotation 90 gives 270 degrees, the same as -90. The rotation is
                    // applied after the bone transform, so the hand turns about the world origin.
                    effect.World = transforms[mesh.ParentBone.Index] * 
                        Matrix.CreateRotationZ(MathHelper.ToRadians(360-timerotation));
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Draws the texture for the board.
        /// </summary>
        /// <param name="texture">texture for the board</param>
        private void DrawBoard(Texture2D texture)
        {
            Matrix[] transforms = new Matrix[grid.Bones.Count];
            grid.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (ModelMesh mesh in grid.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.TextureEnabled = true;
                    // With null, the texture already on the effect is used, and texturing is still
                    // switched on.
                    if ( texture != null )
                        effect.Texture = texture;
                    // A zero translation is the identity, so the board stays at its bone
                    // transform.
                    effect.World = transforms[mesh.ParentBone.Index] *
                        Matrix.CreateTranslation(Vector3.Zero);
                    effect.View = camera.View;
                    effect.Projection = camera.Projection;
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Draws the 2D map of the current level.
        /// </summary>
        private void DrawLevel2d()
        {
            // This has its own Begin and End, so the map is drawn first and sits under the 3D
            // board.
            Engine.SpriteBatch.Begin();

            Vector2 pos = new Vector2(Rectangle.Left, Rectangle.Top);
            Engine.SpriteBatch.Draw(currentleveltexture, pos, Color.White);

            Engine.SpriteBatch.End();
        }

        #endregion

       
        /// <summary>
        /// Saves the current score into the high score table.
        /// </summary>
        /// <param name="gamer">profile of the signed in gamer</param>
        public void SaveHighScore(SignedInGamer gamer)
        {
            //reads the file that holds the highscores
            LoadSave.HighScoreData data = LoadSave.LoadGame(Engine.device);
            // -1 means the score beat no entry in the table.
            int scoreIndex = -1;

            for (int i = 0; i < data.Score.Length; i++)
            {
                // Strictly greater, so a tie goes below the existing equal score. For example, a
                // table of 500, 300, 100 with score 300 gives index 2 and a new table of 500, 300,
                // 300.
                if (score > data.Score[i])
                {
                    scoreIndex = i;
                    break;
                }
            }

            // If the score gets no slot, nothing is written, not even a new level record.
            if (scoreIndex > -1)
            {
                //moves the lower scores and names one place down
                for (int i = data.Score.Length - 1; i > scoreIndex; i--)
                {
                    // Walks from the end so each entry is copied before it is overwritten. The
                    // last entry drops out of the table.
                    data.Score[i] = data.Score[i - 1];
                    data.Name[i] = data.Name[i - 1];
                }

                data.Score[scoreIndex] = score;
                //unless stated otherwise the profilename should be '???'
                if (gamer != null)
                    data.Name[scoreIndex] = gamer.Gamertag;
                else
                    data.Name[scoreIndex] = "???";

                //checks weter this is the farthest the player has ever gone in the game
                if (currentlevel > data.Level)
                {
                    data.Level = currentlevel;
                    // The level record takes the name just stored for this score.
                    data.NameLevel = data.Name[scoreIndex];
                }

                //saves the newly found information back into the file
                LoadSave.SaveGame(Engine.device, data);
            }

        }

        /// <summary>
        /// Unloads all the content that has been loaded.
        /// </summary>
        /// 
        public void UnLoadContent()
        {
            Sphere.UnLoadContent();
            Engine.Content.Unload("Content/Models/TimeHand2");
            Engine.Content.Unload("Content/Models/board21");
            Engine.Content.Unload("Content/Textures/Colors/RedTexture");
            Engine.Content.Unload("Content/Textures/Colors/GreenTexture");
            Engine.Content.Unload("Content/Textures/Colors/BlueTexture");
            Engine.Content.Unload("Content/Textures/Colors/YellowTexture");
            Engine.Content.Unload("Content/Textures/Colors/WhiteTexture");
            Engine.Content.Unload("Content/Textures/Colors/GrayTexture");
            Engine.Content.Unload("Content/Textures/Colors/BlackTexture");
            Engine.Content.Unload("Content/Screens/Scoreboard");
            Engine.Content.Unload("Content/Screens/Special");
            Engine.Content.Unload("Content/Screens/Red");
            Engine.Content.Unload("Content/Screens/Green");
            Engine.Content.Unload("Content/Screens/Blue");
            Engine.Content.Unload("Content/ScoreMiramo");
            Engine.Content.Unload("Content/Screens/StartGame");
            Engine.Content.Unload("Content/Screens/GameOver");
            Engine.Content.Unload("Content/Textures/Particle006");
            Engine.Content.Unload("Content/Textures/Particle006");
            Engine.Content.Unload("Content/Textures/Particle006");

        }
    }
}
