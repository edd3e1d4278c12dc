using System;
using log4net;

namespace Bentley.Map.Mobile.Shared
{
    /// <summary>Facilitates error reporting to stdout and to a standard log4net logger.  
    /// </summary>
    class Logging
    {
        /// <summary>
        /// Non-error messages go to the Info level.
        /// </summary>
        public static void WriteLog(ILog log, object message)
        {
            WriteLog(log, message, false);
        }

        public static void WriteLog(ILog log, object message, bool error)
        {
            if (error)
            {
                log.Error(message);
            }
            else
            {
                log.Info(message);
            }
            // Every message is echoed to standard output regardless of level.
            Console.Out.WriteLine(message);
        }
    }
}
