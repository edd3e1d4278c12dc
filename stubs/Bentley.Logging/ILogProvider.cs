// Stand-in for Bentley.Logging.ILogProvider (outside library): a back end that makes named loggers.
namespace Bentley.Logging
{
    public interface ILogProvider
    {
        ILogger CreateLogger(string name);
    }
}
