/*
 * Represents one coloured piece on the board, drawn as a sphere or cube model and able to spray a
 * particle burst at its screen position. Its colour is picked at random when it is constructed and
 * also fixes the emitter's particle colour. The six models are static and shared, so LoadContent
 * must run before any Draw. Each frame, Update decides from this piece's flags and Board's static
 * special flags whether to trigger the emitter, and it always advances the particles. Draw then
 * renders the chosen model through the camera service.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PotentialEngine;
using ProjectMercury.Emitters;

namespace Escapism
{
    public class Sphere
    {
        int color;
        bool block = false;
        bool cross = false;
        bool three = false;
        bool pattern = false;
        float escale=200;
        bool outsidecircle = false;
        static Model[] msphere = new Model[3];
        static Model[] mcube = new Model[3];
        /// <summary>
        /// All spheres share one Random. A Random for each sphere, made in quick succession,
        /// could share a time-based seed and so give the same colour.
        /// </summary>
        static Random random = new Random();

        Vector3 position;

        public RectEmitter RectangleEmitter;

        /// <summary>
        /// The camera is fetched in a field initialiser, so a Camera service must be registered
        /// before any Sphere is built.
        /// </summary>
        Camera camera = Engine.Services.GetService<Camera>();

        /// <summary>
        /// The setter accepts any value. Draw skips 0 and treats anything but 1 and 2 as blue,
        /// while the emitter colour stays as set in the constructor.
        /// </summary>
        public int Color
        {
            get { return color; }
            set { color = value; }
        }

        public bool Pattern
        {
            get { return pattern; }
            set { pattern = value; }
        }

        public bool Block
        {
            get { return block; }
            set { block = value; }
        }

        public bool Cross
        {
            get { return cross; }
            set { cross = value; }
        }

        public bool Three
        {
            get { return three; }
            set { three = value; }
        }

        /// <summary>
        /// Copied into the emitter's ReleaseScale at construction and again on each triggering
        /// Update, so a change shows on the next burst.
        /// </summary>
        public float Escale
        {
            get { return escale; }
            set { escale = value; }
        }

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        public bool OutsideCircle
        {
            get { return outsidecircle; }
            set { outsidecircle = value; }
        }

        public Sphere()
        {
            // Random.Next excludes its upper bound, so this gives 1, 2 or 3, meaning red, green or
            // blue below.
            color = random.Next(1, 4);
            RectangleEmitter = new RectEmitter();
            // The emitter has a budget of 30 particles, and each trigger releases five across an
            // 85 by 85 area.
            RectangleEmitter.Budget = 30;
            RectangleEmitter.Height = 85;
            RectangleEmitter.Width = 85;
            RectangleEmitter.ReleaseQuantity = 5;
            RectangleEmitter.ReleaseScale = escale;
            RectangleEmitter.ReleaseSpeed = new ProjectMercury.VariableFloat { Value = 50f, Variation = 1 };
            RectangleEmitter.ReleaseOpacity = new ProjectMercury.VariableFloat { Value = 0.2f, Variation = 0 };
            RectangleEmitter.Term = 0.2f;
            // Every sphere requests this texture, and the content manager hands back the already
            // loaded asset after the first call.
            RectangleEmitter.ParticleTexture = Engine.Content.Load<Texture2D>("Content/Textures/FlowerBurst");
            RectangleEmitter.BlendMode = ProjectMercury.BlendMode.Additive;
            RectangleEmitter.Name = "Rectangle Emitter";
            if (color == 1)
                RectangleEmitter.ReleaseColour = Microsoft.Xna.Framework.Graphics.Color.Red.ToVector3();
            else if (color == 2)
                RectangleEmitter.ReleaseColour = Microsoft.Xna.Framework.Graphics.Color.Green.ToVector3();
            else
                RectangleEmitter.ReleaseColour = Microsoft.Xna.Framework.Graphics.Color.Blue.ToVector3();
            RectangleEmitter.Initialise();
        }

        public static void Initialize()
        {

        }

        public void Update()
        {
            // The special flags map to colours crosswise: specialA triggers green pieces, specialB
            // red and specialX blue. Pattern triggers a piece of any colour.
            if (pattern || (Board.specialA && color==2) || (Board.specialB && color==1) || (Board.specialX && color==3))
            {
                RectangleEmitter.ReleaseScale = escale;
                // Only X and Y are passed, so the projection uses Z = 0 with an identity world.
                // For example, a piece at (3, 2, 5) bursts where (3, 2, 0) appears on screen.
                Vector3 point = Engine.GraphicsDevice.Viewport.Project(
                        new Vector3 { X = position.X, Y = position.Y },
                        camera.Projection,
                        camera.View,
                        Matrix.Identity);
                RectangleEmitter.Trigger(new Vector2 { X = point.X, Y = point.Y });
            }
            // This runs whether or not a burst was triggered, so particles already released keep
            // ageing and fade out.
            float time = (float)Engine.GameTime.ElapsedGameTime.TotalSeconds;
            RectangleEmitter.Update(time);
        }

        public void Draw() 
        {
            // Colour 0 draws nothing. The shape flag differs by colour: block for red, three for
            // green, cross for blue, and a set flag chooses the cube.
            if (color != 0)
            {
                Model modelin;
                if (color == 1)
                {
                    if (block)
                    {
                        modelin = mcube[0];
                    }
                    else
                    {
                        modelin = msphere[0];
                    }
                }
                else if (color == 2)
                {
                    if (three)
                    {
                        modelin = mcube[1];
                    }
                    else
                    {
                        modelin = msphere[1];
                    }
                }
                else
                {
                    if (cross)
                    {
                        modelin = mcube[2];
                    }
                    else
                    {
                        modelin = msphere[2];
                    }
                }

                // Absolute bone transforms place each mesh relative to the model root before the
                // translation moves it to position.
                Matrix[] transforms = new Matrix[modelin.Bones.Count];
                modelin.CopyAbsoluteBoneTransformsTo(transforms);

                foreach (ModelMesh mesh in modelin.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.EnableDefaultLighting();
                        // Multiplying by Matrix.Identity leaves the product unchanged, so the
                        // model is translated but not rotated or scaled here.
                        effect.World = transforms[mesh.ParentBone.Index] * Matrix.Identity * Matrix.CreateTranslation(position);
                        effect.View = camera.View;
                        effect.Projection = camera.Projection;
                    }
                    
                    mesh.Draw();
                }
            }
        }

        public static void LoadContent()
        {
            msphere[0] = Engine.Content.Load<Model>("Content/Models/RedSphere");
            msphere[1] = Engine.Content.Load<Model>("Content/Models/GreenSphere");
            msphere[2] = Engine.Content.Load<Model>("Content/Models/BlueSphere");
            mcube[0] = Engine.Content.Load<Model>("Content/Models/RedCube");
            mcube[1] = Engine.Content.Load<Model>("Content/Models/GreenCube");
            mcube[2] = Engine.Content.Load<Model>("Content/Models/BlueCube");
            
        }

        /// <summary>
        /// Releases the six models and the particle texture loaded by the constructor. Draw needs
        /// LoadContent again after this.
        /// </summary>
        public static void UnLoadContent()
        {
            Engine.Content.Unload("Content/Models/RedSphere");
            Engine.Content.Unload("Content/Models/GreenSphere");
            Engine.Content.Unload("Content/Models/BlueSphere");
            Engine.Content.Unload("Content/Models/RedCube");
            Engine.Content.Unload("Content/Models/GreenCube");
            Engine.Content.Unload("Content/Models/BlueCube");
            Engine.Content.Unload("Content/Textures/FlowerBurst");
        }

    }
}
