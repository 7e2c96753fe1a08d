// A small stand-in for the ProjectMercury particle library (see README): random numbers.
using System;

namespace ProjectMercury
{
    /// <summary>
    /// Random numbers for the emitters and the game.
    /// </summary>
    public static class RandomHelper
    {
        static Random random = new Random();

        /// <summary>
        /// Gives a random float from min to max.
        /// </summary>
        public static float NextFloat(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
