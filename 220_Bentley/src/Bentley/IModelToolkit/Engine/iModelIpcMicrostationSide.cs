/*
 * Hosts the WCF service for the engine process and runs every client request on the process's main
 * thread. Run reads its settings from environment variables, opens the service, signals the
 * application and then polls. WCF threads post one task at a time through DoTaskInMainThread into
 * the shared s_nextTaskToDo slot, and the main loop runs it. Three manual-reset events carry the
 * handoff: posted, finished and reply-written. The loop ends after a task sets
 * CloseServerImmediately, or once the application process has exited and a poll finds no task.
 */
using System.Threading;
using System.ServiceModel;
using System;
using System.Diagnostics;
using Bentley.IModelToolkit.IpcServiceContract;
using IModelEngineAddin;
using Bentley.IModelToolkit.ApiDgnImp;
using Bentley.IModelToolkit.Api;
using Bentley.IModelToolkit.DgnApi;

namespace Bentley.IModelToolkit.Engine
{
    public static class IModelIpcMicrostationSide
    {
        /// <summary>
        /// The only IMODEL_IPC_API_VERSION value that CreateServiceForCorrectApiVersion accepts.
        /// </summary>
        const string VersionName = "1.0";
        static string s_apiVersionName;

        /// <summary>
        /// Guards s_nextTaskToDo and the reading of a task's FinalStatus, which are shared between
        /// the WCF threads and the main thread.
        /// </summary>
        static Object s_lock = new Object();
        static IModelIpcTask s_nextTaskToDo;
        static bool s_closeFlag = false;
        static int s_mainThreadId = 0;

        static ManualResetEvent s_finishedTaskEvent;
        static ManualResetEvent s_postedTaskEvent;
        static ManualResetEvent s_replyWrittenEvent;
        static Process s_applicationProcess;
        /// <summary>
        /// Count of WCF calls currently inside DoTaskInMainThread; only the call that raises it to
        /// 1 may post a task.
        /// </summary>
        static int s_tasksBeingProcessed = 0;

        public static bool IsVersion
        {
            get { return s_apiVersionName.Equals(VersionName); }
        }

        public static bool CloseServerImmediately
        {
            get { return s_closeFlag; }
            set { s_closeFlag = value; }
        }

        public static bool InMainThread
        {
            // Compares against the id recorded by InitializeForRun, so it only means something
            // once Run has started.
            get { return Thread.CurrentThread.ManagedThreadId == s_mainThreadId; }
        }

        private static void InitializeForRun()
        {
            // Recorded first so that InMainThread can tell the polling thread apart from the WCF
            // threads that post work.
            s_mainThreadId = Thread.CurrentThread.ManagedThreadId;

            IModelLogger.InitializeForEngineProcess();
            s_finishedTaskEvent = new ManualResetEvent(false);
            s_postedTaskEvent = new ManualResetEvent(false);
            s_replyWrittenEvent = new ManualResetEvent(false);

            // The application's process id lets the loop notice when its parent has gone. A
            // missing variable, a value that is not a number, or a pid with no running process
            // each abort startup.
            String applicationPid = Environment.GetEnvironmentVariable("IMODEL_APPLICATION_PID");
            
            if (null == applicationPid)
            {
                throw new Exception(LocalizedStrings.IMODEL_APPLICATION_PIDUndefined);
            }

            int applicationPidInt;
            if (!Int32.TryParse(applicationPid, out applicationPidInt))
            {
                throw new Exception(LocalizedStrings.IModelApplicationPIDEnv + applicationPid + LocalizedStrings.IsNotNumber + ",applicationPidString");
            }

            try
            {
                // Process.GetProcessById throws ArgumentException when no process has that id; the
                // exception is wrapped with a localized message.
                s_applicationProcess = Process.GetProcessById(applicationPidInt);
            }
            catch (System.ArgumentException e)
            {
                throw new Exception(LocalizedStrings.CorrespondRunningProcess, e);
            }
        }
        /// <summary>
        /// Closes and clears the three events. The null checks let it run even when
        /// InitializeForRun stopped partway.
        /// </summary>
        private static void CleanUpAfterRun()
        {
            if (null != s_finishedTaskEvent)
            {
                s_finishedTaskEvent.Close();
                s_finishedTaskEvent = null;
            }

            if (null != s_postedTaskEvent)
            {
                s_postedTaskEvent.Close();
                s_postedTaskEvent = null;
            }

            if (null != s_replyWrittenEvent)
            {
                s_replyWrittenEvent.Close();
                s_replyWrittenEvent = null;
            }
        }

