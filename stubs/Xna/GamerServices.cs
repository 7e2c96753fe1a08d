// Plain stand-in for XNA Game Studio 3.1 on the Xbox 360 / Xbox LIVE (see README): trial mode, the
// Guide's dialogs (each prints a "guide: ..." line; the next pad script line answers it) and the
// signed-in gamers. Nothing is ever bought: only a test's own call sets SimulateTrialMode false.
using System;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>The component that makes the Guide and the gamers available to the game.</summary>
    public class GamerServicesComponent : GameComponent
    {
        /// <summary>Makes the component for the given game.</summary>
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    /// <summary>The icon of a Guide message box.</summary>
    public enum MessageBoxIcon
    {
        /// <summary>No icon.</summary>
        None,
        /// <summary>An error icon.</summary>
        Error,
        /// <summary>A warning icon.</summary>
        Warning,
        /// <summary>An alert icon.</summary>
        Alert
    }

    /// <summary>
    /// The Xbox Guide: trial mode and the system dialogs. One dialog is open at a time.
    /// </summary>
    public static class Guide
    {
        /// <summary>The open dialog, or null.</summary>
        internal static GuideResult dialog;

        /// <summary>Whether the pad script's "guide" line has the Guide up.</summary>
        internal static bool guideShown;

        /// <summary>Whether the game runs as a trial: the same as SimulateTrialMode.</summary>
        public static bool IsTrialMode => SimulateTrialMode;

        /// <summary>Whether the game is treated as a trial; true until a test sets it.</summary>
        public static bool SimulateTrialMode { get; set; } = true;

        /// <summary>Whether the Guide or one of its dialogs is showing.</summary>
        public static bool IsVisible => dialog != null || guideShown;

        /// <summary>
        /// Opens the storage device selector; A on the next script line picks the storage folder.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            GuideResult result = Open("storage device selector", callback, state);
            result.answer = picked =>
            {
                string folder = Environment.GetEnvironmentVariable("GAME_STORAGE");
                result.device = picked ? new StorageDevice(string.IsNullOrEmpty(folder) ? Path.GetFullPath("Storage") : folder) : null;
            };
            return result;
        }

        /// <summary>Gives the device the selector picked, or null when it was cancelled.</summary>
        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((GuideResult)result).device;
        }

        /// <summary>Opens a message box; A on the next script line chooses the focused button.</summary>
        public static IAsyncResult BeginShowMessageBox(string title, string text, System.Collections.Generic.IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            GuideResult result = Open("message box \"" + title + "\" \"" + text + "\" [" + string.Join(", ", buttons) + "]", callback, state);
            result.answer = picked => result.button = picked ? focusButton : (int?)null;
            return result;
        }

        /// <summary>Gives the index of the chosen button, or null when the box was cancelled.</summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return ((GuideResult)result).button;
        }

        /// <summary>
        /// Opens the marketplace; it closes on the next script line with nothing bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Open("marketplace", null, null);
        }

        /// <summary>
        /// Opens the sign-in dialog; A on the next script line signs a local profile in on player one.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            GuideResult result = Open("sign in", null, null);
            result.answer = picked =>
            {
                if (picked)
                {
                    Gamer.SignedInGamers.gamers[(int)PlayerIndex.One] = new SignedInGamer(Environment.UserName);
                }
            };
        }

        /// <summary>
        /// Closes the Guide and its dialog and signs everyone out (a new Game is made).
        /// </summary>
        internal static void Reset()
        {
            dialog = null;
            guideShown = false;
            Array.Clear(Gamer.SignedInGamers.gamers);
        }

        /// <summary>Answers the open dialog with a script line; false when no dialog is open.</summary>
        internal static bool Answer(string line)
        {
            GuideResult result = dialog;
            if (result == null)
            {
                return false;
            }
            dialog = null;
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            result.answer?.Invoke(words.Length > 0 && words[0].Equals("a", StringComparison.OrdinalIgnoreCase));
            result.IsCompleted = true;
            result.done.Set();
            result.callback?.Invoke(result);
            return true;
        }

        /// <summary>Prints the dialog's line and makes it the open dialog.</summary>
        static GuideResult Open(string text, AsyncCallback callback, object state)
        {
            Console.Out.WriteLine("guide: " + text);
            dialog = new GuideResult { callback = callback, AsyncState = state };
            return dialog;
        }
    }

    /// <summary>The pending result of a Guide dialog.</summary>
    class GuideResult : IAsyncResult
    {
        internal AsyncCallback callback;
        internal Action<bool> answer;
        internal StorageDevice device;
        internal int? button;
        internal readonly ManualResetEvent done = new ManualResetEvent(false);

        /// <summary>The state passed when the dialog was opened.</summary>
        public object AsyncState { get; internal set; }

        /// <summary>Set when the dialog closes.</summary>
        public WaitHandle AsyncWaitHandle => done;

        /// <summary>Always false: dialogs complete on a later frame.</summary>
        public bool CompletedSynchronously => false;

        /// <summary>Whether the dialog has closed.</summary>
        public bool IsCompleted { get; internal set; }
    }

    /// <summary>A player's profile.</summary>
    public abstract class Gamer
    {
        internal Gamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        /// <summary>The profile's name.</summary>
        public string Gamertag { get; }

        /// <summary>The profiles signed in on each pad.</summary>
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    /// <summary>A profile signed in on a pad.</summary>
    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(string gamertag)
            : base(gamertag)
        {
        }

        /// <summary>Always false: the stand-in signs in local profiles only.</summary>
        public bool IsSignedInToLive => false;
    }

    /// <summary>The signed-in profiles by pad.</summary>
    public class SignedInGamerCollection
    {
        internal readonly SignedInGamer[] gamers = new SignedInGamer[4];

        internal SignedInGamerCollection()
        {
        }

        /// <summary>The profile signed in on the pad, or null.</summary>
        public SignedInGamer this[PlayerIndex index] => gamers[(int)index];
    }
}
