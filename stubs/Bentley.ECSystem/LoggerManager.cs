// Stand-in for Bentley.ECSystem.Logging.LoggerManager (outside library): makes named loggers through
// the Bentley.Logging stand-in's factory.
using Bentley.Logging;

namespace Bentley.ECSystem.Logging
{
    public static class LoggerManager
    {
        public static ILogger CreateLogger(string name)
        {
            return LoggerFactory.createLogger(name);
        }
    }
}
