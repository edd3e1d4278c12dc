// Stand-in for Bentley.Logging.LoggerFactory (outside library): makes a named logger through the
// registered provider, or through log4net's default repository when none is registered.
namespace Bentley.Logging
{
    public static class LoggerFactory
    {
        public static ILogger createLogger(string name)
        {
            ILogProvider provider = LoggerConfig.Provider;
            if (provider != null)
                return provider.CreateLogger(name);
            return new Provider.Log4netLogger(log4net.LogManager.GetLogger(typeof(LoggerFactory).Assembly, name));
        }
    }
}
