using System.Collections.Generic;

namespace PotentialEngine
{
    /// <summary>
    /// A screen of components. A new screen goes on top of the engine's screens.
    /// </summary>
    public class GameScreen
    {
        /// <summary>
        /// Makes a visible screen on top of the others.
        /// </summary>
        public GameScreen(string name)
        {
            Name = name;
            Engine.GameScreens.Add(this);
        }

        /// <summary>The screen's name.</summary>
        public string Name { get; set; }

        /// <summary>Whether the screen is updated and drawn (true at first).</summary>
        public bool Visible { get; set; } = true;

        /// <summary>Whether the screens below are not drawn.</summary>
        public bool BlocksDraw { get; set; }

        /// <summary>Whether the screens below have their input disabled.</summary>
        public bool BlocksInput { get; set; }

        /// <summary>Whether the screens below are not updated.</summary>
        public bool BlocksUpdate { get; set; }

        /// <summary>Whether a visible screen above blocks input; set by Engine.Update.</summary>
        public bool InputDisabled { get; set; }

        /// <summary>The screen's components, updated and drawn in order.</summary>
        public List<Component> Components { get; } = new List<Component>();

        /// <summary>
        /// Clears the components and takes the screen out of the engine's screens.
        /// </summary>
        public void Disable()
        {
            Components.Clear();
            Engine.GameScreens.Remove(this);
        }
    }
}
