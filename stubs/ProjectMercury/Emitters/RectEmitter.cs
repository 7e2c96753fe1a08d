// A small stand-in for the ProjectMercury particle library (see README): an emitter in a rectangle.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Emitters
{
    /// <summary>
    /// Releases particles in a rectangle centred on the trigger point.
    /// </summary>
    public class RectEmitter : Emitter
    {
        /// <summary>The width of the rectangle in pixels.</summary>
        public float Width;

        /// <summary>The height of the rectangle in pixels.</summary>
        public float Height;

        /// <summary>
        /// Gives a random point in the rectangle.
        /// </summary>
        protected override Vector2 GenerateOffset()
        {
            return new Vector2(RandomHelper.NextFloat(-Width / 2, Width / 2), RandomHelper.NextFloat(-Height / 2, Height / 2));
        }
    }
}
