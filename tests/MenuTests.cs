/*
 * Plays the title and menus of the trial (Play.Trial) and of the full game (Play.Full) through
 * scripted steps. It then checks the printed output: draws as "asset at x,y", songs, and guide
 * prompts such as the message box and the storage device selector. Play.InOrder checks that pieces
 * appear in order, and Play.LastScreen gives the last drawn frame. In the full game, the first A
 * after Start answers the storage device selector and B declines it.
 */
using System;
using Escapism;
using PotentialEngine;
using Xunit;

namespace Escapism.Tests
{
    /// <summary>
    /// The title, the menu and the screens it opens, played from the start of the game.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// The message box as the guide logs it: title, text and its one button.
        /// </summary>
        const string warning = "guide: message box \"Warning\" \"You must be signed in with an XBOX Live enabled profile to purchase this game.\" [OK]";

        [Fact]
        public void StartOnTheTitleOpensTheTrialMenuWithItsSong()
        {
            string output = Play.Trial("wait 1", "Start");

            // The title's Level0 song is the first thing printed.
            Assert.StartsWith("song Content/Songs/Level0", output);
            // The menu frame begins with its background, the TRIAL label and the New Game
            // description, in that order.
            Play.InOrder(output, "Content/Screens/Title at 0,0", "Content/Screens/TrialMenu at 0,0\n\"TRIAL\" at 1080,70\nContent/Screens/DescNewGame at 0,0");
            Assert.DoesNotContain("Title", Play.LastScreen(output));
        }

        [Fact]
        public void TheTrialMenuSkipsRemixAndLeaderboardAndWraps()
        {
            // Down from New Game selects Instructions, and Up wraps round to Exit. The A icon is
            // drawn at a different place for each item.
            Assert.Contains("DescInstructions at 0,0\nContent/Screens/A at 770,390", Play.LastScreen(Play.Trial("Start", "Down")));
            Assert.Contains("DescExit at 0,0\nContent/Screens/A at 710,475", Play.LastScreen(Play.Trial("Start", "Up")));
            // Down then Up comes back to New Game.
            Assert.Contains("DescNewGame at 0,0", Play.LastScreen(Play.Trial("Start", "Down", "Up")));
        }

        [Fact]
        public void InstructionsTurnPagesAndGoBackToTheMenu()
        {
            // A opens the instructions and turns to the second page, B goes back a page, and a
            // second B returns to the menu.
            string output = Play.Trial("Start", "Down", "A", "A", "B", "B");

            Play.InOrder(output, "ControllerLayout at 0,0", "HowToPlay at 0,0", "ControllerLayout at 0,0", "TrialMenu at 0,0");
            // The menu comes back with New Game selected, not Instructions.
            Assert.Contains("DescNewGame", Play.LastScreen(output));
        }

        [Fact]
        public void CreditsOpenAndCloseWithB()
        {
            string output = Play.Trial("Start", "Down", "Down", "A", "B");

            // Credits clear the screen to black and draw the credits page with a Back icon.
            Play.InOrder(output, "DescCredit at 0,0", "clear 0,0,0\nContent/Screens/Credits at 0,0\nContent/Screens/Back at 20,0", "TrialMenu at 0,0");
        }

        [Fact]
        public void ExitInTheTrialOffersTheGameAndBEndsIt()
        {
            bool readon = false;
            // The flag would be set if any step after B ran. Its staying false shows that B ended
            // the game while the purchase offer was up.
            string output = Play.Trial("Start", "Up", "A", "B", (Action)(() => readon = true), "wait 1");

            Assert.Contains("Content/Screens/Purchase at 0,0", Play.LastScreen(output));
            Assert.False(readon);
        }

        [Fact]
        public void XWithoutALiveProfileShowsTheWarning()
        {
            string output = Play.Trial("Start", "X", "A");

            // X with no Live profile brings up the warning, and A dismisses it back to the menu.
            Assert.Contains(warning, output);
            Assert.Contains("TrialMenu", Play.LastScreen(output));
        }

        [Fact]
        public void TheTrialEndsAfter440Seconds()
        {
            string output = Play.Trial("Start", "wait 445");

            // The Purchase screen must first appear between 440 and 441 seconds of game time.
            Assert.InRange(Play.TimeOf(output, "Purchase at 0,0"), 440, 441);
            Assert.Contains("Content/Screens/Purchase at 0,0", Play.LastScreen(output));
        }

        [Fact]
        public void ThePlayersMusicCoversTheGameUntilItStops()
        {
            // The first music step hands the music to the player, and the menu is covered by
            // MusicIssue. Down and A do nothing there, so the instructions never open.
            string output = Play.Trial("Start", "music", "wait 1", "Down", "A", "wait 1", "music");

            // The second music step gives the music back: Level0 starts in the frame that still
            // shows MusicIssue, and then the menu returns.
            Play.InOrder(output, "TrialMenu", "--- ", "clear 0,0,0\nContent/Screens/MusicIssue at 0,0\nsong Content/Songs/Level0\n--- ", "TrialMenu");
            Assert.DoesNotContain("ControllerLayout", output);
        }

        [Fact]
        public void TheFullGameLoadsTheLeaderboardFromTheChosenDevice()
        {
            // Leaderboard data made from 3 and "Ann", with a first entry of 120 by Ann, saved to
            // the device the A has just chosen.
            LoadSave.HighScoreData data = new LoadSave.HighScoreData(3, "Ann");
            data.Score[0] = 120;
            data.Name[0] = "Ann";
            string output = Play.Full("Start", "A", (Action)(() => LoadSave.SaveGame(Engine.device, data)), "Down", "Down", "A");

            Play.InOrder(output, "guide: storage device selector", "Content/Screens/Menu at 0,0");
            // The leaderboard shows each saved value at its own place.
            Play.InOrder(Play.LastScreen(output), "Leaderboard at 0,0", "\"3\" at 800,175", "\"120\" at 660,247", "\"Ann\" at 850,175", "\"Ann\" at 850,247");

            // Declining the selector leaves nothing to load, and the leaderboard says so.
            output = Play.Full("Start", "B", "Down", "Down", "A");
            Assert.Contains("\"No data found! Storage device was never selected or disconnected.\" at 175,105", Play.LastScreen(output));
        }

        [Fact]
        public void ExitEndsTheFullGame()
        {
            bool readon = false;
            // Exit from the full game ends it at once: there is no purchase offer, and the flag
            // stays false because no later step ran.
            string output = Play.Full("Start", "B", "Up", "A", (Action)(() => readon = true), "wait 1");

            Assert.Contains("DescExit", Play.LastScreen(output));
            Assert.DoesNotContain("Purchase", output);
            Assert.False(readon);
        }
    }
}
