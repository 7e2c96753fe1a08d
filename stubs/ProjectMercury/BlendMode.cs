// A small stand-in for the ProjectMercury particle library (see README): how particles are blended.

namespace ProjectMercury
{
    /// <summary>
    /// How particles are blended with what is under them.
    /// </summary>
    public enum BlendMode
    {
        /// <summary>No blending.</summary>
        None,

        /// <summary>Alpha blending.</summary>
        Alpha,

        /// <summary>Additive blending.</summary>
        Additive
    }
}
