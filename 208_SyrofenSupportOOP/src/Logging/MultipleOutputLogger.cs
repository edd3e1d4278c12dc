/*
 * Fans each logger call out to an array of implementations in array order, adding no filtering or
 * formatting of its own. Each target receives exactly the time stamp, level, message and
 * preference it was given. Because a foreach loop is used, an exception thrown by one
 * implementation stops the calls to the implementations after it.
 */
using System;

namespace Syrofen.Support.OOP.Logging
{
    public class MultipleOutputLogger : ILoggerImplementation
    {
        #region Constructors

        public MultipleOutputLogger(ILoggerImplementation[] loggerImplementations)
        {
            // The array reference is kept without copying, so later changes to its elements change
            // where output goes.
            LoggerImplementations = loggerImplementations;
        }

        #endregion

        #region Public Methods

        public void WriteMessage(DateTime timeStamp, OutputLevel outputLevel, string message)
        {
            WriteMessage(timeStamp, outputLevel, message, WriteMessagePreference.ImplementationDecides);
        }

        public void WriteMessage(DateTime timeStamp, OutputLevel outputLevel, string message, WriteMessagePreference writeMessagePreference)
        {
            foreach (ILoggerImplementation loggerImplementation in LoggerImplementations)
            {
                loggerImplementation.WriteMessage(timeStamp, outputLevel, message, writeMessagePreference);
            }
        }

        public void WriteException(DateTime timeStamp, Exception e, bool includeCallStack)
        {
            foreach (ILoggerImplementation loggerImplementation in LoggerImplementations)
            {
                loggerImplementation.WriteException(timeStamp, e, includeCallStack);
            }
        }

        public void Close()
        {
            foreach (ILoggerImplementation loggerImplementation in LoggerImplementations)
            {
                loggerImplementation.Close();
            }
        }

        #endregion

        #region Private Properties

        private ILoggerImplementation[] LoggerImplementations { get; set; }

        #endregion
    }
}
