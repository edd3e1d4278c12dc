using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;

using Bentley.Connect.Advisor.ServiceContract;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI;

namespace Bentley.Connect.Advisor.ApiImp
{
    /// <summary>
    /// Advisor implementation of the CA API.
    /// </summary>
    public class CAApiImp
    {
        /// <summary>
        /// Set once by BeginInitialize and never cleared, so initialization can start only once per
        /// instance. Every other entry point except GetAdvisorWindowHandle and IsAdvisorDialogOpen
        /// goes through FinishInitialize and so needs this set first.
        /// </summary>
        private DispatcherOperation<int> m_initOperation;

        /// <summary>
        /// Sets environment variables used by CA and begins initialization on the UI thread.
        /// </summary>
        /// <param name="apiData">Data needed by the CA API implementation</param>
        /// <returns>0 if successful, -1 if an unexpected error occurred</returns>
        public int BeginInitialize(CAApiDataContract apiData)
        {
            try
            {
                // A second call throws, and the throw is turned into -1 by the catch, leaving the
                // first operation in place.
                if (m_initOperation != null)
                {
                    throw new ApplicationException("BeginInitialize called multiple times");
                }

                // Each optional setting is pushed only when non-empty, so null or "" keeps
                // whatever value UIController already holds. These run on the calling thread
                // before the UI work is queued, so they are in place when InitializeAndShowCA
                // runs.
                if (!String.IsNullOrEmpty(apiData.ProductName))
                {
                    UIController.setAdvisorProductName(apiData.ProductName);
                }
                if (!String.IsNullOrEmpty(apiData.ConnectedProjectGuid))
                {
                    UIController.SetConnectedProjectGuid(apiData.ConnectedProjectGuid);
                }
                if (!String.IsNullOrEmpty(apiData.ProductVersion))
                {
                    UIController.setCurrentProductVersion(apiData.ProductVersion);
                }
                if (!string.IsNullOrEmpty(apiData.WhatsNewTags))
                {
                    UIController.SetWhatsNewTags(apiData.WhatsNewTags, apiData.OpenCAOnWhatsNew);
                }

                // Marks the assistant as running out of process before initialization starts.
                UIController.setIsOOP(true);
                CALogger.Instance.Debug("    OOP Implementation set to TRUE");

                CALogger.Instance.Debug("BeginInitialize starting InitializeAndShowCA");
                CALogger.Instance.DebugFormat("    ProductId {0}", apiData.ProductId);
                CALogger.Instance.DebugFormat("    ProductBeCommunitiesUrlBuddi {0}", apiData.ProductBeCommunitiesUrlBuddi);
                CALogger.Instance.DebugFormat("    ProductGenerationName {0}", apiData.ProductGenerationName);
                CALogger.Instance.DebugFormat("    ProductYoutubeChannelName {0}", apiData.ProductYoutubeChannelName);
                CALogger.Instance.DebugFormat("    UICultureInfo {0}", apiData.UICultureInfo);
                CALogger.Instance.DebugFormat("    Release Label {0}", apiData.ReleaseLabel);
                CALogger.Instance.DebugFormat("    Documentation Dir {0}", apiData.ProductDocumentationDirectory);
                CALogger.Instance.DebugFormat("    CONNECTED Project {0}", apiData.ConnectedProjectGuid);

                // InvokeAsync only queues the work on the application's UI dispatcher and returns
                // at once. Completion and its result are collected later by FinishInitialize.
                // Application.Current must exist, otherwise the resulting exception is caught
                // below and -1 is returned.
                m_initOperation = Application.Current.Dispatcher.InvokeAsync<int>(() => UIController.InitializeAndShowCA(
                        apiData.ProductId,
                        apiData.ProductBeCommunitiesUrlBuddi,
                        apiData.ProductGenerationName,
                        apiData.UICultureInfo,
                        apiData.ProductYoutubeChannelName,
                        apiData.ReleaseLabel,
                        apiData.ParentWindowHandle,
                        apiData.ProductDocumentationDirectory));

                return 0;
            }
            catch (Exception e)
            {
                // All failures, including a null apiData, collapse to -1 and are logged. Nothing
                // is rethrown to the host.
                CALogger.Instance.Error("Exception in BeginInitialize", e);
                return -1;
            }
        }

