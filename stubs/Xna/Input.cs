// Plain stand-in for XNA Game Studio 3.1 on the Xbox 360 (see README): the controllers. Player one's
// pad is played from a script read from Console.In a line at a time; the other pads are disconnected.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>Whether a button is down.</summary>
    public enum ButtonState
    {
        /// <summary>The button is up.</summary>
        Released,
        /// <summary>The button is down.</summary>
        Pressed
    }

    /// <summary>The face and menu buttons of a pad.</summary>
    public struct GamePadButtons
    {
        internal ButtonState a, b, x, y, start, back;

        /// <summary>The A button.</summary>
        public ButtonState A => a;

        /// <summary>The B button.</summary>
        public ButtonState B => b;

        /// <summary>The X button.</summary>
        public ButtonState X => x;

        /// <summary>The Y button.</summary>
        public ButtonState Y => y;

        /// <summary>The Start button.</summary>
        public ButtonState Start => start;

        /// <summary>The Back button.</summary>
        public ButtonState Back => back;
    }

    /// <summary>The directional pad.</summary>
    public struct GamePadDPad
    {
        internal ButtonState up, down, left, right;

        /// <summary>Up on the D-pad.</summary>
        public ButtonState Up => up;

        /// <summary>Down on the D-pad.</summary>
        public ButtonState Down => down;

        /// <summary>Left on the D-pad.</summary>
        public ButtonState Left => left;

        /// <summary>Right on the D-pad.</summary>
        public ButtonState Right => right;
    }

    /// <summary>The thumbsticks, each from -1 to 1 on both axes (up is positive Y).</summary>
    public struct GamePadThumbSticks
    {
        internal Vector2 left, right;

        /// <summary>The left stick.</summary>
        public Vector2 Left => left;

        /// <summary>The right stick.</summary>
        public Vector2 Right => right;
    }

    /// <summary>The triggers, each from 0 to 1.</summary>
    public struct GamePadTriggers
    {
        internal float left, right;

        /// <summary>The left trigger.</summary>
        public float Left => left;

        /// <summary>The right trigger.</summary>
        public float Right => right;
    }

    /// <summary>A pad's state in one frame. The default value is a released, disconnected pad.</summary>
    public struct GamePadState
    {
        internal bool isConnected;
        internal GamePadButtons buttons;
        internal GamePadDPad dPad;
        internal GamePadThumbSticks thumbSticks;
        internal GamePadTriggers triggers;

        /// <summary>Whether the pad is connected.</summary>
        public bool IsConnected => isConnected;

        /// <summary>The buttons.</summary>
        public GamePadButtons Buttons => buttons;

        /// <summary>The directional pad.</summary>
        public GamePadDPad DPad => dPad;

        /// <summary>The thumbsticks.</summary>
        public GamePadThumbSticks ThumbSticks => thumbSticks;

        /// <summary>The triggers.</summary>
        public GamePadTriggers Triggers => triggers;
    }

    /// <summary>
    /// Reads the pads. Player one plays the script on Console.In, one frame per Game loop step.
    /// </summary>
    public static class GamePad
    {
        static readonly GamePadState idle = new GamePadState { isConnected = true };
        static GamePadState state;
        static GamePadState held;
        static int pressedLeft;
        static int releasedLeft;
        static ConcurrentQueue<string> lines;

        /// <summary>
        /// Gets the pad's state this frame. While a Guide dialog is open player one's pad reads released.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return playerIndex != PlayerIndex.One ? default(GamePadState) : Guide.dialog != null ? idle : state;
        }

        /// <summary>Forgets the script's state (a new Game is made).</summary>
        internal static void Reset()
        {
            state = idle;
            pressedLeft = 0;
            releasedLeft = 0;
            lines = null;
        }

        /// <summary>
        /// Starts reading the script; true when it comes from a terminal, so frames follow real time
        /// and a background thread reads the lines.
        /// </summary>
        internal static bool Begin()
        {
            // Console.In wraps the reader it reads; the console's own terminal reader is a StdInReader.
            TextReader reader = Console.In;
            object inner = reader.GetType().GetField("_in", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(reader);
            bool terminal = !Console.IsInputRedirected && inner?.GetType().Name == "StdInReader";
            if (terminal)
            {
                ConcurrentQueue<string> queue = new ConcurrentQueue<string>();
                lines = queue;
                new Thread(() =>
                {
                    string line;
                    do
                    {
                        queue.Enqueue(line = reader.ReadLine());
                    }
                    while (line != null);
                }) { IsBackground = true }.Start();
            }
            return terminal;
        }

        /// <summary>
        /// Moves the pad on one frame, reading lines as needed; false when the input has ended.
        /// </summary>
        internal static bool Advance()
        {
            while (pressedLeft + releasedLeft == 0)
            {
                string line;
                if (lines == null)
                {
                    line = Console.In.ReadLine();
                }
                else if (!lines.TryDequeue(out line))
                {
                    state = idle;
                    return true;
                }
                if (line == null)
                {
                    return false;
                }
                Guide.guideShown = false;
                if (Guide.Answer(line))
                {
                    releasedLeft = 1;
                }
                else
                {
                    Play(line.ToLowerInvariant().Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                }
            }
            if (pressedLeft > 0)
            {
                pressedLeft--;
                state = held;
            }
            else
            {
                releasedLeft--;
                state = idle;
            }
            return true;
        }

        /// <summary>
        /// Sets up the frames of one script line; a line it does not know gives one released frame.
        /// </summary>
        static void Play(string[] words)
        {
            releasedLeft = 1;
            if (words.Length == 0)
            {
                return;
            }
            switch (words[0])
            {
                case "wait":
                    if (words.Length != 2 || !TryFrames(words[1], out releasedLeft))
                    {
                        releasedLeft = 1;
                    }
                    return;
                case "guide":
                    Guide.guideShown = true;
                    releasedLeft = 2;
                    return;
                case "music":
                    MediaPlayer.TogglePlayerMusic();
                    return;
            }
            GamePadState pad = idle;
            int frames = 1;
            for (int i = 0; i < words.Length; i++)
            {
                switch (words[i])
                {
                    case "a": pad.buttons.a = ButtonState.Pressed; break;
                    case "b": pad.buttons.b = ButtonState.Pressed; break;
                    case "x": pad.buttons.x = ButtonState.Pressed; break;
                    case "y": pad.buttons.y = ButtonState.Pressed; break;
                    case "start": pad.buttons.start = ButtonState.Pressed; break;
                    case "back": pad.buttons.back = ButtonState.Pressed; break;
                    case "up": pad.dPad.up = ButtonState.Pressed; pad.thumbSticks.left.Y += 1; break;
                    case "down": pad.dPad.down = ButtonState.Pressed; pad.thumbSticks.left.Y -= 1; break;
                    case "left": pad.dPad.left = ButtonState.Pressed; pad.thumbSticks.left.X -= 1; break;
                    case "right": pad.dPad.right = ButtonState.Pressed; pad.thumbSticks.left.X += 1; break;
                    case "lt": pad.triggers.left = 1; break;
                    case "rt": pad.triggers.right = 1; break;
                    default:
                        // Only a number after the buttons, as the last word, holds them.
                        if (i == 0 || i != words.Length - 1 || !TryFrames(words[i], out frames))
                        {
                            return;
                        }
                        break;
                }
            }
            held = pad;
            pressedLeft = frames;
        }

        /// <summary>
        /// Turns a number of seconds into frames of 1/60 s; false when the word is not a number.
        /// </summary>
        static bool TryFrames(string seconds, out int frames)
        {
            double value;
            bool ok = double.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            frames = ok ? (int)Math.Max(0, Math.Round(value * 60, MidpointRounding.AwayFromZero)) : 0;
            return ok;
        }
    }
}
