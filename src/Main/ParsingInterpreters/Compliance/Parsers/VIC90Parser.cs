using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zentevik.Obtedex.TherapyDataContainers;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.Common;
using Encore.Utilities;

namespace Zentevik.Obtedex.TherapyParsing.ComplianceVIC
{
    /// <summary>
    /// VIC 90 code parser
    /// </summary>
    public class VIC90Parser
    {
        #region Private Field
        private readonly byte[] BIT_DEPERMUTATION_POS = new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 47, 44, 30, 14, 40, 9, 22, 21, 32, 27, 45, 33, 43, 41, 25, 20, 46, 8, 38, 16, 31, 19, 23, 55, 28, 17, 39, 15, 37, 18, 11, 42, 26, 12, 24, 13, 35, 10, 36, 34, 48, 49, 50, 51, 52, 53, 54, 29, 56, 57, 58, 59, 60, 61, 62, 63 };
        private ulong _VIC90Code = 0;
        #endregion

        #region Constructors
        /// <summary>
        /// VIC90 Parser constructor
        /// </summary>
        /// <param name="vic90Code">VIC90 code to be parsed</param>
        public VIC90Parser(ulong vic90Code)
        {
            _VIC90Code = vic90Code;
        }

        #endregion Constructors

        /// <summary>
        /// Parses VIC90 Codes
        /// </summary>
        /// <param name="parseComplianceVIC">Decoded VIC90 code object returned to caller</param>
        /// <returns>VIC90 Parsing status</returns>
        public VIC90ParsingStatus Parse(out ComplianceVIC90RawData parseComplianceVIC)
        {
            VIC90ParsingStatus parsingStatus = VIC90ParsingStatus.Error;
            parseComplianceVIC = null;

            try
            {
                // ulong.ToString() yields only digits, so this pads short codes with leading
                // zeros. Codes of 10^15 or more stay longer than 15 characters and are rejected
                // below.
                string VIC90Code = _VIC90Code.ToString().PadLeft(15, '0');
                if (VIC90Code.Length != 15)
                {
                    parsingStatus = VIC90ParsingStatus.LengthMismatch;
                    Encore.Logger.Log.LogDebug("VIC90Parser - Method-Parse -- VIC 90 code had invalid length. It should be 15 digits. VIC 90 code was  : " + VIC90Code, this.GetType());
                }
                else
                {
                    // Seven digits parse to at most 9,999,999 and eight to at most 99,999,999, so
                    // both fit in a uint.
                    string firstSevenDigits = VIC90Code.Substring(0, 7);
                    string lastEightDigits = VIC90Code.Substring(7, 8);
                    ulong unpermutedSixTyFourBitNumber = 0;
                    //Create 64 bit number from the VIC 90 code.
                    if (CreateSixtyFourBitResult(
                        uint.Parse(firstSevenDigits),
                        uint.Parse(lastEightDigits),
                        out unpermutedSixTyFourBitNumber))
                    {
                        //Validate binary check sum
                        if (ValidateCheckSum(unpermutedSixTyFourBitNumber))
                        {
                            // The table has one entry per bit position, and the number is
                            // depermuted only after the checksum has passed.
                            unpermutedSixTyFourBitNumber = BitManipulator.DepermuteNumber(unpermutedSixTyFourBitNumber,
                                BIT_DEPERMUTATION_POS);

                            // Drops the checksum byte so the fields read in CreateVIC90Container
                            // start at bit 0. The XOR below must come after this shift.
                            unpermutedSixTyFourBitNumber >>= 8;
                            unpermutedSixTyFourBitNumber ^= 0x809D6B5AC3D2;

                            //Create VIC 90 code parsed object
                            parseComplianceVIC = CreateVIC90Container(unpermutedSixTyFourBitNumber);
                            parsingStatus = VIC90ParsingStatus.Success;
                        }
                        else
                        {
                            parsingStatus = VIC90ParsingStatus.CheckSumFailed;
                        }
                    }
                    else
                    {
                        // A failed round trip in CreateSixtyFourBitResult is reported as
                        // LengthMismatch as well.
                        parsingStatus = VIC90ParsingStatus.LengthMismatch;
                    }
                  }
            }
            catch(Exception ex)
            {
                // Any exception ends as Exception status, and parseComplianceVIC stays null, as on
                // every path other than Success.
                parsingStatus = VIC90ParsingStatus.Exception;
                Encore.Logger.Log.LogError("VIC90Parser: An exception encountered while decoding VIC 90 code. VIC 90 code was : " + this._VIC90Code, ex, this.GetType());
            }

            return parsingStatus;
        }

