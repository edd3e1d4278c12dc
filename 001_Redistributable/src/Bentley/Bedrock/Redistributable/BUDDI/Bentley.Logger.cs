/*
 * Gives the BUDDI code one shared logger, set up once in the static constructor the first time
 * Logger is used. Setup picks a config file by host: Web.config under ASP.NET, otherwise the entry
 * assembly's name plus .exe.config, either one in the application base directory. It registers a
 * log4net provider only if no log interface is registered yet, then creates the named logger. Any
 * failure goes to the console and leaves Log null; Buddi.Log wraps its calls in a catch-all, so a
 * null logger raises no error there. The event log helpers write separately, using the assembly
 * name recorded during setup as their source.
 */
namespace Bentley.Bedrock.Redistributable.BUDDI
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.SymbolStore;
    using System.Reflection;
    using System.IO;

    using Bentley.Logging;
    using Bentley.Logging.Provider;

    /// <summary>
    /// Logger Class - confirures and returns loggers.
    /// </summary>
    internal class Logger
    {
        static private Bentley.Logging.ILogger m_logger;
        static private EventLog m_eventLog;
        static private string m_AssemblyName;

        // Static Constructor to instantiate static rootLogger
        static Logger()
        {
            try
            {
                string configFile = null;
                string path = null;
                string assemblyName = "";
                System.Web.HttpContext context = System.Web.HttpContext.Current;
                // HttpContext.Current is non-null only while a web request is being handled, so
                // whichever use comes first decides the config file for the rest of the process.
                if (context != null)
                {
                    assemblyName = "Bentley.SelectServer.WebService";
                    configFile = "Web.config";
                }
                else
                {
                    // GetEntryAssembly is null when the process was started from unmanaged code,
                    // so the main module's file name is used instead; a module named foo.exe gives
                    // foo.exe.config.
                    if (Assembly.GetEntryAssembly() != null)
                        assemblyName = Assembly.GetEntryAssembly().GetName().Name;
                    else
                        assemblyName = Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.ModuleName);

                    configFile = string.Format("{0}.exe.config", assemblyName);
                }

                m_AssemblyName = assemblyName;

                // Get the full path to the winform assemly or application folder for WebServices.
                string applicationPath = AppDomain.CurrentDomain.BaseDirectory;
                path = Path.Combine(applicationPath, configFile);

                Log4netProvider provider = null;
                // Skipping registration when an interface already exists keeps the host's own
                // logging setup in place.
                if (!LoggerConfig.isInterfaceRegistered())
                {
                    provider = new Log4netProvider(path);
                    LoggerConfig.registerLogInterface(provider);
                }

                m_logger = LoggerFactory.createLogger("Bentley.Bedrock.Redistributable.BUDDI");
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception occured starting the logger: {0} {1}", e.GetType(), e.Message);
            }
        }

        internal static Bentley.Logging.ILogger Log
        {
            get { return m_logger; }
        }

        // Use this logger to log to the event log in the case of one off errors.
        internal static void InfoToEventLog( string message )
        {
            LogToEventLog( message, EventLogEntryType.Information );
        }

        internal static void ErrorToEventLog( string message)
        {
            LogToEventLog(message, EventLogEntryType.Error);
        }

        internal static void WarningToEventLog( string message)
        {
            LogToEventLog(message, EventLogEntryType.Warning);
        }

        private static void LogToEventLog( string message, EventLogEntryType type )
        {
            // The EventLog is created on the first write and then reused; its Source is the name
            // recorded during setup, which is null if setup failed before that point.
            if ( m_eventLog == null )
            {
                m_eventLog = new EventLog();
                m_eventLog.Source = m_AssemblyName;
            }

            m_eventLog.WriteEntry(message, type);
        }
    }
}
