using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using ProjectMercury.Renderers;

namespace PotentialEngine
{
    /// <summary>
    /// The kinds of components the engine draws. The game only draws sprite batch components.
    /// </summary>
    public enum ComponentType
    {
        /// <summary>Components drawn with the engine's SpriteBatch.</summary>
        SpriteBatch
    }

    /// <summary>
    /// The engine's shared state, its stack of screens, and the update and draw of those screens.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// The screens, from the bottom (the first created) to the top (the last created).
        /// </summary>
        internal static List<GameScreen> GameScreens = new List<GameScreen>();

        /// <summary>The graphics device the engine draws on.</summary>
        public static GraphicsDevice GraphicsDevice { get; set; }

        /// <summary>The game's graphics device manager.</summary>
        public static GraphicsDeviceManager GraphicsDeviceManager { get; set; }

        /// <summary>The sprite batch shared by every component.</summary>
        public static SpriteBatch SpriteBatch { get; set; }

        /// <summary>The content manager that loads and unloads the game's assets.</summary>
        public static EngineContentManager Content { get; set; }

        /// <summary>The services shared by the components, such as the camera.</summary>
        public static ServiceContainer Services { get; set; }

        /// <summary>The renderer for the particle emitters.</summary>
        public static PointSpriteRenderer PointRenderer { get; set; }

        /// <summary>The sprite batch renderer for particle emitters.</summary>
        public static SpriteBatchRenderer SpriteRenderer { get; set; }

        /// <summary>The default font.</summary>
        public static SpriteFont SpriteFont { get; set; }

        /// <summary>The time of the last Update.</summary>
        public static GameTime GameTime { get; set; }

        /// <summary>
        /// The controlling pad.
        /// </summary>
        public static PlayerIndex index;

        /// <summary>
        /// The device of the controlling pad.
        /// </summary>
        public static GamepadDevice gpad;

        /// <summary>
        /// The storage device the player chose, or null.
        /// </summary>
        public static StorageDevice device;

        /// <summary>
        /// Makes the device, sprite batch, content manager and services afresh and empties the
        /// list of screens.
        /// </summary>
        public static void SetupEngine(GraphicsDeviceManager graphics)
        {
            GraphicsDevice = graphics.GraphicsDevice;
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            Services = new ServiceContainer();
            Content = new EngineContentManager(Services);
            GameScreens.Clear();
        }

        /// <summary>
        /// Updates the visible screens from the top down. A screen has its input disabled when a
        /// visible screen above it blocks input, and no screen below one that blocks update is
        /// updated.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            GameTime = gameTime;
            List<GameScreen> screens = new List<GameScreen>(GameScreens);
            bool inputBlocked = false;
            for (int i = screens.Count - 1; i >= 0; i--)
            {
                GameScreen screen = screens[i];
                if (!screen.Visible)
                {
                    continue;
                }
                screen.InputDisabled = inputBlocked;
                // Components may add or remove components and screens while they update.
                foreach (Component component in new List<Component>(screen.Components))
                {
                    component.Update();
                }
                if (screen.BlocksInput)
                {
                    inputBlocked = true;
                }
                if (screen.BlocksUpdate)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Draws the visible screens from the bottom up, starting at the topmost visible screen
        /// that blocks draw.
        /// </summary>
        public static void Draw(GameTime gameTime, ComponentType componentType)
        {
            int first = 0;
            for (int i = GameScreens.Count - 1; i >= 0; i--)
            {
                if (GameScreens[i].Visible && GameScreens[i].BlocksDraw)
                {
                    first = i;
                    break;
                }
            }
            for (int i = first; i < GameScreens.Count; i++)
            {
                if (GameScreens[i].Visible)
                {
                    foreach (Component component in GameScreens[i].Components)
                    {
                        component.Draw();
                    }
                }
            }
        }
    }
}
