// Stand-in for Bentley.Logging.SEVERITY (outside library): the levels a log message is given, most severe first.
namespace Bentley.Logging
{
    public enum SEVERITY
    {
        FATAL,
        ERROR,
        WARNING,
        INFO,
        DEBUG,
        TRACE
    }
}
