/*
 * Sends IceLink log output to the application log, the trace listeners and any OnLogEvent
 * subscribers, at level Warn by default.
 */
using System;
using FM.IceLink;
using System.Diagnostics;

namespace Bentley.Collaboration.RealTime.Providers
{
    internal class IceLinkLogProvider : FM.IceLink.LogProvider
    {
        public event EventHandler<string> OnLogEvent;

        public IceLinkLogProvider() : this(LogLevel.Warn) { }

        public IceLinkLogProvider(FM.IceLink.LogLevel level)
        {
            Level = level;
        }

        protected override void DoLog(DateTime timestamp, LogLevel level, string tag, string message, Exception ex)
        {
            try
            {
                // GenerateLogLine comes from the IceLink LogProvider base, and the one formatted
                // line goes to all three outputs.
                string line = GenerateLogLine(timestamp, level, tag, message, ex);
                Logging.Info(line);
                Trace.WriteLine(line);

                    if (OnLogEvent != null)
                    {
                        OnLogEvent(this, line);
                    }
            }
            catch (Exception e)
            {
                // Any exception here is logged and swallowed, so a logging failure does not
                // propagate into the IceLink code that called it.
                Logging.OperationError("Exception in DoLog method of IceLinkLogProvider.", e);
            }
        }
    }
}
