// A small stand-in for the ProjectMercury particle library (see README): the point sprite renderer.

namespace ProjectMercury.Renderers
{
    /// <summary>
    /// Draws particles as point sprites; here, like every renderer, with a sprite batch.
    /// </summary>
    public class PointSpriteRenderer : Renderer
    {
    }
}
