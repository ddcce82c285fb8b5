using Xunit;
using Zentevik.Obtedex.TherapyDataContainers;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.Common;
using Zentevik.Obtedex.TherapyParsing.ComplianceVIC;

namespace Tests
{
    /// <summary>
    /// Tests of VIC90Parser
    /// </summary>
    public class VIC90ParserTests
    {
        /// <summary>
        /// Decodes a code whose bit 48 is set (moved to bit 55) and one whose bit 48 is clear
        /// </summary>
        [Theory]
        [InlineData(766444267197792UL, true, 42, 75, 30, 28, 88, 6.3)]
        [InlineData(64792292961736UL, false, 1, 2, 3, 4, 5, 0.6)]
        public void ParseDecodesAllFields(ulong code, bool averageCode, byte dayCode, byte ninetyDayGreaterThanFour,
            byte bestThirtyDayIndex, byte bestThirtyDayGreaterThanFour, byte ninetyDayGreaterThanZero, double averageHours)
        {
            ComplianceVIC90RawData data;
            // Parse reports success through its return value and hands the decoded fields back
            // through data.
            Assert.Equal(VIC90ParsingStatus.Success, new VIC90Parser(code).Parse(out data));
            Assert.Equal(averageCode, data.AverageCode);
            Assert.Equal(dayCode, data.DayCode);
            Assert.Equal(ninetyDayGreaterThanFour, data.NinetyDayDaysGreaterThanFour);
            Assert.Equal(bestThirtyDayIndex, data.BestThirtyDayIndex);
            Assert.Equal(bestThirtyDayGreaterThanFour, data.BestThirtyDayDaysGreaterThanFour);
            Assert.Equal(ninetyDayGreaterThanZero, data.NinetyDayDaysGreaterThanZero);
            // This is an exact double comparison, so the decoded hours must equal the literal with
            // no rounding difference.
            Assert.Equal(averageHours, data.AverageTherapyHours);
        }

        /// <summary>
        /// A code whose check sum byte does not match is refused
        /// </summary>
        [Fact]
        public void ParseRefusesBadCheckSum()
        {
            ComplianceVIC90RawData data;
            // This code differs from the first valid code only in its last digit, so only the
            // check sum step should refuse it.
            Assert.Equal(VIC90ParsingStatus.CheckSumFailed, new VIC90Parser(766444267197793UL).Parse(out data));
            // Failed parses return data as null, so callers must check the status before reading
            // fields.
            Assert.Null(data);
        }

        /// <summary>
        /// A code of more than 15 digits, or whose first seven digits fail the verification, is refused
        /// </summary>
        [Theory]
        [InlineData(1000000000000000UL)]
        [InlineData(123456912345678UL)]
        public void ParseRefusesLengthMismatch(ulong code)
        {
            ComplianceVIC90RawData data;
            // The first case has 16 digits. The second has 15 digits and is refused by the check
            // on its first seven digits.
            Assert.Equal(VIC90ParsingStatus.LengthMismatch, new VIC90Parser(code).Parse(out data));
            Assert.Null(data);
        }
    }
}
