// Stand-in for Bentley.Logging.ILogger (outside library): the logging calls that the parts make.
namespace Bentley.Logging
{
    public interface ILogger
    {
        int trace(string msg);
        int debug(string msg);
        int error(string msg);
        int fatal(string msg);
        int trace(string msg, params object[] args);
        int debug(string msg, params object[] args);
        int error(string msg, params object[] args);
        int fatal(string msg, params object[] args);
        int info(string msg);
        int info(string msg, params object[] args);
        int warning(string msg);
        int warning(string msg, params object[] args);
        int message(SEVERITY sev, string msg);
        int message(SEVERITY sev, string msg, params object[] args);
        int message(string nameSpace, SEVERITY sev, string msg);
        int message(string nameSpace, SEVERITY sev, string msg, params object[] args);
        bool isSeverityEnabled(SEVERITY sev);
    }
}
