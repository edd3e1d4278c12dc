/*
 * Hosts the collaboration panel. It takes the host's session details, makes sure a connected
 * project is chosen, checks the user's roles, builds a client connection, and then reacts to that
 * client's events to fill the contact roster, show incoming messages and file requests, and tear
 * everything down when the connection fails. Shared state lives in the static
 * ExpertAdvisorInformation members: Initialize fills them, and the event handlers, Disconnect and
 * ProcessReconnect read them, so Initialize has to run before any client event can arrive. Network
 * change events go through HandleNetworkChange to ProcessDisconnect or to ProcessReconnect, and
 * ProcessReconnect calls Initialize again with the stored values. Three semaphores each let only
 * one caller at a time through initialization, disconnect handling and the contact update that
 * follows the end of the roster, while ToggleDisplayingGrid shows one status overlay at a time.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using Bentley.Collaboration.Core;
using Bentley.Collaboration.Core.ClrUtilities;
using Bentley.Collaboration.Core.ClrUtilities.Wpf;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.Core.Providers;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Handlers;
using Bentley.Collaboration.UI.Managers;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Properties;
using Bentley.Collaboration.UI.Utilities;
using Bentley.Collaboration.UI.Windows;
using Constants = Bentley.Collaboration.UI.Properties.Constants;

namespace Bentley.Collaboration.UI
{
    /// <summary>
    /// Interaction logic for ExpertAdvisorControl.xaml
    /// </summary>
    public partial class ExpertAdvisorControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Held for the whole of ProcessDisconnect. Overlapping bind errors, stream errors and
        /// network drops therefore run their teardown one after another instead of interleaving
        /// awaits over the same conversation tabs and the same client.
        /// </summary>
        private readonly SemaphoreSlim m_disconnectSemaphoreSlim = new SemaphoreSlim(1);
        /// <summary>
        /// Serialises the RosterHandler.UpdateContacts calls made at the end of a roster. A second
        /// roster end waits until the first update has finished and cleared IsUpdatingContacts.
        /// </summary>
        private readonly SemaphoreSlim m_contactsSemaphoreSlim = new SemaphoreSlim(1);
        /// <summary>
        /// Taken at the start of Initialize and released in its finally block, which also runs on
        /// the early returns. A reconnect that fires while an earlier Initialize is still awaiting
        /// is queued behind it instead of building a second client at the same time.
        /// </summary>
        private readonly SemaphoreSlim m_initializeSemaphoreSlim = new SemaphoreSlim(1);

        /// <summary>
        /// Raised by Initialize with null EventArgs each time it gets past project selection. This
        /// includes reconnects to an unchanged project, so listeners should expect repeated calls.
        /// </summary>
        public event EventHandler OnProjectChangedEvent;

        /// <summary>
        /// Returns the Tag of the selected tab as text, or null when the tab control or its
        /// selection is missing. Search compares the result with Constants.SavedConversations and
        /// Constants.Contacts to decide which list a query filters.
        /// </summary>
        public string SelectedContentTabTag
        {
            get
            {
                if (content_TabControl == null || content_TabControl.SelectedItem == null)
                    return null;

                TabItem selectedTab = this.content_TabControl.SelectedItem as TabItem;
                return selectedTab.Tag.ToString();
            }
        }

        /// <summary>
        /// Limits the re-sync attempts made from CollaborationProvider_OnCollaborationErrorEvent.
        /// With 3, one Initialize allows the first Sync from SyncServerContacts plus at most three
        /// retries, because only Initialize resets m_retryCount.
        /// </summary>
        private int m_maxRetry = 3;
        private bool m_UpdatingContacts;
        /// <summary>
        /// Set true when a bind completes or a roster push starts. Set false once UpdateContacts
        /// finishes after the roster end. The setter raises PropertyChanged so that bound UI can
        /// show a busy state.
        /// </summary>
        public bool IsUpdatingContacts
        {
            get
            {
                return this.m_UpdatingContacts;
            }
            set
            {
                this.m_UpdatingContacts = value;
                this.RaisePropertyChanged("IsUpdatingContacts");
            }
        }
        /// <summary>
        /// Last trimmed search text. It is kept so that a tab switch or a deleted saved
        /// conversation runs the same filter again on the list that is now shown.
        /// </summary>
        private string m_searchString = string.Empty;
        /// <summary>
        /// Replaced by each SyncServerContacts call that finds a discovery item named
        /// "Collaboration". DeInitializeEvents unsubscribes from whichever instance the field holds
        /// at that moment.
        /// </summary>
        private CollaborationProvider m_collaborationProvider;
        /// <summary>
        /// Sync retries made since the last ResetRetryCounter. The collaboration error handler
        /// compares it with m_maxRetry.
        /// </summary>
        private int m_retryCount;

        /// <summary>
        /// Builds the XAML tree, makes sure logging is ready, and shows the connection-lost overlay
        /// at once when no internet is detected. Any failure is logged rather than thrown, so the
        /// host can still create and show the control.
        /// </summary>
        public ExpertAdvisorControl()
        {
            try
            {
                // Initializes the XAML stuff
                this.InitializeComponent();

                // Logging needs to be initialized before use
                if (!Logging.IsInitialized)
                    Logging.Initialize();

                // This first check only changes which overlay is visible. Nothing connects until
                // the host calls Initialize.
                if (!NetworkManager.IsConnectedToInternet(true))
                    ToggleDisplayingGrid(this.connectionLost_grid);
            }
            catch (Exception e)
            {
                Logging.OperationError("execute constructor ExpertAdvisorControl ()", e);
            }
        }

        /// <summary>
        /// Initializes the Information, Engine, and Client for the Expert Advisor
        /// </summary>
        /// <param name="ownerWindow">The owner of this instance.</param>
        /// <param name="regionCode">The environment setting and what DLS resides in.
        /// Acceptable values are DLSEU, DLSAsia, and DLSUS.</param>
        /// <param name="userName">The iModelConnect user who is using this module.</param>
        /// <param name="password">The SAML token password.</param>
        /// <param name="resourceId">The type of comparision that should be done to locate saved conversations.</param>
        /// <param name="culture">The language to use within the Expert Advisor</param>
        /// <param name="projectGUID">The GUID of the default project to contact on</param>
        public async void Initialize(
          Window ownerWindow,
          string regionCode,
          string userName,
          string password,
          string resourceId,
          CultureInfo culture,
          int parentApplicationId,
          string projectGUID = "")
        {
            // The method is async void, so callers cannot await it or see its exceptions; every
            // failure is caught and logged below. The order is fixed: store the session values,
            // show the loading overlay, check connectivity, make sure a project exists, fill in
            // the project name, check roles, rewire network events, replace the client, then
            // connect.
            await this.m_initializeSemaphoreSlim.WaitAsync();
            try
            {
                Logging.Info("EA initialize called.");
                // These static values are what ProcessReconnect replays. Every later reconnect
                // therefore uses exactly these arguments, except the project GUID, which the
                // project-change paths overwrite.
                ExpertAdvisorInformation.UserName = userName;
                ExpertAdvisorInformation.ResourceId = resourceId;
                // When no owner is supplied, the window that contains this control is used. That
                // window becomes the owner of conversation windows opened from the contact list.
                ExpertAdvisorInformation.OwnerWindow = (ownerWindow == null) ? Window.GetWindow(this) : ownerWindow;
                ExpertAdvisorInformation.Regioncode = regionCode;
                // Lower-casing lets the ordinal comparison with info.ID.ToString() in
                // SetConnectedProject match, because Guid.ToString produces lower-case hex. A null
                // projectGUID throws here, and Initialize ends in the catch with only a log entry.
                ExpertAdvisorInformation.CurrentProject.GUID = projectGUID.ToLower();
                ExpertAdvisorInformation.ParentApplicationId = parentApplicationId;
                ExpertAdvisorInformation.ApplicationCulture = culture;
                ExpertAdvisorInformation.Password = password;

                // The loading overlay hides the other three overlays while the awaits below run.
                this.ToggleDisplayingGrid(this.loading_grid);

                if (!NetworkManager.IsConnectedToInternet(true))
                {
                    this.ToggleDisplayingGrid(this.connectionLost_grid);
                }
                else
                {
                    // An empty string or Guid.Empty both lead to the project chooser. A string
                    // that is not a GUID makes Guid.Parse throw, and the run ends in the catch.
                    if (string.IsNullOrEmpty(ExpertAdvisorInformation.CurrentProject.GUID) || Guid.Parse(ExpertAdvisorInformation.CurrentProject.GUID) == Guid.Empty)
                    {
                        // If the chooser is cancelled, the project overlay stays visible and no
                        // client is created in this run.
                        bool changed = await SetConnectedProject();
                        if (!changed)
                        {
                            this.ToggleDisplayingGrid(this.connectedProject_grid);
                            return;
                        }
                    }
                    // If Change Project is clicked, this event indicated the change so that TabItem can update
                    if (this.OnProjectChangedEvent != null)
                        this.OnProjectChangedEvent(this, null);

                    // Starts the tracked connected-project feature under the current GUID.
                    // Disconnect and Retry_Click end it again.
                    StringDictionary strDict = new StringDictionary();
                    strDict.Add(Constants.ConnecteProjectID, ExpertAdvisorInformation.CurrentProject.GUID);
                    FeatureTrackingAPI.StartFeature(FeatureTrackingAPI.ConnectedProject, strDict);

                    // A project picked in the chooser already has its name. A GUID passed in by
                    // the host only gets its name here.
                    if (string.IsNullOrEmpty(ExpertAdvisorInformation.CurrentProject.Name))
                        await SetConnectedProjectName();
                 
                    ContactItem currentUser = ExpertAdvisorInformation.CurrentUser;
                    // Both role checks finish before the permission manager loads. A user with
                    // neither role sees the unauthorized overlay and never connects, so none of
                    // the steps below run.
                    currentUser.IsEAUser = await RBACManager.Instance.CheckEAUser(ExpertAdvisorInformation.UserName, true);
                    currentUser.IsEAExpert = await RBACManager.Instance.CheckEAExpert(ExpertAdvisorInformation.UserName, false);
                    await PermissionManager.Initialize(ExpertAdvisorInformation.UserName);

                    if ((ExpertAdvisorInformation.CurrentUser.IsEAUser == false) && (ExpertAdvisorInformation.CurrentUser.IsEAExpert == false))
                    {
                        ToggleDisplayingGrid(this.unauthorizedEAUser_grid);
                        return;
                    }

                    // Removing the handlers before adding them keeps exactly one subscription per
                    // handler, however many times reconnects run Initialize. On the first run the
                    // removal does nothing.
                    NetworkChange.NetworkAddressChanged -= this.NetworkChange_NetworkAddressChanged;
                    NetworkChange.NetworkAvailabilityChanged -= this.NetworkChange_NetworkAvailabilityChanged;
                    NetworkChange.NetworkAddressChanged += this.NetworkChange_NetworkAddressChanged;
                    NetworkChange.NetworkAvailabilityChanged += this.NetworkChange_NetworkAvailabilityChanged;

                    //Resets Roster Lists.
                    RosterHandler.ResetContacts();
                    // Resetting the retry count gives a fresh session the full m_maxRetry sync
                    // retries.
                    this.ResetRetryCounter();
                    string uri = await Utility.GetProjectCollaborationUrlByRegionCode(ExpertAdvisorInformation.Regioncode);
                    // A client left from an earlier run is unhooked before it is disconnected.
                    // Events it raises while closing then no longer reach these handlers, and the
                    // new client is not subscribed twice.
                    if (ExpertAdvisorInformation.CurrentClient != null)
                    {
                        this.DeInitializeEvents();
                        ExpertAdvisorInformation.CurrentClient.Disconnect();
                    }
                    ExpertAdvisorInformation.CurrentClient = new ClientManager(userName, password, uri, resourceId, false);
                    if (ExpertAdvisorInformation.CurrentClient == null)
                    {
                        Logging.Info("Unable to initialize client, ExpertAdvisorInformation.CurrentClient == null");
                        ToggleDisplayingGrid(this.connectionLost_grid);
                        return;
                    }
                    // Handlers are attached before Connect, so bind, roster and presence events
                    // from the first exchange are not missed.
                    InitializeEvents();

                    ExpertAdvisorEngine.Initialize();

                    ExpertAdvisorInformation.CurrentClient.Connect();
                    // The keep-alive interval is applied to the connection that has just been
                    // opened.
                    ExpertAdvisorInformation.CurrentClient.SetKeepAliveInterval(ExpertAdvisorInformation.KeepAliveInterval);

                    Logging.Info("Successfully initialized control with the passed IMS username and  saml token as password.");
                }
            }
            catch (Exception e)
            {
                Logging.OperationError("execute Initialize() ExpertAdvisorControl.", e);
            }
            finally
            {
                this.m_initializeSemaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Search the Conversation History file
        /// </summary>
        /// <param name="searchString">Search string</param>
        public void Search(string searchString)
        {
            try
            {
                // The trimmed text is stored even when no tab is selected, so it applies once a
                // tab becomes active. A null searchString throws at Trim and is only logged.
                this.m_searchString = searchString.Trim();
                if (this.SelectedContentTabTag != null)
                {
                    // Any other tab tag keeps the stored text but filters nothing.
                    if (this.SelectedContentTabTag.Equals(Constants.SavedConversations))
                        this.savedConversationsControl.ViewModel.Search(this.m_searchString);
                    else if (this.SelectedContentTabTag.Equals(Constants.Contacts))
                        this.SearchContacts(this.m_searchString);
                }
            }
            catch (Exception exception)
            {
                Logging.OperationError("excute Search() ExpertAdvisorControl.", exception);
            }
        }

        public void SearchContacts(string searchString)
        {
            try
            {
                // The text is trimmed again because this method is public and can be called
                // directly, not only through Search.
                RosterHandler.SearchContactList(searchString.Trim());
            }
            catch (Exception error)
            {
                Logging.OperationError("excute Search() in SavedConversationsVM.", error);
            }
        }

        /// <summary>
        /// Cleans up Information
        /// </summary>
        /// <returns>Task with void return</returns>
        public async Task Disconnect()
        {
            // Teardown runs in a fixed order. First the open conversation window, whose audio
            // calls end before it closes. Then pending call and conversation notifications are
            // answered and closed. After that come the inactivity timers, the engine, the event
            // subscriptions and finally the client connection. The overlays are left as they are;
            // ProcessDisconnect shows the connection-lost overlay before calling this method.
            try
            {
                Logging.Info("EA disconnect called.");
                if (ExpertAdvisorInformation.CurrentConversationWindow != null)
                {
                    await ExpertAdvisorInformation.CurrentConversationWindow.TerminateAllAudioCalls();
                    // Turning off the prompt lets Close go ahead without asking the user to
                    // confirm.
                    ExpertAdvisorInformation.CurrentConversationWindow.PromptCloseConversationDialog = false;
                    ExpertAdvisorInformation.CurrentConversationWindow.Close();
                    ExpertAdvisorInformation.CurrentConversationWindow = null;
                }

                if (ExpertAdvisorInformation.CurrentCallNotification != null)
                {
                    // Each pending notification is answered with SendNotResponded before it is
                    // closed. The field is then cleared, so later checks find no pending
                    // notification.
                    await ExpertAdvisorInformation.CurrentCallNotification.SendNotResponded();
                    ExpertAdvisorInformation.CurrentCallNotification.Close();
                    ExpertAdvisorInformation.CurrentCallNotification = null;
                }

                if (ExpertAdvisorInformation.CurrentConversationNotification != null)
                {
                    await ExpertAdvisorInformation.CurrentConversationNotification.SendNotResponded();
                    ExpertAdvisorInformation.CurrentConversationNotification.Close();
                    ExpertAdvisorInformation.CurrentConversationNotification = null;
                }

                // Stopping the timers keeps inactivity handling from changing presence while no
                // connection exists.
                UserInactivityHandler.Instance.StopAllTimers();

                // Events are unhooked before the client disconnects. A bind or stream error raised
                // during shutdown therefore cannot start ProcessDisconnect again.
                ExpertAdvisorEngine.DeInitialize();
                this.DeInitializeEvents();
                if (ExpertAdvisorInformation.CurrentClient != null)
                    ExpertAdvisorInformation.CurrentClient.Disconnect();

                // The file provider reference is dropped together with the connection.
                // DeInitializeEvents checks it for null, so a later teardown skips it.
                ExpertAdvisorInformation.CurrentFileProvider = null;
                FeatureTrackingAPI.EndFeature(FeatureTrackingAPI.ConnectedProject);
            }
            catch (Exception e)
            {
                Logging.OperationError("execute Disconnect () ExpertAdvisorControl.", e);
            }
        }

        /// <summary>
        /// Initializes event subscriptions
        /// </summary>
        private void InitializeEvents()
        {
            // Client subscriptions are skipped when there is no client, but the saved
            // conversations and file provider subscriptions still run. An exception is logged and
            // leaves in place any subscriptions already made.
            try
            {
                if (ExpertAdvisorInformation.CurrentClient != null)
                {
                    ExpertAdvisorInformation.CurrentClient.OnBindEvent += this.CurrentClient_OnBindEvent;
                    ExpertAdvisorInformation.CurrentClient.OnBindErrorEvent += this.CurrentClient_OnBindErrorEvent;
                    ExpertAdvisorInformation.CurrentClient.OnSendXmlEvent += this.CurrentClient_OnSendXmlEvent;
                    ExpertAdvisorInformation.CurrentClient.OnReceiveXmlEvent += this.CurrentClient_OnReceiveXmlEvent;
                    ExpertAdvisorInformation.CurrentClient.OnErrorEvent += this.CurrentClient_OnErrorEvent;
                    ExpertAdvisorInformation.CurrentClient.OnStreamErrorEvent += this.CurrentClient_OnStreamErrorEvent;
                    ExpertAdvisorInformation.CurrentClient.OnRosterStartEvent += this.CurrentClient_OnRosterStartEvent;
                    ExpertAdvisorInformation.CurrentClient.OnRosterItemEvent += this.CurrentClient_OnRosterItemEvent;
                    ExpertAdvisorInformation.CurrentClient.OnRosterEndEvent += this.CurrentClient_OnRosterEndEvent;
                    ExpertAdvisorInformation.CurrentClient.OnPresenceEvent += this.CurrentClient_OnPresenceEvent;
                    ExpertAdvisorInformation.CurrentClient.OnMessageEvent += this.CurrentClient_OnMessageEvent;
                }

                // Deleting a saved conversation runs the current search again, so the shown list
                // reflects the deletion.
                this.savedConversationsControl.OnSavedConversationDeleted += this.SavedConversationsControl_OnSavedConversationDeleted;
                ExpertAdvisorInformation.CurrentFileProvider.OnFileEvent += this.FileTransferProvider_OnFileEvent;
            }
            catch (Exception exception)
            {
                Logging.OperationError("execute InitializeEvents () in ExpertAdvisorControl.", exception);
            }
        }

        /// <summary>
        /// Refreshes contacts when a saved conversation is deleted.
        /// </summary>
        /// <param name="sender">Saved Conversation Control.</param>
        /// <param name="e">Event Args.</param>
        private void SavedConversationsControl_OnSavedConversationDeleted(object sender, EventArgs e)
        {
            this.Search(this.m_searchString);
        }

        /// <summary>
        /// De-Initializes event subscriptions
        /// </summary>
        private void DeInitializeEvents()
        {
            // Each event source is checked for null on its own, so a session that was only partly
            // set up can still be torn down. Removing a handler that was never added does nothing,
            // so calling this method twice does no harm.
            try
            {
                if (ExpertAdvisorInformation.CurrentClient != null)
                {
                    ExpertAdvisorInformation.CurrentClient.OnBindEvent -= this.CurrentClient_OnBindEvent;
                    ExpertAdvisorInformation.CurrentClient.OnBindErrorEvent -= this.CurrentClient_OnBindErrorEvent;
                    ExpertAdvisorInformation.CurrentClient.OnErrorEvent -= this.CurrentClient_OnErrorEvent;
                    ExpertAdvisorInformation.CurrentClient.OnSendXmlEvent -= this.CurrentClient_OnSendXmlEvent;
                    ExpertAdvisorInformation.CurrentClient.OnReceiveXmlEvent -= this.CurrentClient_OnReceiveXmlEvent;
                    ExpertAdvisorInformation.CurrentClient.OnStreamErrorEvent -= this.CurrentClient_OnStreamErrorEvent;
                    ExpertAdvisorInformation.CurrentClient.OnRosterStartEvent -= this.CurrentClient_OnRosterStartEvent;
                    ExpertAdvisorInformation.CurrentClient.OnRosterItemEvent -= this.CurrentClient_OnRosterItemEvent;
                    ExpertAdvisorInformation.CurrentClient.OnRosterEndEvent -= this.CurrentClient_OnRosterEndEvent;
                    ExpertAdvisorInformation.CurrentClient.OnPresenceEvent -= this.CurrentClient_OnPresenceEvent;
                    ExpertAdvisorInformation.CurrentClient.OnMessageEvent -= this.CurrentClient_OnMessageEvent;
                }
                if (ExpertAdvisorInformation.CurrentFileProvider != null)
                {
                    ExpertAdvisorInformation.CurrentFileProvider.OnFileEvent -= this.FileTransferProvider_OnFileEvent;
                }

                // The provider reference stays in the field after its handlers are removed. The
                // next SyncServerContacts replaces it.
                if (this.m_collaborationProvider != null)
                {
                    this.m_collaborationProvider.OnCollaborationResultEvent -= this.CollaborationProvider_OnCollaborationResultEvent;
                    this.m_collaborationProvider.OnCollaborationErrorEvent -= this.CollaborationProvider_OnCollaborationErrorEvent;
                }
            }
            catch (Exception exception)
            {
                Logging.OperationError("execute DeInitializeEvents () in ExpertAdvisorControl.", exception);
            }
        }

        /// <summary>
        /// Toggles the grid to show a specific one
        /// </summary>
        /// <param name="grid">The grid that should be displayed</param>
        private void ToggleDisplayingGrid(Grid grid = null)
        {
            // Shows the given overlay and collapses the other three. Passing null collapses all
            // four, which is how a successful bind reveals the main content. For example, passing
            // connectionLost_grid makes it Visible and collapses the loading, project and
            // unauthorized grids.
            if (grid != null)
                grid.Visibility = Visibility.Visible;

            if (grid != this.loading_grid)
                this.loading_grid.Visibility = Visibility.Collapsed;
            if (grid != this.connectedProject_grid)
                this.connectedProject_grid.Visibility = Visibility.Collapsed;
            if (grid != this.unauthorizedEAUser_grid)
                this.unauthorizedEAUser_grid.Visibility = Visibility.Collapsed;
            if (grid != this.connectionLost_grid)
                this.connectionLost_grid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Resets the retry counter set for the discovery item retrieval
        /// </summary>
        private void ResetRetryCounter()
        {
            m_retryCount = 0;
        }

        /// <summary>
        /// Synchronizes roster with server
        /// </summary>
        private async Task SyncServerContacts()
        {
            // Creates the collaboration provider with the configured client
            try
            {
                // Reads the server's discovery items and takes the first one whose name is exactly
                // "Collaboration", using an ordinal, case-sensitive comparison. Results come back
                // through events: a success leads to a roster request, and an error leads to a
                // retry. Without a matching item nothing is synced and nothing is shown. A null
                // list makes Where throw, and the exception is logged.
                List<DiscoItem> popularExperts = await DiscoManager.GetServerDiscoItems();
                DiscoItem item = popularExperts.Where(q => string.Equals(q.Name, "Collaboration")).FirstOrDefault();
                if (item != null && item.Jid != null)
                {
                    // A new provider is built on every bind. Handlers on the previous provider are
                    // removed only by DeInitializeEvents.
                    this.m_collaborationProvider = new CollaborationProvider(ExpertAdvisorInformation.CurrentClient, item.Jid);
                    this.m_collaborationProvider.OnCollaborationResultEvent += this.CollaborationProvider_OnCollaborationResultEvent;
                    this.m_collaborationProvider.OnCollaborationErrorEvent += this.CollaborationProvider_OnCollaborationErrorEvent;
                    this.m_collaborationProvider.Sync(ExpertAdvisorInformation.CurrentProject.GUID, ExpertAdvisorInformation.UserName, ExpertAdvisorInformation.Password);
                }
            }
            catch (Exception error)
            {
                Logging.OperationError("execute method SyncServerContacts () in ExpertAdvisorControl.xaml.cs", error);
            }
        }

        /// <summary>
        /// Lets the user choose the connected project and stores its id and name
        /// </summary>
        private async Task<bool> SetConnectedProject(string defaultSelectedProject = null, bool changeOnlyIfDifferent = false)
        {
            // A null or empty default opens the chooser with nothing preselected. A default that
            // is not a GUID makes the Guid constructor throw, and the exception reaches the
            // caller.
            Guid currentGuid = Guid.Empty;
            if (!String.IsNullOrEmpty(defaultSelectedProject))
            {
                currentGuid = new Guid(defaultSelectedProject);
            }
            Recommendation.API.V1.ProjectInfo info = await ConnectionClientManager.Instance.ShowProjectChooserDialogAsync(Window.GetWindow(this), currentGuid);
            // The chooser returns Guid.Empty when nothing was picked. In that case the method
            // returns false and leaves the stored project unchanged.
            if (info.ID == Guid.Empty)
            {
                return false;
            }
            // With changeOnlyIfDifferent, picking the project that is already connected also
            // returns false. The caller then skips a disconnect and reconnect that would change
            // nothing.
            if (changeOnlyIfDifferent)
            {
                if (info.ID.ToString().Equals(ExpertAdvisorInformation.CurrentProject.GUID))
                {
                    return false;
                }
            }
            // GUID and name are stored together, so the next Initialize finds a name and skips
            // SetConnectedProjectName.
            ExpertAdvisorInformation.CurrentProject.GUID = info.ID.ToString();
            ExpertAdvisorInformation.CurrentProject.Name = info.Name;
            return true;
        }

        /// <summary>
        /// Sets the name of the Connected project.
        /// </summary>
        private async Task SetConnectedProjectName()
        {
            // Falls back to the GUID text when the service returns no name. The name is then never
            // empty, and the next Initialize does not look it up again.
            Recommendation.API.V1.ProjectInfo info = await ConnectionClientManager.Instance.GetProjectInfoAsync(ExpertAdvisorInformation.CurrentProject.GUID);
            ExpertAdvisorInformation.CurrentProject.Name = string.IsNullOrEmpty(info.Name) ? ExpertAdvisorInformation.CurrentProject.GUID : info.Name;
        }

        /// <summary>
        /// Reconnect sockets when network state changed.
        /// </summary>
        private void HandleNetworkChange()
        {
            // Connectivity is sampled when the event fires, and the UI work is queued on the
            // Dispatcher with InvokeAsync. The catch here covers only the check and the queuing;
            // the queued work relies on the error handling inside ProcessDisconnect and
            // Initialize. An address change while still online re-runs Initialize, which replaces
            // the existing client.
            try
            {
                bool isConnected = NetworkManager.IsConnectedToInternet(true);
                this.Dispatcher.InvokeAsync(async () =>
                {
                    if (isConnected)
                    {
                        Logging.Info("Network connected.");
                        this.ProcessReconnect();
                    }
                    else
                    {
                        Logging.Info("Network disconnected.");
                        await this.ProcessDisconnect();
                    }
                });
            }
            catch (Exception error)
            {
                Logging.OperationError("method HandleNetworkChange () in ExpertAdvisorControl", error);
            }
        }

        /// <summary>
        /// Update the users display and Call End for Call users and screen
        /// sharing end for screen sharing users
        /// </summary>
        private async Task ProcessDisconnect()
        {
            // Every open conversation tab has attachments disabled; the bind handler turns them on
            // again after a reconnect. For each active audio call, screen share, whiteboard or
            // screenboard, the tab gets a red status line with the contact's name and the current
            // time, and then that session is ended. Disconnect runs only after all tabs have been
            // handled.
            try
            {
                Logging.Info("disconnectSemaphoreSlim wait: ProcessDisconnect ()");
                await this.m_disconnectSemaphoreSlim.WaitAsync();
                Logging.Info("disconnectSemaphoreSlim started: ProcessDisconnect ()");

                // The overlay is shown first, so the user sees the lost state while the awaits
                // below run.
                this.ToggleDisplayingGrid(this.connectionLost_grid);

                ConversationWindow convWindow = ExpertAdvisorInformation.CurrentConversationWindow;
                if (convWindow != null)
                {
                    foreach (var controlTab in convWindow.ConversationContacts)
                    {
                        controlTab.Control.AreAttachmentsButtonEnabled = false;

                        //End Audio
                        if (controlTab.Control.IsInAudioCall)
                        {
                            ConversationCallItem callDisconnectedItem = new ConversationCallItem();
                            callDisconnectedItem.IconColor = ConversationIconColor.Red;
                            callDisconnectedItem.Time = DateTime.Now;
                            callDisconnectedItem.Sender = controlTab.Control.SubjectContact;
                            // The text is the CallDisconnected resource filled with the contact
                            // name and the time formatted with Constants.EA_TimeFormat. The three
                            // blocks below build their text the same way.
                            callDisconnectedItem.DisplayText = String.Format(Properties.Resources.CallDisconnected, controlTab.Control.SubjectContact.Name, callDisconnectedItem.Time.ToString(Constants.EA_TimeFormat));
                            controlTab.Control.ShowConversationItem(callDisconnectedItem);
                            await controlTab.Control.TerminateAudioCall();
                        }

                        if (controlTab.Control.ScreenShareStatus != ScreenShareStatusType.NoScreenShare)
                        {
                            ConversationCallItem screenSharingDisconnectedItem = new ConversationCallItem();
                            screenSharingDisconnectedItem.IconColor = ConversationIconColor.Red;
                            screenSharingDisconnectedItem.Icon = "\uF108";
                            screenSharingDisconnectedItem.Time = DateTime.Now;
                            screenSharingDisconnectedItem.Sender = controlTab.Control.SubjectContact;
                            screenSharingDisconnectedItem.DisplayText = String.Format(Properties.Resources.ScreenSharingDisconnected, controlTab.Control.SubjectContact.Name, screenSharingDisconnectedItem.Time.ToString(Constants.EA_TimeFormat));
                            controlTab.Control.ShowConversationItem(screenSharingDisconnectedItem);
                            await controlTab.Control.TerminateScreenShare();
                        }

                        if (controlTab.Control.IsInWhiteboarding)
                        {
                            ConversationWhiteboardItem whiteboardDisconnectedItem = new ConversationWhiteboardItem();
                            whiteboardDisconnectedItem.IconColor = ConversationIconColor.Red;
                            whiteboardDisconnectedItem.Time = DateTime.Now;
                            whiteboardDisconnectedItem.Sender = controlTab.Control.SubjectContact;
                            whiteboardDisconnectedItem.DisplayText = String.Format(Properties.Resources.WhiteboardDisconnected, controlTab.Control.SubjectContact.Name, whiteboardDisconnectedItem.Time.ToString(Constants.EA_TimeFormat));
                            controlTab.Control.ShowConversationItem(whiteboardDisconnectedItem);
                            // Ending the whiteboard is synchronous, unlike the other three
                            // terminations, so it is not awaited.
                            controlTab.Control.TerminateWhiteboarding();
                        }

                        if (controlTab.Control.IsInScreenboarding)
                        {
                            ConversationScreenboardItem screenboardDisconnectedItem = new ConversationScreenboardItem();
                            screenboardDisconnectedItem.IconColor = ConversationIconColor.Red;
                            screenboardDisconnectedItem.Time = DateTime.Now;
                            screenboardDisconnectedItem.Sender = controlTab.Control.SubjectContact;
                            screenboardDisconnectedItem.DisplayText = String.Format(Properties.Resources.ScreenboardDisconnected, controlTab.Control.SubjectContact.Name, screenboardDisconnectedItem.Time.ToString(Constants.EA_TimeFormat));
                            controlTab.Control.ShowConversationItem(screenboardDisconnectedItem);
                            await controlTab.Control.TerminateScreenboarding();
                        }
                    }
                }

                // Runs while the semaphore is still held, so a second ProcessDisconnect cannot
                // start its tab cleanup before this teardown ends.
                await this.Disconnect();
            }
            catch (Exception error)
            {
                Logging.OperationError("execute method ProcessDisconnect () in ExpertAdvisorControl.", error);
            }
            finally
            {
                // Released in finally, so an exception in the cleanup does not block later
                // disconnect handling.
                this.m_disconnectSemaphoreSlim.Release();
                Logging.Info("disconnectSemaphoreSlim release: ProcessDisconnect ()");
            }
        }

        /// <summary>
        /// Processes the reconnection that should be taking place.
        /// </summary>
        private void ProcessReconnect()
        {
            object lockObj = new object();
            lock (lockObj)
            {
                // Replays the values stored by the last Initialize, including the current project
                // GUID, so the reconnect uses the same project. Initialize is async void, so this
                // returns at its first await. Overlapping reconnects are queued by
                // m_initializeSemaphoreSlim inside Initialize.
                this.Initialize(ExpertAdvisorInformation.OwnerWindow,
                                ExpertAdvisorInformation.Regioncode,
                                ExpertAdvisorInformation.UserName,
                                ExpertAdvisorInformation.Password,
                                ExpertAdvisorInformation.ResourceId,
                                ExpertAdvisorInformation.ApplicationCulture,
                                ExpertAdvisorInformation.ParentApplicationId,
                                ExpertAdvisorInformation.CurrentProject.GUID);
            }
        }

        /// <summary>
        /// Changes the project being connected to.
        /// </summary>
        private async void ProcessChangeProject()
        {
            // With a conversation window open, the user confirms the change in a Yes/No dialog.
            // Cancel or closing the dialog keeps the current project.
            bool changeProject = true;
            if (ExpertAdvisorInformation.CurrentConversationWindow != null)
            {
                MessageWindow message = new MessageWindow(Properties.Resources.ActiveConversationMessage, Properties.Resources.ActiveConversationCaption);
                message.Owner = Window.GetWindow(this);
                message.IconString = "\uF05A";
                message.IconColor = new SolidColorBrush(Colors.RoyalBlue);
                message.ShowCancelButton = true;
                message.CancelButtonText = Properties.Resources.No;
                message.OkButtonText = Properties.Resources.Yes;
                message.OnConfirmationEvent += (sender, button) =>
                {
                    if (button == MessageWindowButtons.Cancel || button == MessageWindowButtons.Close)
                        changeProject = false;
                };
                message.ShowDialog();
            }
            if (!changeProject)
                return;

            // The chooser opens with the current project preselected. Only a different pick goes
            // on to the disconnect and reconnect.
            bool changed = await this.SetConnectedProject(ExpertAdvisorInformation.CurrentProject.GUID, true);
            if (!changed)
                return;

            // The conversation notification is closed and cleared here without being answered, so
            // Disconnect finds none to answer.
            if (ExpertAdvisorInformation.CurrentConversationNotification != null)
            {
                ExpertAdvisorInformation.CurrentConversationNotification.Close();
                ExpertAdvisorInformation.CurrentConversationNotification = null;
            }
            // SetConnectedProject has already stored the new GUID and name. The reconnect
            // therefore connects to the new project and skips the name lookup.
            await this.Disconnect();
            this.ProcessReconnect();
        }

        /// <summary>
        /// Changes the project being connected to with a specified projectGuid. This should be called when 
        /// multiple instances of collaboration are running within the same hosting application.
        /// </summary>
        public async Task ProcessChangeProject(string projectGuid)
        { 
            // Here an open conversation only produces a warning with an OK button, and the change
            // always goes ahead. This overload is public, so a host can switch projects directly
            // without the chooser.
            if (ExpertAdvisorInformation.CurrentConversationWindow != null)
            {
                MessageWindow message = new MessageWindow(Properties.Resources.ActiveConversationCloseMessage, Properties.Resources.ActiveConversationCloseCaption);
                message.Owner = Window.GetWindow(this);
                message.IconString = "\uF06A";
                message.IconColor = new SolidColorBrush(Colors.DarkOrange);
                message.OkButtonText = Properties.Resources.Ok;
                message.ShowDialog();
            }
            // Notifications and the conversation window are closed and cleared before Disconnect,
            // without answering them, so Disconnect finds nothing of them left to handle.
            if (ExpertAdvisorInformation.CurrentConversationNotification != null)
            {
                ExpertAdvisorInformation.CurrentConversationNotification.Close();
                ExpertAdvisorInformation.CurrentConversationNotification = null;
            }
            if (ExpertAdvisorInformation.CurrentCallNotification != null)
            {
                ExpertAdvisorInformation.CurrentCallNotification.Close();
                ExpertAdvisorInformation.CurrentCallNotification = null;
            }
            if (ExpertAdvisorInformation.CurrentCallNotification != null)
            {
                ExpertAdvisorInformation.CurrentCallNotification.Close();
                ExpertAdvisorInformation.CurrentCallNotification = null;
            }
            if (ExpertAdvisorInformation.CurrentConversationWindow != null)
            {
                ExpertAdvisorInformation.CurrentConversationWindow.PromptCloseConversationDialog = false;
                ExpertAdvisorInformation.CurrentConversationWindow.Close();
                ExpertAdvisorInformation.CurrentConversationWindow = null;
            }
            await this.Disconnect();
            // The new GUID is stored after Disconnect and the name is cleared, so Initialize looks
            // the name up again. The GUID is used as given; Initialize lower-cases it, and a null
            // value throws there and is logged. Awaiting this method ends once the reconnect has
            // started, not once it has connected.
            ExpertAdvisorInformation.CurrentProject.GUID = projectGuid;
            ExpertAdvisorInformation.CurrentProject.Name = string.Empty;
            this.ProcessReconnect();
        }
      
        #region Event Handlers

        /// <summary>
        /// Runs once the client is bound. It fills the current user's JID and name, marks the user
        /// available, restarts the inactivity timers, clears every overlay, syncs the server
        /// contacts, and turns attachments on again in open tabs.
        /// </summary>
        private async void CurrentClient_OnBindEvent(object sender, JidItemEventArgs e)
        {
            try
            {
                Logging.Info("Successfully binded to Server");

                StringDictionary strDict = new StringDictionary();
                strDict.Add(Constants.ConnectedUserID, ExpertAdvisorInformation.UserName);
                FeatureTrackingAPI.StartFeature(FeatureTrackingAPI.ConnectedUserID, strDict);

                ExpertAdvisorInformation.CurrentUser.Jid = e.Jid;
                string displayName = UserHandler.GetDisplayNameFromToken();
                // The display name from the token is preferred. Without one, the user part of the
                // bound JID is shown.
                ExpertAdvisorInformation.CurrentUser.Name = (String.IsNullOrEmpty(displayName)) ? e.Jid.User : displayName;
                ExpertAdvisorInformation.CurrentUser.Presence = new PresenceItem(PresenceItemType.Available);
                UserInactivityHandler.Instance.UpdateInactivityTimers();

                this.ToggleDisplayingGrid(null);
                this.IsUpdatingContacts = true;
                // The sync result arrives later through the collaboration provider's events, so
                // this await ends once the request has been sent.
                await this.SyncServerContacts();

                ConversationWindow convWindow = ExpertAdvisorInformation.CurrentConversationWindow;
                if (convWindow != null)
                {
                    foreach (var controlTab in convWindow.ConversationContacts)
                    {
                        // Undoes the attachment lock that ProcessDisconnect applied to each open
                        // tab.
                        controlTab.Control.AreAttachmentsButtonEnabled = true;
                    }
                }
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event CurrentClient_OnBindEvent () in ExpertAdvisorControl.", error);
            }
        }

        private async void CurrentClient_OnBindErrorEvent(object sender, IqItemEventArgs e)
        {
            try
            {
                // Any bind error is treated as a lost connection: the connection-lost overlay is
                // shown and the full teardown runs.
                await this.ProcessDisconnect();
                Logging.Info("Unable to initialize client. OnBindErrorEvent");
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event CurrentClient_OnBindErrorEvent () in ExpertAdvisorControl.", error);
            }
        }

        private async void CurrentClient_OnStreamErrorEvent(object sender, StreamErrorItemEventArgs e)
        {
            try
            {
                // Only these five error conditions cause a teardown. Any other condition, or a
                // null Error, is ignored here.
                if (e.Error != null && (e.Error.Condition == ErrorConditionType.invalid_field ||
                                        e.Error.Condition == ErrorConditionType.not_acceptable ||
                                        e.Error.Condition == ErrorConditionType.not_authorized ||
                                        e.Error.Condition == ErrorConditionType.not_found ||
                                        e.Error.Condition == ErrorConditionType.subscription_failed))
                {
                    await this.ProcessDisconnect();
                    Logging.Info("Unable to initialize client. OnStreamErrorEvent");
                }
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event CurrentClient_OnStreamErrorEvent () in ExpertAdvisorControl.", error);
            }
        }

        private void CurrentClient_OnErrorEvent(object sender, ExceptionItemEventArgs e)
        {
            try
            {
                // Client errors go to the log, the console and, when ShowXMLConsole is set, the
                // XML console window. They do not disconnect.
                string output = "OnError: " + e.Exception;
                Logging.Info(output);
                Console.WriteLine(output);
                if (ExpertAdvisorInformation.ShowXMLConsole)
                {
                    XMLConsoleWindow.Instance.ShowXML(output);
                }
                Logging.Info("Unable to initialize client. OnErrorEvent");
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event CurrentClient_OnErrorEvent () in ExpertAdvisorControl.", error);
            }
        }

        private void CurrentClient_OnSendXmlEvent(object sender, string e)
        {
            try
            {
                // Each piece of XML the client sends is written with a SEND prefix to the console
                // and the log, and also to the XML console when ShowXMLConsole is set.
                string output = "SEND: " + e;
                Console.WriteLine(output);
                Logging.Info(output);
                if (ExpertAdvisorInformation.ShowXMLConsole)
                {
                    XMLConsoleWindow.Instance.ShowXML(output);
                }
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event CurrentClient_OnSendXmlEvent () in ExpertAdvisorControl.", error);
            }
        }

        private void CurrentClient_OnReceiveXmlEvent(object sender, string e)
        {
            try
            {
                // Received XML goes to the same places with a RECV prefix, so both directions
                // appear in one interleaved stream.
                string output = "RECV: " + e;
                Console.WriteLine(output);
                Logging.Info(output);
                if (ExpertAdvisorInformation.ShowXMLConsole)
                {
                    XMLConsoleWindow.Instance.ShowXML(output);
                }
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event CurrentClient_OnReceiveXmlEvent () in ExpertAdvisorControl.", error);
            }
        }

        private void CurrentClient_OnRosterStartEvent(object sender, EventArgs e)
        {
            try
            {
                // Marks contacts as updating. The roster end handler clears the flag once the
                // contact update has finished.
                this.IsUpdatingContacts = true;
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event CurrentClient_OnRosterStartEvent () in ExpertAdvisorControl.", error);
            }
        }

        private void CurrentClient_OnRosterItemEvent(object sender, ContactItemEventArgs e)
        {
            try
            {
                // Each roster item is handed to RosterHandler.AddRemoveContact, which decides from
                // the item whether it is added or removed.
                ContactItem contact = e.Contact;
                RosterHandler.AddRemoveContact(contact);
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event CurrentClient_OnRosterItemEvent () in ExpertAdvisorControl.", error);
            }
        }

        private async void CurrentClient_OnRosterEndEvent(object sender, EventArgs e)
        {
            try
            {
                Logging.Info("m_contactsSemaphoreSlim wait: CurrentClient_OnRosterEndEvent ()");
                await this.m_contactsSemaphoreSlim.WaitAsync();
                Logging.Info("m_contactsSemaphoreSlim started: CurrentClient_OnRosterEndEvent ()");

                // The contact update runs under m_contactsSemaphoreSlim. The updating flag is
                // cleared only after it finishes, and stays set when UpdateContacts throws.
                await RosterHandler.UpdateContacts();
                this.IsUpdatingContacts = false;
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event CurrentClient_OnRosterEndEvent () in ExpertAdvisorControl.", error);
            }
            finally
            {
                this.m_contactsSemaphoreSlim.Release();
                Logging.Info("m_contactsSemaphoreSlim release: CurrentClient_OnRosterEndEvent ()");
            }
        }

        private void CurrentClient_OnPresenceEvent(object sender, PresenceItemEventArgs e)
        {
            try
            {
                PresenceItem presence = e.Presence;
                // Presence updates go straight to RosterHandler. Contacts whose presence arrives
                // before the roster depend on how RosterHandler handles them.
                RosterHandler.UpdatePresence(presence);
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event CurrentClient_OnPresenceEvent () in ExpertAdvisorControl.", error);
            }
        }

        private async void CurrentClient_OnMessageEvent(object sender, MessageItemEventArgs e)
        {
            try
            {
                // Messages of type Normal, and messages with an empty body, are ignored. A sender
                // without text conversation permission is dropped without any notice.
                if (e != null && e.Message != null && e.Message.Type != MessageItemType.Normal && !String.IsNullOrEmpty(e.Message.Body))
                {
                    if (!PermissionManager.CheckTextConversationPermission(e.Message.From))
                    {
                        return;
                    }

                    // The sender's contact is used for display names below. A JID that
                    // RosterHandler cannot resolve to a contact throws at the Name access, and the
                    // exception is logged.
                    ContactItem senderContact = RosterHandler.GetContactItemFromJID(e.Message.From);

                    // A service_unavailable error shows an offline status line, but only when a
                    // conversation window is already open.
                    if (e.Message.Type == MessageItemType.Error && e.Message.Error.Condition == ErrorItemCondition.service_unavailable)
                    {//no ability to send offline messages
                        ConversationTextStatusItem item = new ConversationTextStatusItem() {
                            Sender = senderContact,
                            Time = e.Message.Stamp,
                            Status = senderContact.Name + " " + Properties.Resources.OfflineMessageNotificationText
                        };
                        if (ExpertAdvisorInformation.CurrentConversationWindow != null)
                        {
                            ExpertAdvisorInformation.CurrentConversationWindow.ShowConversationItem(item);
                        }
                    }
                    else if (e.Message.Type == MessageItemType.Error && e.Message.Error.Type == ErrorItemType.cancel && e.Message.Error.Condition == ErrorItemCondition.not_allowed)
                    {
                        if (ExpertAdvisorInformation.CurrentConversationWindow != null)
                        {
                            // The body carries the permission constant for the refused feature.
                            // Example: Permission_NoCall while an audio call is active in that
                            // sender's tab ends the call and returns without a status line. If no
                            // call is active, the code falls through to the restricted-access
                            // message.
                            if (e.Message.Body.Equals(Constants.Permission_NoCall))
                            {
                                // The sender's tab is obtained from AddNewConversation, which is
                                // also used on the double-click path.
                                ConversationTabItem conversation = ExpertAdvisorInformation.CurrentConversationWindow.AddNewConversation(senderContact, false);
                                if (conversation.Control.IsInAudioCall)
                                {
                                    await conversation.Control.TerminateAudioCall();
                                    return;
                                }
                            }
                            else if (e.Message.Body.Equals(Constants.Permission_NoScreenSharing))
                            {
                                ConversationTabItem conversation = ExpertAdvisorInformation.CurrentConversationWindow.AddNewConversation(senderContact, false);
                                if (conversation.Control.ScreenShareStatus != ScreenShareStatusType.NoScreenShare)
                                {
                                    await conversation.Control.TerminateScreenShare();
                                    return;
                                }
                            }
                            else if (e.Message.Body.Equals(Constants.Permission_NoWhiteboarding))
                            {
                                ConversationTabItem conversation = ExpertAdvisorInformation.CurrentConversationWindow.AddNewConversation(senderContact, false);
                                if (conversation.Control.IsInWhiteboarding)
                                {
                                    conversation.Control.TerminateWhiteboarding();
                                    return;
                                }
                            }
                            else if (e.Message.Body.Equals(Constants.Permission_NoScreenboarding))
                            {
                                ConversationTabItem conversation = ExpertAdvisorInformation.CurrentConversationWindow.AddNewConversation(senderContact, false);
                                if (conversation.Control.IsInScreenboarding)
                                {
                                    await conversation.Control.TerminateScreenboarding();
                                    return;
                                }
                            }
                        }

                        // The restricted-access text is built from the body and the sender's name,
                        // and is shown even when no conversation window is open.
                        ConversationTextStatusItem statusItem = new ConversationTextStatusItem();
                        statusItem.Status = DisplayHandler.Instance.GetRestrictedAcessMessage(e.Message.Body, senderContact.Name);
                        statusItem.Sender = senderContact;
                        statusItem.Time = e.Message.Stamp;

                        DisplayHandler.Instance.DisplayConversationBaseItem(statusItem);
                    }
                    else
                    {
                        // Every other message is shown as a text item stamped with the message's
                        // own time.
                        ConversationTextItem textItem = new ConversationTextItem()
                        { 
                            Message = e.Message,
                            Sender = senderContact,
                            Time = e.Message.Stamp
                        };

                        DisplayHandler.Instance.DisplayConversationBaseItem(textItem);
                    }
                }
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event CurrentClient_OnMessageEvent () in ExpertAdvisorControl.", error);
            }
        }

        private void FileTransferProvider_OnFileEvent(object sender, FileTransferItemEventArgs e)
        {
            try
            {
                // Null event data is ignored.
                if (e == null)
                    return;

                Logging.Info("File request received.");
                // Screenshots are recognised only by the file name prefix, which the sender picks, so
                // every file needs the file sharing permission and a screenshot also needs its own.
                // A refused request is denied without showing anything.
                bool isScreenshot = e.FileName.StartsWith(Constants.ScreenshotFileNameAppend);
                //Deny file if we don't have permission to share files
                //or if the file is a screenshot but we don't have permission to share screenshots
                if (!PermissionManager.CheckFileSharingPermission(e.Jid) || 
                    (isScreenshot && !PermissionManager.CheckScreenshotSharingPermission(e.Jid)))
                {
                    // A refused request is denied at once, so no item is created for it.
                    ExpertAdvisorInformation.CurrentFileProvider.DenyFile(e); return;
                }
                // Permission checks and the sender lookup use the JID from the request.
                ContactItem senderContact = RosterHandler.GetContactItemFromJID(e.Jid);
                e.Status = FileTransferStatus.Pending;

                // The item is stamped with local receipt time rather than a time from the request,
                // and DisplayHandler decides where it appears.
                ConversationFileItem item = new ConversationFileItem(e)
                {
                    Sender = senderContact,
                    Time = DateTime.Now
                };

                DisplayHandler.Instance.DisplayConversationBaseItem(item);
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event FileTransferProvider_OnFileEvent () in ExpertAdvisorControl.", error);
            }
        }

        private void CollaborationProvider_OnCollaborationResultEvent(object sender, string e)
        {
            try
            {
                // A roster is requested only when the contact list is null or empty. A sync result
                // that arrives while contacts are already loaded is only logged.
                if (ExpertAdvisorInformation.ContactList == null || ExpertAdvisorInformation.ContactList.Count == 0)
                    ExpertAdvisorInformation.CurrentClient.RequestRoster();

                Logging.Info("Collaboration Plugin Result: " + e);
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event CollaborationProvider_OnCollaborationResultEvent () in ConversationUserControl", error);
            }
        }

        private void CollaborationProvider_OnCollaborationErrorEvent(object sender, ErrorItem e)
        {
            try
            {
                Logging.Info("Collaboration Plugin Error: " + e.Text);
                // Every error condition except not_found sends Sync again until m_maxRetry is
                // reached. Example: with m_maxRetry 3, four errors in a row lead to three more
                // Sync calls, and the fourth error is only logged. A not_found error is never
                // retried.
                if (e.Condition != ErrorItemCondition.not_found && this.m_retryCount < this.m_maxRetry)
                {
                    this.m_retryCount++;
                    this.m_collaborationProvider.Sync(ExpertAdvisorInformation.CurrentProject.GUID, ExpertAdvisorInformation.UserName, ExpertAdvisorInformation.Password);
                }
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event CollaborationProvider_OnCollaborationErrorEvent () in ConversationUserControl", error);
            }
        }

        private void ContactItemMouse_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // A mouse double-click or the Return key opens a conversation; any other key is
                // ignored.
                if (e is MouseButtonEventArgs || (e is KeyEventArgs && ((KeyEventArgs)e).Key == Key.Return))
                {
                    // Only the selected tree item acts, and only when the tree's selection is a
                    // contact.
                    if (sender != null && sender is TreeViewItem && ((TreeViewItem)sender).IsSelected && this.contacts_treeView.SelectedItem is ContactItem)
                    {
                        var selectedContact = this.contacts_treeView.SelectedValue as ContactItem;
                        if (ExpertAdvisorInformation.CurrentConversationWindow == null)
                        {
                            // With no conversation window, a new one is created through
                            // Dispatcher.BeginInvoke, so it opens after the current input event
                            // has finished. Visible conversation or call notifications are
                            // accepted into it and closed. The notification fields themselves are
                            // not cleared here.
                            Action a =() =>
                             {
                                 ExpertAdvisorInformation.CurrentConversationWindow = new ConversationWindow(selectedContact);
                                 ExpertAdvisorInformation.CurrentConversationWindow.Owner = ExpertAdvisorInformation.OwnerWindow;
                                 ExpertAdvisorInformation.CurrentConversationWindow.Show();
                                 ExpertAdvisorInformation.CurrentConversationWindow.Activate();

                                 //Accept the conversation or call notification if they're visible
                                 if (ExpertAdvisorInformation.CurrentConversationNotification != null)
                                 {
                                     NotificationHandler.Instance.ProcessConversationAccept(ExpertAdvisorInformation.CurrentConversationNotification.ConversationItems, ExpertAdvisorInformation.CurrentConversationNotification.SubjectContact);
                                     ExpertAdvisorInformation.CurrentConversationNotification.Close();
                                 }

                                 if (ExpertAdvisorInformation.CurrentCallNotification != null)
                                 {
                                     NotificationHandler.Instance.ProcessConversationAccept(ExpertAdvisorInformation.CurrentCallNotification.ConversationItems, ExpertAdvisorInformation.CurrentCallNotification.SubjectContact);
                                     ExpertAdvisorInformation.CurrentCallNotification.Close();
                                 }
                             };
                            this.Dispatcher.BeginInvoke(a);
                        }
                        else
                        {
                            // With a window already open, the contact's conversation is added to
                            // it or brought to the front.
                            ExpertAdvisorInformation.CurrentConversationWindow.AddNewConversation(selectedContact, true);

                            // Show the conversation window if it is hidden
                            if (!ExpertAdvisorInformation.CurrentConversationWindow.IsVisible)
                                ExpertAdvisorInformation.CurrentConversationWindow.Show();                            

                            // This chunk of code is used to make sure the conversation window is in focus
                            // For some reason, the button click event causes the application's window to 
                            // take priority for focus.
                            if (ExpertAdvisorInformation.CurrentConversationWindow.WindowState == WindowState.Minimized)
                                ExpertAdvisorInformation.CurrentConversationWindow.WindowState = WindowState.Normal;
                            ExpertAdvisorInformation.CurrentConversationWindow.Activate();                    
                            if (ExpertAdvisorInformation.OwnerWindow != null && !ExpertAdvisorInformation.OwnerWindow.Topmost)
                            {
                                // Switching Topmost on and then off brings the window to the front
                                // without leaving it always on top. This is skipped when the owner
                                // window is itself topmost.
                                ExpertAdvisorInformation.CurrentConversationWindow.Topmost = true;
                                ExpertAdvisorInformation.CurrentConversationWindow.Topmost = false;
                            }
                            ExpertAdvisorInformation.CurrentConversationWindow.Focus();
                        }

                        StringDictionary strDict = new StringDictionary();
                        // Tracks the double-click with the user part of the contact's JID.
                        strDict.Add(Constants.ContactItemDoubleClicked, selectedContact.Jid.User);
                        FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ContactItemDoubleClicked, strDict);
                    }
                }
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event ContactItemMouse_DoubleClick () in ExpertAdvisorControl.", error);
            }
        }

        private void UserStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (sender != null && sender is ComboBox)
                {
                    ComboBox combo = (ComboBox)sender;
                    // Reacting only while the drop-down is open means selection changes made by
                    // bindings or code do not send presence.
                    if (combo.SelectedValue != null && combo.IsDropDownOpen)
                    {
                        // The selected item's content text is parsed into the presence type and
                        // show value.
                        string status = ((ComboBoxItem)combo.SelectedValue).Content.ToString();
                        ExpertAdvisorInformation.CurrentUser.Presence.UpdatePresenceFromString(status);
                        // An available presence is sent with its show value. Every other choice
                        // sends an unavailable presence.
                        if (ExpertAdvisorInformation.CurrentUser.Presence.Type == PresenceItemType.Available)
                        {
                            ExpertAdvisorInformation.CurrentClient.SendPresence(ExpertAdvisorInformation.CurrentUser.Presence.Show);
                        }
                        else
                        {
                            ExpertAdvisorInformation.CurrentClient.SendPresenceUnavailable();
                        }
                        ExpertAdvisorInformation.CurrentUser.Presence = ExpertAdvisorInformation.CurrentUser.Presence; //We need to update the binding groups
                        // Inactivity timers restart from the new status.
                        UserInactivityHandler.Instance.UpdateInactivityTimers();
                        StringDictionary strDict = new StringDictionary();
                        strDict.Add(Constants.PresenceStatusChanged, status);
                        FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.PresenceStatusChanged, strDict);
                    }
                }
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event UserStatus_SelectionChanged () in ExpertAdvisorControl.", error);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removes only the network handlers, so a control taken out of the visual tree
                // stops reconnecting on network changes. The client connection and its events stay
                // in place, and the next Initialize adds the network handlers again.
                NetworkChange.NetworkAddressChanged -= this.NetworkChange_NetworkAddressChanged;
                NetworkChange.NetworkAvailabilityChanged -= this.NetworkChange_NetworkAvailabilityChanged;
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event UserControl_Unloaded () in ExpertAdvisorControl.", error);
            }
        }

        private void Retry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // When a project is known, the tracked connected-project feature is ended, because
                // Initialize starts it again on the retry.
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.RetryClicked);
                if (!String.IsNullOrEmpty(ExpertAdvisorInformation.CurrentProject.GUID))
                {
                    FeatureTrackingAPI.EndFeature(FeatureTrackingAPI.ConnectedProject);
                }
                // Retry replays the stored values through Initialize, including a project that is
                // still empty. In that case the project chooser opens.
                this.ProcessReconnect();
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event Retry_Click () in ExpertAdvisorControl.", error);
            }
        }

        private void ChangeProject_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ChangeProjectClicked);
                // ProcessChangeProject is async void, so it keeps running after this handler
                // returns. Its exceptions surface on the dispatcher rather than in this catch.
                this.ProcessChangeProject();
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event ChangeProject_Click ()", error);
            }
        }

        private void LearnMore_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Opens the help first, then records the click.
                Utility.ShowEAHelp();
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.LearnMoreClicked);
            }
            catch (Exception error)
            {
                Logging.OperationError("execute event LearnMore_RequestNavigate () in ExpertAdvisorControl.", error);
            }
        }

        private void content_TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Switching tabs applies the stored search to the list that is now selected.
            this.Search(this.m_searchString);
        }

        #endregion

        #region Network Event Handlers

        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            // Both network events go to the same handler, which decides between reconnecting and
            // disconnecting from the connectivity at that moment.
            this.HandleNetworkChange();
        }

        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            this.HandleNetworkChange();
        }

        #endregion

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local, so an unsubscribe between the null check and the
            // call cannot cause a null call. CallerMemberName fills in the property name when it
            // is left out.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
