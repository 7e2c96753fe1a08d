/*
 * Drives the engine directly, without a game. It builds screens and components by hand, calls
 * Engine.Update and Engine.Draw with a fixed frame, and reads the results from a shared log or the
 * fade's fields. Engine.GameScreens is cleared first wherever screens are used, so that screens
 * from other tests take no part.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using PotentialEngine;
using Xunit;

namespace Escapism.Tests
{
    /// <summary>
    /// The rules of the engine's screens, its content and the fade that every screen change rests on.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// One frame of 166667 ticks, about 16.67 ms, so 60 updates make one second of game time.
        /// </summary>
        static readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(166667));

        /// <summary>
        /// Writes its updates (with ! while its input is disabled) and draws to a log.
        /// </summary>
        class Probe : Component
        {
            /// <summary>
            /// Shared by all probes and reset before each round, so one string records the order in
            /// which screens were visited.
            /// </summary>
            public static string log;
            string name;

            public Probe(string name, GameScreen parent)
                : base(parent)
            {
                this.name = name;
            }

            public override void Update()
            {
                // The ! marks an update made while a screen above had disabled this screen's
                // input.
                log += "u" + name + (Parent.InputDisabled ? "! " : " ");
            }

            public override void Draw()
            {
                log += "d" + name + " ";
            }
        }

        [Fact]
        public void ScreensAboveBlockTheInputUpdateAndDrawOfThoseBelow()
        {
            // Screens stack in the order they are made: bottom first and hidden on top.
            Engine.GameScreens.Clear();
            new Probe("b", new GameScreen("bottom"));
            GameScreen middle = new GameScreen("middle");
            new Probe("m", middle);
            new Probe("t", new GameScreen("top"));
            GameScreen hidden = new GameScreen("hidden");
            new Probe("h", hidden);
            hidden.Visible = false;
            middle.BlocksInput = true;

            Probe.log = "";
            Engine.Update(frame);
            Engine.Draw(frame, ComponentType.SpriteBatch);
            // Updates run top down and draws bottom up. The hidden screen is neither updated nor
            // drawn, and the middle screen's input block reaches only the bottom one.
            Assert.Equal("ut um ub! db dm dt ", Probe.log);

            middle.BlocksUpdate = true;
            middle.BlocksDraw = true;
            Probe.log = "";
            Engine.Update(frame);
            Engine.Draw(frame, ComponentType.SpriteBatch);
            // With update and draw blocked as well, the bottom screen drops out of both.
            Assert.Equal("ut um dm dt ", Probe.log);

            middle.Disable();
            Probe.log = "";
            Engine.Update(frame);
            // A disabled screen is skipped and its blocks no longer apply, so the bottom screen
            // updates again with its input on.
            Assert.Equal("ut ub ", Probe.log);
        }

        [Fact]
        public void ContentKeepsEachAssetOnceUntilThatAssetIsUnloaded()
        {
            EngineContentManager content = new EngineContentManager(new ServiceContainer());
            Texture2D title = content.Load<Texture2D>("Content/Screens/Title");
            Texture2D menu = content.Load<Texture2D>("Content/Screens/Menu");

            // Loading the same name twice gives the same object.
            Assert.Same(title, content.Load<Texture2D>("Content/Screens/Title"));
            content.Unload("Content/Screens/Title");
            // A second unload of the same asset must not throw.
            content.Unload("Content/Screens/Title");
            // After an unload, loading gives a new object, while the other asset is still the one
            // kept.
            Assert.NotSame(title, content.Load<Texture2D>("Content/Screens/Title"));
            Assert.Same(menu, content.Load<Texture2D>("Content/Screens/Menu"));
            // An unknown asset throws ContentLoadException.
            Assert.Throws<ContentLoadException>(() => content.Load<Texture2D>("Content/Screens/Missing"));
        }

        [Fact]
        public void TheFadeCoversTheScreenForOneUpdateAtHalfASecondAndEndsAtOne()
        {
            Engine.GameScreens.Clear();
            FadeOut fade = new FadeOut(new GameScreen("Transitions"));
            fade.Enabled = true;
            string covered = "";
            int updates = 0;
            // The cap of 200 updates keeps a fade that never ends from looping forever.
            while (fade.Enabled && updates < 200)
            {
                Engine.Update(frame);
                updates++;
                // clearout marks the update on which the screen is fully covered, and the log
                // collects every update number on which it was set.
                if (fade.clearout)
                {
                    covered += updates + " ";
                }
            }

            // The screen is covered only at update 30, half a second in, and the fade is done
            // after 60 updates, one second in.
            Assert.Equal("30 ", covered);
            Assert.Equal(60, updates);
        }
    }
}
