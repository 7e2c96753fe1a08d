// A small stand-in for the ProjectMercury particle library (see README): the emitter base and its particles.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectMercury.Emitters
{
    /// <summary>
    /// Releases particles at a point when triggered and moves them until their term ends.
    /// </summary>
    public abstract class Emitter
    {
        internal List<Particle> Particles = new List<Particle>();

        /// <summary>The most particles alive at once.</summary>
        public int Budget;

        /// <summary>How many particles a trigger releases.</summary>
        public int ReleaseQuantity;

        /// <summary>The scale of released particles.</summary>
        public VariableFloat ReleaseScale;

        /// <summary>The speed of released particles, in pixels a second.</summary>
        public VariableFloat ReleaseSpeed;

        /// <summary>The colour of released particles.</summary>
        public Vector3 ReleaseColour;

        /// <summary>The opacity of released particles.</summary>
        public VariableFloat ReleaseOpacity;

        /// <summary>How many seconds a particle lives.</summary>
        public float Term;

        /// <summary>The texture drawn for each particle.</summary>
        public Texture2D ParticleTexture;

        /// <summary>How the particles are blended.</summary>
        public BlendMode BlendMode;

        /// <summary>The emitter's name.</summary>
        public string Name;

        /// <summary>
        /// Prepares the emitter, with no particle alive, once its properties are set.
        /// </summary>
        public void Initialise()
        {
            Particles = new List<Particle>(Budget);
        }

        /// <summary>
        /// Releases up to ReleaseQuantity particles around a point, never more than Budget alive,
        /// each in a random direction at the release speed.
        /// </summary>
        public void Trigger(Vector2 position)
        {
            for (int i = 0; i < ReleaseQuantity && Particles.Count < Budget; i++)
            {
                float angle = RandomHelper.NextFloat(0, MathHelper.Pi * 2);
                float speed = ReleaseSpeed.Sample();
                Particles.Add(new Particle
                {
                    Position = position + GenerateOffset(),
                    Velocity = new Vector2((float)Math.Cos(angle) * speed, (float)Math.Sin(angle) * speed)
                });
            }
        }

        /// <summary>
        /// Moves the particles on by some seconds and drops those older than Term.
        /// </summary>
        public void Update(float seconds)
        {
            foreach (Particle particle in Particles)
            {
                particle.Age += seconds;
                particle.Position += new Vector2(particle.Velocity.X * seconds, particle.Velocity.Y * seconds);
            }
            Particles.RemoveAll(particle => particle.Age > Term);
        }

        /// <summary>
        /// Gives where a new particle starts, from the trigger point.
        /// </summary>
        protected abstract Vector2 GenerateOffset();
    }

    /// <summary>
    /// A live particle.
    /// </summary>
    class Particle
    {
        /// <summary>Where the particle is, in pixels.</summary>
        public Vector2 Position;

        /// <summary>How far it moves a second, in pixels.</summary>
        public Vector2 Velocity;

        /// <summary>How many seconds it has lived.</summary>
        public float Age;
    }
}
