using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using ProjectMercury.Renderers;
using ProjectMercury;
using ProjectMercury.Emitters;
using PotentialEngine;

namespace Escapism
{
    public partial class Board : Component
    {
        //Board Stuff (non a lot of this is private)
        private int Width = Engine.GraphicsDevice.Viewport.Width;
        private int Height = Engine.GraphicsDevice.Viewport.Height;
        public bool gamestarted = false; //added to pause... if on the start screen... then the pause function doesnt work (apparently).
        private bool newgame = true; //added to stop the pause function after pausing... when the song switches levels.
        Random rand = new Random();
        private int currentlevel;
        private int highestlevel;
        private uint highscore;
        private bool randomness;
        private uint score = 0;
        bool Aused = false;
        bool Bused = false;
        bool Xused = false;
        bool Acanbeused = true;
        bool Bcanbeused = true;
        bool Xcanbeused = true;
        int x;
        int y;
        /// <summary>
        /// Reading this always gives a rectangle at (0, 0). Setting it keeps only the width and
        /// height of the value given.
        /// </summary>
        public Rectangle Rectangle 
        { 
            get 
            { 
                return new Rectangle(0, 0, Width, Height); 
            } 
            set 
            { 
                Width = value.Width;
                Height = value.Height;
            } 
        }

        //Functions in Board
        Camera camera = Engine.Services.GetService<Camera>();
        int cameraview = 0; //currently set to the middle camera position... 0 = start game point; 1 = spawn pt; 2 = whole board; 3 = go up
        private uint onerevscore = 0;
        bool specialready = false;

        //Fourth Dimension Stuff
        Sphere fallingsphere; //the 'sphere' involved in the 4rth dimension... this sphere's positions
        uint special = 0;
        bool spherefalling = false;
        bool qsoundeffect = false; //added for the pause screen... when you unpause... you get the sound effect here.
        /// <summary>
        /// The board is an 8 by 8 grid of spheres, indexed [column, row] or [row, column] as set by
        /// the code that fills it.
        /// </summary>
        internal Sphere[,] Spheres = new Sphere[8, 8];

        //Game ending stuff
        public bool back2menu = false;
        bool gameOver = false;
        /// <summary>
        /// This returns back2menu, not gameOver, so it only reports true once the board is set to
        /// go back to the menu.
        /// </summary>
        public bool GameOver
        {
            get
            {
                return back2menu;                
            }
        }

        //Pause function & device stuff
        public bool devicemissing = false;

        //Cool Effects for the board
        private double seconds = 0; //Seconds Counting...
        private float timerotation = 0.0f; //for the 4rth dimension device
        private float timehandrate = 0.5f; //for the time hand... this is changed to inrease difficulty
        /// <summary>
        /// This starts at 1.25 seconds, but every level change overwrites it. The values used range
        /// from 0.25 to 1.5, and smaller means faster drops.
        /// </summary>
        private float fallinterval = 1.25f;  //time between sphere drops for the 4rth dimension device... or seconds to decrease...

        //all the content is here...
        Model timehand;
        Model grid;
        Texture2D currentleveltexture; //current level
        Texture2D[] colortexture = new Texture2D[8]; //color textures for the spheres
        Texture2D[] special_colors = new Texture2D[4]; //special orbs colors
        Texture2D scoreboard;
        Texture2D start;
        Texture2D end;
        Texture2D endt; //for a trial game.
        SpriteFont scoretext; //this was the worst font ever here... I had to use specific parts of the font to display numbers for the special orbs... lmao
        GamePadState currentstate;

        //SOUND EFFECTS/
        SoundEffect sphereSE;

        //BACKGROUND
        Texture2D boardtexture; //here to see the color of board background for each level...

        //Particle Emitters
        LineEmitter emitterRed;
        LineEmitter emitterGreen;
        LineEmitter emitterBlue;
        private float sphereemitterscale = 200;

        //music stuff
        Song currentlevelsong;
        bool musicplaying;

        //Key Spamming Stuff
        int righttime = 0;
        bool rightheld = false; //these will be used to initially rotate... press rtrigger one time will rotate... heid down for a few seconds = play key spam sound
        int lefttime = 0;
        bool leftheld = false;

