// Plain stand-in for XNA Game Studio 3.1 on the Xbox 360 (see README): sound effects and the media
// player. Nothing is heard; playing prints a line to Console.Out, and songs run in game time.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>A short sound.</summary>
    public class SoundEffect : IDisposable
    {
        internal SoundEffect(string name, TimeSpan duration)
        {
            Name = name;
            Duration = duration;
        }

        /// <summary>The asset name.</summary>
        public string Name { get; }

        /// <summary>The length of the sound.</summary>
        public TimeSpan Duration { get; }

        /// <summary>Plays the sound: prints "sound &lt;asset name&gt;".</summary>
        public bool Play()
        {
            Console.Out.WriteLine("sound " + Name);
            return true;
        }

        /// <summary>Frees the sound (nothing to free).</summary>
        public void Dispose()
        {
        }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>A piece of music.</summary>
    public class Song : IDisposable
    {
        internal Song(string name, TimeSpan duration)
        {
            Name = name;
            Duration = duration;
        }

        /// <summary>The asset name.</summary>
        public string Name { get; }

        /// <summary>The length of the song.</summary>
        public TimeSpan Duration { get; }

        /// <summary>Frees the song (nothing to free).</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>What the media player is doing.</summary>
    public enum MediaState
    {
        /// <summary>No song playing.</summary>
        Stopped,

        /// <summary>A song is playing.</summary>
        Playing,

        /// <summary>A song is paused.</summary>
        Paused
    }

    /// <summary>Plays one song at a time, in game time.</summary>
    public static class MediaPlayer
    {
        static Song song;
        static TimeSpan position;

        /// <summary>Raised when a song starts or a song ends without repeating.</summary>
        public static event EventHandler ActiveSongChanged;

        /// <summary>What the player is doing.</summary>
        public static MediaState State { get; private set; }

        /// <summary>Whether a song starts again at its end.</summary>
        public static bool IsRepeating { get; set; }

        /// <summary>False while the player's own music is on.</summary>
        public static bool GameHasControl { get; private set; } = true;

        /// <summary>Plays a song from its start (nothing while the player's own music is on).</summary>
        public static void Play(Song song)
        {
            if (!GameHasControl)
            {
                return;
            }
            MediaPlayer.song = song;
            position = TimeSpan.Zero;
            Console.Out.WriteLine("song " + song.Name);
            State = MediaState.Playing;
            ActiveSongChanged?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>Pauses the song that is playing.</summary>
        public static void Pause()
        {
            if (State == MediaState.Playing)
            {
                State = MediaState.Paused;
            }
        }

        /// <summary>Resumes the paused song.</summary>
        public static void Resume()
        {
            if (State == MediaState.Paused)
            {
                State = MediaState.Playing;
            }
        }

        /// <summary>Stops the song.</summary>
        public static void Stop()
        {
            State = MediaState.Stopped;
        }

        /// <summary>Forgets the song, the settings and the handlers (done when a game is made).</summary>
        internal static void Reset()
        {
            song = null;
            position = TimeSpan.Zero;
            State = MediaState.Stopped;
            IsRepeating = false;
            GameHasControl = true;
            ActiveSongChanged = null;
        }

        /// <summary>Moves the song on by a step of game time; at its end it repeats or stops.</summary>
        internal static void Advance(TimeSpan elapsed)
        {
            if (State != MediaState.Playing)
            {
                return;
            }
            position += elapsed;
            if (position < song.Duration)
            {
                return;
            }
            if (IsRepeating)
            {
                position -= song.Duration;
            }
            else
            {
                State = MediaState.Stopped;
                ActiveSongChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>Switches the player's own music on or off; turning it on stops the game's song.</summary>
        internal static void TogglePlayerMusic()
        {
            GameHasControl = !GameHasControl;
            if (!GameHasControl)
            {
                State = MediaState.Stopped;
            }
        }
    }
}
