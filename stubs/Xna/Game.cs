// Plain stand-in for XNA Game Studio 3.1 on the Xbox 360 (see README): the game class, its
// components and the fixed-step game loop of 1/60 s, driven by the pad script on Console.In.
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework
{
    /// <summary>Identifies one of the four controllers.</summary>
    public enum PlayerIndex
    {
        /// <summary>The first controller.</summary>
        One,
        /// <summary>The second controller.</summary>
        Two,
        /// <summary>The third controller.</summary>
        Three,
        /// <summary>The fourth controller.</summary>
        Four
    }

    /// <summary>A snapshot of the game clock for one frame.</summary>
    public class GameTime
    {
        /// <summary>Makes a snapshot from the total game time and the time of this frame.</summary>
        public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            TotalGameTime = totalGameTime;
            ElapsedGameTime = elapsedGameTime;
        }

        /// <summary>The game time since the start of the game.</summary>
        public TimeSpan TotalGameTime { get; }

        /// <summary>The game time since the last frame.</summary>
        public TimeSpan ElapsedGameTime { get; }
    }

    /// <summary>A component the game initializes.</summary>
    public interface IGameComponent
    {
        /// <summary>Called once before the game loads its content.</summary>
        void Initialize();
    }

    /// <summary>A component the game initializes and updates once a frame.</summary>
    public class GameComponent : IGameComponent
    {
        /// <summary>Makes a component for the given game.</summary>
        public GameComponent(Game game)
        {
            Game = game;
        }

        /// <summary>The game the component belongs to.</summary>
        public Game Game { get; }

        /// <summary>Called once before the game loads its content.</summary>
        public virtual void Initialize()
        {
        }

        /// <summary>Called once a frame from Game.Update.</summary>
        public virtual void Update(GameTime gameTime)
        {
        }
    }

    /// <summary>The game's components, in the order they were added.</summary>
    public class GameComponentCollection : Collection<IGameComponent>
    {
    }

    /// <summary>The base of the game: runs the game loop.</summary>
    public class Game : IDisposable
    {
        /// <summary>One frame of game time, 1/60 s as XNA counts it.</summary>
        static readonly TimeSpan step = TimeSpan.FromTicks(166667);

        /// <summary>Set by the GraphicsDeviceManager made for this game.</summary>
        internal GraphicsDeviceManager graphicsManager;

        bool exiting;

        /// <summary>
        /// Makes the game and resets the stand-in's shared state, so that every run starts alike.
        /// </summary>
        public Game()
        {
            MediaPlayer.Reset();
            Guide.Reset();
            GamePad.Reset();
        }

        /// <summary>The game's components.</summary>
        public GameComponentCollection Components { get; } = new GameComponentCollection();

        /// <summary>
        /// Runs the game loop until Exit is called or the pad's input ends, then unloads the content.
        /// </summary>
        public void Run()
        {
            graphicsManager.CreateDevice();
            Initialize();
            GraphicsDevice device = graphicsManager.GraphicsDevice;
            bool realTime = GamePad.Begin();
            Stopwatch clock = Stopwatch.StartNew();
            TimeSpan total = TimeSpan.Zero;
            while (!exiting)
            {
                if (realTime && total > clock.Elapsed)
                {
                    Thread.Sleep(total - clock.Elapsed);
                }
                if (!GamePad.Advance())
                {
                    break;
                }
                MediaPlayer.Advance(step);
                GameTime gameTime = new GameTime(total, step);
                Update(gameTime);
                device.BeginFrame();
                Draw(gameTime);
                device.EndFrame(total);
                total += step;
            }
            UnloadContent();
        }

        /// <summary>Ends the game loop after the current frame.</summary>
        public void Exit()
        {
            exiting = true;
        }

        /// <summary>Initializes the components, then calls LoadContent.</summary>
        protected virtual void Initialize()
        {
            for (int i = 0; i < Components.Count; i++)
            {
                Components[i].Initialize();
            }
            LoadContent();
        }

        /// <summary>Loads the game's content.</summary>
        protected virtual void LoadContent()
        {
        }

        /// <summary>Unloads the game's content when the loop ends.</summary>
        protected virtual void UnloadContent()
        {
        }

        /// <summary>Updates the game components.</summary>
        protected virtual void Update(GameTime gameTime)
        {
            for (int i = 0; i < Components.Count; i++)
            {
                (Components[i] as GameComponent)?.Update(gameTime);
            }
        }

        /// <summary>Draws the frame.</summary>
        protected virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>Disposes the components that are disposable.</summary>
        public void Dispose()
        {
            foreach (IGameComponent component in Components)
            {
                (component as IDisposable)?.Dispose();
            }
        }
    }
}