        /// <summary>
        /// Builds the board for level 1. hlevel and hscore are the best level and score reached so
        /// far. random picks random backgrounds and songs from the start instead of the fixed level
        /// order. Content is loaded here, so this must run after the engine's content manager and
        /// graphics device exist.
        /// </summary>
        public Board(int hlevel, uint hscore, bool random, PotentialEngine.GameScreen Parent)
            : base(Parent)
        {
            // Sphere content is loaded before anything else on the board that may use it.
            Sphere.LoadContent();
            Limits();

            //Initializing the level...
            currentlevel = 1; //<- this may depend... could be tutorial for now... which will be level 1
            highestlevel = hlevel;
            highscore = hscore;
            randomness = random;
            int currentlevelint;
            if (randomness)
            {
                // Random backgrounds are drawn from 1 to 22 and songs from 1 to 12, because the
                // upper bound is excluded. The two are picked independently, so a background need
                // not match its song.
                currentlevelint = rand.Next(1, 23);
                int songint = rand.Next(1, 13);
                currentleveltexture = Game1.levels[currentlevelint];
                currentlevelsong = Game1.music[songint];
            }
            else
            {
                // In fixed mode level 1 uses background 1 and song 1.
                currentleveltexture = Game1.levels[currentlevel];
                currentlevelsong = Game1.music[currentlevel];
                currentlevelint = currentlevel;
            }
            // The song must not loop. The level change in MediaPlayer_MediaStateChanged relies on
            // the song stopping when it ends.
            MediaPlayer.IsRepeating = false;
            // The chosen song is stored but not played here. Playback is left to code outside this
            // constructor.
            Game1.currentsong = currentlevelsong;

            ///////////////////////////////////
            camera.Position = new Vector3(0, 0, 100); //this is the camera's starting position... before u push start (will probably change...
            camera.Target = Vector3.Zero; //this is the camera's target...


            /////SCOREBOARD START/////
            Rectangle = GetTitleSafeArea(0.80f); //don't remember how this is used...
            timehand = Engine.Content.Load<Model>("Content/Models/TimeHand2"); //this is the time hand
            grid = Engine.Content.Load<Model>("Content/Models/board21"); //this is the current "board"

            sphereSE = Game1.soundeffect[1];


            /////DRAWING THE SPHERES////////
            x = 0;
            y = 0;

            //Color Textures for the Spheres
            colortexture[0] = Engine.Content.Load<Texture2D>("Content/Textures/Colors/RedTexture");
            colortexture[1] = Engine.Content.Load<Texture2D>("Content/Textures/Colors/GreenTexture");
            colortexture[2] = Engine.Content.Load<Texture2D>("Content/Textures/Colors/BlueTexture");
            colortexture[3] = Engine.Content.Load<Texture2D>("Content/Textures/Colors/YellowTexture");
            colortexture[4] = Engine.Content.Load<Texture2D>("Content/Textures/Colors/WhiteTexture");
            // Index 5 is never loaded. No board colour case below uses it.
            colortexture[6] = Engine.Content.Load<Texture2D>("Content/Textures/Colors/GrayTexture");
            colortexture[7] = Engine.Content.Load<Texture2D>("Content/Textures/Colors/BlackTexture");

            //Textures/Screens...
            scoreboard = Engine.Content.Load<Texture2D>("Content/Screens/Scoreboard");

            //Colors of the balls which show superspheres
            special_colors[0] = Engine.Content.Load<Texture2D>("Content/Screens/Special");
            special_colors[1] = Engine.Content.Load<Texture2D>("Content/Screens/Red");
            special_colors[2] = Engine.Content.Load<Texture2D>("Content/Screens/Green");
            special_colors[3] = Engine.Content.Load<Texture2D>("Content/Screens/Blue");

            scoretext = Engine.Content.Load<SpriteFont>("Content/ScoreMiramo");
            /////SCOREBOARD END/////

            /////START SCREEN/////
            start = Engine.Content.Load<Texture2D>("Content/Screens/StartGame");
            /////START SCREEN END/////

            /////END SCREEN/////
            end = Engine.Content.Load<Texture2D>("Content/Screens/GameOver");
            endt = Engine.Content.Load<Texture2D>("Content/Screens/GameOverTrial");
            /////END SCREEN END/////

            /////BOARD TEXTURE/////

            switch (currentlevelint)
            {
                case 1:
                    boardtexture = colortexture[4]; //for now.. white for level 1...
                    break;
                case 2:
                    boardtexture = colortexture[4]; //for now.. white for level 2...
                    break;
                case 3:
                    boardtexture = colortexture[4]; //for now.. white for level 3...
                    break;
                case 4:
                    boardtexture = colortexture[4]; //for now.. white for level 4...
                    break;
                case 5:
                    boardtexture = colortexture[4]; //for now.. white for level 5...
                    break;
                case 6:
                    boardtexture = colortexture[3]; //for now.. yellow for level 6...
                    break;
                case 7:
                    boardtexture = colortexture[4]; //for now.. white for level 7...
                    break;
                case 8:
                    boardtexture = colortexture[4]; //for now.. white for level 8...
                    break;
                case 9:
                    boardtexture = colortexture[3]; //for now.. yellow for level 9...
                    break;
                case 10:
                    boardtexture = colortexture[4]; //for now.. white for level 10...
                    break;
                case 11:
                    boardtexture = colortexture[4]; //for now.. white for level 11...
                    break;
                case 12:
                    boardtexture = colortexture[4]; //for now.. white for level 12...
                    break;
                case 13:
                    boardtexture = colortexture[2]; //for now.. blue for level 13...
                    break;
                case 14:
                    boardtexture = colortexture[7]; //for now.. black for level 14...
                    break;
                case 15:
                    boardtexture = colortexture[0]; //for now.. red for level 15...
                    break;
                case 16:
                    boardtexture = colortexture[3]; //for now.. yellow for level 16...
                    break;
                case 17:
                    boardtexture = colortexture[7]; //for now.. black for level 17...
                    break;
                case 18:
                    boardtexture = colortexture[4]; //for now.. white for level 18...
                    break;
                case 19:
                    boardtexture = colortexture[4]; //for now.. white for level 19...
                    break;
                case 20:
                    boardtexture = colortexture[7]; //for now.. black for bonus level 1...
                    break;
                case 21:
                    boardtexture = colortexture[3]; //for now.. yellow for bonus level 2...
                    break;
                case 22:
                    boardtexture = colortexture[2]; //for now.. blue for bonus level 3...
                    break;
            }

            /////PARTICLE EMITTERS/////

            //RED EMITTER
            emitterRed = new LineEmitter();
            // All three emitters share budget, length, release count, scale, opacity, lifetime and
            // texture. Red releases at speed 50 and green and blue at 100, so red particles spread
            // less.
            emitterRed.Budget = 200;
            emitterRed.Length = 675;
            emitterRed.Angle = 0.0f;
            emitterRed.ReleaseQuantity = 20;
            emitterRed.ReleaseScale = 150;
            emitterRed.ReleaseSpeed = new VariableFloat { Value = 50, Variation = 1 };
            emitterRed.ReleaseColour = Color.Red.ToVector3();
            // At 0.2 opacity with additive blending, overlapping red, green and blue particles add
            // up toward white rather than covering one another.
            emitterRed.ReleaseOpacity = new VariableFloat { Value = 0.2f, Variation = 0.0f };
            emitterRed.Term = 0.1f;
            emitterRed.ParticleTexture = Engine.Content.Load<Texture2D>("Content/Textures/Particle006");
            emitterRed.BlendMode = BlendMode.Additive;
            emitterRed.Name = "Red Emitter";
            // Initialise comes last, after every property is set, because the emitter is prepared
            // from the values in place at that point.
            emitterRed.Initialise();

            //GREEN EMITTER
            emitterGreen = new LineEmitter();
            emitterGreen.Budget = 200;
            emitterGreen.Length = 675;
            emitterGreen.Angle = 0.0f;
            emitterGreen.ReleaseQuantity = 20;
            emitterGreen.ReleaseScale = 150;
            emitterGreen.ReleaseSpeed = new VariableFloat { Value = 100, Variation = 1 };
            emitterGreen.ReleaseColour = Color.Green.ToVector3();
            emitterGreen.ReleaseOpacity = new VariableFloat { Value = 0.2f, Variation = 0.0f };
            emitterGreen.Term = 0.1f;
            emitterGreen.ParticleTexture = Engine.Content.Load<Texture2D>("Content/Textures/Particle006");
            emitterGreen.BlendMode = BlendMode.Additive;
            emitterGreen.Name = "Green Emitter";
            emitterGreen.Initialise();

            //BLUE EMITTER
            emitterBlue = new LineEmitter();
            emitterBlue.Budget = 200;
            emitterBlue.Length = 675;
            emitterBlue.Angle = 0.0f;
            emitterBlue.ReleaseQuantity = 20;
            emitterBlue.ReleaseScale = 150;
            emitterBlue.ReleaseSpeed = new VariableFloat { Value = 100, Variation = 1 };
            emitterBlue.ReleaseColour = Color.Blue.ToVector3();
            emitterBlue.ReleaseOpacity = new VariableFloat { Value = 0.2f, Variation = 0.0f };
            emitterBlue.Term = 0.1f;
            emitterBlue.ParticleTexture = Engine.Content.Load<Texture2D>("Content/Textures/Particle006");
            emitterBlue.BlendMode = BlendMode.Additive;
            emitterBlue.Name = "Blue Emitter";
            emitterBlue.Initialise();
        }

