using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using PotentialEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Escapism.Tests
{
    /// <summary>
    /// Plays the game from Program.Main as the player does: a pad script in place of standard input,
    /// and the printed screen read back. An Action in the script runs when the pad asks for the line
    /// that follows it.
    /// </summary>
    static class Play
    {
        /// <summary>
        /// What the run prints.
        /// </summary>
        static StringWriter screen;

        /// <summary>
        /// Plays the trial.
        /// </summary>
        public static string Trial(params object[] script)
        {
            return Run(true, script);
        }

        /// <summary>
        /// Plays the full game: the test's own call takes the trial off.
        /// </summary>
        public static string Full(params object[] script)
        {
            return Run(false, script);
        }

        static string Run(bool trial, object[] script)
        {
            // The runs share one process: these statics are put back as a new process has them.
            Game1.selectedmenuoption = 0;
            Board.specialA = false;
            Board.specialB = false;
            Board.specialX = false;
            Engine.device = null;
            // Each run has a storage device of its own.
            Environment.SetEnvironmentVariable("GAME_STORAGE", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
            Guide.SimulateTrialMode = trial;
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            screen = new StringWriter();
            Console.SetIn(new Script(script));
            Console.SetOut(screen);
            try
            {
                typeof(Game1).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
                Guide.SimulateTrialMode = true;
            }
            return screen.ToString();
        }

        /// <summary>
        /// The board of the game that is running.
        /// </summary>
        public static Board Board
        {
            get { return Engine.GameScreens.SelectMany(s => s.Components).OfType<Board>().Single(); }
        }

        /// <summary>
        /// The last screen printed so far in the running game.
        /// </summary>
        public static string Now()
        {
            return LastScreen(screen.ToString());
        }

        /// <summary>
        /// The last screen printed.
        /// </summary>
        public static string LastScreen(string output)
        {
            return output.Substring(output.LastIndexOf("--- "));
        }

        /// <summary>
        /// The game seconds of the first screen that shows the text.
        /// </summary>
        public static double TimeOf(string output, string text)
        {
            int at = output.LastIndexOf("--- ", output.IndexOf(text)) + 4;
            return double.Parse(output.Substring(at, output.IndexOf(' ', at) - at), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Asserts that the parts are printed in this order.
        /// </summary>
        public static void InOrder(string output, params string[] parts)
        {
            int at = 0;
            foreach (string part in parts)
            {
                int found = output.IndexOf(part, at);
                Assert.True(found >= 0, "not printed after the part before it: " + part);
                at = found + part.Length;
            }
        }

        /// <summary>
        /// Standard input of one run.
        /// </summary>
        class Script : TextReader
        {
            Queue<object> items;

            public Script(object[] script)
            {
                items = new Queue<object>(script);
            }

            public override string ReadLine()
            {
                while (items.Count > 0 && items.Peek() is Action)
                {
                    ((Action)items.Dequeue())();
                }
                return items.Count > 0 ? (string)items.Dequeue() : null;
            }
        }
    }
}
