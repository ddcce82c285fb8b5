namespace Zentevik.Obtedex.TherapyDataContainers
{
    /// <summary>
    /// Decoded VIC 90 compliance code
    /// </summary>
    public class ComplianceVIC90RawData
    {
        /// <summary>
        /// Average code flag
        /// </summary>
        public bool AverageCode { get; set; }

        /// <summary>
        /// Day code
        /// </summary>
        public byte DayCode { get; set; }

        /// <summary>
        /// Days with more than four hours of therapy in the ninety days
        /// </summary>
        public byte NinetyDayDaysGreaterThanFour { get; set; }

        /// <summary>
        /// Index of the best thirty days
        /// </summary>
        public byte BestThirtyDayIndex { get; set; }

        /// <summary>
        /// Days with more than four hours of therapy in the best thirty days
        /// </summary>
        public byte BestThirtyDayDaysGreaterThanFour { get; set; }

        /// <summary>
        /// Days with any therapy in the ninety days
        /// </summary>
        public byte NinetyDayDaysGreaterThanZero { get; set; }

        /// <summary>
        /// Average therapy hours
        /// </summary>
        public double AverageTherapyHours { get; set; }
    }
}
