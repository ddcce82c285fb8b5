using System;
using Zentevik.Obtedex.TherapyDataContainers;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.Common;
using Zentevik.Obtedex.TherapyParsing.ComplianceVIC;

namespace DecodeVIC90
{
    /// <summary>
    /// Decodes each VIC 90 code given on the command line
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Prints one line per code: the code, the status and, on success, the decoded values
        /// </summary>
        /// <param name="args">VIC 90 codes</param>
        public static void Main(string[] args)
        {
            // An empty argument list prints nothing. Each argument gets exactly one output line.
            foreach (string code in args)
            {
                ComplianceVIC90RawData data;
                // ulong.Parse throws on text that is not a non-negative integer within ulong
                // range. Nothing catches that here, so the program stops and later codes are never
                // printed.
                VIC90ParsingStatus status = new VIC90Parser(ulong.Parse(code)).Parse(out data);
                string line = code + " " + status;
                // The decoded values are read only on Success, because failed parses can leave
                // data null.
                if (status == VIC90ParsingStatus.Success)
                {
                    line += " AverageCode=" + data.AverageCode
                        + " DayCode=" + data.DayCode
                        + " NinetyDayDaysGreaterThanFour=" + data.NinetyDayDaysGreaterThanFour
                        + " BestThirtyDayIndex=" + data.BestThirtyDayIndex
                        + " BestThirtyDayDaysGreaterThanFour=" + data.BestThirtyDayDaysGreaterThanFour
                        + " NinetyDayDaysGreaterThanZero=" + data.NinetyDayDaysGreaterThanZero
                        + " AverageTherapyHours=" + data.AverageTherapyHours;
                }

                Console.WriteLine(line);
            }
        }
    }
}