        #region Private methods
        /// <summary>
        /// Create a 64 tbit number from the seven most significant digits and eight least significant digits of the VIC90 code.
        /// </summary>
        /// <param name="firstSevenDigits">7 most significant digits</param>
        /// <param name="lastEightDigits">8 least significant digits</param>
        /// <param name="sixtyFourBitResult">64 bit result number</param>
        /// <returns>(true/false) based on failure or success of operation </returns>
        private bool CreateSixtyFourBitResult(uint firstSevenDigits, uint lastEightDigits, out ulong sixtyFourBitResult)
        {
            //Setting default status value. 
            bool conversionStatus = false;

            //Initialize 64 bit number
            sixtyFourBitResult = 0;

            // Maps the first seven digits to vc and back again, and accepts only if the round trip
            // returns the same value. With 389, vc = (151321 + 345) / 691 = 219, and lhs = (151329
            // + 194) / 389 = 389, so it matches. The largest products, near 3.89e9, still fit in a
            // uint.
            uint vc = (firstSevenDigits * 389 + 345) / 691;
            uint lhs = (vc * 691 + 194) / 389;
            if (lhs == firstSevenDigits)
            {
                // Example: vc 219 and last eight digits 12345678 give 21912345678.
                sixtyFourBitResult = vc * 100000000UL + lastEightDigits;
                // Bit 48 is moved to bit 55 before the checksum is checked, so the checksum sees
                // the moved bit.
                if (BitManipulator.IsBitSet(sixtyFourBitResult, 48))
                {
                    sixtyFourBitResult = BitManipulator.ClearBit(sixtyFourBitResult, 48);
                    sixtyFourBitResult = BitManipulator.SetBit(sixtyFourBitResult, 55);
                }
                conversionStatus = true;
            }
            else
            {
                Encore.Logger.Log.LogDebug("VIC90Parser - CreateSixtyFourBitResult: Unable to create sixty four bit result. verification code did not match first seven digits. Verification code generated is  : " + lhs + " First sever digits are : " + firstSevenDigits + " Last eight digits are : " + lastEightDigits, this.GetType());
                conversionStatus = false;
            }

            return conversionStatus;
        }

        /// <summary>
        /// Validates VIC 90 check sum.
        /// </summary>
        /// <param name="sixtyFourBitNumber">64 bit number</param>
        /// <returns>(true/false) based on failure or success of operation</returns>
        private static bool ValidateCheckSum(ulong sixtyFourBitNumber)
        {
            //Setting default status value.
            bool validationStatus = false;
            // The least significant byte holds the checksum. Bytes 6 down to 1 are summed most
            // significant first, and byte 7 is not part of the sum. The two branches pick the same
            // bytes whatever the host byte order.
            byte[] data = BitConverter.GetBytes(sixtyFourBitNumber);
            byte checkSumByte = 0;

            List<byte> binaryData = new List<byte>();

            if (BitConverter.IsLittleEndian)
            {
                //Process in reverse order if data is in little Endian format.
                checkSumByte = data[0];
                for (int i = 6; i >= 1; i--)
                {
                    binaryData.Add(data[i]);
                }
            }
            else
            {
                //Process in forward order if data is in big Endian format.
                checkSumByte = data[7];
                for (int i = 1; i <= 6; i++)
                {
                    binaryData.Add(data[i]);
                }
            }

            byte CK_A;
            byte CK_B;
            // Only CK_B is compared with the checksum byte. CK_A is ignored.
            Checksum.ComputeFletchersCheckSum(binaryData, 85, out CK_A, out CK_B);
            if (CK_B == checkSumByte)
            {
                validationStatus = true;
            }

            return validationStatus;
        }

        /// <summary>
        /// Creates VIC 90 code object.
        /// </summary>
        /// <param name="vicNinetyCode">VIC 90 code</param>
        /// <returns>Decoded VIC 90 code object</returns>
        private static ComplianceVIC90RawData CreateVIC90Container(ulong vicNinetyCode)
        {
             ComplianceVIC90RawData complianceVIC90Data = new ComplianceVIC90RawData();

             // Layout after the shift: bits 0-7 hours, 8-14, 15-19, 20-26, 27-33, 34-39 and bit
             // 47.
             complianceVIC90Data.AverageCode = Convert.ToBoolean(BitManipulator.GetBitField(vicNinetyCode,47,1));
             complianceVIC90Data.DayCode = (byte) BitManipulator.GetBitField(vicNinetyCode, 34, 6);
             complianceVIC90Data.NinetyDayDaysGreaterThanFour = (byte)BitManipulator.GetBitField(vicNinetyCode, 27, 7);
             complianceVIC90Data.BestThirtyDayIndex = (byte)BitManipulator.GetBitField(vicNinetyCode, 20, 7);
             complianceVIC90Data.BestThirtyDayDaysGreaterThanFour = (byte)BitManipulator.GetBitField(vicNinetyCode, 15, 5);
             complianceVIC90Data.NinetyDayDaysGreaterThanZero = (byte)BitManipulator.GetBitField(vicNinetyCode, 8, 7);
             // Stored in tenths of an hour, so a raw 75 gives 7.5.
             complianceVIC90Data.AverageTherapyHours = BitManipulator.GetBitField(vicNinetyCode, 0, 8) / 10.0;

             return complianceVIC90Data;
        }
        #endregion privateMethods
    }
}