        private static void CreateServiceForCorrectApiVersion(out Object service, out Type serviceContract, out String pipeNameSuffix)
        {
            s_apiVersionName = Environment.GetEnvironmentVariable("IMODEL_IPC_API_VERSION");
            if (null == s_apiVersionName)
            {
                throw new Exception(LocalizedStrings.NotDefinedIPCAPIVersion);
            }

            // Exactly one version is supported. It selects the singleton service instance, its
            // contract type and the relative endpoint address.
            if (s_apiVersionName.Equals(VersionName))
            {
                service = new IModelIpcService();
                serviceContract = typeof(IIModelIpcServiceContract);
                pipeNameSuffix = "IIModelIpcServiceContract";
                return ;
            }

            throw new Exception(LocalizedStrings.UnkonwnIPCVer + s_apiVersionName + "\".");
        }

        private static String GetPipeAddress()
        {
            String fullAddress = Environment.GetEnvironmentVariable("IMODEL_IPC_PIPE_NAME");
            if (null == fullAddress)
            {
                throw new Exception(LocalizedStrings.IPCPipeNotDefined);
            }
            
            // Under Mono the application names a loopback TCP port instead (the named-pipe binding
            // has no client channel there).
            String tcpPort = Environment.GetEnvironmentVariable("IMODEL_IPC_TCP_PORT");
            String pipeAddress = String.IsNullOrEmpty(tcpPort) ? "net.pipe://localhost/" + fullAddress : "net.tcp://127.0.0.1:" + tcpPort + "/" + fullAddress;
            return pipeAddress;
        }

        private static ServiceHost CreateServiceHost(int bufferSize)
        {
            String pipeAddress = GetPipeAddress();
            Uri[] addresses = new Uri[1]{new Uri(pipeAddress)};

            Object service;
            Type serviceContract;
            String pipeNameSuffix;

            CreateServiceForCorrectApiVersion(out service, out serviceContract, out pipeNameSuffix);

            ServiceHost host = null;
                        try
            {
                // The service object itself is passed here, which is why IModelIpcService is
                // marked InstanceContextMode.Single.
                host = new ServiceHost(service, addresses);
            }
            catch 
            {
               if (null == host) throw;
            }
            // No transport security is used. Open and close are each allowed one minute, while
            // send and receive never time out, so a long task or an idle connection does not fault
            // the channel.
            NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
            binding.CloseTimeout = new TimeSpan(0,1,0);
            binding.OpenTimeout = new TimeSpan(0,1,0);
            binding.ReceiveTimeout = System.TimeSpan.MaxValue;
            binding.SendTimeout = System.TimeSpan.MaxValue;

            if (bufferSize > 0)
            {
                // The message limit only grows, by the buffer size, as the application side's
                // binding does (for example 100000 raises a 65536 limit to 165536).
                if (bufferSize > binding.MaxReceivedMessageSize)
                {
                    binding.MaxReceivedMessageSize += bufferSize;
                    binding.MaxBufferSize = (int)binding.MaxReceivedMessageSize;
                }
                // The quotas are set to the buffer size itself rather than increased by it, so
                // they can go down as well as up.
                binding.ReaderQuotas.MaxArrayLength = bufferSize;
                binding.ReaderQuotas.MaxStringContentLength = bufferSize;
            }

            System.ServiceModel.Channels.Binding endpointBinding = binding;
            // A net.tcp base address needs a TCP binding, so the named-pipe settings are copied
            // onto a NetTcpBinding with the same timeouts, sizes and quotas.
            if (addresses[0].Scheme == Uri.UriSchemeNetTcp)
            {
                NetTcpBinding tcpBinding = new NetTcpBinding(SecurityMode.None);
                tcpBinding.CloseTimeout = binding.CloseTimeout;
                tcpBinding.OpenTimeout = binding.OpenTimeout;
                tcpBinding.ReceiveTimeout = binding.ReceiveTimeout;
                tcpBinding.SendTimeout = binding.SendTimeout;
                tcpBinding.MaxReceivedMessageSize = binding.MaxReceivedMessageSize;
                tcpBinding.MaxBufferSize = binding.MaxBufferSize;
                tcpBinding.ReaderQuotas = binding.ReaderQuotas;
                endpointBinding = tcpBinding;
            }
            // The behavior receives s_replyWrittenEvent, the event that Run waits on before it
            // closes the host after a final task.
            host.AddServiceEndpoint(serviceContract, endpointBinding, pipeNameSuffix).Behaviors.Add(new IModelIpcReplyWrittenBehavior(s_replyWrittenEvent));

            return host;
        }

