// Stand-in for Bentley.Logging.ILogger (outside library): the logging calls that the parts make.
namespace Bentley.Logging
{
    public interface ILogger
    {
        int trace(string msg);
        int debug(string msg);
        int error(string msg);
        int fatal(string msg);
    }
}
