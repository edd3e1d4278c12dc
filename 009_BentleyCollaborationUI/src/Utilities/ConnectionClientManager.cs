/*
 * A single shared instance is created lazily and reads a timeout from the executing assembly's
 * configuration file. DoWithApi runs a delegate on a thread-pool thread with its own
 * ConnectClientAPI. It limits concurrent delegates through a shared counter and waits for the
 * delegate only up to the timeout. The generic DoWithApi and GetSerializedDelegateSecurityToken
 * both go through that path. The project chooser and project lookup methods call Service directly,
 * log any exception and return the default ProjectInfo when something fails.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using Bentley.Collaboration;
using Bentley.Connect.Client.API.V1;
using Bentley.Recommendation.API.V1;
using Bentley.Collaboration.UI.Properties;
using Bentley.Collaboration.UI.Globals;
using System.Configuration;

namespace Bentley.Collaboration.UI.Utilities
{
    class ConnectionClientManager
    {
        /// <summary>
        /// Instance takes this lock, so concurrent first reads still construct only one object.
        /// </summary>
        private static readonly object padlock = new object();
        private static ConnectionClientManager instance = null;
        public const int DEFAULT_StandardMillisecondTimeout = 30 * 1000;
        /// <summary>
        /// This is assigned once in the constructor and serves both as the wait limit in DoWithApi
        /// and as the value shown in its timeout message.
        /// </summary>
        public readonly int StandardMillisecondTimeout;

        private const int MaxSimultaneousRequests = 20;
        /// <summary>
        /// Every DoWithApi call on the singleton shares this counter, and it is changed only
        /// through Interlocked.
        /// </summary>
        private int m_currentRequestCount = 0;

        public static ConnectionClientManager Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new ConnectionClientManager();
                    }
                    return instance;
                }
            }
        }
        private ConnectionClientManager()
        {
            try
            {
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
                // The setting must exist and be non-empty, or the default of 30000 ms applies. A
                // non-numeric value makes int.Parse throw, and the catch below then also falls
                // back to the default.
                if (configuration.AppSettings.Settings["CONNECTAdvisor.StandardMillisecondTimeout"] != null && !string.IsNullOrEmpty(configuration.AppSettings.Settings["CONNECTAdvisor.StandardMillisecondTimeout"].Value))
                {
                    StandardMillisecondTimeout = int.Parse(configuration.AppSettings.Settings["CONNECTAdvisor.StandardMillisecondTimeout"].Value);
                }
                else
                {
                    StandardMillisecondTimeout = DEFAULT_StandardMillisecondTimeout;
                }
            }
            catch (Exception exception)
            {
                StandardMillisecondTimeout = DEFAULT_StandardMillisecondTimeout;
                Logging.Error("Error in getting standard millisecond timeout form the config file" + exception.Message);
            }
        }

        /// <summary>
        ///     Show the PCD without a project already selected.
        /// </summary>
        /// <param name="callingWindow">The calling window.</param>
        /// <returns>The selected project.</returns>
        public Task<ProjectInfo> ShowProjectChooserDialogAsync(Window callingWindow)
        {
            // Guid.Empty is passed so that the chooser opens with no project preselected.
            return ShowProjectChooserDialogAsync(callingWindow, Guid.Empty);
        }

        /// <summary>
        ///     Show the PCD.
        /// </summary>
        /// <param name="callingWindow">The calling window.</param>
        /// <param name="currentProject">The current project selected.</param>
        /// <returns>The selected project.</returns>
        public async Task<ProjectInfo> ShowProjectChooserDialogAsync(Window callingWindow, Guid currentProject)
        {
            // show Project Chooser
            ProjectInfo selectedProject = default(ProjectInfo);
            try
            {
                // A null or not-yet-loaded window means the chooser is never shown, and the method
                // returns the default ProjectInfo.
                if (callingWindow != null && callingWindow.IsLoaded)
                {
                    // EnsureHandle creates the native window handle if it does not exist yet, so
                    // the chooser can be given a valid owner. The blocking chooser call runs on
                    // the pool, so the awaiting thread is not held up.
                    var handle = new WindowInteropHelper(callingWindow).EnsureHandle();
                    Logging.Info("Calling PCD from EA.");
                    await Task.Run(() => selectedProject = Service.RunProjectChooser(ExpertAdvisorInformation.ParentApplicationId, currentProject, handle, ExpertAdvisorInformation.ApplicationCulture.Name, "", "", null));
                }
                else
                {
                    Logging.Info("Calling window of PCD is not open in EA.");
                }
            }
            catch (Exception exception)
            {
                Logging.OperationError("excute ShowProjectChooserDialog() in ConnectionClientManager.", exception);
            }
            return selectedProject;
        }

        /// <summary>
        ///     Retrieves project information.
        /// </summary>
        /// <param name="guid">The project's GUID.</param>
        /// <returns>The ProjectInfo or failure.</returns>
        public async Task<ProjectInfo> GetProjectInfoAsync(String guid)
        {
            ProjectInfo projectInfo = default(ProjectInfo);
            try
            {
                // Guid.Parse throws on null or malformed text, and the catch turns that into a
                // logged error and a default result.
                Guid projectGuid = System.Guid.Parse(guid);
                projectInfo = await Service.GetProjectInfoAsync(projectGuid, ExpertAdvisorInformation.ApplicationCulture.Name);
            }
            catch (Exception exception)
            {
                Logging.OperationError("excute GetProjectInfoAsync() in ConnectionClientManager.", exception);
            }
            return projectInfo;
        }

        /// <summary>
        ///     Perform a CONNECT API function. Be careful not to hold onto the connectClientAPI for longer than a manipulation 
        ///     of the ProjectInfo to be returned.
        /// </summary>
        /// <param name="action">The action type, in the form of a delegate.</param>
        public void DoWithApi(Action<ConnectClientAPI> action)
        {
            var task = Task.Run(() =>
            {
                try
                {
                    // The count is incremented first and checked afterwards. If the new value
                    // exceeds 20, the increment is undone and the loop retries after 10 ms. For
                    // example, with 20 running, a 21st caller sees 21, drops back to 20 and waits.
                    // The increment that finally succeeds is balanced by the decrement in finally.
                    while (System.Threading.Interlocked.Increment(ref m_currentRequestCount) > MaxSimultaneousRequests)
                    {
                        System.Threading.Interlocked.Decrement(ref m_currentRequestCount);

                        Task.Delay(10).Wait();
                    }

                    // Each call gets a fresh client that is disposed as soon as the delegate
                    // returns, which is why callers must not keep the reference.
                    using (ConnectClientAPI connectClientApi = new ConnectClientAPI())
                    {
                        action(connectClientApi);
                    }
                }
                finally
                {
                    System.Threading.Interlocked.Decrement(ref m_currentRequestCount);
                }
            });

            bool bStatus = false;
            try
            {
                // Wait returns false once the timeout elapses, but the task keeps running and
                // holds its slot until it finishes. An exception from the delegate arrives here as
                // an AggregateException, which is logged and swallowed, so the caller returns
                // normally.
                bStatus = task.Wait(StandardMillisecondTimeout);
            }
            catch (AggregateException exception)
            {
                Logging.OperationError("DowithAPI", exception);
                return;
            }
            catch (Exception exception)
            {
                Logging.OperationError("Do with API", exception);
                throw;
            }

            // After a timeout the caller gets a TimeoutException whose resource message includes
            // the timeout in milliseconds.
            if (!bStatus)
            {
                // declare a new timeout exception, and assign it message with timeout value
                var finalException = new System.TimeoutException(string.Format(Resources.ConnectAPITimeOutMessage, StandardMillisecondTimeout));

                throw finalException;
            }
        }

        /// <summary>
        ///     Perform a CONNECT API function with a return value. Be careful not to hold onto the connectClientAPI for longer than a manipulation 
        ///     of the ProjectInfo to be returned.
        /// </summary>
        /// <param name="func">The action type, in the form of a delegate func that returns type T.</param>
        public T DoWithApi<T>(Func<ConnectClientAPI,T> func)
        {  
            // If the delegate throws, DoWithApi only logs the failure, so the caller receives
            // default(T).
            T result = default(T);       
            DoWithApi((ConnectClientAPI connectClientApi) =>
           {
               result = func(connectClientApi);
           });
            return result;
        }

        public string GetSerializedDelegateSecurityToken(string relyingParty)
        {
            return this.DoWithApi(connectionClientAPI =>
            {
                try
                {
                    
                    // Failures are caught inside the delegate so the method returns an empty
                    // string and not the null that the generic DoWithApi would give.
                    return connectionClientAPI.GetSerializedDelegateSecurityToken(relyingParty);
                }
                catch (Exception exception)
                {
                    Logging.OperationError("Exception in GetSerializedDelegateSecurityToken method of ConnectionClientManager.", exception);
                }
                return string.Empty;
            });
        }
    }
}