        private static void SignalServerReady()
        {
            // Indicate to IModelApplication that the service endpoint is readsy
            String serverReadyEventName = Environment.GetEnvironmentVariable("IMODEL_IPC_SERVER_EVENT_NAME");
            if (null == serverReadyEventName)
            {
                throw new Exception(LocalizedStrings.IPCServerNotDefined);
            }

            // On the TCP address (under Mono, where a named event is not seen by another process)
            // the application knows the endpoint is listening once it answers.
            if (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("IMODEL_IPC_TCP_PORT")))
            {
                return;
            }

            EventWaitHandle serverReadyEvent;
            try
            {
                // The event is created by the application, so OpenExisting fails if it is absent.
                // That exception propagates out of Run, whose finally block closes the host.
                serverReadyEvent = EventWaitHandle.OpenExisting(serverReadyEventName);
            }
            catch (Exception ex)
            {
                throw new Exception(LocalizedStrings.ServerReadyEvent + serverReadyEventName + "\".", ex);
            }

            try
            {
                serverReadyEvent.Set();
            }
            catch (Exception ex)
            {
                throw new Exception(LocalizedStrings.ServerReadyEventTrigger + serverReadyEventName + "\".", ex);
            }
        }

        /// <summary>
        /// Main run loop.  Should only be called in the main thread and once.
        /// Polls for more work to do, and when there is no more work to do, waits to shutdown
        /// it's parent has closed or until the Exit method triggeres CloseServerImmediately
        /// </summary>
        public static void Run(String engineArguments)
        {
            // Parsed before InitializeForRun, so a bad argument string fails before any event or
            // host is created.
            int bufferSize = GetBufferSize(engineArguments);

            InitializeForRun();

            using (ServiceHost serviceHost = CreateServiceHost(bufferSize))
            {
                try
                {
                    //  Run the MicroStation message loop until IModelApplication closes
                    serviceHost.Open();

                    SignalServerReady();

                    IModelIpcTask task;
                    do
                    {
                        task = GetNextTask();
                        ProcessTask(task);
                        // Clears the slot and releases the waiting WCF caller; for the null task
                        // of an idle poll it does nothing.
                        TaskFinished(task);

                        // Checked after TaskFinished; the host is closed once the caller of the
                        // final task has its reply written (Close does not wait for it under Mono).
                        if (CloseServerImmediately)
                        {
                            // Waits at most the host's close timeout, one minute here, for the
                            // final reply to be written. The break happens whether or not the
                            // reply arrived.
                            s_replyWrittenEvent.WaitOne(serviceHost.CloseTimeout);
                            break;
                        }

                    // Run until the parent process closes or the PollRunLoopControl object calls
                    // Exit which sets CloseServerImmediately to true
                    } while ((null != task) || !s_applicationProcess.HasExited);
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // Close is only valid on an opened host. If Open or a later step failed, the
                    // using block still disposes the host.
                    if (CommunicationState.Opened == serviceHost.State){  
                        serviceHost.Close();
                    }
                    CleanUpAfterRun();
                }
            }
        }

