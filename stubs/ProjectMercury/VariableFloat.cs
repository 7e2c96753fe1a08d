// A small stand-in for the ProjectMercury particle library (see README): a value with a random variation.

namespace ProjectMercury
{
    /// <summary>
    /// A value that varies at random by up to Variation either way.
    /// </summary>
    public struct VariableFloat
    {
        /// <summary>The middle value.</summary>
        public float Value;

        /// <summary>How far the value may vary either way.</summary>
        public float Variation;

        /// <summary>
        /// Makes a value with no variation.
        /// </summary>
        public static implicit operator VariableFloat(float value)
        {
            return new VariableFloat { Value = value };
        }

        /// <summary>
        /// Gives a random value between Value - Variation and Value + Variation.
        /// </summary>
        internal float Sample()
        {
            return Value + RandomHelper.NextFloat(-Variation, Variation);
        }
    }
}
