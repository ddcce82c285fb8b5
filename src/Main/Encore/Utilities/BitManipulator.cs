namespace Encore.Utilities
{
    /// <summary>
    /// Bit operations on 64 bit numbers
    /// </summary>
    public static class BitManipulator
    {
        /// <summary>
        /// Tells whether a bit is set
        /// </summary>
        /// <param name="value">Number to read</param>
        /// <param name="bit">Bit position, 0 being the least significant</param>
        /// <returns>(true/false) based on the bit being set</returns>
        public static bool IsBitSet(ulong value, int bit)
        {
            // C# masks a ulong shift count to its low six bits, so bit 64 would test bit 0. Keep
            // bit within 0..63.
            return (value & (1UL << bit)) != 0;
        }

        /// <summary>
        /// Sets a bit
        /// </summary>
        /// <param name="value">Number to change</param>
        /// <param name="bit">Bit position, 0 being the least significant</param>
        /// <returns>Number with the bit set</returns>
        public static ulong SetBit(ulong value, int bit)
        {
            return value | (1UL << bit);
        }

        /// <summary>
        /// Clears a bit
        /// </summary>
        /// <param name="value">Number to change</param>
        /// <param name="bit">Bit position, 0 being the least significant</param>
        /// <returns>Number with the bit cleared</returns>
        public static ulong ClearBit(ulong value, int bit)
        {
            return value & ~(1UL << bit);
        }

        /// <summary>
        /// Reads a field of bits
        /// </summary>
        /// <param name="value">Number to read</param>
        /// <param name="firstBit">Position of the field's least significant bit</param>
        /// <param name="bitCount">Number of bits in the field</param>
        /// <returns>Field shifted down to bit 0</returns>
        public static ulong GetBitField(ulong value, int firstBit, int bitCount)
        {
            // A bitCount of 64 makes the mask 1UL << 64 == 1, then minus 1 gives 0, so keep
            // bitCount within 0..63. Example: value 0b110100, firstBit 2, bitCount 3 gives 0b1101
            // & 0b111 = 5.
            return (value >> firstBit) & ((1UL << bitCount) - 1);
        }

        /// <summary>
        /// Reorders the bits of a number
        /// </summary>
        /// <param name="value">Permuted number</param>
        /// <param name="positions">For each bit of the result, the position of the bit in value it is taken from</param>
        /// <returns>Depermuted number</returns>
        public static ulong DepermuteNumber(ulong value, byte[] positions)
        {
            // Result bits with no entry in positions stay clear.
            ulong result = 0;
            // Result bit i copies value bit positions[i]. Example: positions {3, 0} and value
            // 0b1000 give 0b01.
            for (int i = 0; i < positions.Length; i++)
            {
                if (IsBitSet(value, positions[i]))
                {
                    // More than 64 entries would wrap i through the shift mask and overwrite low
                    // bits.
                    result = SetBit(result, i);
                }
            }

            return result;
        }
    }
}