        private static IModelIpcTask GetNextTask()
        {
            // Waits up to five seconds, so the loop wakes regularly to check whether the
            // application has exited even when nothing is posted. After a timeout the slot is
            // still read, and it is then null.
            bool isSignaled = s_postedTaskEvent.WaitOne(5000, false);
            if (isSignaled)
            {
                // The event is manual-reset, so it must be reset here; otherwise the next poll
                // would return at once.
                s_postedTaskEvent.Reset();
            }

            IModelIpcTask retVal;

            lock (s_lock)
            {
                retVal = s_nextTaskToDo;
            }

            return retVal;
        }

        private static void ProcessTask(IModelIpcTask task)
        {
            if (null != task)
                task.DoTask();
        }    

        private static void TaskFinished(IModelIpcTask task)
        {
            if (task != null)
            {
                // The slot is cleared before the caller is released, so that a task posted by the
                // next caller cannot be wiped out by this step.
                lock (s_lock)
                {
                    s_nextTaskToDo = null;
                }
                // Reset before the caller is released, so that Run's wait after a closing task
                // ends only when this task's reply is written, not on a signal left by an earlier
                // reply.
                s_replyWrittenEvent.Reset();
                // Signal WCF that the correct /OK/ value is known.
                s_finishedTaskEvent.Set();  
            }
        }  

        public static String DoTaskInMainThread(IModelIpcTask task)
        {
            // On the main thread it returns a message at once, because waiting there would block
            // the very loop that has to run the task.
            if (IModelIpcMicrostationSide.InMainThread)
                return LocalizedStrings.RunningDoTaskInMain;
            string returnStr;

            try
            {
                // Rejects multiple WCF calls queued up waiting for the main thread.
                int numProcessing = Interlocked.Increment(ref s_tasksBeingProcessed);
                // A second concurrent caller gets the CannotPerformSimultaneously message
                // immediately instead of waiting. The decrement in finally runs on both paths.
                if (numProcessing != 1)
                {
                    returnStr = LocalizedStrings.CannotPerformSimultaneously;
                }
                else
                {
                    lock (s_lock)
                    {
                        s_nextTaskToDo = task;
                    }

                    // Sets the posted event and waits on the finished event as one operation, so
                    // the caller cannot miss the loop's signal. The call blocks until the main
                    // loop has run the task.
                    WaitHandle.SignalAndWait(s_postedTaskEvent, s_finishedTaskEvent);
                    // Reset here because the event is manual-reset; if it stayed set, the next
                    // caller's wait would return before its own task had run.
                    s_finishedTaskEvent.Reset();
                    lock (s_lock)
                    {
                        returnStr = task.FinalStatus;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are turned into a status string, so the WCF call itself returns
                // normally.
                returnStr = LocalizedStrings.ErrorStr + "(" + ex.ToString() + ")";
            }
            finally
            {
                Interlocked.Decrement(ref s_tasksBeingProcessed);
            }
            return returnStr;
        }

        private static int GetBufferSize(String engineArguments)
        {
            int bufferSize = 0;

            // Splits on single spaces and uses the first token that starts with -ibuffersize.
            // Substring(13) skips the 12-character switch and one separator, so
            // -ibuffersize=100000 yields 100000. A value that cannot be parsed leaves 0, which
            // CreateServiceHost treats as no change.
            foreach (String token in engineArguments.Split(' '))
            {
                if (token.StartsWith("-ibuffersize"))
                {
                    String bufferSizeStr = token.Substring(13);
                    bufferSizeStr = bufferSizeStr.Trim();
                    Int32.TryParse(bufferSizeStr, out bufferSize);
                    break;
                }
            }

            return bufferSize;
        }
    }
}
