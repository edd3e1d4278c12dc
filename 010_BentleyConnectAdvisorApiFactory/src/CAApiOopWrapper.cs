/*
 * Implements the advisor API by forwarding calls to a separate service executable reached through
 * a WCF named pipe. Every interface method except IsAdvisorInstalled runs through
 * ExecuteServiceOperation, which uses EnsureServiceUpAndResponsive to reuse the running service or
 * restart it, then performs the call and, on any exception, tears the service down and tries
 * exactly once more. StartServiceProcess hands the pipe name, ready-event name and host process id
 * to the child through inherited environment variables, waits for the child to signal the event,
 * then builds the proxy. m_process and m_proxy are shared state, cleared together by
 * EndServiceProcess, which Dispose also calls.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using Bentley.Connect.Advisor.Api;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.ServiceContract;

namespace Bentley.Connect.Advisor.ApiFactory
    {
    internal class CAApiOopWrapper : ICAApi, IDisposable
        {
        /// <summary>
        /// Child service process; null before the first start and after every EndServiceProcess,
        /// and left set with a null proxy when the ready wait times out.
        /// </summary>
        private Process m_process;
        /// <summary>
        /// Channel to the child, created only after the ready event fired; the next health check
        /// treats a null proxy as unresponsive.
        /// </summary>
        private ICAServiceContract m_proxy;
        /// <summary>
        /// Sent to the service by BeginInitializeImpl, including on each restart triggered by calls
        /// that pass it as their init step.
        /// </summary>
        private readonly CAApiDataContract m_apiData;

        public CAApiOopWrapper (CAApiDataContract apiData)
            {
            m_apiData = apiData;
            }

        /// <summary>
        /// Exceptions from shutdown are logged and swallowed so disposal never throws.
        /// </summary>
        public void Dispose ()
            {
            try
                {
                EndServiceProcess();
                }
            catch (Exception ex)
                {
                CALogger.Instance.Error("Exception while disposing API: ", ex);
                }
            }

        /// <summary>
        /// Read from settings on every access; a missing or non-integer value gives 2000, so "5000"
        /// yields 5000 but "abc" or "" yields 2000. A value of -1 makes WaitOne wait indefinitely.
        /// </summary>
        private static int ServiceReadyTimeoutMs
            {
            get
                {
                string configSetting = Api.CAApiFactory.GetApiSettingValue(@"CONNECTAdvisor_ServiceReadyTimeoutMs");
                if (String.IsNullOrEmpty(configSetting))
                    {
                    return 2000;
                    }

                int readyTimeout;
                if (!Int32.TryParse(configSetting, NumberStyles.Integer, CultureInfo.InvariantCulture, out readyTimeout))
                    {
                    return 2000;
                    }

                return readyTimeout;
                }
            }

        /// <summary>
        /// Ordinal, case-sensitive match, so only exactly "true" enables the debugger flag; "True"
        /// or a null setting does not.
        /// </summary>
        private static bool DebugService
            {
            get
                {
                string debugService = Api.CAApiFactory.GetApiSettingValue(@"CONNECTAdvisor_DebugService");
                return (0 == String.CompareOrdinal(debugService, @"true"));
                }
            }

        /// <summary>
        /// An environment variable takes precedence over app settings, and an empty variable counts
        /// as unset; returns null when neither source has the name.
        /// </summary>
        private static string GetConfigSetting(string name)
            {
            //first see if it is an environment variable
            string retVal = Environment.GetEnvironmentVariable(name);
            if (!String.IsNullOrEmpty(retVal))
                {
                return retVal;
                }

            //if not found from environment variable, get from the config file
            System.Collections.Specialized.NameValueCollection setting = ConfigurationManager.AppSettings;
            retVal = setting[name];
            return retVal;
            }

        #region ICAApi Interface Implementation

        /// <summary>
        /// Passes no init step because the operation itself is the initialization, so a restart
        /// does not send BeginInitialize twice.
        /// </summary>
        public int BeginInitialize ()
            {
            using (var logger = new CAScopedLogger("BeginInitialize", true))
                {
                int retVal = -1;
                bool ok = ExecuteServiceOperation(null, () => { retVal = BeginInitializeImpl(); });
                // -1 means both attempts failed, but it cannot be told apart from a -1 returned by
                // the service itself.
                return ok ? retVal : -1;
                }
            }

        /// <summary>
        /// Also has no init step, so if the service restarts here, FinishInitialize reaches a fresh
        /// process that never received BeginInitialize.
        /// </summary>
        public int FinishInitialize ()
            {
            using (var logger = new CAScopedLogger("FinishInitialize", true))
                {
                int retVal = -1;
                bool ok = ExecuteServiceOperation(null, () => { retVal = m_proxy.FinishInitialize(); });
                return ok ? retVal : -1;
                }
            }

        /// <summary>
        /// The init lambda re-sends m_apiData only when a new process had to be started, so the
        /// fresh service is initialized before Show runs.
        /// </summary>
        public int Show (string searchString)
            {
            using (var logger = new CAScopedLogger("Show", true))
                {
                int retVal = -1;
                bool ok = ExecuteServiceOperation(() => BeginInitializeImpl(), () => { retVal = m_proxy.Show(searchString); });
                return ok ? retVal : -1;
                }
            }

        public int SaveUserSettings ()
            {
            using (var logger = new CAScopedLogger("SaveUserSettings", true))
                {
                int retVal = -1;
                bool ok = ExecuteServiceOperation(() => BeginInitializeImpl(), () => { retVal = m_proxy.SaveUserSettings(); });
                return ok ? retVal : -1;
                }
            }

        public int DisplayLiveRecommendations (string FTGuids, string HelpTopics)
            {
            using (var logger = new CAScopedLogger("DisplayLiveRecommendations", true))
                {
                int retVal = -1;
                bool ok = ExecuteServiceOperation(() => BeginInitializeImpl(),
                                                  () => { retVal = m_proxy.DisplayLiveRecommendations(FTGuids, HelpTopics); });
                return ok ? retVal : -1;
                }
            }

        /// <summary>
        /// Falls back to IntPtr.Zero when both attempts fail.
        /// </summary>
        public IntPtr GetAdvisorWindowHandle ()
            {
            using (var logger = new CAScopedLogger("GetAdvisorWindowHandle", true))
                {
                IntPtr retVal = IntPtr.Zero;
                bool ok = ExecuteServiceOperation(() => BeginInitializeImpl(), () => { retVal = m_proxy.GetAdvisorWindowHandle(); });
                return ok ? retVal : IntPtr.Zero;
                }
            }

        public bool IsAdvisorDialogOpen ()
            {
            using (var logger = new CAScopedLogger("IsAdvisorDialogOpen", true))
                {
                bool retVal = false;
                bool ok = ExecuteServiceOperation(() => BeginInitializeImpl(), () => { retVal = m_proxy.IsAdvisorDialogOpen(); });
                return ok ? retVal : false;
                }
            }

        public int ShowIfNeeded ()
            {
            using (var logger = new CAScopedLogger("ShowIfNeeded", true))
                {
                int retVal = -1;
                bool ok = ExecuteServiceOperation(() => BeginInitializeImpl(), () => { retVal = m_proxy.ShowIfNeeded(); });
                return ok ? retVal : -1;
                }
            }

        public int CloseAdvisorDialog ()
            {
            using (var logger = new CAScopedLogger("CloseAdvisorDialog ", true))
                {
                int retVal = -1;
                bool ok = ExecuteServiceOperation(() => BeginInitializeImpl(), () => { retVal = m_proxy.CloseAdvisorDialog(); });
                return ok ? retVal : -1;
                }
            }

        public string GetValidGuidsList ()
            {
            using (var logger = new CAScopedLogger("GetValidGuidsList", true))
                {
                string retVal = String.Empty;
                bool ok = ExecuteServiceOperation(() => BeginInitializeImpl(), () => { retVal = m_proxy.GetValidGuidsList(); });
                return ok ? retVal : String.Empty;
                }
            }

        public string GetInvalidGuidsList ()
            {
            using (var logger = new CAScopedLogger("GetInvalidGuidsList", true))
                {
                string retVal = String.Empty;
                bool ok = ExecuteServiceOperation(() => BeginInitializeImpl(), () => { retVal = m_proxy.GetInvalidGuidsList(); });
                return ok ? retVal : String.Empty;
                }
            }

        public int SetConnectedProjectGuid (string projectGuid)
            {
            using (var logger = new CAScopedLogger("SetConnectedProjectGuid", true))
                {
                int retVal = -1;
                bool ok = ExecuteServiceOperation(() => BeginInitializeImpl(), () => { retVal = m_proxy.SetConnectedProjectGuid(projectGuid); });
                return ok ? retVal : -1;
                }
            }

        /// <summary>
        /// Answers without contacting the service and never starts the child process.
        /// </summary>
        public bool IsAdvisorInstalled ()
            {
            //This is the stub secondary process API.  By simple definition being with this
            //secondary is enough for responding with true on this method.
            using (var logger = new CAScopedLogger("IsAdvisorInstalled", true))
                {
                return true;
                }
            }

        #endregion ICAApi Interface Implementation

        /// <summary>
        /// Reads m_proxy at call time, so when run as an init step it uses the proxy that
        /// StartServiceProcess just created.
        /// </summary>
        private int BeginInitializeImpl ()
            {
            return m_proxy.BeginInitialize(m_apiData);
            }

        /// <summary>
        /// Makes at most two attempts: with retry true, a failure ends the service and recurses
        /// with retry false, whose failure returns false. Exceptions thrown by init or op are
        /// caught here, so callers only see the boolean.
        /// </summary>
        private bool ExecuteServiceOperation (Action init, Action op, bool retry = true)
            {
            try
                {
                EnsureServiceUpAndResponsive(init);

                op();

                return true;
                }
            catch (Exception ex)
                {
                CALogger.Instance.Error("Exception in ExecuteServiceOperation:", ex);

                if (!retry)
                    {
                    return false;
                    }
                }

            // Reached only after a failed first attempt; tearing the service down first makes the
            // second attempt start a new process instead of reusing the broken one.
            CALogger.Instance.Info("Retrying ExecuteServiceOperation");

            // retry...
            EndServiceProcess();

            // pass false to retry parameter
            return ExecuteServiceOperation(init, op, false);
            }

        /// <summary>
        /// Reuses the service when the liveness ping succeeds; otherwise it restarts the service,
        /// runs init, and pings again. An exception from start or init propagates to
        /// ExecuteServiceOperation as a failed attempt.
        /// </summary>
        private void EnsureServiceUpAndResponsive (Action init)
            {
            CALogger.Instance.EnterMethod();

            if (IsServiceResponsive())
                {
                CALogger.Instance.Debug("Service responsive");
                return;
                }

            // Clears any stale process and proxy so the start does not leak a half-dead child.
            EndServiceProcess();
            StartServiceProcess();

            if (null != init)
                {
                init();
                }

            // The second ping confirms the new service still answers after init ran.
            if (IsServiceResponsive())
                {
                return;
                }

            // Tears down the unresponsive new process before throwing, so the retry begins from a
            // clean state.
            EndServiceProcess();

            throw new ApplicationException(@"Could not stat responsive service process");
            }

        /// <summary>
        /// Needs a live process, a proxy, and a successful IsServiceAlive call; any exception from
        /// the call counts as unresponsive and goes to Trace rather than CALogger.
        /// </summary>
        private bool IsServiceResponsive ()
            {
            if ((null == m_process) || m_process.HasExited)
                {
                return false;
                }

            if (null == m_proxy)
                {
                return false;
                }

            try
                {
                m_proxy.IsServiceAlive();
                return true;
                }
            catch (Exception ex)
                {
                Trace.WriteLine(ex.ToString());
                return false;
                }
            }

        /// <summary>
        /// Must finish its steps in order: create the event, set the environment, start the child,
        /// wait for the signal, then create the proxy. The child needs the event and variables
        /// before it starts.
        /// </summary>
        private void StartServiceProcess ()
            {
            CALogger.Instance.EnterMethod();

            // Add random numbers to pipe name and event name to reduce
            // chances of collision.
            var rand = new Random();

            // Host process id plus a random number, for example 1234_56789, which names the pipe
            // the child must listen on.
            string pipeName = Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture) +
                              @"_" +
                              rand.Next().ToString(CultureInfo.InvariantCulture);

            var eventName = @"CA_EVENT_" + rand.Next().ToString(CultureInfo.InvariantCulture);
            bool created;
            // Manual-reset and initially unsignaled; created is false when an event with this name
            // already exists, and then another process could signal it.
            var serviceReadyHandle = new EventWaitHandle(false, EventResetMode.ManualReset, eventName, out created);

            if (!created)
                {
                CALogger.Instance.Error(@"Service ready handle already exists!");
                // Recursing draws new random pipe and event names.
                StartServiceProcess();
                return;
                }

            if (DebugService)
                {
                CALogger.Instance.Debug(@"Setting service debugger to launch");
                // Set on this process so the child, started without shell execute, inherits it
                // along with the variables below.
                Environment.SetEnvironmentVariable(@"__CA_LAUNCH_DEBUGGER", @"1", EnvironmentVariableTarget.Process);
                }

            Environment.SetEnvironmentVariable(@"__CA_SERVICE_PIPE_NAME", pipeName, EnvironmentVariableTarget.Process);
            Environment.SetEnvironmentVariable(@"__CA_SERVICE_READY_EVENT", eventName, EnvironmentVariableTarget.Process);
            // Gives the child the id of the process hosting it.
            Environment.SetEnvironmentVariable(@"__CA_SERVICE_HOST_PROCESS_ID", Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture), EnvironmentVariableTarget.Process);

            CALogger.Instance.Info(@"__CA_SERVICE_PIPE_NAME : " + pipeName);
            CALogger.Instance.Info(@"__CA_SERVICE_READY_EVENT : " + eventName);
            CALogger.Instance.Info(@"__CA_SERVICE_HOST_PROCESS_ID : " + Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture));

            string servicePath = GetServicePath();

            // Hidden and windowless; the working directory is the service's own folder.
            m_process = new Process
                           {
                           StartInfo =
                               {
                               FileName = servicePath,
                               WorkingDirectory = Path.GetDirectoryName(servicePath),
                               UseShellExecute = false,
                               WindowStyle = ProcessWindowStyle.Hidden,
                               CreateNoWindow = true,
                               }
                           };

            m_process.Start();

            // Blocks until the child signals the named event or the timeout passes; the timeout
            // setting is read again for the error message.
            bool ok = serviceReadyHandle.WaitOne(ServiceReadyTimeoutMs);
            serviceReadyHandle.Close();

            // On timeout m_process stays set while m_proxy is null, so the caller's teardown or
            // the next health check ends the child.
            if (!ok)
                {
                throw new ApplicationException(String.Format(@"Failed to start service in {0}ms", ServiceReadyTimeoutMs));
                }

            // No transport security. Open and close are limited to one minute, while send and
            // receive never time out, so a long service call blocks without limit.
            var binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)
                             {
                             CloseTimeout = new TimeSpan(0, 1, 0),
                             OpenTimeout = new TimeSpan(0, 1, 0),
                             ReceiveTimeout = TimeSpan.MaxValue,
                             SendTimeout = TimeSpan.MaxValue,
                             };

            // Must match the address the child builds from the pipe name it receives through
            // __CA_SERVICE_PIPE_NAME.
            string proxyAddress = String.Format(@"net.pipe://localhost/{0}/CAService", pipeName);

            var endpoint = new EndpointAddress(proxyAddress);
            var channel = new ChannelFactory<ICAServiceContract>(binding, endpoint);

            // The factory is not stored; the channel connects on the first call.
            m_proxy = channel.CreateChannel();
            }

        /// <summary>
        /// Asks a running service to exit, then hands any process still running to a thread-pool
        /// kill, and in every case clears both fields so the next health check fails and forces a
        /// restart.
        /// </summary>
        private void EndServiceProcess ()
            {
            CALogger.Instance.EnterMethod();

            try
                {
                // No process means nothing to end; a proxy without a process is only logged, and
                // the finally block still clears it.
                if (null == m_process)
                    {
                    if (null != m_proxy)
                        {
                        CALogger.Instance.Error(@"m_process is null but m_proxy is not");
                        }
                    return;
                    }

                if (!m_process.HasExited)
                    {
                    if (null != m_proxy)
                        {
                        try
                            {
                            CALogger.Instance.Info(@"ExitService call");
                            m_proxy.ExitService();
                            }
                        catch (Exception ex)
                            {
                            CALogger.Instance.Error("Exception in ExitService: ", ex);
                            }
                        }
                    }

                // Checked right after ExitService returns, while the child may still be shutting
                // down; EnsureProcessDies gives it a grace period instead of killing it at once.
                if (!m_process.HasExited)
                    {
                    // did not exit within timeout? force termination from another thread to avoid deadlock
                    ThreadPool.QueueUserWorkItem(EnsureProcessDies, m_process);
                    }
                }
            catch (Exception ex)
                {
                CALogger.Instance.Error("Unexpected exception in EndServiceProcess: ", ex);
                }
            finally
                {
                m_process = null;
                m_proxy = null;
                }
            }

        /// <summary>
        /// Expects the service executable in the same folder as this assembly; a missing file
        /// throws, which fails the current attempt.
        /// </summary>
        private static string GetServicePath ()
            {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();

            string thisDir = Path.GetDirectoryName(thisAssembly.Location);
            string servicePath = Path.Combine(thisDir, @"Bentley.Connect.Advisor.Service.exe");

            if (!File.Exists(servicePath))
                {
                throw new FileNotFoundException(servicePath);
                }

            CALogger.Instance.DebugFormat(@"GetServicePath returns {0}", servicePath);
            return servicePath;
            }

        /// <summary>
        /// Runs on a thread-pool thread so the caller does not block. It waits up to 5000 ms and
        /// then kills the process, logging exceptions from Kill, such as when the process exits in
        /// between.
        /// </summary>
        private static void EnsureProcessDies (object state)
            {
            Process process = (Process)state;
            if (null == process)
                {
                return;
                }

            process.WaitForExit(5000);

            if (!process.HasExited)
                {
                CALogger.Instance.Warn("Process has not exited in 5s, killing process..");
                try
                    {
                    process.Kill();
                    }
                catch (Exception ex)
                    {
                    CALogger.Instance.Error("Exception in EnsureProcessDies: ", ex);
                    }
                }
            }
        }
    }
