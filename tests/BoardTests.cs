/*
 * Plays whole games through the Play helper: each script is a list of steps, strings for buttons,
 * waits and system events, plus actions that run in between to seed the board or check state. The
 * asserts then search the printed output of draws, songs and sounds. Cells of Play.Board.Spheres
 * are indexed [i, j] on an 8 by 8 board, with row j = 4 as the entry lane. Put writes spheres
 * straight into that array, so a test can build a pattern without playing it in. level1 is the
 * shared prefix that most scripts extend through Script.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using PotentialEngine;
using Xunit;

namespace Escapism.Tests
{
    /// <summary>
    /// A game on the board, played from the title screen.
    /// </summary>
    public class BoardTests
    {
        /// <summary>
        /// From the title to a started level 1 in the trial: New Game, both pages of the
        /// instructions, the fade, then A on the board's start screen.
        /// </summary>
        static readonly object[] level1 = { "Start", "A", "A", "A", "wait 1", "A" };

        /// <summary>
        /// Joins the shared prefix and the test's own steps into a new array, leaving the prefix
        /// untouched so every test can reuse it.
        /// </summary>
        static object[] Script(object[] start, params object[] rest)
        {
            return start.Concat(rest).ToArray();
        }

        /// <summary>
        /// Puts a landed sphere of a colour (1 red, 2 green, 3 blue) in cell [i, j].
        /// </summary>
        static void Put(int i, int j, int color)
        {
            Sphere sphere = new Sphere();
            sphere.Color = color;
            // Cell centres are 10 units apart and centred on the origin, with y falling as j
            // grows: [7, 3] lands at (35, 5, 0), [0, 4] at (-35, -5, 0) and [0, 5] at (-35, -15,
            // 0), the positions the draw log prints.
            sphere.Position = new Vector3(10 * (i - 3.5f), 10 * (3.5f - j), 0);
            // Overwrites any sphere already in the cell.
            Play.Board.Spheres[i, j] = sphere;
        }

        /// <summary>
        /// Fills every empty cell of the entry lane, so that the falling sphere lands and the next
        /// one has nowhere to enter.
        /// </summary>
        static void FillEntryLane()
        {
            for (int i = 0; i < 8; i++)
            {
                // Occupied cells, such as the one holding the falling sphere, are left as they
                // are.
                if (Play.Board.Spheres[i, 4] == null)
                {
                    Put(i, 4, 1);
                }
            }
        }

        [Fact]
        public void ANewGameStartsOnAAndASphereFalls()
        {
            // 1.3 seconds after level1 is long enough for the first sphere to be drawn in [0, 4]
            // and then in [1, 4].
            string output = Play.Trial(Script(level1, "wait 1.3"));

            // These must appear in this order: both instruction pages, the fade's 1x1 texture, the
            // board's start screen, the level song, then the sphere in two cells of the entry
            // lane.
            Play.InOrder(output, "DescNewGame", "ControllerLayout", "HowToPlay", "texture 1x1 at 0,0", "Content/Screens/StartGame at 10,0",
                "song Content/Songs/Level1", "Sphere at -35,-5,0", "Sphere at -25,-5,0");
            // Once A has been pressed, the start screen is gone from the last drawn frame.
            Assert.DoesNotContain("StartGame", Play.LastScreen(output));
        }

        [Fact]
        public void TriggersMoveTheFallingSphereAcrossLanesNotIntoTheRim()
        {
            // The first RT moves the sphere from row 4 to row 5. The second must leave it there,
            // which the action confirms by finding it in [0, 5]. LT then brings it back.
            string output = Play.Trial(Script(level1, "RT", "RT", (Action)(() => Assert.NotNull(Play.Board.Spheres[0, 5])), "LT 1.3"));

            // A y of -5 is row 4 and -15 is row 5. After the return to -5, the Whoosh4 sound
            // follows.
            Play.InOrder(output, "Sphere at -35,-5,0", "Sphere at -35,-15,0", "Sphere at -35,-5,0", "sound Content/SoundEffects/Whoosh4");
            // A y of -25 would be row 6, where the second RT must not have taken the sphere.
            Assert.DoesNotContain("Sphere at -35,-25,0", output);
        }

        [Fact]
        public void APatternScoresAtTheEndOfTheRevolutionAndTheLaneCloses()
        {
            // Three greens in a line on row 3, with a red beside them. The same three greens alone
            // score 30 in the full-game test below, so the expected 30 shows that the red adds
            // nothing.
            Action pattern = () =>
            {
                Put(7, 3, 2);
                Put(6, 3, 2);
                Put(5, 3, 2);
                Put(4, 3, 1);
            };
            // 12.5 seconds lets the revolution end and the pattern be counted.
            string output = Play.Trial(Script(level1, pattern, "wait 12.5"));

            // 30 is first shown at 80,155 and the Disappear sound plays. In a later frame (frames
            // are split by lines starting "--- "), 30 is shown at 80,110.
            Play.InOrder(output, "\"30\" at 80,155", "sound Content/SoundEffects/Disappear", "--- ", "\"30\" at 80,110");
            string last = Play.LastScreen(output);
            // After scoring, the value at 80,155 is back to 0.
            Assert.Contains("\"0\" at 80,155", last);
            // A red model stands at (35, 5, 0), which is cell [7, 3] by Put's formula, and no
            // GreenCube is drawn.
            Assert.Contains("Content/Models/RedSphere at 35,5,0", last);
            Assert.DoesNotContain("GreenCube", last);
        }

        [Fact]
        public void PatternsScoreOnlyInTheirOwnShapeAndColour()
        {
            // A 2x2 red square in [5..6, 1..2], a blue diagonal from [2, 5] to [4, 7] and a green
            // diagonal from [1, 1] to [3, 3]. Together they must come to 70 after 11 seconds.
            Action patterns = () =>
            {
                Put(5, 1, 1);
                Put(6, 1, 1);
                Put(5, 2, 1);
                Put(6, 2, 1);
                Put(2, 5, 3);
                Put(3, 6, 3);
                Put(4, 7, 3);
                Put(1, 1, 2);
                Put(2, 2, 2);
                Put(3, 3, 2);
            };
            string output = Play.Trial(Script(level1, patterns, "wait 11"));

            Assert.Contains("\"70\" at 80,155", Play.LastScreen(output));
        }

        [Fact]
        public void SpecialBClearsTheRedsAndComesBackAfter30()
        {
            // Places at most 30 reds in empty cells, scanned column i by row j. Row 4 is skipped
            // so the entry lane stays open.
            Action reds = () =>
            {
                int placed = 0;
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        if (j != 4 && placed < 30 && Play.Board.Spheres[i, j] == null)
                        {
                            Put(i, j, 1);
                            placed++;
                        }
                    }
                }
            };
            // Checks that the current frame shows no Red indicator; it runs after each B.
            Action gone = () => Assert.DoesNotContain("Content/Screens/Red at 0,0", Play.Now());
            // The Red indicator must be up before the first B. After a B it is gone, and a second
            // B straight away must not bring it back.
            string output = Play.Trial(Script(level1, reds, "wait 1", (Action)(() => Assert.Contains("Content/Screens/Red at 0,0", Play.Now())),
                "B", gone, "B", gone, "wait 11"));

            // 11 seconds later, both the Special and Red indicators are drawn again.
            string last = Play.LastScreen(output);
            Assert.Contains("Content/Screens/Special at 0,0", last);
            Assert.Contains("Content/Screens/Red at 0,0", last);
            // At most one red sphere model may remain on the board.
            Assert.InRange(Regex.Matches(last, "Models/Red").Count, 0, 1);
        }

        [Fact]
        public void TheEndOfTheSongRaisesTheLevel()
        {
            // 31 seconds of play runs past the end of the level-1 song. MediaPlayer.Advance raises
            // ActiveSongChanged when a song ends without repeating.
            string output = Play.Trial(Script(level1, "wait 31"));

            // The level figure at 80,195 goes from 1 to 2 after the Level2 song starts.
            Play.InOrder(output, "\"1\" at 80,195", "song Content/Songs/Level1", "song Content/Songs/Level2", "\"2\" at 80,195");
        }

        [Fact]
        public void StartPausesGuidePausesAndBackLeavesForTheMenu()
        {
            // Shared check for a paused game: the trial pause screen is drawn and MediaPlayer is
            // Paused, a state Pause sets only from Playing.
            Action paused = () =>
            {
                Assert.Contains("Content/Screens/PauseTrial at 0,0", Play.Now());
                Assert.Equal(MediaState.Paused, MediaPlayer.State);
            };
            // Start pauses and Start again resumes to Playing, and the guide pauses the same way.
            // Back from the pause leaves for the menu. The two music steps hand the music to the
            // player and back.
            string output = Play.Trial(Script(level1, "Start", paused, "Start", (Action)(() => Assert.Equal(MediaState.Playing, MediaPlayer.State)),
                "guide", paused, "Back", "wait 1", "music", "music"));

            // The menu's Level0 song plays again once the game has the music back.
            Play.InOrder(output, "song Content/Songs/Level1", "song Content/Songs/Level0", "TrialMenu", "MusicIssue", "song Content/Songs/Level0", "TrialMenu");
            // After the music screen, the level song must never restart.
            Assert.DoesNotContain("song Content/Songs/Level1", output.Substring(output.LastIndexOf("MusicIssue")));
        }

        [Fact]
        public void TheGameEndsAndTheFullGameSavesItsScore()
        {
            // Filling the entry lane leaves the next sphere nowhere to enter, so the game ends
            // within 2 seconds.
            string output = Play.Trial(Script(level1, (Action)FillEntryLane, "wait 2"));
            // The trial game-over screen shows ??? as the name, score 0 and level 1, and says the
            // score is not saved.
            Play.InOrder(Play.LastScreen(output), "GameOverTrial at 0,0", "\"???\" at 635,234", "\"0\" at 635,270", "\"1\" at 635,306",
                "\"Score is not saved in trial mode.\" at 425,450");
            // Start leaves the game-over screen. After the fade, the same keys as level1 start a
            // new game, which must again reach level 2 after 31 seconds.
            output = Play.Trial(Script(level1, (Action)FillEntryLane, "wait 2", "Start", "wait 1", "A", "A", "A", "wait 1", "A", "wait 31"));
            Assert.Contains("\"2\" at 80,195", Play.LastScreen(output));

            Action pattern = () =>
            {
                Put(7, 3, 2);
                Put(6, 3, 2);
                Put(5, 3, 2);
            };
            // In the full game, the first A answers the storage device selector. The game then
            // scores 30 with three greens and ends by the filled lane.
            object[] full = { "Start", "A", "A", "A", "A", "wait 1", "A", pattern, "wait 12.5", (Action)FillEntryLane, "wait 2" };
            output = Play.Full(Script(full, "A", "Start", "wait 1", "Down", "Down", "A"));
            // Sign-in is asked for, the game-over screen shows 30, and after Down, Down, A from
            // the menu the leaderboard lists 30 under the account's user name.
            Play.InOrder(output, "guide: sign in", "Content/Screens/GameOver at 0,0", "\"30\" at 635,270", "Leaderboard at 0,0",
                "\"30\" at 660,247", "\"" + Environment.UserName + "\" at 850,247");

            // B declines the storage device selector at the title, so this game is played with no
            // device chosen.
            output = Play.Full(Script(new object[] { "Start", "B" }, "A", "A", "A", "wait 1", "A", (Action)FillEntryLane, "wait 2", "B", "B"));
            // The selector is offered again after the level song has started, before the game-over
            // screen, and sign-in follows.
            Play.InOrder(output, "song Content/Songs/Level1", "guide: storage device selector", "GameOver at 0,0", "guide: sign in");
            // Without a device, the name stays ??? and the score is reported as not saved.
            Play.InOrder(Play.LastScreen(output), "\"???\" at 635,234",
                "\"Storage device was never selected or disconnected. Score will not be saved!\" at 150,450");
        }

        [Fact]
        public void SavedProgressStartsTheBoardAtOnceAndRemixIsOn()
        {
            // Saved data whose first score is 500. The action writes it to the chosen device
            // between the selector's A and New Game.
            LoadSave.HighScoreData data = new LoadSave.HighScoreData(3, "Ann");
            data.Score[0] = 500;
            // With progress saved, New Game goes straight to the board without the instructions.
            // Start, Back, Down, A then picks Remix from the full menu.
            string output = Play.Full("Start", "A", (Action)(() => LoadSave.SaveGame(Engine.device, data)), "A", "wait 1",
                "Start", "Back", "Down", "A", "wait 1");

            Assert.DoesNotContain("ControllerLayout", output);
            // 500 is shown with Remix Off on the first start screen, and with Remix On after
            // choosing Remix.
            Play.InOrder(output, "StartGame at 10,0", "\"500\" at 80,70", "\"Off\" at 80,240", "DescRemix", "\"500\" at 80,70", "\"On\" at 80,240");
        }
    }
}