        /// <summary>
        /// Handles a change in MediaPlayer's state. When the current song has run to its end and
        /// the game is live, it advances to the next level, sets the time hand speed and the sphere
        /// drop interval for that level, and picks a new background, board colour and song. It does
        /// nothing while paused, before the first level has begun (newgame), or once the player is
        /// heading back to the menu.
        /// </summary>
        public void MediaPlayer_MediaStateChanged(object sender, EventArgs e)
        {
            // All three flags must be false. Pausing stops the music too, so without this check a
            // pause would count as a song ending and jump to another level with its own song.
            if (!(Game1.Pause.Visible) && !(newgame) && !(back2menu)) //for the pause mechanism... without this... the song will change levels when you pause the game, which will make its own song...
            {
                // A Stopped state is only treated as a song ending if this board had music
                // playing. Other state changes, like Paused or Playing, are ignored.
                if (MediaPlayer.State == MediaState.Stopped && musicplaying == true)
                {
                    // This is cleared before the next song starts, so a second Stopped event for
                    // the same ending cannot advance the level twice.
                    musicplaying = false;
                    // The level counts up once per finished song. The board starts at 1 (set in
                    // the constructor), so the first song ending makes this 2.
                    currentlevel++;
                    int t;
                    int currentlevelint;
                    int songint;

                    // Only levels up to 12 that are not in random mode follow the fixed table
                    // below. For example, level 13, or any level once randomness is true, gives t
                    // = 0, which falls through to the default case.
                    if (currentlevel <= 12 && randomness == false)
                    {
                        t = currentlevel;
                    }
                    else
                    {
                        t = 0;
                        // Once set, this stays true for the rest of the board's life. After level
                        // 12, every later level is random even if the player chose fixed levels.
                        randomness = true;
                    }

                    // Each case sets timehandrate (how fast the time hand turns) and fallinterval
                    // (seconds between sphere drops). In the fixed cases the level number doubles
                    // as the index into both Game1.levels and Game1.music, so those tables need
                    // entries for 1 to 12.
                    switch (t)
                    {
                        case 1:
                            timehandrate = 0.5f;
                            fallinterval = 1.5f;
                            currentlevelint = rand.Next(1, 23);
                            songint = rand.Next(1, 13);
                            break;
                        case 2:
                            timehandrate = 1;
                            fallinterval = 1;
                            currentlevelint = currentlevel;
                            songint = currentlevel;
                            break;
                        case 3:
                            timehandrate = 0.5f;
                            fallinterval = 1;
                            currentlevelint = currentlevel;
                            songint = currentlevel;
                            break;
                        case 4:
                            timehandrate = 1;
                            fallinterval = 1;
                            currentlevelint = currentlevel;
                            songint = currentlevel;
                            break;
                        case 5:
                            timehandrate = 1;
                            fallinterval = 1.5f;
                            currentlevelint = currentlevel;
                            songint = currentlevel;
                            break;
                        case 6:
                            timehandrate = 1;
                            fallinterval = 1;
                            currentlevelint = currentlevel;
                            songint = currentlevel;
                            break;
                        case 7:
                            timehandrate = 2;
                            fallinterval = 1.5f;
                            currentlevelint = currentlevel;
                            songint = currentlevel;
                            break;
                        case 8:
                            timehandrate = 0.5f;
                            fallinterval = 1.5f;
                            currentlevelint = currentlevel;
                            songint = currentlevel;
                            break;
                        case 9:
                            timehandrate = 0.5f;
                            fallinterval = 0.75f;
                            currentlevelint = currentlevel;
                            songint = currentlevel;
                            break;
                        case 10:
                            timehandrate = 2;
                            fallinterval = 1;
                            currentlevelint = currentlevel;
                            songint = currentlevel;
                            break;
                        case 11:
                            timehandrate = 0.5f;
                            fallinterval = 1.25f;
                            currentlevelint = currentlevel;
                            songint = currentlevel;
                            break;
                        case 12:
                            timehandrate = 2;
                            fallinterval = 0.25f;
                            currentlevelint = currentlevel;
                            songint = currentlevel;
                            break;
                        // Random mode draws the speed and drop interval from ranges that cover the
                        // same values the fixed table uses: 0.5 to 2 and 0.25 to 1.5.
                        default: //random levels just need song changed... and music...
                            timehandrate = RandomHelper.NextFloat(0.5f, 2);
                            fallinterval = RandomHelper.NextFloat(0.25f, 1.5f);
                            // Random.Next excludes its upper bound, so backgrounds run from 1 to
                            // 22 and songs from 1 to 12. This matches the 22 cases in the board
                            // colour switch below.
                            currentlevelint = rand.Next(1, 23);
                            songint = rand.Next(1, 13);
                            break;
                    }
                    // The board colour follows the chosen background index, not the level count.
                    // If a value were outside 1 to 22, boardtexture would keep the previous
                    // level's colour.
                    switch (currentlevelint)
                    {
                        case 1:
                            boardtexture = colortexture[4]; //for now.. white for level 1...
                            break;
                        case 2:
                            boardtexture = colortexture[4]; //for now.. white for level 2...
                            break;
                        case 3:
                            boardtexture = colortexture[4]; //for now.. white for level 3...
                            break;
                        case 4:
                            boardtexture = colortexture[4]; //for now.. white for level 4...
                            break;
                        case 5:
                            boardtexture = colortexture[4]; //for now.. white for level 5...
                            break;
                        case 6:
                            boardtexture = colortexture[3]; //for now.. yellow for level 6...
                            break;
                        case 7:
                            boardtexture = colortexture[4]; //for now.. white for level 7...
                            break;
                        case 8:
                            boardtexture = colortexture[4]; //for now.. white for level 8...
                            break;
                        case 9:
                            boardtexture = colortexture[3]; //for now.. yellow for level 9...
                            break;
                        case 10:
                            boardtexture = colortexture[4]; //for now.. white for level 10...
                            break;
                        case 11:
                            boardtexture = colortexture[4]; //for now.. white for level 11...
                            break;
                        case 12:
                            boardtexture = colortexture[4]; //for now.. white for level 12...
                            break;
                        case 13:
                            boardtexture = colortexture[2]; //for now.. blue for level 13...
                            break;
                        case 14:
                            boardtexture = colortexture[7]; //for now.. black for level 14...
                            break;
                        case 15:
                            boardtexture = colortexture[0]; //for now.. red for level 15...
                            break;
                        case 16:
                            boardtexture = colortexture[3]; //for now.. yellow for level 16...
                            break;
                        case 17:
                            boardtexture = colortexture[7]; //for now.. black for level 17...
                            break;
                        case 18:
                            boardtexture = colortexture[4]; //for now.. white for level 18...
                            break;
                        case 19:
                            boardtexture = colortexture[4]; //for now.. white for level 19...
                            break;
                        case 20:
                            boardtexture = colortexture[7]; //for now.. black for bonus level 1...
                            break;
                        case 21:
                            boardtexture = colortexture[3]; //for now.. yellow for bonus level 2...
                            break;
                        case 22:
                            boardtexture = colortexture[2]; //for now.. blue for bonus level 3...
                            break;
                    }
                    // Index 0 of levels and music is never chosen here or in the constructor.
                    // Every pick starts at 1.
                    currentleveltexture = Game1.levels[currentlevelint];
                    currentlevelsong = Game1.music[songint];
                    // The new song starts right away. Because IsRepeating is false, this song will
                    // stop on its own at its end and raise this handler again. The handler is
                    // removed before it is added, so the board keeps a single subscription.
                    MediaPlayer.Play(currentlevelsong);
                    Game1.currentsong = currentlevelsong;
                    MediaPlayer.ActiveSongChanged -= new EventHandler(MediaPlayer_MediaStateChanged);
                    MediaPlayer.ActiveSongChanged += new EventHandler(MediaPlayer_MediaStateChanged);
                }
            }
        }
    }
}
