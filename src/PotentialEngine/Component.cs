using Microsoft.Xna.Framework;

namespace PotentialEngine
{
    /// <summary>
    /// A part of a screen that is updated and drawn with it.
    /// </summary>
    public class Component
    {
        /// <summary>
        /// Makes a component with no parent screen.
        /// </summary>
        public Component()
        {
        }

        /// <summary>
        /// Makes a component and adds it to its parent screen.
        /// </summary>
        public Component(GameScreen parent)
        {
            Parent = parent;
            parent.Components.Add(this);
        }

        /// <summary>The screen the component belongs to, or null.</summary>
        public GameScreen Parent { get; set; }

        /// <summary>
        /// Updates the component once a frame.
        /// </summary>
        public virtual void Update()
        {
        }

        /// <summary>
        /// Draws the component once a frame.
        /// </summary>
        public virtual void Draw()
        {
        }
    }

    /// <summary>
    /// A component with a rectangle on the screen.
    /// </summary>
    public interface I2DComponent
    {
        /// <summary>The component's rectangle.</summary>
        Rectangle Rectangle { get; set; }
    }
}
