/*
 * Filters log requests by a configured output level and forwards the ones that pass to a pluggable
 * ILoggerImplementation. Until InitializeLogger supplies an implementation, the implementation
 * reference is null and every write, exception and close does nothing. A message passes when the
 * configured level's underlying integer value is at least the message level's value, unless the
 * configured level is None. Each forwarded call is stamped with DateTime.Now at the moment of
 * forwarding.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Support.OOP.Logging
{
    public class ActionLogger
    {
        public ActionLogger()
        {
        }

        /// <summary>
        /// Can be called again to swap the implementation or level; unlike ChangeOutputLevel, it
        /// writes no notice of the change.
        /// </summary>
        public void InitializeLogger(ILoggerImplementation loggerImplementation, OutputLevel outputLevel)
        {
            LoggerImplementation = loggerImplementation;
            OutputLevel = outputLevel;
        }

        public void ChangeOutputLevel(OutputLevel newOutputLevel)
        {
            // The notice is sent straight to the implementation at Info, bypassing this class's
            // level filter, so it is written even when the old or new level would filter Info out.
            // The old level is read before the assignment below, so this check must stay ahead of
            // it.
            if (OutputLevel != newOutputLevel && LoggerImplementation != null)
            {
                LoggerImplementation.WriteMessage(DateTime.Now, OutputLevel.Info, TextManager.Current["hso_LoggerOutputLevelChangedFromTo", Support.EnumerationText.OutputLevelToString(OutputLevel), Support.EnumerationText.OutputLevelToString(newOutputLevel)]);
            }

            OutputLevel = newOutputLevel;
        }

        public bool OutputLevelHigherThanOrEqualTo(OutputLevel outputLevel)
        {
            return (int)OutputLevel >= (int)outputLevel;
        }

        public void WriteMessage(OutputLevel outputLevel, string message)
        {
            WriteMessage(outputLevel, message, WriteMessagePreference.ImplementationDecides);
        }

        public void WriteMessage(OutputLevel outputLevel, string message, WriteMessagePreference writeMessagePreference)
        {
            if (LoggerImplementation == null)  //== no logging
            {
                return;
            }

            // An empty message is dropped unless the caller asked for Blank, which lets an
            // intentional blank line through.
            if (message == string.Empty && writeMessagePreference != WriteMessagePreference.Blank)
            {
                return;
            }

            // None is checked on its own, so it disables output regardless of where its integer
            // value sits in the comparison below.
            if (OutputLevel == OutputLevel.None)
            {
                return;
            }

            if (!OutputLevelHigherThanOrEqualTo(outputLevel))
            {
                return;
            }

            LoggerImplementation.WriteMessage(DateTime.Now, outputLevel, message, writeMessagePreference);
        }

        /// <summary>
        /// Exceptions use the same gates as messages, with Errors as their fixed level.
        /// </summary>
        public void WriteException(System.Exception e, bool includeCallStack)
        {
            if (LoggerImplementation == null)  // == no logging
            {
                return;
            }

            if (OutputLevel == OutputLevel.None)
            {
                return;
            }

            if (!OutputLevelHigherThanOrEqualTo(OutputLevel.Errors))
            {
                return;
            }

            LoggerImplementation.WriteException(DateTime.Now, e, includeCallStack);
        }

        public void Close()
        {
            if (LoggerImplementation != null)
            {
                LoggerImplementation.Close();
            }
        }

        /// <summary>
        /// Changed only through InitializeLogger and ChangeOutputLevel.
        /// </summary>
        public OutputLevel OutputLevel { get; private set; }
        private ILoggerImplementation LoggerImplementation { get; set; }
    }
}
