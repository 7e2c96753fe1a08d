// A small stand-in for the ProjectMercury particle library (see README): an emitter along a line.
using System;
using Microsoft.Xna.Framework;

namespace ProjectMercury.Emitters
{
    /// <summary>
    /// Releases particles along a line centred on the trigger point.
    /// </summary>
    public class LineEmitter : Emitter
    {
        /// <summary>The length of the line in pixels.</summary>
        public float Length;

        /// <summary>The line's rotation in radians.</summary>
        public float Angle;

        /// <summary>
        /// Gives a random point on the line.
        /// </summary>
        protected override Vector2 GenerateOffset()
        {
            float along = RandomHelper.NextFloat(-Length / 2, Length / 2);
            return new Vector2((float)Math.Cos(Angle) * along, (float)Math.Sin(Angle) * along);
        }
    }
}
