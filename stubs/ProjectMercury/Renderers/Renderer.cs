// A small stand-in for the ProjectMercury particle library (see README): the renderer base.
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;

namespace ProjectMercury.Renderers
{
    /// <summary>
    /// Draws an emitter's live particles with a sprite batch.
    /// </summary>
    public abstract class Renderer
    {
        SpriteBatch spriteBatch;

        /// <summary>The service that gives the graphics device to draw on.</summary>
        public IGraphicsDeviceService GraphicsDeviceService;

        /// <summary>
        /// Makes the sprite batch on the service's graphics device.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            spriteBatch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);
        }

        /// <summary>
        /// Draws each live particle's texture at its position; nothing when none is alive.
        /// </summary>
        public void RenderEmitter(Emitter emitter)
        {
            if (emitter.Particles.Count == 0)
            {
                return;
            }
            Color colour = new Color(emitter.ReleaseColour);
            spriteBatch.Begin();
            foreach (Particle particle in emitter.Particles)
            {
                spriteBatch.Draw(emitter.ParticleTexture, particle.Position, colour);
            }
            spriteBatch.End();
        }
    }
}
