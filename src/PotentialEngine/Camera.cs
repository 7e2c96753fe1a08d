using Microsoft.Xna.Framework;

namespace PotentialEngine
{
    /// <summary>
    /// A camera looking from a position at a target, with +Y up.
    /// </summary>
    public class Camera
    {
        /// <summary>Where the camera is.</summary>
        public Vector3 Position { get; set; }

        /// <summary>The point the camera looks at.</summary>
        public Vector3 Target { get; set; }

        /// <summary>
        /// The view matrix from Position to Target.
        /// </summary>
        public Matrix View
        {
            get { return Matrix.CreateLookAt(Position, Target, Vector3.Up); }
        }

        /// <summary>
        /// A 45 degree perspective with the viewport's aspect ratio, from 1 to 1000.
        /// </summary>
        public Matrix Projection
        {
            get
            {
                return Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4,
                    Engine.GraphicsDevice.Viewport.AspectRatio, 1, 1000);
            }
        }
    }
}
