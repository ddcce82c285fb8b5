using System;
using System.Diagnostics;

namespace Encore.Logger
{
    /// <summary>
    /// Writes log lines through System.Diagnostics.Trace
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Writes a debug line
        /// </summary>
        /// <param name="message">Message to write</param>
        /// <param name="source">Type that writes the line</param>
        public static void LogDebug(string message, Type source)
        {
            // Concatenation turns a null message or source into empty text. The line only reaches
            // the listeners registered with Trace.
            Trace.WriteLine("DEBUG " + source + ": " + message);
        }

        /// <summary>
        /// Writes an error line with its exception
        /// </summary>
        /// <param name="message">Message to write</param>
        /// <param name="exception">Exception encountered</param>
        /// <param name="source">Type that writes the line</param>
        public static void LogError(string message, Exception exception, Type source)
        {
            // Concatenating the exception calls its ToString, so the line also carries the
            // exception type, message and stack trace.
            Trace.WriteLine("ERROR " + source + ": " + message + " " + exception);
        }
    }
}