        /// <summary>
        /// Ensures asynchronous initialization operation is complete.
        /// </summary>
        /// <returns>0 if successful, -1 if an unexpected error occurred or CA failed to initialize</returns>
        public int FinishInitialize()
        {
            try
            {
                if (m_initOperation == null)
                {
                    throw new ApplicationException("FinishInitialize called without calling BeginInitialize");
                }

                // Make sure the operation is in a proper state to wait for it to complete.
                // Aborted and Completed are the only states that will cause Wait() to return
                // immediately for our purposes. The others states can result in Wait() blocking forever.
                DispatcherOperationStatus status = m_initOperation.Status;
                // An aborted operation never produces a result, so waiting on it would be
                // pointless.
                if (status == DispatcherOperationStatus.Aborted)
                {
                    throw new ApplicationException("BeginInitialize was aborted");
                }
                else if (status != DispatcherOperationStatus.Completed)
                {
                    // Wait() pumps or blocks the calling thread until the UI thread runs the
                    // queued work. If this is called on a thread whose dispatcher is not
                    // processing, it can block indefinitely, which is why only non-terminal states
                    // reach here.
                    status = m_initOperation.Wait();
                    // Wait can return a non-completed status if the operation is aborted while
                    // waiting.
                    if (status != DispatcherOperationStatus.Completed)
                    {
                        throw new ApplicationException(
                            string.Format("Failed to complete BeginInitialize. Status: {0}", status));
                    }
                }

                // The initializer's own return code is logged and checked. Success here means the
                // dispatcher finished the operation and InitializeAndShowCA reported success.
                int ret = m_initOperation.Result;
                CALogger.Instance.InfoFormat("UIController.Initialize returned code: {0}", ret);
                // A nonzero initializer code is reported as -1 so callers can tell it apart from
                // success.
                return ret != 0 ? -1 : 0;
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Exception in FinishInitialize", e);
                return -1;
            }
        }

        /// <summary>
        /// Shows Contextual Advisor, if not already shown.
        /// </summary>
        /// <param name="searchString">text to search for (if not null)</param>
        /// <returns>0 if CA launched or already running, negative if failed to initialize.</returns>
        public int Show(string searchString)
        {
            int ret;
            try
            {
                ret = FinishInitialize();
                if (ret != 0)
                {
                    return ret;
                }

                // An empty search string is normalized to null so the dialog treats it the same as
                // no search.
                if (String.IsNullOrEmpty(searchString))
                    searchString = null;

                CALogger.Instance.DebugFormat("Calling ShowAdvisor with searchstring = {0}", searchString);

                // Invoke runs synchronously on the UI thread. When called from the UI thread
                // itself it runs inline. The dialog's return code is only logged, and 0 is
                // returned regardless.
                ret = Application.Current.Dispatcher.Invoke<int>(() => UIController.ShowAdvisorDialog(IntPtr.Zero, searchString));

                CALogger.Instance.InfoFormat("UIController.ShowAdvisorDialog returned code: {0}", ret);
                return 0;
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Exception calling ShowAdvisorDialog", e);
                return -1;
            }
        }

        /// <summary>
        /// Public method to force CA UI to save UserSettings to DB
        /// </summary>
        /// <returns>0 if CA launched or already running, negative if failed to initialize.</returns>
        public int SaveUserSettings()
        {
            try
            {
                int ret = FinishInitialize();
                if (ret != 0)
                {
                    return ret;
                }

                // The save result is logged but not propagated; any non-exception outcome returns
                // 0.
                ret = Application.Current.Dispatcher.Invoke<int>(() => UIController.saveUserSettingstoDB());

                CALogger.Instance.InfoFormat("UIController.saveUserSettingstoDB returned code: {0}", ret);
                return 0;
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Exception calling saveUserSettingstoDB", e);
                return -1;
            }
        }

        /// <summary>
        /// Public method to force CA UI to Live callback with FTGuids and HelpTopics
        /// </summary>
        /// <param name="FTGuids">Comma separeted list of FormaterTemplate guids to show</param>
        /// <param name="HelpTopics">Comma separeted list of HelpTopics guids to show</param>
        /// <returns>0 if CA launched or already running, negative if failed to initialize.</returns>
        public int DisplayLiveRecommendations(string FTGuids, string HelpTopics)
        {
            int ret;
            try
            {
                ret = FinishInitialize();
                if (ret != 0)
                {
                    return ret;
                }

                CALogger.Instance.DebugFormat("Calling showRecommendation with Guids = {0}, HelpTopics = {1},", FTGuids, HelpTopics);

                // The third argument is always passed as an empty string. Both lists go through
                // unchanged, and null is not normalized here.
                ret = Application.Current.Dispatcher.Invoke<int>(() => UIController.showRecommendation(FTGuids, HelpTopics, ""));

                CALogger.Instance.InfoFormat("UIController.DisplayLiveRecommendations returned code: {0}", ret);
                return 0;
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Exception calling DisplayLiveRecommendations", e);
                return -1;
            }
        }

