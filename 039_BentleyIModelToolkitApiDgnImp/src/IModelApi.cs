using System;
using Bentley.IModelToolkit.Api;

namespace Bentley.IModelToolkit.ApiDgnImp
    {
    /// <summary>
    /// Concrete class that implements the IIModelApi interface
    /// </summary>
    public class IModelApi : IIModelApi
        {
        /// <summary>
        /// Constructor
        /// </summary>
        public IModelApi()
            {
            }


        /// <summary>
        /// Displays the text in a MicroStation Message Box
        /// </summary>
        /// <param name="message">The string to display</param>
        public void DisplayMessageBoxInMicrostation(string message)
            {
            // Forwards to the static IPC layer, which starts or restarts the engine process first
            // if it is not responding.
            IModelIpcApplicationSide.DisplayMicrostationMessageBox(message);
            }


        /// <summary>
        /// Shuts down the current MicroStation process
        /// </summary>
        public void ShutDownMicrostation()
            {
            // Asks the engine to exit over the pipe, then queues a forced kill if the process is
            // still running; the proxy and process are dropped either way.
            IModelIpcApplicationSide.ShutDownMicrostation();
            }


        /// <summary>
        /// Displays the UI for the IModel engine
        /// </summary>
        public void DisplayEngineUI()
            {
            // Like the message box call, this may start the engine first, so the first call can
            // wait up to the startup timeout.
            IModelIpcApplicationSide.DisplayEngineUI();
            }


        /// <summary>
        /// Check to see if Microstation is responsive
        /// </summary>
        /// <returns>True if MS appeared to respond; false if MS appeared not to respond</returns>
        public bool IsEngineResponsive()
            {
            // Returns false without starting anything when no process or proxy exists; only an
            // existing link is pinged.
            return IModelIpcApplicationSide.IsMicrostationResponsive();
            }

        /// <summary>
        /// Check to see if MicroStation process existed
        /// </summary>
        /// <returns>True if the MicroStation process exists and has not exited; else false</returns>
        public bool IsEngineProcessExisted()
            {
            // Only checks the process handle held by the IPC layer; it says nothing about whether
            // the pipe answers.
            return IModelIpcApplicationSide.IsMicrostationProcessExisted();
            }

        /// <summary>
        /// Set buffer size
        /// </summary>
        /// <param name="bufferSize"></param>
        public void SetBufferSize(int bufferSize)
            {
            // Only takes effect when the engine is next started, because the size is read while
            // building the command line and binding.
            IModelIpcApplicationSide.SetBufferSize(bufferSize);
            }


        /// <summary>
        /// Creates an iDgn file
        /// </summary>
        /// <param name="fileNamePath">Name of iDgn file to be created; maybe null or empty - see notes elsewhere</param>
        /// <param name="schemaFullPath">Full path to schema to be used for data; maybe null or empty - see notes elsewhere</param>
        /// <param name="schemaMajorVersion">Major version number of schema</param>
        /// <param name="schemaMinorVersion">Minor version number of schema</param>
        /// <param name="identifier">Name or configuration that guides which operation is to be performed in iDgn - should not be null or empty</param>
        /// <param name="extendedData">Struct used to pass and return data - see notes elsewhere</param>
        /// <param name="idgnPath">Longname of iDgn created</param>
        /// <returns>String containing any errors on the API side</returns>
        public string CreateIDgn(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, string identifier, ref CreateExtendedData extendedData, out string idgnPath)
            {
            // Errors come back as the returned string rather than as exceptions; an empty string
            // means no error was caught on this side.
            return IModelIpcApplicationSide.CreateIDgn(fileNamePath, schemaFullPath, schemaMajorVersion, schemaMinorVersion, identifier, ref extendedData, out idgnPath);
            }


        /// <summary>
        /// Creates an iDgn file
        /// </summary>
        /// <param name="fileNamePath">Name of iDgn file to be created; maybe null or empty - see notes elsewhere</param>
        /// <param name="schemaFullPath">Full path to schema to be used for data; maybe null or empty - see notes elsewhere</param>
        /// <param name="schemaMajorVersion">Major version number of schema</param>
        /// <param name="schemaMinorVersion">Minor version number of schema</param>
        /// <param name="identifier">Name or configuration that guides which operation is to be performed in iDgn - should not be null or empty</param>
        /// <param name="extendedData">Struct used to pass and return data - see notes elsewhere</param>
        /// <param name="idgnPath">Longname of iDgn created</param>
        /// <returns>String containing any errors on the API side</returns>
        public string CreateIDgnInternal(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, string identifier, ref CreateExtendedData extendedData, out string idgnPath)
            {
            // Same checks and error handling as CreateIDgn, but routed to the engine's internal
            // create operation.
            return IModelIpcApplicationSide.CreateIDgnInternal(fileNamePath, schemaFullPath, schemaMajorVersion, schemaMinorVersion, identifier, ref extendedData, out idgnPath);
            }


        /// <summary>
        /// Executes an operation on an file
        /// </summary>
        /// <param name="identifier">Name or configuration that guides which operation is to be performed in iDgn - should not be null or empty</param>
        /// <param name="extendedData">Struct used to pass and return data - see notes elsewhere</param>
        /// <returns>String containing any errors on the API side</returns>
        public string ExecuteOperation(string identifier, ref ExecuteExtendedData extendedData)
            {
            // An empty or null identifier is reported through the returned string, not thrown to
            // the caller.
            return IModelIpcApplicationSide.ExecuteOperation(identifier, ref extendedData);
            }


        /// <summary>
        /// Exit microstation
        /// </summary>
        /// <returns></returns>
        public string Exit()
            {
            // Unlike ShutDownMicrostation, this first starts the engine if it is not responding,
            // then sends Exit over the pipe.
            return IModelIpcApplicationSide.Exit();
            }
        }
    }
