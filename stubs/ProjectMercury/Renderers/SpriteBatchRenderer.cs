// A small stand-in for the ProjectMercury particle library (see README): the sprite batch renderer.

namespace ProjectMercury.Renderers
{
    /// <summary>
    /// Draws particles with a sprite batch.
    /// </summary>
    public class SpriteBatchRenderer : Renderer
    {
    }
}
