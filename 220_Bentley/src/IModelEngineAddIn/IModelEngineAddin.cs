using Bentley.IModelToolkit.Engine;
using Bentley.Interop.MicroStationDGN;
using Bentley.ECSystem.Logging;
using Bentley.Logging;
using Bentley.MicroStation;
using Bentley.MicroStation.InteropServices;
using System;
using System.Diagnostics;

namespace IModelEngineAddIn
{
    [AddInAttribute(MdlTaskID = "IModelEngAddIn", KeyinTree = "IModelEngineAddIn.commands.xml.Deflate", Password = "YOUR_ADDIN_PASSWORD")]
    public class IModelEngineAddIn : AddIn
    {
        static private IModelEngineAddIn m_imodelEngineAddin = null;
        static private Application m_imodelEngineApp = null;
        static private ILogger m_log = LoggerManager.CreateLogger("IModelEngine");

        /// <summary>
        /// The constructor publishes this instance through the static IModelAddin property, so a
        /// second construction replaces the first.
        /// </summary>
        protected IModelEngineAddIn (System.IntPtr mdlDescriptor) : base(mdlDescriptor)
        {
            m_imodelEngineAddin = this;

            // Tell MicroStation that this assembly is of type "other" -- not VBA, not ECF.  If it is not set correctly,
            // openModel will "time out", i.e., fail with no error code and taking more than 5 minutes for Startup
            MdlWrapper.mdlSystem_setMdlAppClass (null, 2);
        }

        public static void Test (String unparsed)
        {

        }

        /* This function is required for the MicroStation API loader to interact with your MDL
         * application. This is the first function to get called after the MDL layer has
         * loaded and is running.
         */
        protected override int Run (String[] commandLine)
        {
            // Whatever happens inside the try, the exit call below still runs, so a startup
            // failure ends the host instead of leaving it idle.
            try
            {
                // Any non-empty value of breakIntoDebugger opens the debugger prompt before
                // anything else runs; unset or empty skips it.
                String breakIntoDebugger = System.Environment.GetEnvironmentVariable("breakIntoDebugger");
                if (!String.IsNullOrEmpty(breakIntoDebugger))
                {
                    System.Diagnostics.Debugger.Launch();
                }

                m_imodelEngineApp = Utilities.ComApp;

                Environment.SetEnvironmentVariable("WIP_RemoveDuplicatesFromQueryResults", "1");

                String engineArguments = string.Empty;
                // Only the third command-line entry is passed on as engine arguments; with fewer
                // entries the engine gets an empty string and GetBufferSize finds no buffer size.
                if (commandLine.Length > 2)
                {
                    engineArguments = commandLine[2];
                }
                // Blocks for the whole session, because Run returns only after the parent exits or
                // an exit is requested.
                IModelIpcMicrostationSide.Run(engineArguments);
            }
            catch (System.Exception ex)
            {
                showException(ex);
            }

            MdlWrapper.IModelEngineMdl_exitProgram();

            return 0;
        }

        static internal IModelEngineAddIn IModelAddin
        {
            get { return m_imodelEngineAddin; }
        }

        static internal Application IModelEngineApp
        {
            get { return m_imodelEngineApp; }
        }

        static internal ILogger Log
        {
            get { return m_log; }
        }

        /// <summary>
        /// Builds the message and stack text for the exception and each inner exception, joined by
        /// a separator line; the result is not shown or logged here.
        /// </summary>
        private static void showException(Exception ex)
        {
            Exception curException = ex;
            String exceptionString = "";
            while (curException != null)
            {
                exceptionString += curException.Message + "\n";
                exceptionString += curException.StackTrace;
                curException = curException.InnerException;

                if (curException != null)
                    exceptionString += "------- Inner exception -------";
            }
        }
    }
}
