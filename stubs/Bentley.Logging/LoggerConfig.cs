// Stand-in for Bentley.Logging.LoggerConfig (outside library): holds the one log provider of the process.
namespace Bentley.Logging
{
    public static class LoggerConfig
    {
        private static ILogProvider s_provider;

        internal static ILogProvider Provider
        {
            get { return s_provider; }
        }

        public static bool isInterfaceRegistered()
        {
            return s_provider != null;
        }

        public static void registerLogInterface(ILogProvider provider)
        {
            s_provider = provider;
        }
    }
}
