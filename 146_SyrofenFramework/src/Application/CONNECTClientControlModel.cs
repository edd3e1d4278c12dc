namespace Syrofen.Framework.Application
{
    using System;
    using Syrofen.Framework.Support.Actions;
    using Syrofen.Support.User;
    using Syrofen.ConnectClientIntegration;
    using Syrofen.Support.Support;

    /// <summary>
    /// Wraps the active CONNECT client. Each failing client call shows a warning through the
    /// optional message handler and stops the operation.
    /// </summary>
    public class CONNECTClientControlModel : SyrofenUserControlModel
    {
        #region Private Members
        private UserInformation m_userInformation = null;
        private string m_userName = string.Empty;
        private string m_email = string.Empty;
        #endregion

        #region C'Tor
        public CONNECTClientControlModel(IApplicationModel applicationModel)
            : base("ConnectClientUserControlModel", applicationModel)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Tries to log off from the CONNECT Client.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        public void LogOff(IMessageHandler messageHandler)
        {
            bool loggedIn = false;

            // If the login check fails, the warning has already been shown and nothing else is
            // attempted.
            if (false == IsUserLoggedIn(messageHandler, out loggedIn))
            {
                return;
            }

            if (loggedIn)
            {
                if (false == LogOffUser(messageHandler))
                {
                    return;
                }

                // The cached user information is dropped only after a successful log-off. If
                // log-off fails, the old cache stays.
                m_userInformation = null;
            }
        }

        /// <summary>
        /// Tries to start the CONNECT Client application.
        /// </summary>
        /// <param name="minimizeOnStartup">A value that indicates to minimize or maximize on startup.</param>
        /// <returns>True if it success, false otherwise.</returns>
        public bool StartClientApp(bool minimizeOnStartup)
        {
            return StartClientApp(minimizeOnStartup, null);
        }

        /// <summary>
        /// Tries to start the CONNECT Client application and handles the messages.
        /// </summary>
        /// <param name="minimizeOnStartup">A value that indicates to minimize or maximize on startup.</param>
        /// <param name="messageHandler">The message handler.</param>
        /// <returns>True if it success, false otherwise.</returns>
        public bool StartClientApp(bool minimizeOnStartup, IMessageHandler messageHandler)
        {
            bool isRunning = false;

            // Without an initialised client there is nothing to query, so the method reports not
            // installed and stops there.
            if (false == CONNECTClient.IsInitialized)
            {
                ShowWarning(messageHandler, TextManager.Current["CONNECTClient_IsNotInstalled"]);
                return false;
            }

            EnumCONNECTClientErrorStatus status = CONNECTClient.IsRunning(out isRunning);

            if (EnumCONNECTClientErrorStatus.Success != status)
            {
                // Each warning nests a second localised string: the key for the client's error
                // status is resolved and passed as the argument of the outer message.
                ShowWarning(messageHandler, TextManager.Current["CONNECTClientControlModel_IsRunningFailed", TextManager.Current[ConnectClient.GetResourceStringKeyForErrorStatus(status)]]);
                return false;
            }

            // A client that is already running counts as success and is not started again.
            if (isRunning)
            {
                return true;
            }

            status = CONNECTClient.StartClientApp(minimizeOnStartup);

            if (EnumCONNECTClientErrorStatus.Success != status)
            {
                ShowWarning(messageHandler, TextManager.Current["CONNECTClientControlModel_StartClientAppFailed", TextManager.Current[ConnectClient.GetResourceStringKeyForErrorStatus(status)]]);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the login window.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        /// <param name="parentWindow">The reference of the parent window.</param>
        public void ShowLoginWindow(IMessageHandler messageHandler, IntPtr parentWindow)
        {
            // The client is started minimised so the login window can open without bringing up its
            // main UI.
            if (StartClientApp(true, messageHandler))
            {
                bool loggedIn = false;

                if (false == IsUserLoggedIn(messageHandler, out loggedIn))
                {
                    return;
                }

                if (false == loggedIn)
                {
                    EnumCONNECTClientErrorStatus status = CONNECTClient.ShowLoginWindow(parentWindow);
                        
                    // A user cancel is not treated as an error and shows no warning. The client is
                    // refreshed in either case.
                    if (EnumCONNECTClientErrorStatus.Success != status &&
                        EnumCONNECTClientErrorStatus.ClientError_UserCancel != status)                    
                    {
                        ShowWarning(messageHandler, TextManager.Current["CONNECTClientControlModel_ShowLoginWindowFailed", TextManager.Current[ConnectClient.GetResourceStringKeyForErrorStatus(status)]]);
                    }
                    
                    CONNECTClient.RefreshApp();
                }

            }
        }

        /// <summary>
        /// Displays the CONNECT Client UI.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        public void DisplayUI(IMessageHandler messageHandler)
        {
            if (StartClientApp(true, messageHandler))
            {
                bool loggedIn = false;

                if (false == IsUserLoggedIn(messageHandler, out loggedIn))
                {
                    return;
                }

                // The client UI is shown only when no user is logged in. A logged-in user gets
                // nothing displayed.
                if (false == loggedIn)
                {
                    EnumCONNECTClientErrorStatus status = CONNECTClient.DisplayUI();
   
                    if (EnumCONNECTClientErrorStatus.Success != status)
                    {
                        ShowWarning(messageHandler, TextManager.Current["CONNECTClientControlModel_DisplayUIFailed", TextManager.Current[ConnectClient.GetResourceStringKeyForErrorStatus(status)]]);
                    }

                    CONNECTClient.RefreshApp();
                }

            }
        }

        /// <summary>
        /// Opens the CONNECT Edition personal portal.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        public void OpenPersonalPortal(IMessageHandler messageHandler)
        {
            ApplicationModel.GetActionFactory<ActionFactory>().GetOpenPersonalPortalAction(messageHandler).Execute();
        }
        #endregion // Public Methods

        #region Public Properties
        /// <summary>
        /// Gets the username of the current logged in user.
        /// </summary>
        public string Username
        {
            get
            {
                // Each read re-checks the login state first, so after a sign-out the cache is
                // cleared. The name and email fields are cleared with it.
                GetUserInformation();
                return m_userName;
            }
        }

        /// <summary>
        /// Gets the email of the current logged in user.
        /// </summary>
        public string Email
        {
            get
            {
                GetUserInformation();
                return m_email;
            }
        }

        /// <summary>
        /// Gets the CONNECT Client status from the application.
        /// </summary>
        public CONNECTClientStatus CONNECTClientStatus
        {
            get
            {
                return GetConnectionClientStatus();
            }
        }

        /// <summary>
        /// Gets the event channel of the application.
        /// </summary>
        public ApplicationEventChannel ApplicationEventChannel
        {
            get
            {
                return ApplicationModel.ApplicationEventChannel;
            }
        }

        /// <summary>
        /// Gets the active ConnectClient instance.
        /// </summary>
        public ConnectClient CONNECTClient
        {
            get
            {
                // Resolved on every access, so each call uses whichever client the licensed
                // feature set currently reports as active.
                return ApplicationModel.LicensedFeatureSet.GetActiveCONNECTClient();
            }
        }
        #endregion // Public Properties

        #region Private Methods
        /// <summary>
        /// Gets the CONNECT client status depending of the instantiated client.
        /// </summary>
        /// <returns>The CONNECT client status.</returns>
        private CONNECTClientStatus GetConnectionClientStatus()
        {
            bool isRunning = false;
            // Status errors are ignored here. A failed call leaves the out value false, which
            // reads as SignedOut.
            CONNECTClient.IsRunning(out isRunning);

            if (false == isRunning)
            {
                return CONNECTClientStatus.SignedOut;
            }

            bool loggedIn = false;
            CONNECTClient.IsLoggedIn(out loggedIn);

            if (loggedIn)
            {
                return CONNECTClientStatus.SignedIn;
            }

            return CONNECTClientStatus.SignedOut;
        }

        /// <summary>
        /// Gets the user information from the CONNECT client.
        /// </summary>
        private void GetUserInformation()
        {
            bool loggedIn = false;
            CONNECTClient.IsLoggedIn(out loggedIn);

            if (false == loggedIn)
            {
                m_userInformation = null;
                m_userName = string.Empty;
                m_email = string.Empty;
                return;
            }

            // User information is fetched once per login session and then reused until a
            // logged-out check clears it.
            if (m_userInformation == null)
            {
                CONNECTClient.GetUserInformation(ref m_userInformation);
            }

            if (UserInformation != null)
            {
                m_userName = UserInformation.FullName;
                m_email = UserInformation.Email;
            }
        }

        /// <summary>
        /// Tries to check if the user is logged in.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        /// <param name="isLoggedIn">An out parameter to give information if the user is logged in.</param>
        /// <returns>True if it success, otherwise false.</returns>
        private bool IsUserLoggedIn(IMessageHandler messageHandler, out bool isLoggedIn)
        {
            EnumCONNECTClientErrorStatus status = CONNECTClient.IsLoggedIn(out isLoggedIn);

            if (EnumCONNECTClientErrorStatus.Success != status)
            {
                ShowWarning(messageHandler, TextManager.Current["CONNECTClientControlModel_IsLoggedInFailed", TextManager.Current[ConnectClient.GetResourceStringKeyForErrorStatus(status)]]);
                return false;
            }
  
            return true;
        }

        /// <summary>
        /// Tries to log off user from the CONNECT Client.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        /// <returns>True if it success, otherwise false.</returns>
        private bool LogOffUser(IMessageHandler messageHandler)
        {
            EnumCONNECTClientErrorStatus status = CONNECTClient.LogOff();

            if (EnumCONNECTClientErrorStatus.Success != status)
            {
                ShowWarning(messageHandler, TextManager.Current["CONNECTClientControlModel_LogOffFailed", TextManager.Current[ConnectClient.GetResourceStringKeyForErrorStatus(status)]]);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the warning message.
        /// </summary>
        /// <param name="messageHandler">The message handler.</param>
        /// <param name="message">The message to show.</param>
        private void ShowWarning(IMessageHandler messageHandler, string message)
        {
            // A null handler means the caller wants no UI, so warnings are dropped silently.
            if (null == messageHandler)
            {
                return;
            }

            messageHandler.ShowWarning(message);
        }
        #endregion // Private Methods

        #region Private Properties
        /// <summary>
        /// Gets the CONNECT client user information.
        /// </summary>
        private UserInformation UserInformation
        {
            get
            {
                return m_userInformation;
            }
        }
        #endregion // Private Properties
    }
}
