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
        public int trace(string msg, params object[] args) { return trace(string.Format(msg, args)); }
        public int debug(string msg, params object[] args) { return debug(string.Format(msg, args)); }
        public int error(string msg, params object[] args) { return error(string.Format(msg, args)); }
        public int fatal(string msg, params object[] args) { return fatal(string.Format(msg, args)); }
        public int info(string msg) { m_log.Info(msg); return 0; }
        public int info(string msg, params object[] args) { return info(string.Format(msg, args)); }
        public int warning(string msg) { m_log.Warn(msg); return 0; }
        public int warning(string msg, params object[] args) { return warning(string.Format(msg, args)); }
        public int message(string nameSpace, SEVERITY sev, string msg) { return message(sev, msg); }
        public int message(string nameSpace, SEVERITY sev, string msg, params object[] args) { return message(sev, msg, args); }
        public int message(SEVERITY sev, string msg, params object[] args) { return message(sev, args.Length == 0 ? msg : string.Format(msg, args)); }

        public int message(SEVERITY sev, string msg)
        {
            switch (sev)
            {
                case SEVERITY.FATAL: return fatal(msg);
                case SEVERITY.ERROR: return error(msg);
                case SEVERITY.WARNING: return warning(msg);
                case SEVERITY.INFO: return info(msg);
                default: return debug(msg);
            }
        }

        public bool isSeverityEnabled(SEVERITY sev)
        {
            switch (sev)
            {
                case SEVERITY.FATAL: return m_log.IsFatalEnabled;
                case SEVERITY.ERROR: return m_log.IsErrorEnabled;
                case SEVERITY.WARNING: return m_log.IsWarnEnabled;
                case SEVERITY.INFO: return m_log.IsInfoEnabled;
                default: return m_log.IsDebugEnabled;
            }
        }
    }
}
