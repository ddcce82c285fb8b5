using System.Collections.Generic;

namespace Encore.Utilities
{
    /// <summary>
    /// Check sum computations
    /// </summary>
    public static class Checksum
    {
        /// <summary>
        /// Computes the 8 bit Fletcher's check sum
        /// </summary>
        /// <param name="data">Bytes to sum, in order</param>
        /// <param name="initialValue">Starting value of both sums</param>
        /// <param name="CK_A">Running sum of the bytes</param>
        /// <param name="CK_B">Running sum of CK_A</param>
        public static void ComputeFletchersCheckSum(List<byte> data, byte initialValue, out byte CK_A, out byte CK_B)
        {
            CK_A = initialValue;
            CK_B = initialValue;
            // Empty data leaves both sums at initialValue.
            foreach (byte value in data)
            {
                // The byte casts keep each sum modulo 256. Example: initial 0 and data {1, 2} give
                // CK_A 3 and CK_B 4. CK_B depends on byte order.
                CK_A = (byte)(CK_A + value);
                CK_B = (byte)(CK_B + CK_A);
            }
        }
    }
}
