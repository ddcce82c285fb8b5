namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.Common
{
    /// <summary>
    /// VIC 90 parsing status
    /// </summary>
    public enum VIC90ParsingStatus
    {
        /// <summary>
        /// Parsing did not complete
        /// </summary>
        Error,

        /// <summary>
        /// Code is not 15 digits or its first seven digits fail the verification
        /// </summary>
        LengthMismatch,

        /// <summary>
        /// Check sum did not match
        /// </summary>
        CheckSumFailed,

        /// <summary>
        /// Code was decoded
        /// </summary>
        Success,

        /// <summary>
        /// An exception was encountered while decoding
        /// </summary>
        Exception
    }
}
