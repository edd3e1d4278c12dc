using System;
using System.Diagnostics;
using System.IO;
using Bentley.ECSystem.Logging;
using Bentley.Logging;
using Bentley.Logging.Provider;
using Microsoft.Win32;

namespace Bentley.IModelToolkit.ApiDgnImp
    {
    /// <summary>
    /// Internal logging interface
    /// </summary>
    public static class IModelLogger
        {
        private static ILogger s_imodelLogger;

        /// <summary>
        /// Runs once per process before the first logger call, and leaves any logging provider
        /// already registered in place.
        /// </summary>
        static IModelLogger()
            {
            // Register imodel log4net as log api if not yet registered.
            if(!LoggerConfig.isInterfaceRegistered())
                {
                string installDir = System.Environment.GetEnvironmentVariable("IMODEL_DIR");
                // If IMODEL_DIR is unset or not an existing folder, the install path is read from
                // the registry instead.
                if(!System.IO.Directory.Exists(installDir))
                    { 
                    // read from registry
                    RegistryKey mykey = Registry.LocalMachine.OpenSubKey(@"Software\Bentley\imodelToolkitSDK");
                    if(mykey != null)
                        {
                        object myobj = mykey.GetValue("ProgramPath");
                        if( null != myobj)
                            installDir = myobj.ToString();
                        }
                    }
                // If the registry also gives nothing, installDir can be null and Path.Combine
                // throws, failing the static constructor.
                string configFile = Path.Combine(installDir, "config\\imodel.log4net.config.xml");
                if(!File.Exists(configFile))
                    {
                    // The extras copy is used when config has none; whether it exists is not
                    // checked.
                    configFile = Path.Combine(installDir, "extras\\imodel.log4net.config.xml");                        
                    }

                ILogProvider imodelLogProvider = new Log4netProvider(configFile);
                LoggerConfig.registerLogInterface(imodelLogProvider);
                System.Diagnostics.Trace.WriteLine("Using logging provider created by IMODEL.");
                }
            else
                {
                System.Diagnostics.Trace.WriteLine("Using logging provider NOT created by IMODEL (another one already exists).");
                }
                }

        /// <summary>
        /// Intialize logger for app process
        /// </summary>
        public static void InitializeForAppProcess()
            {
            // A second call from either process kind keeps the first logger and only logs that it
            // already exists.
            if (s_imodelLogger != null)
                {
                s_imodelLogger.info("IMODEL API logger already created.");
                return;
                }

            s_imodelLogger = LoggerManager.CreateLogger("IMODEL API - App Process");
            s_imodelLogger.info("IMODEL API logging started in IMODEL App process");
            }

        /// <summary>
        /// Initialize logger for engine process
        /// </summary>
        public static void InitializeForEngineProcess()
            {
            if (s_imodelLogger != null)
                {
                s_imodelLogger.info("IMODEL API logger already created.");
                return;
                }

            s_imodelLogger = LoggerManager.CreateLogger("IMODEL API - Microstation Process");
            s_imodelLogger.info("IMODEL API logging started in IMODEL Microstation process");
            }

        /// <summary>
        /// output debug message
        /// </summary>
        /// <param name="msg">string</param>
        /// <returns></returns>
        public static int debug(string msg)
            {
            // All the logging methods need one of the Initialize methods to have run first, or
            // s_imodelLogger is null.
            return s_imodelLogger.debug(msg);
            }

        /// <summary>
        /// output debug message
        /// </summary>
        /// <param name="msg">string</param>
        /// <param name="args"> params object[]</param>
        /// <returns></returns>
        public static int debug(string msg, params object[] args)
            {
            return s_imodelLogger.debug(msg, args);
            }

        /// <summary>
        /// output error message
        /// </summary>
        /// <param name="msg">string</param>
        /// <returns></returns>
        public static int error(string msg)
            {
            return s_imodelLogger.error(msg);
            }

        /// <summary>
        /// output error message
        /// </summary>
        /// <param name="msg">string</param>
        /// <param name="args"> params object[]</param>
        /// <returns></returns>
        public static int error(string msg, params object[] args)
            {
            return s_imodelLogger.error(msg, args);
            }




        /// <summary>
        /// output fatal message
        /// </summary>
        /// <param name="msg">string</param>
        /// <returns></returns>
        public static int fatal(string msg)
            {
            return s_imodelLogger.fatal(msg);
            }

        /// <summary>
        /// output fatal message
        /// </summary>
        /// <param name="msg">string</param>
        /// <param name="args"> params object[]</param>
        /// <returns></returns>
        public static int fatal(string msg, params object[] args)
            {
            return s_imodelLogger.fatal(msg, args);
            }



        /// <summary>
        /// output info message
        /// </summary>
        /// <param name="msg">string</param>
        /// <returns></returns>
        public static int info(string msg)
            {
            return s_imodelLogger.info(msg);
            }

        /// <summary>
        /// output info message
        /// </summary>
        /// <param name="msg">string</param>
        /// <param name="args"> params object[]</param>
        /// <returns></returns>
        public static int info(string msg, params object[] args)
            {
            return s_imodelLogger.info(msg, args);
            }



        }
    }
