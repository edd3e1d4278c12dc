using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Bentley.IModelToolkit.IpcServiceContract;
using System.Threading;
using Bentley.IModelToolkit.Api;

namespace Bentley.IModelToolkit.ApiDgnImp
    {
    /// <summary>
    /// Implements the IModelApi for an application process using named pipes to connect to iDgn
    /// </summary>
    /// 
    internal static class IModelIpcApplicationSide
        {
        /// <summary>
        /// Used only for the liveness ping; the original timeout is put back after a successful
        /// ping.
        /// </summary>
        private static int s_responsiveTimeinSeconds = 15; // Time to wait for a response
        /// <summary>
        /// The engine has this long to signal its ready event before startup is reported as failed.
        /// </summary>
        private static int s_microstationStartupTimeInMilliseconds = 60 * 1000; // Time to wait for msStartup
        private static Process s_microstationProcess; // The MicroStation process created
        private static IIModelIpcServiceContract s_serviceProxy;// Proxy class to invoke RPCs
        /// <summary>
        /// 0 or less leaves the binding quotas and the engine command line at their defaults.
        /// </summary>
        private static int _bufferSize = 0; // extra buffer size of message; 0 keeps the binding defaults

        /// <summary>
        /// Called when microstation should have gone, or an exception occurs in the comm layer
        /// </summary>
        /// <param name="state">State passed by ThreadPool; we don't know type, but it is Process</param>
        private static void EnsureProcessDies(object state)
            {
            // Runs on a thread-pool thread; gives the engine 5 seconds to exit on its own before
            // killing it.
            Process process = (Process) state;
            if ( null == process)
                {
                return;
                }

            process.WaitForExit(5000);
            if (!process.HasExited)
                {
                // Kill can throw if the process exits between the HasExited check and this call.
                process.Kill();
                }
            }


        /// <summary>
        /// Pings the MicroStation Engine to see if it is there and working
        /// </summary>
        /// <returns> True if the server is responsive; otherwise false</returns>
        public static bool IsMicrostationResponsive()
            {
            if (null == s_microstationProcess || s_microstationProcess.HasExited)
                return false;

            if (null == s_serviceProxy)
                return false;

            try
                {
                IContextChannel channel = (IContextChannel)s_serviceProxy;
                // The channel timeout is shared by all calls, so a slow ping must not leave the
                // short value in place.
                TimeSpan originalTimeout = channel.OperationTimeout;
                channel.OperationTimeout = new TimeSpan(0, 0, s_responsiveTimeinSeconds);
                s_serviceProxy.StillAliveAndKicking();
                // We didn't "timeout", so return original channel setting in case a really long operation want a longer time
                channel.OperationTimeout = originalTimeout;
                return true;
                }
            catch (Exception e)
                {
                IModelLogger.error(LocalizedStrings.MSNonResponsive);
                Trace.WriteLine("StillAliveAndKicking triggered exception:");
                Trace.WriteLine(e.ToString());
                // Any failure, including a timeout, counts as unresponsive and leads the caller to
                // restart the engine.
                return false;
                }
            }


        /// <summary>
        /// Checks to see if Microstation Process exists
        /// </summary>
        /// <returns> True if the microstation process exists</returns>
        public static bool IsMicrostationProcessExisted()
            {
            if (null == s_microstationProcess || s_microstationProcess.HasExited)
                {
                return false;
                }
            
            return true;
            }

        /// <summary>
        /// Set buffer size
        /// </summary>
        /// <param name="bufferSize"></param>
        public static void SetBufferSize(int bufferSize)
            {
            _bufferSize = bufferSize;
            }

        /// <summary>
        /// Shut down the current MicroStation process
        /// </summary>
        private static void EndMicrostationProcess()
            {
            try
                {
                if (null == s_microstationProcess)
                    return;

                if ( !s_microstationProcess.HasExited && null != s_serviceProxy)
                    {
                    try
                        {
                        IModelLogger.info(LocalizedStrings.AskingMicrostationProcessExit);
                        // The exit call may fail if the pipe is already broken; that is only
                        // logged so the cleanup can continue.
                        s_serviceProxy.Exit();
                        }
                    catch (Exception e)
                        {
                        IModelLogger.info(LocalizedStrings.SendingExitMessage + e.ToString() + ")");
                        }
                    }

                if (!s_microstationProcess.HasExited)
                    {
                    IModelLogger.info(LocalizedStrings.QueingMSToShutdown);
                    // The kill wait runs in the background so the caller is not blocked for up to
                    // 5 seconds.
                    ThreadPool.QueueUserWorkItem(
                        new WaitCallback(EnsureProcessDies), s_microstationProcess
                        );
                    }
                }
            finally
                {
                // The statics are cleared even if something above throws, so the next call always
                // starts a fresh engine.
                s_microstationProcess = null;
                s_serviceProxy = null;
                }
            }

        /// <summary>
        /// Figure out where Microstation is at and run it at imodel home dir
        /// </summary>
        ///
        private static void FindAndStartMicrostation()
            {
            // MicroStation Program Location
            string microstationProgramLocation = IModelApiDgnImplementation.Engine.ProgramFullPath;
            string errorMessage;
            
            // Make sure environment variable exists
            if (string.IsNullOrEmpty(microstationProgramLocation))
                {
                // Thrown directly rather than through the helper so the application layer receives
                // the message.
                errorMessage = LocalizedStrings.EnvironmentVariableNeeds;
                
                IModelLogger.error(errorMessage);

                // Application layer will prompt user
                throw new Exception(errorMessage);
                }

            // Need to set both environment and command line
            s_microstationProcess = new Process();
            s_microstationProcess.StartInfo.FileName = microstationProgramLocation;
            s_microstationProcess.StartInfo.Arguments
                    = " -WAimodelenginemdl" // work area to use; requires (dgnwcglue.DLL)
                  + " -icalledfromimodel" // instructs ECDbMap to use default imodel ec map location and assignment
                  ;

            // Put buffer size if necessary
            string bufferString;
            if (_bufferSize > 0)
                {
                // For example a buffer size of 100000 appends " -ibuffersize=100000".
                bufferString = " -ibuffersize=" + _bufferSize.ToString();
                s_microstationProcess.StartInfo.Arguments += bufferString;
                }

            // For prefence other than default dgnlib prefs; assumed to be set up for application 
            string configFilePath = IModelApiDgnImplementation.Product.IModelConfigFilePath;
            if (!string.IsNullOrEmpty(configFilePath))
                {
                s_microstationProcess.StartInfo.Arguments
                    += " -WC\"" + configFilePath + "\"" // configuration file to use
                    ;
                }

            // for imodel host debugging purpose
            string debugConfigFile = Environment.GetEnvironmentVariable("_IMODEL_ENGINE_DEBUG_CONFIG");
            // Only the presence of the variable matters; its value is never read.
            if (null != debugConfigFile)
                {
                s_microstationProcess.StartInfo.Arguments += " -debug";
                }
            string debuggerProgram = Environment.GetEnvironmentVariable("_IMODEL_ENGINE_DEBUGGER");
            if (null != debuggerProgram)
                {
                // The debugger becomes the program started, and the engine path plus its arguments
                // become the debugger's arguments.
                s_microstationProcess.StartInfo.FileName = debuggerProgram;
                string microstationWithArguments = microstationProgramLocation + " " + s_microstationProcess.StartInfo.Arguments;
                string argumentFormat = Environment.GetEnvironmentVariable("_IMODEL_ENGINE_DEBUGGER_ARGFORMAT");
                if (null != argumentFormat)
                    s_microstationProcess.StartInfo.Arguments = string.Format(argumentFormat, microstationWithArguments );
                else
                    s_microstationProcess.StartInfo.Arguments = microstationWithArguments;
                }

            //  Show no window; if somehow something prompts, we don't want to sit with an invisible
            // MicroStation waiting on user input
            s_microstationProcess.StartInfo.UseShellExecute = false;

            IModelLogger.info(LocalizedStrings.StartingMS);

            // This should launch MicroStation with only one task set up: imodel engine work
            s_microstationProcess.Start();
            }


        /// <summary>
        /// Starts the microstation process and puts up the proxy with RPC
        /// </summary>
        private static void StartMicrostationProcess()
            {
            // Set variables for microstation to read, and for the host event basics
            
            Random randomSeedGenerator = new Random();

            // Read by Dgn IModel host component for api implementation
            string serverPipeName = "IMODEL_PIPE" + randomSeedGenerator.Next().ToString();
            // These variables are inherited by the child process, so they must be set before
            // Start.
            Environment.SetEnvironmentVariable("IMODEL_IPC_PIPE_NAME", serverPipeName);

            // To get implementation of correct platform, server version
            string imodelDgnApiVersion = "1.0";
            Environment.SetEnvironmentVariable("IMODEL_IPC_API_VERSION", imodelDgnApiVersion);

            Process currentProcess = Process.GetCurrentProcess();
            // Passes this process's id to the engine through the inherited environment.
            Environment.SetEnvironmentVariable("IMODEL_APPLICATION_PID", currentProcess.Id.ToString());

            // The event name microstation should use to signal it is ready
            string microstationEventName = "IMODEL_EVENT" + randomSeedGenerator.Next().ToString();
            Environment.SetEnvironmentVariable("IMODEL_IPC_SERVER_EVENT_NAME", microstationEventName);


            // Create the event ahead of time so there is no race condition
            // Do not make this static, or will have cross=process problems.
            bool eventCreated;
            // The event is created before the engine starts so its signal cannot happen before
            // anyone is listening.
            EventWaitHandle microstationEventReady
                    = new EventWaitHandle(false,
                      EventResetMode.ManualReset,
                      microstationEventName,
                      out eventCreated);

            // The name already existed; a new random name is tried by recursing, so every
            // collision adds one level of recursion.
            if (!eventCreated)
                {
                IModelLogger.error(LocalizedStrings.IModelIpcApplicationSideStartMicrostationProces);
                StartMicrostationProcess();

                return;
                }
            
            // Under Mono the named-pipe binding has no client channel and a named event is not seen
            // by another process: the engine is reached on a TCP binding on the loopback address, at
            // a free port given to it as IMODEL_IPC_TCP_PORT, and is ready once it answers there.
            bool onMono = null != Type.GetType("Mono.Runtime");
            int tcpPort = 0;
            if (onMono)
                {
                TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
                freePort.Start();
                tcpPort = ((IPEndPoint)freePort.LocalEndpoint).Port;
                freePort.Stop();
                }
            Environment.SetEnvironmentVariable("IMODEL_IPC_TCP_PORT", onMono ? tcpPort.ToString() : null);

            NetNamedPipeBinding netNamedPipeBinding
                = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
            // Open and close each wait up to one minute; send and receive have no limit, so long
            // operations never time out on the binding.
            netNamedPipeBinding.CloseTimeout = new TimeSpan(0, 1, 0);
            netNamedPipeBinding.OpenTimeout = new TimeSpan(0, 1, 0);
            netNamedPipeBinding.ReceiveTimeout = TimeSpan.MaxValue;
            netNamedPipeBinding.SendTimeout = TimeSpan.MaxValue;

            // Only grows limits: for example 100000 raises a 65536 message limit to 165536 and
            // sets the array and string limits to 100000.
            if (_bufferSize > 0)
                {
                // increase limit of message size (up to 64K for default)
                if (_bufferSize > netNamedPipeBinding.MaxReceivedMessageSize)
                    netNamedPipeBinding.MaxReceivedMessageSize += _bufferSize;

                // increase limit to read array which is data of Read or Write (up to 16K for default)
                if (_bufferSize > netNamedPipeBinding.ReaderQuotas.MaxArrayLength)
                    netNamedPipeBinding.ReaderQuotas.MaxArrayLength = _bufferSize;

                // increase limit of string content (up to 8k for default)
                if (_bufferSize > netNamedPipeBinding.ReaderQuotas.MaxStringContentLength)
                    netNamedPipeBinding.ReaderQuotas.MaxStringContentLength = _bufferSize;
                }

            FindAndStartMicrostation();  // Lots of error checking maybe

            // Let's be a good citizen; time could be customizable
            bool timeout = onMono
                ? !WaitForEngineAnswer(tcpPort, serverPipeName, netNamedPipeBinding)
                : !microstationEventReady.WaitOne(s_microstationStartupTimeInMilliseconds, false);
            // Closed on both paths; the engine keeps its own handle to the named event.
            microstationEventReady.Close();

            if (timeout)
                {
                IModelLogger.error(LocalizedStrings.MSNotSignalledBack);
                // The engine process is left running here; the next call's EndMicrostationProcess
                // cleans it up.
                IModelExceptionHelper.Throw(LocalizedStrings.CouldNotStartIn60S);
                }
            if (onMono)
                return;

            // If we get to here, we are talking to a (hopefully) responsive server

            // The address must match the pipe name given to the engine through
            // IMODEL_IPC_PIPE_NAME.
            string uri = @"net.pipe://localhost/" + serverPipeName + @"/IIModelIpcServiceContract";
            EndpointAddress remoteAddress = new EndpointAddress(uri);
            ChannelFactory<IIModelIpcServiceContract> channelFactory
                = new ChannelFactory<IIModelIpcServiceContract>(
                                netNamedPipeBinding, remoteAddress
                                );

            // The proxy is created without being opened; WCF opens it on the first call.
            s_serviceProxy = channelFactory.CreateChannel();
            }

        /// <summary>
        /// Waits up to the startup time for the engine to answer on its TCP endpoint (under Mono),
        /// keeping the proxy that answered.
        /// </summary>
        private static bool WaitForEngineAnswer(int tcpPort, string serverPipeName, NetNamedPipeBinding netNamedPipeBinding)
            {
            NetTcpBinding netTcpBinding = new NetTcpBinding(SecurityMode.None);
            // Mono's TCP transport takes no timeout past Int32.MaxValue milliseconds (about 24 days).
            netTcpBinding.ReceiveTimeout = TimeSpan.FromMilliseconds(int.MaxValue);
            netTcpBinding.SendTimeout = TimeSpan.FromMilliseconds(int.MaxValue);
            // The named-pipe binding's message and reader limits (as the engine side's TCP binding takes them).
            netTcpBinding.MaxReceivedMessageSize = netNamedPipeBinding.MaxReceivedMessageSize;
            netTcpBinding.ReaderQuotas = netNamedPipeBinding.ReaderQuotas;
            ChannelFactory<IIModelIpcServiceContract> channelFactory = new ChannelFactory<IIModelIpcServiceContract>(netTcpBinding,
                new EndpointAddress("net.tcp://127.0.0.1:" + tcpPort + "/" + serverPipeName + "/IIModelIpcServiceContract"));
            Stopwatch waited = Stopwatch.StartNew();
            while (waited.ElapsedMilliseconds < s_microstationStartupTimeInMilliseconds && !s_microstationProcess.HasExited)
                {
                try
                    {
                    // Mono's TCP channel connects as it is made.
                    IIModelIpcServiceContract proxy = channelFactory.CreateChannel();
                    proxy.StillAliveAndKicking();
                    s_serviceProxy = proxy;
                    return true;
                    }
                catch (Exception)
                    {
                    // Not listening yet: the connection is refused.
                    Thread.Sleep(250);
                    }
                }
            return false;
            }

        /// <summary>
        /// Ensures Microstation server has been started and is responsive
        /// </summary>
        private static void EnsureMicrostationServerUpAndResponsive()
            {
            // Thrown as an internal error, unlike EnsureInitialized, which throws a plain message.
            if ( null == IModelApiDgnImplementation.Product || null == IModelApiDgnImplementation.Engine)
                {
                IModelExceptionHelper.ThrowInternalError(LocalizedStrings.IModelApiDgnImplementationNotInitialized);
                }

            // A responsive engine is reused; otherwise the old one is always torn down before a
            // new one starts.
            if (IsMicrostationResponsive())
                {
                    return;
                }

            // One of two cases exist

            // MicroStation not started - start it
            // MicroStation crashed - shut it down and restart it
            // So either way, need to end it and restart it
            EndMicrostationProcess();
            // Can throw on a startup timeout; the exception goes to the caller, whose catch turns
            // it into an error string.
            StartMicrostationProcess();

            // Try again to ping it
            if (IsMicrostationResponsive())
                {
                return;
                }

            // Not responsive even on the second try if we got here
            EndMicrostationProcess();
            IModelLogger.error(LocalizedStrings.CouldNotStartResponsiveServer);
            // Only one restart is tried before giving up.
            IModelExceptionHelper.ThrowInternalError(LocalizedStrings.CouldNotStartResponsiveServer);
            }

        /// <summary>
        /// Displays the text in a MicroStation Message Box
        /// </summary>
        /// <param name="message">The string to display</param>
        public static void DisplayMicrostationMessageBox(string message)
            {
            EnsureMicrostationServerUpAndResponsive();
            // The proxy is non-null here because EnsureMicrostationServerUpAndResponsive either
            // succeeds or throws.
            s_serviceProxy.DoMessageBox(message);
            }

        /// <summary>
        /// Shutdown the MicroStation process
        /// </summary>
        public static void ShutDownMicrostation()
            {
            EndMicrostationProcess();
            }


        /// <summary>
        /// Displays the UI for the IModel engine
        /// </summary>
        public static void DisplayEngineUI()
            {
            EnsureMicrostationServerUpAndResponsive();
            s_serviceProxy.DoEngineUI();
            }

        /// <summary>
        /// Create an iDgn file
        /// </summary>
        /// <param name="fileNamePath">Name of iDgn file to be created; maybe null or empty - see notes elsewhere</param>
        /// <param name="schemaFullPath">Full path to schema to be used for data; maybe null or empty - see notes elsewhere</param>
        /// <param name="schemaMajorVersion">Major version number of schema</param>
        /// <param name="schemaMinorVersion">Minor version number of schema</param>
        /// <param name="identifier">Name or configuration that guides which operation is to be performed in iDgn - should not be null or empty</param>
        /// <param name="extendedData">Struct used to pass and return data - see notes elsewhere</param>
        /// <param name="idgnPath">Longname of iDgn created</param>
        /// <returns>String containing any errors on the API side</returns>
        public static string CreateIDgn(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, string identifier, ref CreateExtendedData extendedData, out string idgnPath)
            {
            // Every failure, including argument checks and startup errors, ends up as this string;
            // nothing is thrown to the caller.
            string apiErrors = string.Empty;
            idgnPath = string.Empty;
            Stopwatch stopwatch = Stopwatch.StartNew();

            try
                {
                    // Can't currently handle null file name
                if (string.IsNullOrEmpty(fileNamePath))
                    {
                    // Thrown only to be caught below, so the caller gets the exception message as
                    // the result.
                    IModelExceptionHelper.ThrowNullArgument("fileNamePath");
                    }
                // Guidenfile required to indicate what operation is to be performed
                if ( string.IsNullOrEmpty(identifier))
                    {
                    IModelExceptionHelper.ThrowNullArgument("identifier");
                    }

                EnsureMicrostationServerUpAndResponsive();
                // The product name and display version are added here so the engine knows which
                // product is calling.
                apiErrors
                    = s_serviceProxy.CreateIDgn(fileNamePath, schemaFullPath, schemaMajorVersion, schemaMinorVersion,
                                                IModelApiDgnImplementation.Product.Name,
                                                IModelApiDgnImplementation.Product.DisplayVersion,
                                                identifier,
                                                ref extendedData,
                                                out idgnPath);
                }
            catch (Exception e)
                {
                // On failure idgnPath stays empty and extendedData may be unchanged.
                apiErrors = e.Message;
                IModelLogger.error(apiErrors);
                }
            finally
                {
                stopwatch.Stop();
                // Elapsed time is reported in seconds with millisecond precision, for example 1234
                // ms becomes "1.234".
                Trace.WriteLine("IModelIpcApplicationSide.CreateIDgn took " + ((double)stopwatch.ElapsedMilliseconds/1000.0).ToString("0.000") + " seconds");
                }

            return apiErrors;

            }


        /// <summary>
        /// Create an iDgn file; internal method for testing and Data Generator
        /// </summary>
        /// <param name="fileNamePath">Name of iDgn file to be created; maybe null or empty - see notes elsewhere</param>
        /// <param name="schemaFullPath">Full path to schema to be used for data; maybe null or empty - see notes elsewhere</param>
        /// <param name="schemaMajorVersion">Major version number of schema</param>
        /// <param name="schemaMinorVersion">Minor version number of schema</param>
        /// <param name="identifier">Name or configuration that guides which operation is to be performed in iDgn - should not be null or empty</param>
        /// <param name="extendedData">Struct used to pass and return data - see notes elsewhere</param>
        /// <param name="idgnPath">Longname of iDgn created</param>
        /// <returns>String containing any errors on the API side</returns>
        public static string CreateIDgnInternal(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, string identifier, ref CreateExtendedData extendedData, out string idgnPath)
            {
            string apiErrors = string.Empty;
            idgnPath = string.Empty;
            Stopwatch stopwatch = Stopwatch.StartNew();

            try
                {
                // Can't currently handle null file name
                if (string.IsNullOrEmpty(fileNamePath))
                    {
                    IModelExceptionHelper.ThrowNullArgument("fileNamePath");
                    }
                // Guidenfile required to indicate what operation is to be performed
                if (string.IsNullOrEmpty(identifier))
                    {
                    IModelExceptionHelper.ThrowNullArgument("identifier");
                    }

                EnsureMicrostationServerUpAndResponsive();
                // Same sequence as CreateIDgn, calling the internal operation on the engine
                // instead.
                apiErrors
                    = s_serviceProxy.CreateIDgnInternal(fileNamePath, schemaFullPath, schemaMajorVersion, schemaMinorVersion,
                                                 IModelApiDgnImplementation.Product.Name,
                                                 IModelApiDgnImplementation.Product.DisplayVersion,
                                                 identifier,
                                                 ref extendedData,
                                                 out idgnPath);
                }
            catch (Exception e)
                {
                apiErrors = e.Message;
                IModelLogger.error(apiErrors);
                }
            finally
                {
                stopwatch.Stop();
                Trace.WriteLine("IModelIpcApplicationSide.CreateIDgnInternal took " + ((double)stopwatch.ElapsedMilliseconds / 1000.0).ToString("0.000") + " seconds");
                }

            return apiErrors;

            }


        /// <summary>
        /// Executes an operation on an file
        /// </summary>
        /// <param name="identifier">Name or configuration that guides which operation is to be performed in iDgn - should not be null or empty</param>
        /// <param name="extendedData">Struct used to pass and return data - see notes elsewhere</param>
        /// <returns>String containing any errors on the API side</returns>
        public static string ExecuteOperation(string identifier, ref ExecuteExtendedData extendedData)
            {
            string apiErrors = string.Empty;
            Stopwatch stopwatch = Stopwatch.StartNew();

            try
                {
                // Guidenfile required to indicate what operation is to be performed
                if (string.IsNullOrEmpty(identifier))
                    {
                    IModelExceptionHelper.ThrowNullArgument("identifier");
                    }

                EnsureMicrostationServerUpAndResponsive();
                // Product name and display version come first, matching the engine's parameter
                // order.
                apiErrors
                    = s_serviceProxy.ExecuteOperation(IModelApiDgnImplementation.Product.Name,
                                                IModelApiDgnImplementation.Product.DisplayVersion,
                                                identifier,
                                                ref extendedData);
                }
            catch (Exception e)
                {
                apiErrors = e.Message;
                IModelLogger.error(apiErrors);
                }
            finally
                {
                stopwatch.Stop();
                Trace.WriteLine("IModelIpcApplicationSide.ExecuteOperation took " + ((double)stopwatch.ElapsedMilliseconds / 1000.0).ToString("0.000") + " seconds");
                }

            return apiErrors;

            }


        /// <summary>
        /// Exit microstation
        /// </summary>
        /// <returns>Empty if exit successfully</returns>
        public static string Exit()
            {
            string apiErrors = string.Empty;
            Stopwatch stopwatch = Stopwatch.StartNew();
            try
                {
                EnsureMicrostationServerUpAndResponsive();
                // The engine is started first if needed, only to be told to exit; the statics
                // still point at it afterwards.
                s_serviceProxy.Exit();
                
                }
            catch (Exception e)
                {
                apiErrors = e.Message;
                IModelLogger.error(apiErrors);
                }
            finally
                {
                stopwatch.Stop();
                Trace.WriteLine("IModelIpcApplicationSide.Exit took " + ((double)stopwatch.ElapsedMilliseconds / 1000.0).ToString("0.000") + " seconds");
                }

            return apiErrors;
            }

        }
    }
