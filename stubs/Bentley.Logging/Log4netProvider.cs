// Stand-in for Bentley.Logging.Provider.Log4netProvider (outside library): configures log4net from
// the given configuration file (when it exists) and makes log4net loggers.
using System.IO;

namespace Bentley.Logging.Provider
{
    public class Log4netProvider : ILogProvider
    {
        public Log4netProvider(string configFile)
        {
            if (configFile != null && File.Exists(configFile))
                log4net.Config.XmlConfigurator.Configure(log4net.LogManager.GetRepository(typeof(Log4netProvider).Assembly), new FileInfo(configFile));
        }

        public ILogger CreateLogger(string name)
        {
            return new Log4netLogger(log4net.LogManager.GetLogger(typeof(Log4netProvider).Assembly, name));
        }
    }

    internal class Log4netLogger : ILogger
    {
        private readonly log4net.ILog m_log;

        internal Log4netLogger(log4net.ILog log)
        {
            m_log = log;
        }

        public int trace(string msg) { m_log.Debug(msg); return 0; }
        public int debug(string msg) { m_log.Debug(msg); return 0; }
        public int error(string msg) { m_log.Error(msg); return 0; }
        public int fatal(string msg) { m_log.Fatal(msg); return 0; }
    }
}
