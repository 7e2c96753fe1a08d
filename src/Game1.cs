/*
 * Runs the whole game as one XNA Game in which Update works as a screen state machine. The
 * constructor sets a 1280x720 multisampled back buffer. LoadContent builds every named screen and
 * fills public static asset arrays. Each frame, Update runs one branch of a fixed priority chain:
 * music control, then the trial time limit, then the title, then whichever of the menu,
 * instructions, leaderboard, credits, game or purchase screens is visible. Input after the title
 * comes from the pad picked there, with presses found by comparing against the previous frame.
 * Asynchronous Guide calls are started here and later polled through the shared result field.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Escapism
{
    /// <summary>
    /// Holds every screen and most shared game state. Several fields are public static, so they can
    /// be reached without a Game1 instance.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        /// <summary>
        /// The highlighted main menu entry, kept in 0..5 by the wrap in Update. The A-button
        /// handler maps 0 to starting or resuming a game, 1 to a Board built with true as its third
        /// argument, 2 to the leaderboard, 3 to instructions, 4 to credits and 5 to exit or
        /// purchase. The Instructions branch also reads it to tell whether it was opened from entry
        /// 0 or entry 3.
        /// </summary>
        public static int selectedmenuoption = 0;
        /// <summary>
        /// The getter always places the rectangle at the origin. The setter keeps only Width and
        /// Height, so any X and Y of an assigned rectangle are dropped.
        /// </summary>
        public Rectangle Rectangle
        {
            get { return new Rectangle(0, 0, Width, Height); }
            set { Width = value.Width; Height = value.Height; }
        }
        /// <summary>
        /// These defaults of 70 are replaced in LoadContent by the size of the title safe area.
        /// </summary>
        int Width = 70;
        int Height = 70;
        /// <summary>
        /// Screens are switched by setting Visible and the BlocksDraw, BlocksInput and BlocksUpdate
        /// flags on these objects. Update picks its branch by reading Visible.
        /// </summary>
        PotentialEngine.GameScreen Title;
        PotentialEngine.GameScreen MainMenu;
        PotentialEngine.GameScreen Leaderboard;
        PotentialEngine.GameScreen Credits;
        PotentialEngine.GameScreen MainGame;
        /// <summary>
        /// Public and static, like fade, so it can be reached without a Game1 instance.
        /// </summary>
        public static PotentialEngine.GameScreen Pause;
        PotentialEngine.GameScreen Transitions;
        PotentialEngine.GameScreen Instructions;
        PotentialEngine.GameScreen Purchase;
        PotentialEngine.GameScreen Error;
        /// <summary>
        /// Index 0 is the menu track loaded in LoadContent. Indexes 1 to 12 are filled in
        /// LoadAssests.
        /// </summary>
        public static Song[] music = new Song[13];
        /// <summary>
        /// Pad state read on the previous frame. Update copies it into last before reading the new
        /// state, so a button counts only on the frame it goes from Released to Pressed.
        /// </summary>
        GamePadState currentState;
        /// <summary>
        /// Only slots 0 and 1 are filled, in LoadAssests.
        /// </summary>
        public static SoundEffect[] soundeffect = new SoundEffect[3];
        /// <summary>
        /// Indexes 0 to 12 hold Level0 to Level12, and 13 to 22 hold Random1 to Random10.
        /// </summary>
        public static Texture2D[] levels = new Texture2D[23];
        /// <summary>
        /// Loaded in the same order as the six menu entries that the A-button handler in Update
        /// distinguishes.
        /// </summary>
        public static Texture2D[] description = new Texture2D[6];
        public static Texture2D[] backnext = new Texture2D[2];
        /// <summary>
        /// The song the game last asked MediaPlayer to play. When the game regains control of the
        /// player after the player's own music, Update restarts this song.
        /// </summary>
        public static Song currentsong;
        /// <summary>
        /// The last save read from the storage device. A Level of 0 or -1 routes a new game through
        /// the instructions first. Update writes -1 into Level whenever no connected device is
        /// available.
        /// </summary>
        LoadSave.HighScoreData loadeddata;
        /// <summary>
        /// Set when a game start begins and cleared only at teardown. While it is set, the main
        /// menu ignores navigation and only waits for the fade to finish.
        /// </summary>
        Board board;
        Instructions tut;
        IntialScreen firstscreen;
        /// <summary>
        /// Update enables it before each screen change, then waits for its clearout flag before
        /// swapping screens.
        /// </summary>
        public static FadeOut fade;
        /// <summary>
        /// Registered as an engine service at z 100 in LoadContent. Every return to the menu puts
        /// it back at that position.
        /// </summary>
        PotentialEngine.Camera camera;
        /// <summary>
        /// The two pages shown by the instructions screen. tut.current selects page 0 or page 1.
        /// </summary>
        Texture2D[] t = new Texture2D[2];
        ErrorScreen e;
        /// <summary>
        /// Set when Start is pressed on a finished board. While it is true, the MainGame branch
        /// stops reading input and waits for the fade to tear the board down.
        /// </summary>
        bool back2menu = false;
        PurchaseScreen p;
        Texture2D cre;
        Texture2D lboard;
        Texture2D purchasegame;
        /// <summary>
        /// True only while a storage selector opened from the title is pending. It stops a second
        /// selector from opening and tells Update when to poll result.
        /// </summary>
        bool load = false;
        /// <summary>
        /// Handle of the most recent storage selector call. Several branches poll its IsCompleted.
        /// </summary>
        public IAsyncResult result;
        /// <summary>
        /// Reset to false each time a Board is created. It limits the sign-in prompt shown after a
        /// finished board to one per board.
        /// </summary>
        bool signinattempt;

        /// <summary>
        /// The gamer services component is added here because every Guide and Gamer call in Update
        /// depends on it being registered with the game.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferMultiSampling = true;
            Components.Add(new GamerServicesComponent(this));
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting
        /// to run.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Engine setup comes first because every load below goes through Engine.Content, and
            // the renderers read the graphics service from Engine.
            PotentialEngine.Engine.SetupEngine(graphics);
            PotentialEngine.Engine.GraphicsDeviceManager = graphics;
            // Each particle renderer needs its graphics device service assigned before its
            // LoadContent call.
            PotentialEngine.Engine.PointRenderer = new ProjectMercury.Renderers.PointSpriteRenderer();
            PotentialEngine.Engine.PointRenderer.GraphicsDeviceService = PotentialEngine.Engine.GraphicsDeviceManager;
            PotentialEngine.Engine.PointRenderer.LoadContent(PotentialEngine.Engine.Content);
            PotentialEngine.Engine.SpriteRenderer = new ProjectMercury.Renderers.SpriteBatchRenderer();
            PotentialEngine.Engine.SpriteRenderer.GraphicsDeviceService = PotentialEngine.Engine.GraphicsDeviceManager;
            PotentialEngine.Engine.SpriteRenderer.LoadContent(PotentialEngine.Engine.Content);  
            PotentialEngine.Engine.SpriteFont = PotentialEngine.Engine.Content.Load<SpriteFont>("Content/Miramo");
            // All screens are created here. Every one except Title and Transitions is hidden. The
            // Update branches after the title read a pad that only the Title branch assigns.
            MainMenu = new PotentialEngine.GameScreen("MainMenu");
            Leaderboard = new PotentialEngine.GameScreen("Leaderboard");
            Instructions = new PotentialEngine.GameScreen("Instructions");
            Credits = new PotentialEngine.GameScreen("Credits");
            MainGame = new PotentialEngine.GameScreen("MainGame");
            Pause = new PotentialEngine.GameScreen("Pause");
            Title = new PotentialEngine.GameScreen("Title");
            Transitions = new PotentialEngine.GameScreen("Transitions");
            Purchase = new PotentialEngine.GameScreen("Purchase");
            Error = new PotentialEngine.GameScreen("Error");
            MainMenu.Visible = false;
            Leaderboard.Visible = false;
            Credits.Visible = false;
            Instructions.Visible = false;
            MainGame.Visible = false;
            Pause.Visible = false;
            Purchase.Visible = false;
            Error.Visible = false;
            purchasegame = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/Purchase");
            // Only the menu track and the first level texture are loaded here. The remaining songs
            // and level textures come from LoadAssests, which is called below.
            music[0] = PotentialEngine.Engine.Content.Load<Song>("Content/Songs/Level0");
            levels[0] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Level0");
            description[0] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/DescNewGame");
            description[1] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/DescRemix");
            description[2] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/DescLeaderboard");
            description[3] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/DescInstructions");
            description[4] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/DescCredit");
            description[5] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/DescExit");
            backnext[0] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/Back");
            backnext[1] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/Next");
            // The Menu and PauseGame objects are not kept in fields. They are only handed their
            // screen.
            new Menu(PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/Menu"), PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/TrialMenu"), PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/A"), MainMenu);
            t[0] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/ControllerLayout");
            t[1] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/HowToPlay");
            cre = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/Credits");
            lboard = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/Leaderboard");
            LoadAssests();
            camera = new PotentialEngine.Camera();
            camera.Position = new Vector3(0, 0, 100);
            PotentialEngine.Engine.Services.AddService(typeof(PotentialEngine.Camera), camera);
            // This screen is shown while the game does not control the MediaPlayer.
            e = new ErrorScreen(PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/MusicIssue"), Error);
            firstscreen = new IntialScreen(PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/Title"), Title);
            new PauseGame(PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/Pause"), PotentialEngine.Engine.Content.Load<Texture2D>("Content/Screens/PauseTrial"), Pause);
            fade = new FadeOut(Transitions);
            // With percent 0.8 and a 1280x720 viewport this gives 1024 by 576. Only that size is
            // stored, because the Rectangle setter drops X and Y.
            Rectangle = GetTitleSafeArea(.8f);            
            // currentsong has to match what is playing, so the Error branch in Update restarts the
            // right track.
            MediaPlayer.Play(music[0]);
            currentsong = music[0];
            MediaPlayer.IsRepeating = true;
        }

        protected override void UnloadContent()
        {
        }
        /// <summary>
        /// Callback for BeginShowMessageBox. EndShowMessageBox completes the asynchronous box, and
        /// the chosen button is not used.
        /// </summary>
        void confirmwarning(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
        }
        /// <summary>
        /// Updates the engine, then runs exactly one branch of an else-if chain, then base.Update.
        /// The order sets priority: music control, trial time limit, title, and then the visible
        /// screen. A screen branch runs only when no earlier condition matched on that frame.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // The engine updates before any screen logic, so the pad state read later in this
            // frame comes after the engine's own update.
            PotentialEngine.Engine.Update(gameTime);
            // This check comes first in Update. While the player's own music has taken over the
            // MediaPlayer, the Error screen blocks input and update for every other screen. The
            // branches below are else-ifs, so the rest of every such frame is skipped.
            if (!MediaPlayer.GameHasControl)
            {
                Error.Visible = true;
                Error.BlocksInput = true;
                Error.BlocksUpdate = true;
            }
            else if (MediaPlayer.GameHasControl && Error.Visible)
            {
                Error.Visible = false;
                Error.BlocksInput = false;
                Error.BlocksUpdate = false;
                MediaPlayer.Play(currentsong);
            }
            else if (Guide.IsTrialMode && !Title.Visible && !Purchase.Visible && gameTime.TotalGameTime.TotalSeconds>440)
            {
                    if (Purchase.Visible == false)
                    {
                        if (MainGame.Visible)
                        {
                            Pause.Visible = true;
                            Pause.BlocksInput = true;
                            Pause.BlocksUpdate = true;
                            MediaPlayer.Pause();
                            p = new PurchaseScreen(purchasegame, Purchase);
                            Purchase.Visible = true;
                            Purchase.BlocksDraw = true;
                            Purchase.BlocksInput = true;
                            Purchase.BlocksUpdate = true;
                        }
                        else
                        {
                            p = new PurchaseScreen(purchasegame, Purchase);
                            Purchase.Visible = true;
                            Purchase.BlocksDraw = true;
                            Purchase.BlocksInput = true;
                            Purchase.BlocksUpdate = true;
                        }
                    }
            }

            else if (Title.Visible)
            {

                // Scans pads One to Four. The first pad with Start held becomes the controlling
                // pad, stored in Engine.index and Engine.gpad. The break ends the scan there.
                if (back2menu == false)
                {
                    for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                    {
                        if (GamePad.GetState(i).Buttons.Start == ButtonState.Pressed)
                        {
                            PotentialEngine.Engine.index = i;
                            PotentialEngine.Engine.gpad = new PotentialEngine.GamepadDevice(PotentialEngine.Engine.index);
                            // In the full game the storage selector opens at most once, because
                            // load stays true until it completes. If the Guide is already showing,
                            // nothing happens and Start must be pressed again. Trial mode skips
                            // storage and goes straight to the menu.
                            if (!Guide.IsTrialMode)
                            {
                                if (!Guide.IsVisible && load == false)
                                {
                                    load = true;
                                    result = Guide.BeginShowStorageDeviceSelector(GetDevice, null);
                                }
                            }
                            else
                            {
                                load = false;
                                Title.Visible = false;
                                Title.Disable();
                                MainMenu.Visible = true;
                            }
                            break;
                        }
                    }
                    // load is set only after result is assigned, so result is not null when
                    // IsCompleted is read here. With no device, or a disconnected one, the save
                    // read is skipped and the menu still opens.
                    if (load && result.IsCompleted)
                    {
                        if (PotentialEngine.Engine.device != null && PotentialEngine.Engine.device.IsConnected)
                        {
                            loadeddata = LoadSave.LoadGame(PotentialEngine.Engine.device);
                        }
                        load = false;
                        Title.Visible = false;
                        Title.Disable();
                        MainMenu.Visible = true;
                    }
                }
            }
            else
            {
            // The previous state is kept for edge detection. gpad is assigned only in the Title
            // branch, so every branch below depends on the title having been passed.
            GamePadState last = currentState;
            currentState = PotentialEngine.Engine.gpad.State;
            if (MainMenu.Visible && !Purchase.Visible)
            {
                // Navigation and selection run only while no board exists. Once a game start
                // creates one, this block is skipped and the fade check below takes over.
                if (board == null)
                {
                    // The stick counts only on the frame its Y crosses zero, so holding it moves
                    // one entry. The D-pad needs a Released-to-Pressed edge.
                    if ((currentState.ThumbSticks.Left.Y > 0.0f && last.ThumbSticks.Left.Y <= 0.0f) || (currentState.DPad.Up == ButtonState.Pressed && last.DPad.Up == ButtonState.Released))
                    {
                        selectedmenuoption--;
                    }
                    if ((currentState.ThumbSticks.Left.Y < 0.0f && last.ThumbSticks.Left.Y >= 0.0f) || (currentState.DPad.Down == ButtonState.Pressed && last.DPad.Down == ButtonState.Released))
                    {
                        selectedmenuoption++;
                    }
                    // Trial mode skips entries 1 and 2. After the wrap, moving down from 0 gives
                    // 1, which is remapped to 3. Moving up from 3 gives 2, which is remapped to 0.
                    // Moving up from 0 gives -1, which wraps to 5.
                    if (Guide.IsTrialMode)
                    {
                        if (selectedmenuoption < 0)
                            selectedmenuoption = 5;
                        if (selectedmenuoption > 5)
                            selectedmenuoption = 0;
                        if (selectedmenuoption == 1)
                            selectedmenuoption = 3;
                        if (selectedmenuoption == 2)
                            selectedmenuoption = 0;
                    }
                    else
                    {
                        if (selectedmenuoption < 0)
                            selectedmenuoption = 5;
                        if (selectedmenuoption > 5)
                            selectedmenuoption = 0;
                    }

                    // In the full game, Y reopens the storage selector. It replaces result but
                    // does not set load.
                    if (!Guide.IsTrialMode && currentState.Buttons.Y == ButtonState.Pressed && last.Buttons.Y == ButtonState.Released && Guide.IsVisible == false)
                        result = Guide.BeginShowStorageDeviceSelector(GetDevice, null);

                    // In trial mode, X shows a warning box if no gamer is signed in on the
                    // controlling pad or that gamer is not on Xbox Live. Otherwise it opens the
                    // marketplace for that pad.
                    if (Guide.IsTrialMode && currentState.Buttons.X == ButtonState.Pressed && last.Buttons.X == ButtonState.Released && Guide.IsVisible == false)
                    {
                        SignedInGamer g = Gamer.SignedInGamers[PotentialEngine.Engine.index];
                        if (g == null || !g.IsSignedInToLive)
                        {
                            String title = "Warning";
                            String text = "You must be signed in with an XBOX Live enabled profile to purchase this game.";
                            string[] buttons = { "OK" };
                            Guide.BeginShowMessageBox(title, text, buttons, 0, MessageBoxIcon.Warning, confirmwarning, null);
                        }
                        else
                            Guide.ShowMarketplace(PotentialEngine.Engine.index);
                    }
                    // A acts only when the Guide is closed, so a press made while the Guide is
                    // showing has no effect.
                    if (currentState.Buttons.A == ButtonState.Pressed && last.Buttons.A == ButtonState.Released && Guide.IsVisible == false)
                    {
                        // In trial mode entry 0 always goes through the instructions, with no
                        // storage access.
                        if (selectedmenuoption == 0 && Guide.IsTrialMode)
                        {
                            tut = new Instructions(t, Instructions);
                            Instructions.Visible = true;
                            Instructions.BlocksDraw = true;
                            Instructions.BlocksInput = true;
                            Instructions.BlocksUpdate = true;
                            MainMenu.Visible = false;
                        }
                        else if (selectedmenuoption == 0 && !Guide.IsTrialMode)
                        {
                            // The save decides the route. Level 0 or -1 shows the instructions
                            // first. Any other level starts a Board at that level with the first
                            // saved score and false as its third argument. The menu stays visible
                            // until the fade clears.
                            if (PotentialEngine.Engine.device != null && PotentialEngine.Engine.device.IsConnected)
                            {
                                loadeddata = LoadSave.LoadGame(PotentialEngine.Engine.device);
                                if (loadeddata.Level == 0 || loadeddata.Level == -1)
                                {
                                    tut = new Instructions(t, Instructions);
                                    Instructions.Visible = true;
                                    Instructions.BlocksDraw = true;
                                    Instructions.BlocksInput = true;
                                    Instructions.BlocksUpdate = true;
                                    MainMenu.Visible = false;
                                }
                                else
                                {
                                    fade.Color = Color.Black;
                                    fade.Enabled = true;
                                    signinattempt = false;
                                    board = new Board(loadeddata.Level, loadeddata.Score[0], false, MainGame);
                                }
                            }
                            else
                            {
                                // With no usable device, Level is set to -1 so later checks treat
                                // it as having no save.
                                loadeddata.Level = -1;
                                tut = new Instructions(t, Instructions);
                                Instructions.Visible = true;
                                Instructions.BlocksDraw = true;
                                Instructions.BlocksInput = true;
                                Instructions.BlocksUpdate = true;
                                MainMenu.Visible = false;
                            }

                        }
                        else if (selectedmenuoption == 1)
                        {
                            // This entry also reads the save. Level 0 or -1 starts Board(0, 0,
                            // true) with MainGame input disabled. Any other level resumes that
                            // level and its first score with true. The trial remap keeps this
                            // entry and entry 2 from being reached in trial mode.
                            if (PotentialEngine.Engine.device != null && PotentialEngine.Engine.device.IsConnected)
                            {
                                loadeddata = LoadSave.LoadGame(PotentialEngine.Engine.device);
                            }
                            else
                                loadeddata.Level = -1;
                            if (loadeddata.Level == 0 || loadeddata.Level == -1)
                            {
                                fade.Color = Color.Black;
                                fade.Enabled = true;
                                signinattempt = false;
                                board = new Board(0, 0, true, MainGame);
                                MainGame.InputDisabled = true;
                            }
                            else
                            {
                                fade.Color = Color.Black;
                                fade.Enabled = true;
                                signinattempt = false;
                                board = new Board(loadeddata.Level, loadeddata.Score[0], true, MainGame);
                            }
                        }
                        else if (selectedmenuoption == 2)
                        {
                            // With a connected device the scores come from the save. Without one,
                            // Scores is built from true instead, and Level is set to -1.
                            if (PotentialEngine.Engine.device != null && PotentialEngine.Engine.device.IsConnected)
                            {
                                loadeddata = LoadSave.LoadGame(PotentialEngine.Engine.device);
                                new Scores(loadeddata, lboard, Leaderboard);
                            }
                            else
                            {
                                loadeddata.Level = -1;
                                new Scores(true, lboard, Leaderboard);

                            }
                            Leaderboard.Visible = true;
                            Leaderboard.BlocksDraw = true;
                            Leaderboard.BlocksInput = true;
                            Leaderboard.BlocksUpdate = true;
                            MainMenu.Visible = false;
                            
                        }
                        else if (selectedmenuoption == 3)
                        {
                            // Entry 3 opens the same instructions screen. The Instructions branch
                            // later tells it apart from entry 0 through selectedmenuoption.
                            tut = new Instructions(t, Instructions);
                            Instructions.Visible = true;
                            Instructions.BlocksDraw = true;
                            Instructions.BlocksInput = true;
                            Instructions.BlocksUpdate = true;
                            MainMenu.Visible = false;
                        }
                        else if (selectedmenuoption == 4)
                        {
                            // The Credit object is not stored. It is only handed the credits
                            // texture and screen.
                            new Credit(cre, Credits);
                            Credits.Visible = true;
                            Credits.BlocksDraw = true;
                            Credits.BlocksInput = true;
                            Credits.BlocksUpdate = true;
                            MainMenu.Visible = false;
                        }
                        else if (selectedmenuoption == 5)
                        {
                            // In trial mode this opens the purchase screen unless it is already
                            // up. In the full game it exits.
                            if (Guide.IsTrialMode)
                            {
                                if (Purchase.Visible == false)
                                {
                                    p = new PurchaseScreen(purchasegame, Purchase);
                                    Purchase.Visible = true;
                                    Purchase.BlocksDraw = true;
                                    Purchase.BlocksInput = true;
                                    Purchase.BlocksUpdate = true;
                                }
                            }
                            else
                                this.Exit();
                        }

                    }
                                       
                }
                // While a board exists, each frame checks the fade. When clearout is set, the menu
                // hides and MainGame is shown with all three block flags on.
                if (board != null)
                {
                    if (fade.clearout == true)
                    {
                        MainMenu.Visible = false;
                        MainGame.Visible = true;
                        MainGame.BlocksDraw = true;
                        MainGame.BlocksInput = true;
                        MainGame.BlocksUpdate = true;
                    }
                }
            }
            else


                if (this.Instructions.Visible && !Purchase.Visible)
                {
                    // selectedmenuoption shows how the instructions were reached. 0 means they
                    // lead into a new game, and 3 means they return to the menu. tut.current is
                    // the page, 0 or 1.
                    if (selectedmenuoption == 0)
                    {
                        // On page 0, B returns to the menu and clears the screen's components, so
                        // a later visit starts with only what the next Instructions object builds.
                        // A moves to page 1.
                        if (tut.current == 0 && currentState.Buttons.B == ButtonState.Pressed && last.Buttons.B == ButtonState.Released)
                        {
                            tut.current = 0;
                            Instructions.Visible = false;
                            Instructions.BlocksDraw = false;
                            Instructions.BlocksInput = false;
                            Instructions.BlocksUpdate = false;
                            Instructions.Components.Clear();
                            selectedmenuoption = 0;
                            MainMenu.Visible = true;
                            MediaPlayer.IsRepeating = true;
                        }
                        else if (tut.current == 0 && currentState.Buttons.A == ButtonState.Pressed && last.Buttons.A == ButtonState.Released)
                        {
                            tut.current = 1;
                        }
                        else if (tut.current == 1 && fade.Enabled == false && currentState.Buttons.B == ButtonState.Pressed && last.Buttons.B == ButtonState.Released)
                        {
                            tut.current = 0;
                        }
                        else if (tut.current == 1 && fade.Enabled == false && currentState.Buttons.A == ButtonState.Pressed && last.Buttons.A == ButtonState.Released)
                        {
                            fade.Color = Color.Black;
                            fade.Enabled = true;
                            signinattempt = false;
                            // Starting from the instructions always gives a fresh board at level 0
                            // with score 0, whatever the save holds.
                            board = new Board(0, 0, false, MainGame);
                        }
                        // This is the same hand-off as the main menu. When the fade clears, the
                        // instructions close and MainGame takes over.
                        if (board != null)
                        {
                            if (fade.clearout == true)
                            {
                                tut.current = 0;
                                Instructions.Visible = false;
                                Instructions.BlocksDraw = false;
                                Instructions.BlocksInput = false;
                                Instructions.BlocksUpdate = false;
                                Instructions.Components.Clear();
                                MainGame.Visible = true;
                                MainGame.BlocksDraw = true;
                                MainGame.BlocksInput = true;
                                MainGame.BlocksUpdate = true;
                            }

                        }
                    }
                    else if (selectedmenuoption == 3)
                    {
                        // On page 1 here, A returns to the menu instead of starting a game, and no
                        // fade is used.
                        if (tut.current == 0 && currentState.Buttons.B == ButtonState.Pressed && last.Buttons.B == ButtonState.Released)
                        {
                            tut.current = 0;
                            Instructions.Visible = false;
                            Instructions.BlocksDraw = false;
                            Instructions.BlocksInput = false;
                            Instructions.BlocksUpdate = false;
                            Instructions.Components.Clear();
                            selectedmenuoption = 0;
                            MainMenu.Visible = true;
                            MediaPlayer.IsRepeating = true;
                        }
                        else if (tut.current == 0 && currentState.Buttons.A == ButtonState.Pressed && last.Buttons.A == ButtonState.Released)
                        {
                            tut.current = 1;
                        }
                        else if (tut.current == 1 && currentState.Buttons.B == ButtonState.Pressed && last.Buttons.B == ButtonState.Released)
                        {
                            tut.current = 0;
                        }
                        else if (tut.current == 1 && currentState.Buttons.A == ButtonState.Pressed && last.Buttons.A == ButtonState.Released)
                        {
                            tut.current = 0;
                            Instructions.Visible = false;
                            Instructions.BlocksDraw = false;
                            Instructions.BlocksInput = false;
                            Instructions.BlocksUpdate = false;
                            Instructions.Components.Clear();
                            selectedmenuoption = 0;
                            MainMenu.Visible = true;
                            MediaPlayer.IsRepeating = true;
                        }
                    }
                }
                else if (Leaderboard.Visible && !Purchase.Visible)
                {
                    if (currentState.Buttons.B == ButtonState.Pressed && last.Buttons.B == ButtonState.Released && Guide.IsVisible == false)
                    {
                        Leaderboard.Visible = false;
                        Leaderboard.BlocksDraw = false;
                        Leaderboard.BlocksInput = false;
                        Leaderboard.BlocksUpdate = false;
                        Leaderboard.Components.Clear();
                        selectedmenuoption = 0;
                        MainMenu.Visible = true;
                    }
                    // Polled only while load is set. When that selector finishes with a connected
                    // device, the leaderboard is rebuilt from a fresh read of the save.
                    if (load && result.IsCompleted)
                    {
                        if (PotentialEngine.Engine.device != null && PotentialEngine.Engine.device.IsConnected)
                        {
                            loadeddata = LoadSave.LoadGame(PotentialEngine.Engine.device);
                            Leaderboard.Components.Clear();
                            new Scores(loadeddata, lboard, Leaderboard);
                        }
                        load = false;
                    }
                }
                else if (Credits.Visible && !Purchase.Visible)
                {
                    // B returns to the menu with entry 0 highlighted and clears the credit
                    // components.
                    if (currentState.Buttons.B == ButtonState.Pressed && last.Buttons.B == ButtonState.Released)
                    {
                        Credits.Visible = false;
                        Credits.BlocksDraw = false;
                        Credits.BlocksInput = false;
                        Credits.BlocksUpdate = false;
                        Credits.Components.Clear();
                        selectedmenuoption = 0;
                        MainMenu.Visible = true;
                    }
                }
                else if (MainGame.Visible && !Purchase.Visible)
                {
                    // board.back2menu marks a board that has ended. This part handles storage,
                    // sign-in and the return to the menu. The else part below handles play and
                    // pause.
                    if (board.back2menu == true)
                    {


                        // When the board reports a missing device, the selector reopens once.
                        // Clearing the flag keeps it from reopening on every frame.
                        if (board.devicemissing == true && !Guide.IsTrialMode && Guide.IsVisible == false)
                        {
                            result = Guide.BeginShowStorageDeviceSelector(GetDevice, null);
                            board.devicemissing = false;
                        }
                        if (!Guide.IsTrialMode && currentState.Buttons.Y == ButtonState.Pressed && last.Buttons.Y == ButtonState.Released && Guide.IsVisible == false)
                            result = Guide.BeginShowStorageDeviceSelector(GetDevice, null);

                        // While back2menu is false the code waits for Start. Once it is true the
                        // Start press has happened, and teardown waits for the fade.
                        if (back2menu == false)
                        {
                            // In trial mode the && stops before result is read. Once a selector
                            // has finished and the Guide is closed, a one-pane sign-in is shown if
                            // no gamer is signed in on the controlling pad. signinattempt limits
                            // this to once per board.
                            if (!Guide.IsTrialMode && result.IsCompleted && !Guide.IsVisible)
                            {
                                if (!signinattempt)
                                {
                                    if (Gamer.SignedInGamers[PotentialEngine.Engine.index] == null)
                                        Guide.ShowSignIn(1, false);
                                    signinattempt = true;
                                }
                            }
                            // In the full game with a connected device, Start saves the high score
                            // for the gamer on the controlling pad. It then stops the music,
                            // clears MainGame's block flags and sets back2menu. The menu track
                            // starts only after teardown.
                            if (currentState.Buttons.Start == ButtonState.Pressed && last.Buttons.Start == ButtonState.Released && Guide.IsVisible == false)
                            {
                                fade.Color = Color.Black;
                                fade.Enabled = true;
                                if (!Guide.IsTrialMode)
                                {
                                    if (PotentialEngine.Engine.device != null && PotentialEngine.Engine.device.IsConnected)
                                        board.SaveHighScore(Gamer.SignedInGamers[PotentialEngine.Engine.index]);
                                }
                                MediaPlayer.Stop();
                                MainGame.BlocksDraw = false;
                                MainGame.BlocksInput = false;
                                MainGame.BlocksUpdate = false;
                                selectedmenuoption = 0;
                                back2menu = true;


                            }
                        }
                        else
                        {
                            // Teardown waits for the fade to cover the screen. The board's
                            // song-change handler is removed, the board is unloaded and dropped,
                            // the camera goes back to its menu position, and the menu track is
                            // restarted on repeat.
                            if (fade.clearout == true)
                            {
                                MainGame.Visible = false;
                                MainGame.Components.Clear();
                                board.back2menu = false;
                                MediaPlayer.ActiveSongChanged -= board.MediaPlayer_MediaStateChanged;
                                board.UnLoadContent();
                                board = null;
                                back2menu = false;
                                camera.Position = new Vector3(0, 0, 100);
                                MediaPlayer.Play(music[0]);
                                currentsong = music[0];
                                MainMenu.Visible = true;
                                MediaPlayer.IsRepeating = true;

                            }
                        }
                    }
                    else
                    {

                        // While paused, the music is paused again on any frame it is found
                        // playing. In trial mode, X runs the same purchase flow as the main menu.
                        if (Pause.Visible)
                        {
                            if (MediaPlayer.State == MediaState.Playing)
                                MediaPlayer.Pause();
                            if (Guide.IsTrialMode && currentState.Buttons.X == ButtonState.Pressed && last.Buttons.X == ButtonState.Released && Guide.IsVisible == false)
                            {
                                SignedInGamer g = Gamer.SignedInGamers[PotentialEngine.Engine.index];
                                if (g == null || !g.IsSignedInToLive)
                                {
                                    String title = "Warning";
                                    String text = "You must be signed in with an XBOX Live enabled profile to purchase this game.";
                                    string[] buttons = { "OK" };
                                    Guide.BeginShowMessageBox(title, text, buttons, 0, MessageBoxIcon.Warning, confirmwarning, null);
                                }
                                else
                                    Guide.ShowMarketplace(PotentialEngine.Engine.index);
                            }
                        }
                        // Back while paused leaves at once, with no fade and no save. Music stops
                        // before the song-change handler is removed. The board is unloaded and
                        // dropped, and the menu is restored with its track on repeat, as in the
                        // faded teardown above.
                        if (currentState.Buttons.Back == ButtonState.Pressed && last.Buttons.Back == ButtonState.Released)
                        {
                            if (Pause.Visible)
                            {
                                Pause.Visible = false;
                                Pause.BlocksDraw = false;
                                Pause.BlocksInput = false;
                                Pause.BlocksUpdate = false;
                                MediaPlayer.Stop();
                                MediaPlayer.ActiveSongChanged -= board.MediaPlayer_MediaStateChanged;
                                MainGame.BlocksDraw = false;
                                MainGame.BlocksInput = false;
                                MainGame.BlocksUpdate = false;
                                MainGame.Visible = false;
                                MainGame.Components.Clear();
                                board.back2menu = false;
                                board.UnLoadContent();
                                board = null;
                                back2menu = false;
                                camera.Position = new Vector3(0, 0, 100);
                                MediaPlayer.Play(music[0]);
                                currentsong = music[0];
                                selectedmenuoption = 0;
                                MainMenu.Visible = true;
                                MediaPlayer.IsRepeating = true;
                            }
                        }
                        // Opening the Guide or disconnecting the controlling pad pauses the game
                        // if it is not already paused.
                        if (Guide.IsVisible || !PotentialEngine.Engine.gpad.IsConnected)
                        {
                            if (!Pause.Visible)
                            {
                                Pause.Visible = true;
                                Pause.BlocksInput = true;
                                Pause.BlocksUpdate = true;
                                MediaPlayer.Pause();
                            }
                        }
                        
                        // Start toggles pause. Resuming clears all three of Pause's block flags
                        // and resumes the music.
                        if (currentState.Buttons.Start == ButtonState.Pressed && last.Buttons.Start == ButtonState.Released)
                        {
                            if (!Pause.Visible)
                            {
                                Pause.Visible = true;
                                Pause.BlocksInput = true;
                                Pause.BlocksUpdate = true;
                                MediaPlayer.Pause();
                            }
                            else
                            {
                                Pause.Visible = false;
                                Pause.BlocksDraw = false;
                                Pause.BlocksInput = false;
                                Pause.BlocksUpdate = false;
                                MediaPlayer.Resume();
                            }
                        }
                    }
                }
                else if (Purchase.Visible)
                {
                    // Once the game is no longer in trial mode, the purchase screen hides and is
                    // disabled on the next frame.
                    if (!Guide.IsTrialMode)
                    {
                        Purchase.Visible = false;
                        Purchase.BlocksDraw = false;
                        Purchase.BlocksInput = false;
                        Purchase.BlocksUpdate = false;
                        Purchase.Disable();
                    }
                    else
                    {
                        // X runs the purchase flow, and B quits the game from the purchase screen.
                        if (currentState.Buttons.X == ButtonState.Pressed && last.Buttons.X == ButtonState.Released)
                        {
                            SignedInGamer g = Gamer.SignedInGamers[PotentialEngine.Engine.index];
                            if (g == null || !g.IsSignedInToLive)
                            {
                                String title = "Warning";
                                String text = "You must be signed in with an XBOX Live enabled profile to purchase this game.";
                                string[] buttons = { "OK" };
                                Guide.BeginShowMessageBox(title, text, buttons, 0, MessageBoxIcon.Warning, confirmwarning, null);
                            }
                            else
                                Guide.ShowMarketplace(PotentialEngine.Engine.index);
                        }
                        if (currentState.Buttons.B == ButtonState.Pressed && last.Buttons.B == ButtonState.Released)
                        {
                            this.Exit();
                        }
                    }
                }

            }
            // base.Update runs the registered game components, including the gamer services
            // component added in the constructor.
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // The engine draws its sprite batch components first, and base.Draw follows.
            PotentialEngine.Engine.Draw(gameTime, PotentialEngine.ComponentType.SpriteBatch);
            base.Draw(gameTime);
        }
        /// <summary>
        /// Shrinks the viewport around its centre. border is half of the leftover share, so percent
        /// 0.8 gives a border of 0.1. On a 1280x720 viewport that yields X 128, Y 72, Width 1024
        /// and Height 576. X and Y are computed from the border alone, not added to the viewport's
        /// own X and Y.
        /// </summary>
        protected Rectangle GetTitleSafeArea(float percent)
        {
            Rectangle result = new Rectangle(PotentialEngine.Engine.GraphicsDevice.Viewport.X,
                                             PotentialEngine.Engine.GraphicsDevice.Viewport.Y,
                                             PotentialEngine.Engine.GraphicsDevice.Viewport.Width,
                                             PotentialEngine.Engine.GraphicsDevice.Viewport.Height);
            float border = (1 - percent) / 2;
            result.X = (int)(border * result.Width);
            result.Y = (int)(border * result.Height);
            result.Width = (int)(percent * result.Width);
            result.Height = (int)(percent * result.Height);

            return result;
        }
        /// <summary>
        /// Callback for every storage selector. It stores the chosen device in Engine.device, which
        /// Update reads only after checking that it is non-null and connected.
        /// </summary>
        void GetDevice(IAsyncResult result)
        {
            PotentialEngine.Engine.device = Guide.EndShowStorageDeviceSelector(result);
        }
        /// <summary>
        /// Fills the remaining slots of the static arrays: sound effects 0 and 1, songs 1 to 12,
        /// level textures 1 to 12, and the Random textures in slots 13 to 22, so Random n lands at
        /// index 12 + n.
        /// </summary>
        void LoadAssests()
        {
            soundeffect[0] = PotentialEngine.Engine.Content.Load<SoundEffect>("Content/SoundEffects/Whoosh4");
            soundeffect[1] = PotentialEngine.Engine.Content.Load<SoundEffect>("Content/SoundEffects/Disappear");
            music[1] = PotentialEngine.Engine.Content.Load<Song>("Content/Songs/Level1");
            music[2] = PotentialEngine.Engine.Content.Load<Song>("Content/Songs/Level2");
            music[3] = PotentialEngine.Engine.Content.Load<Song>("Content/Songs/Level3");
            music[4] = PotentialEngine.Engine.Content.Load<Song>("Content/Songs/Level4");
            music[5] = PotentialEngine.Engine.Content.Load<Song>("Content/Songs/Level5");
            music[6] = PotentialEngine.Engine.Content.Load<Song>("Content/Songs/Level6");
            music[7] = PotentialEngine.Engine.Content.Load<Song>("Content/Songs/Level7");
            music[8] = PotentialEngine.Engine.Content.Load<Song>("Content/Songs/Level8");
            music[9] = PotentialEngine.Engine.Content.Load<Song>("Content/Songs/Level9");
            music[10] = PotentialEngine.Engine.Content.Load<Song>("Content/Songs/Level10");
            music[11] = PotentialEngine.Engine.Content.Load<Song>("Content/Songs/Level11");
            music[12] = PotentialEngine.Engine.Content.Load<Song>("Content/Songs/Level12");
            levels[1] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Level1");
            levels[2] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Level2");
            levels[3] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Level3");
            levels[4] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Level4");
            levels[5] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Level5");
            levels[6] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Level6");
            levels[7] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Level7");
            levels[8] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Level8");
            levels[9] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Level9");
            levels[10] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Level10");
            levels[11] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Level11");
            levels[12] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Level12");
            levels[13] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Random1");
            levels[14] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Random2");
            levels[15] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Random3");
            levels[16] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Random4");
            levels[17] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Random5");
            levels[18] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Random6");
            levels[19] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Random7");
            levels[20] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Random8");
            levels[21] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Random9");
            levels[22] = PotentialEngine.Engine.Content.Load<Texture2D>("Content/Textures/Levels/Random10");
        }
        /// <summary>
        /// Unloads by name the same assets LoadAssests loads. The Level0 song and texture and the
        /// screen textures loaded in LoadContent are not in this list.
        /// </summary>
        void UnLoadAssests()
        {
            PotentialEngine.Engine.Content.Unload("Content/SoundEffects/Whoosh4");
            PotentialEngine.Engine.Content.Unload("Content/SoundEffects/Disappear");
            PotentialEngine.Engine.Content.Unload("Content/Songs/Level1");
            PotentialEngine.Engine.Content.Unload("Content/Songs/Level2");
            PotentialEngine.Engine.Content.Unload("Content/Songs/Level3");
            PotentialEngine.Engine.Content.Unload("Content/Songs/Level4");
            PotentialEngine.Engine.Content.Unload("Content/Songs/Level5");
            PotentialEngine.Engine.Content.Unload("Content/Songs/Level6");
            PotentialEngine.Engine.Content.Unload("Content/Songs/Level7");
            PotentialEngine.Engine.Content.Unload("Content/Songs/Level8");
            PotentialEngine.Engine.Content.Unload("Content/Songs/Level9");
            PotentialEngine.Engine.Content.Unload("Content/Songs/Level10");
            PotentialEngine.Engine.Content.Unload("Content/Songs/Level11");
            PotentialEngine.Engine.Content.Unload("Content/Songs/Level12");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Level1");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Level2");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Level3");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Level4");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Level5");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Level6");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Level7");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Level8");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Level9");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Level10");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Level11");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Level12");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Random1");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Random2");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Random3");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Random4");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Random5");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Random6");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Random7");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Random8");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Random9");
            PotentialEngine.Engine.Content.Unload("Content/Textures/Levels/Random10");
        }
    }
}
