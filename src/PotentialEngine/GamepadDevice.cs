using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PotentialEngine
{
    /// <summary>
    /// One player's pad.
    /// </summary>
    public class GamepadDevice
    {
        PlayerIndex playerIndex;

        /// <summary>
        /// Makes the device for a player's pad.
        /// </summary>
        public GamepadDevice(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        /// <summary>The pad's state now.</summary>
        public GamePadState State
        {
            get { return GamePad.GetState(playerIndex); }
        }

        /// <summary>Whether the pad is connected now.</summary>
        public bool IsConnected
        {
            get { return State.IsConnected; }
        }
    }
}