        /// <summary>
        /// Public method to set the ConnectedProject GUID Within CA
        /// </summary>
        /// <param name="projectGuid">ConnectedProject Guid</param>
        /// <returns>0 if CA launched or already running, negative if failed to initialize.</returns>
        public int SetConnectedProjectGuid(string projectGuid)
        {
            int ret;
            try
            {
                ret = FinishInitialize();
                if (ret != 0)
                {
                    return ret;
                }

                CALogger.Instance.DebugFormat("Calling SetConnectedProjectGuid with Guid = {0}", projectGuid);

                // This runs after initialization and on the UI thread, unlike the
                // pre-initialization call in BeginInitialize, which runs on the caller's thread.
                ret = Application.Current.Dispatcher.Invoke<int>(() => UIController.SetConnectedProjectGuid(projectGuid));

                CALogger.Instance.InfoFormat("UIController.SetConnectedProjectGuid returned code: {0}", ret);
                return 0;
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Exception calling SetConnectedProjectGuid", e);
                return -1;
            }
        }

        /// <summary>
        /// Gets the window handle for the Advisor Window
        /// </summary>
        /// <returns>window handle, if the window is not open the window handle will be 0</returns>
        public IntPtr GetAdvisorWindowHandle()
        {
            try
            {
                // This does not wait for initialization, so before it finishes the call reflects
                // whatever the UI controller reports at that moment. Any exception yields
                // IntPtr.Zero, the same value as "no window".
                IntPtr retVal = Application.Current.Dispatcher.Invoke<IntPtr>(() => UIController.getAdvisorDialogHandle());
                return retVal;
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Exception calling GetAdvisorWindowHandle", e);
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Returns the state of the advisor dialog
        /// </summary>
        /// <returns>true if CA UI is open</returns>
        public bool IsAdvisorDialogOpen()
        {
            try
            {
                bool isOpen = false;

                // Like GetAdvisorWindowHandle, this skips FinishInitialize. An exception reads as
                // "closed".
                isOpen = Application.Current.Dispatcher.Invoke<bool>(() => UIController.isDialogOpen());
                return isOpen;
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Exception calling IsAdvisorDialogOpen", e);
                return false;
            }
        }

        /// <summary>
        /// Shows advisor if there are tips
        /// </summary>
        /// <returns>0 If shown, negative otherwise</returns>
        public int ShowIfNeeded()
        {
            try
            {
                int ret = FinishInitialize();
                if (ret != 0)
                {
                    return ret;
                }

                // No parent handle or search text is passed here.
                ret = Application.Current.Dispatcher.Invoke<int>
                        (() => UIController.ShowAdvisorDialogIfNeeded(IntPtr.Zero, null));
                CALogger.Instance.InfoFormat("UIController.ShowAdvisorDialog returned code: {0}", ret);
                return 0;
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Exception calling ShowIfNeeded", e);
                return -1;
            }
        }

        /// <summary>
        /// Ensures initialization is complete and logs the close request.
        /// </summary>
        /// <returns>0 if successful, negative if failed to initialize.</returns>
        public int CloseAdvisorDialog()
        {
            int ret;
            try
            {
                ret = FinishInitialize();
                if (ret != 0)
                {
                    return ret;
                }

                // No UI call is made. The method only ensures initialization and logs a fixed -1,
                // then returns 0.
                ret = -1;
                CALogger.Instance.InfoFormat("UIController.CloseAdvisorDialog  returned code: {0}", ret);
                return 0;
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Exception calling CloseAdvisorDialog", e);
                return -1;
            }
        }

        /// <summary>
        /// Gets a semi-colon separated list of Guids that are valid for this contetn context
        /// </summary>
        /// <returns>list(string) of valid guids for the entire product.</returns>
        public String GetValidGuidsList()
        {
            try
            {
                int ret = FinishInitialize();
                if (ret != 0)
                {
                    // An initialization failure and an empty list both yield an empty string, so
                    // callers cannot distinguish them.
                    return string.Empty;
                }

                string valididList = string.Empty;

                valididList = Application.Current.Dispatcher.Invoke<string>(() => UIController.GetValidGuidsList());
                return valididList;
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Exception calling GetValidGuidsList", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a semi-colon separated list of Guids that are invalid for this contetn context
        /// </summary>
        /// <returns>list(string) of invalid guids for the entire product.</returns>
        public String GetInvalidGuidsList()
        {
            try
            {
                int ret = FinishInitialize();
                if (ret != 0)
                {
                    // An empty string here covers an initialization failure, an exception and a
                    // genuinely empty list alike.
                    return string.Empty;
                }

                string InvalididList = string.Empty;

                InvalididList = Application.Current.Dispatcher.Invoke<string>(() => UIController.GetInvalidGuidsList());
                return InvalididList;
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Exception calling GetInvalidGuidsList", e);
                return string.Empty;
            }
        }
    }
}
