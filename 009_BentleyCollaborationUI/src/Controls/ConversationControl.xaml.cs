/*
 * Runs one conversation with a single contact inside a WPF user control, showing chat text, file
 * transfers, call notices, whiteboard and screenboard notices and a video area side by side. The
 * constructor creates a real-time, whiteboard and screenboard manager for the contact, hands them
 * the XAML elements they drive, and subscribes to presence, connection, file-transfer, IceLink,
 * whiteboard and screenboard events; Dispose saves the transcript, stops an active audio call,
 * cleans up the managers, awaits IceLink shutdown and then removes those same subscriptions. Every
 * visible entry passes through ShowConversationItem, which appends to the ObservableCollection
 * bound to the list view, raises UnreadCount when another tab is selected, and scrolls to the new
 * entry. Whether the contact's discovery information carries the Disco_Filesharing_v1 feature
 * decides two things: which transfer path accepts incoming files, and which size limit applies to
 * outgoing ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.Logging;
using Bentley.Collaboration.RealTime;
using Bentley.Collaboration.RealTime.EventModels;
using Bentley.Collaboration.UI.Database;
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Managers;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Properties;
using Bentley.Collaboration.UI.Utilities;
using Bentley.Collaboration.UI.Windows;
using WinForm = System.Windows.Forms;
using RelayCommand = Bentley.Collaboration.UI.Common.RelayCommand<object>;

namespace Bentley.Collaboration.UI.Controls
{
    #region ConversationControl class

    /// <summary>
    /// Interaction logic for ConversationControl.xaml
    /// </summary>
    public partial class ConversationControl : UserControl, INotifyPropertyChanged, IDisposable
    {
        #region Private Fields
        /// <summary>
        /// The other party of this conversation; it backs SubjectContact, supplies the Jid that
        /// messages and files are addressed to, and becomes the sender of call, whiteboard and
        /// screenboard notices when none is given.
        /// </summary>
        private ContactItem m_subjectContact;
        /// <summary>
        /// Created per contact in the constructor; its state is what IsInAudioCall and
        /// ScreenShareStatus read and write.
        /// </summary>
        private RealTimeManager m_RealTimeManager;
        /// <summary>
        /// Backs IsInWhiteboarding and is cleaned up in Dispose.
        /// </summary>
        private WhiteboardManager m_WhiteboardManager;
        /// <summary>
        /// Backs IsInScreenboarding and is cleaned up in Dispose.
        /// </summary>
        private ScreenboardManager m_ScreenboardManager;
        private MusicPlayer m_MusicPlayer;
        /// <summary>
        /// Discovery result for the contact; null is treated the same as the Disco_Filesharing_v1
        /// feature being absent, which selects the provider path and the 500,000 byte limit.
        /// </summary>
        private DiscoItemEventArgs m_DiscoInformation;
        /// <summary>
        /// The last entry of ConversationMessages at the last successful save; SaveConversation
        /// returns early while the list still ends with this same entry.
        /// </summary>
        private ConversationBaseItem m_lastSavedItem;
        private bool m_conversationToggled;
        private string m_MediaMessage;
        private int m_UnreadCount;
        private double m_windowLastWidth;
        private RelayCommand message_EnterPressed;
        #endregion

        /// <summary>
        /// Public field rather than property: the list view receives this instance directly as
        /// ItemsSource in the constructor, so assigning a new collection later would not reach the
        /// list view.
        /// </summary>
        public ObservableCollection<ConversationBaseItem> ConversationMessages;

        // PropertyChanged is built once, in ConversationControl.EventHandlers.cs (with RaisePropertyChanged).
        // public event PropertyChangedEventHandler PropertyChanged;

        public ConversationControl(ContactItem contactItem)
        {
            // The managers are created from the contact alone, before InitializeComponent, so they
            // exist before any XAML element is attached to them.
            m_RealTimeManager = new RealTimeManager(contactItem);
            m_WhiteboardManager = new WhiteboardManager(contactItem);
            m_ScreenboardManager = new ScreenboardManager(contactItem);
            m_subjectContact = contactItem;

            // Must run before the following lines, which reach named XAML elements such as
            // VideoCanvas, WhiteboardControl, CallStatusControl and the message list.
            this.InitializeComponent();

            // The real-time manager draws video onto this canvas from the control's layout, and
            // the local screen preview starts switched off.
            m_RealTimeManager.VideoCanvas = VideoCanvas;
            m_RealTimeManager.ShowLocalScreen = false;
            // Bindings in the control's XAML resolve against this control's own properties, which
            // is why each setter raises PropertyChanged.
            this.DataContext = this;
            this.SubjectContact = contactItem;
            this.WhiteboardControl.SubjectContact = contactItem;
            // The collection is created and bound as ItemsSource in this order, so items added
            // later appear in the list without further wiring.
            this.ConversationMessages = new ObservableCollection<ConversationBaseItem>();
            this.conversationMessages_listView.ItemsSource = this.ConversationMessages;
            this.CallStatusControl.RealTimeManager = m_RealTimeManager;
            // The presence event lives on the shared current client, so that client holds a
            // reference to this control until Dispose removes the handler.
            ExpertAdvisorInformation.CurrentClient.OnPresenceEvent += CurrentClient_OnPresenceEvent;
            this.m_RealTimeManager.OnConnectionStateChanged += RealTimeManager_OnConnectionStateChanged;
            this.m_RealTimeManager.OnFileStatusChanged += RealTimeManager_OnFileStatusChanged;
            // These IceLink, file, whiteboard and screenboard events are static, so every open
            // conversation control receives each item and each stays reachable until its Dispose
            // unsubscribes.
            IceLinkManager.OnIceLinkCallItemSentEvent += IceLinkManager_OnIceLinkCallItemSentEvent;
            IceLinkManager.OnIceLinkCallItemReceivedEvent += IceLinkManager_OnIceLinkCallItemReceivedEvent;
            IceLinkFileManager.OnIceLinkFileItemReceivedEvent += IceLinkFileManager_OnIceLinkFileItemReceivedEvent;
            IceLinkFileManager.OnIceLinkFileItemSentEvent += IceLinkFileManager_OnIceLinkFileItemSentEvent;
            WhiteboardManager.OnWhiteboardItemSentEvent += WhiteboardManager_OnWhiteboardItemSentEvent;
            WhiteboardManager.OnWhiteboardItemReceivedEvent += WhiteboardManager_OnWhiteboardItemReceivedEvent;
            ScreenboardManager.OnScreenboardItemSentEvent += ScreenboardManager_OnScreenboardItemSentEvent;
            ScreenboardManager.OnScreenboardItemReceivedEvent += ScreenboardManager_OnScreenboardItemReceivedEvent;
            // Subscribes to the file provider that is current at construction time; if there is
            // none yet, this control gets no provider events.
            this.InitializeFileTransferEvents();
        }

        #region Public Properties

        public ContactItem SubjectContact
        {
            get { return this.m_subjectContact; }
            set { this.m_subjectContact = value; this.RaisePropertyChanged("SubjectContact"); }
        }

        /// <summary>
        /// The call, screen-share, whiteboard and screenboard flags are stored in the managers; the
        /// getters read them live, but PropertyChanged is raised only when the value is changed
        /// through these setters.
        /// </summary>
        public bool IsInAudioCall
        {
            get { return this.m_RealTimeManager.IsInAudioCall; }
            set
            { this.m_RealTimeManager.IsInAudioCall = value; this.RaisePropertyChanged("IsInAudioCall"); }
        }

        public SharingDirection ScreenShareStatus
        {
            get { return this.m_RealTimeManager.ScreenShareStatus; }
            set { this.m_RealTimeManager.ScreenShareStatus = value; this.RaisePropertyChanged("ScreenShareStatus"); }
        }

        public bool IsInWhiteboarding
        {
            get { return this.m_WhiteboardManager.IsInWhiteboarding; }
            set { this.m_WhiteboardManager.IsInWhiteboarding = value; this.RaisePropertyChanged("IsInWhiteboarding"); }
        }

        public bool IsInScreenboarding
        {
            get { return this.m_ScreenboardManager.IsInScreenboarding; }
            set { this.m_ScreenboardManager.IsInScreenboarding = value; this.RaisePropertyChanged("IsInScreenboarding"); }
        }

        /// <summary>
        /// Incremented by one for each entry shown while another tab is selected in the
        /// conversation window.
        /// </summary>
        public int UnreadCount
        {
            get { return this.m_UnreadCount; }
            set { this.m_UnreadCount = value; this.RaisePropertyChanged("UnreadCount"); }
        }

        /// <summary>
        /// Gets or sets whether the button handling file sharing
        /// is enabled or not.
        /// </summary>
        public bool AreAttachmentsButtonEnabled
        {
            // Starts as true through the field initializer below.
            get { return this.m_AreAttachmentsButtonEnabled; }
            set { this.m_AreAttachmentsButtonEnabled = value; this.RaisePropertyChanged("AreAttachmentsButtonEnabled"); }
        }
        private bool m_AreAttachmentsButtonEnabled = true;

        public bool IsAudioCallButtonExplicityDisabled
        {
            get { return this.m_IsAudioCallButtonDisabled; }
            set { this.m_IsAudioCallButtonDisabled = value; this.RaisePropertyChanged("IsAudioCallButtonExplicityDisabled"); }
        }
        bool m_IsAudioCallButtonDisabled = false;

        /// <summary>
        /// Raises PropertyChanged on every set, even when the new text equals the old one.
        /// </summary>
        public String MediaMessage
        {
            get { return this.m_MediaMessage; }
            set { this.m_MediaMessage = value; this.RaisePropertyChanged("MediaMessage"); }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The caller regains control at the first await, so the handlers further down are removed
        /// only after StopIceLinkBasicAsync completes; until then events can still reach this
        /// control. The transcript is saved first, while the collection still holds the whole
        /// conversation.
        /// </summary>
        public async void Dispose()
        {
            // save conversation
            this.SaveConversation();

            // end audio/vedio calls
            if (this.IsInAudioCall == true)
            {
                // Only an active audio call is stopped; whiteboard and screenboard sessions are
                // left to their managers' CleanUp below.
                this.AudioCall_Stop();
            }

            // Clean Manager processes
            m_RealTimeManager.CleanUp();
            // All three managers are cleaned up before IceLink is stopped.
            m_WhiteboardManager.CleanUp();
            m_ScreenboardManager.CleanUp();

            // stop ice link
            await this.m_RealTimeManager.StopIceLinkBasicAsync();

            // The file-provider, connection-state, static IceLink, whiteboard and screenboard
            // handlers and the client's presence handler are unhooked here.
            this.DeInitializeFileTransferEvents();
            // Removal mirrors the constructor's subscriptions, so a control left undisposed stays
            // referenced by the static events.
            this.m_RealTimeManager.OnConnectionStateChanged -= RealTimeManager_OnConnectionStateChanged;
            this.m_RealTimeManager.OnFileStatusChanged -= RealTimeManager_OnFileStatusChanged;
            ExpertAdvisorInformation.CurrentClient.OnPresenceEvent -= CurrentClient_OnPresenceEvent;
            IceLinkManager.OnIceLinkCallItemSentEvent -= IceLinkManager_OnIceLinkCallItemSentEvent;
            IceLinkManager.OnIceLinkCallItemReceivedEvent -= IceLinkManager_OnIceLinkCallItemReceivedEvent;
            IceLinkFileManager.OnIceLinkFileItemReceivedEvent -= IceLinkFileManager_OnIceLinkFileItemReceivedEvent;
            IceLinkFileManager.OnIceLinkFileItemSentEvent -= IceLinkFileManager_OnIceLinkFileItemSentEvent;
            WhiteboardManager.OnWhiteboardItemSentEvent -= WhiteboardManager_OnWhiteboardItemSentEvent;
            WhiteboardManager.OnWhiteboardItemReceivedEvent -= WhiteboardManager_OnWhiteboardItemReceivedEvent;
            ScreenboardManager.OnScreenboardItemSentEvent -= ScreenboardManager_OnScreenboardItemSentEvent;
            ScreenboardManager.OnScreenboardItemReceivedEvent -= ScreenboardManager_OnScreenboardItemReceivedEvent;
        }

        /// <summary>
        /// The single place entries join the list, so unread counting and scrolling stay consistent
        /// for every kind of item.
        /// </summary>
        public void ShowConversationItem(ConversationBaseItem conversationItem)
        {
            try
            {
                // increse unread count by 1 if conversation tab is not active.
                var convWindow = ExpertAdvisorInformation.CurrentConversationWindow;
                // If CurrentConversationWindow or its selected tab is null, the exception thrown
                // here is logged and the item is not added.
                if (convWindow.SelectedTab.Control != this)
                {
                    // For example, three messages arriving while another contact's tab is open
                    // bring UnreadCount from 0 to 3.
                    this.UnreadCount += 1;
                }

                // add item to the collection
                this.ConversationMessages.Add(conversationItem);
                // scroll list down to newly added item
                this.conversationMessages_listView.ScrollIntoView(conversationItem);
            }
            catch (Exception exception)
            {
                Logging.Logging.OperationError("execute ShowConversationItem (ConversationBaseItem) in ConversationControl", exception);
            }
        }

        /// <summary>
        /// Uses the same add-and-count steps as ShowConversationItem, then reacts to the transfer
        /// state: an invitation is accepted or prompted for, and a received screenshot opens the
        /// screenboard. No await occurs, so the method completes synchronously.
        /// </summary>
        public async Task ShowConversationFileItem(ConversationFileItem conversationItem)
        {
            try
            {
                // increse unread count by 1 if conversation tab is not active.
                var convWindow = ExpertAdvisorInformation.CurrentConversationWindow;
                // Counted the same way as in ShowConversationItem, because file items are added
                // here directly rather than through it.
                if (convWindow.SelectedTab.Control != this)
                {
                    this.UnreadCount += 1;
                }

                // add item to the collection
                this.ConversationMessages.Add(conversationItem);
                // scroll list down to newly added item
                this.conversationMessages_listView.ScrollIntoView(conversationItem);

                // if file is invitation and is auto download then accept the transfer
                if (conversationItem.FileTransferArguments.FileStatus == FileItemStatus.Invited)
                {
                    // With auto download on, the invitation is accepted at once and its size is
                    // not compared with MaxFileSize here.
                    if (ExpertAdvisorSettings.UserSettings.AutoDownloadFilesEnabled)
                    {                        
                        // ReceiveFile picks the directory and a non-colliding name, then accepts
                        // over whichever path the discovery feature selects.
                        this.ReceiveFile(conversationItem);
                    }
                    else
                    {
                        //show only if transfer is file size acceptable
                        if (conversationItem.FileTransferArguments.Size <= conversationItem.FileTransferArguments.MaxFileSize)
                        {
                            // Reached only when the offered size is at most MaxFileSize; a larger
                            // invitation still appears in the list but gets no prompt.
                            Storyboard card = this.TryFindResource("Storyboard_bringCardInView") as Storyboard;

                            // The conversations column is made visible before the card animation
                            // and balloon so the invitation entry is on screen.
                            OpenConversationsView();
                            card.Begin();
                            // The balloon is anchored to the root window found at the saved
                            // conversation position. It shows the sender's name and the
                            // received-file text, with the file name on a second line, and offers
                            // FilesDownloadCommand with the AcceptFile action.
                            new Windows.TooltipBalloonWindow(System.Windows.Forms.Control.FromHandle(Utilities.WindowUtilities.GetRootWindowFromPoint(Bentley.Collaboration.UI.Globals.ExpertAdvisorSettings.UserSettings.ConversationPosition, System.Windows.Forms.Control.FromHandle(new System.Windows.Interop.WindowInteropHelper(ExpertAdvisorInformation.CurrentConversationWindow).Handle))), this, string.Format("{0}\n{1}", $"{conversationItem.Sender.Name} {Bentley.Collaboration.UI.Properties.Resources.FileTransferReceiveFileTranserEvent}", conversationItem.FileTransferArguments.FileName), Bentley.Collaboration.UI.Properties.Resources.DownloadMessage, ConversationFileItem.FilesDownloadCommand, System.Windows.Forms.MessageBoxIcon.Warning, FileAlertAction.AcceptFile, 60000, false, "\uF019").Show();
                        }   
                    }
                }
                else if(conversationItem.FileTransferArguments.FileStatus == FileItemStatus.Received && conversationItem.FileTransferArguments.FileName.Contains(Constants.EA_FilesharingScreenshmaotFilename))
                {
                    // A received file whose name contains the screenshot constant opens the
                    // screenboard for this control instead of prompting.
                    Globals.ExpertAdvisorInformation.CurrentConversationWindow.ToggleScreenboard(true,this);
                }
            }
            catch (Exception exception)
            {
                Logging.Logging.OperationError("execute ShowConversationFileItem (ConversationFileItem) in ConversationControl", exception);
            }
        }

        /// <summary>
        /// Builds a call notice with a green icon colour and the default icon string unless told
        /// otherwise, then shows it through ShowConversationItem so unread counting and scrolling
        /// apply.
        /// </summary>
        public void ShowConversationCallItem(string displayText, DateTime dateTime, ConversationIconColor type = ConversationIconColor.Green, ContactItem sender = null, string icon = "\uF095")
        {
            try
            {
                var item = new ConversationCallItem();
                item.DisplayText = displayText;
                item.IconColor = type;
                item.Icon = icon;
                item.Time = dateTime;
                item.Sender = sender;

                // A missing sender falls back to the contact, so call notices without an explicit
                // sender are attributed to the other party.
                if (item.Sender == null)
                {
                    item.Sender = this.m_subjectContact;
                }

                // ShowConversationItem logs its own failures, so the catch below only sees errors
                // raised while building the item.
                this.ShowConversationItem(item);
            }
            catch (Exception exception)
            {
                Logging.Logging.OperationError("execute ShowConversationCallItem (string, DateTime, ConversationIconColor, ContactItem, string) in ConversationControl", exception);
            }
        }

        /// <summary>
        /// Same construction as call notices but with no icon setting, so the whiteboard item keeps
        /// whatever icon its type provides; a null sender becomes the contact.
        /// </summary>
        private void ShowConversationWhiteboardItem(string displayText, DateTime dateTime, ConversationIconColor type = ConversationIconColor.Green, ContactItem sender = null)
        {
            try
            {
                var item = new ConversationWhiteboardItem();
                item.DisplayText = displayText;
                item.IconColor = type;
                item.Time = dateTime;
                item.Sender = sender;
                if (item.Sender == null)
                {
                    item.Sender = this.m_subjectContact;
                }

                this.ShowConversationItem(item);
            }
            catch (Exception exception)
            {
                Logging.Logging.OperationError("execute ShowConversationWhiteboardItem (string, DateTime, ConversationIconColor, ContactItem) in ConversationControl", exception);
            }
        }

        /// <summary>
        /// Screenboard counterpart of the whiteboard notice: same defaults, same fallback of a null
        /// sender to the contact.
        /// </summary>
        private void ShowConversationScreenboardItem(string displayText, DateTime dateTime, ConversationIconColor type = ConversationIconColor.Green, ContactItem sender = null)
        {
            try
            {
                var item = new ConversationScreenboardItem();
                item.DisplayText = displayText;
                item.IconColor = type;
                item.Time = dateTime;
                item.Sender = sender;
                if (item.Sender == null)
                {
                    item.Sender = this.m_subjectContact;
                }

                this.ShowConversationItem(item);
            }
            catch (Exception exception)
            {
                Logging.Logging.OperationError("execute ShowConversationScreenboardItem (string, DateTime, ConversationIconColor, ContactItem) in ConversationControl", exception);
            }
        }

        /// <summary>
        /// Toggles the visibility of conversation items
        /// </summary>
        private void ToggleConversationsVisibility(Visibility visibility)
        {
            // The video column keeps a 300 pixel minimum in both states.
            try
            {
                this.VideoColumnDefinition.MinWidth = 300;
                // Visible gives the conversation column one star and the video column two, so a
                // 900 pixel grid splits about 300 and 600, subject to the 250 and 300 minimums.
                if (visibility == Visibility.Visible)
                {
                    // restore defaults
                    this.ConversationColumnDefinition.Width = new GridLength(1, GridUnitType.Star);
                    this.ConversationColumnDefinition.MinWidth = 250;
                    this.VideoColumnDefinition.Width = new GridLength(2, GridUnitType.Star);
                }
                else
                {
                    // reduce border col width to 0 and 
                    // increase video col width to 100%
                    this.ConversationColumnDefinition.Width = new GridLength(0);
                    // Both width and minimum go to 0; a leftover MinWidth of 250 would keep the
                    // collapsed column on screen.
                    this.ConversationColumnDefinition.MinWidth = 0;
                    this.VideoColumnDefinition.Width = new GridLength(1, GridUnitType.Star);
                }

                // The border's visibility is applied after the columns are resized.
                this.Conversations_Border.Visibility = visibility;
            }
            catch (Exception exception)
            {
                Logging.Logging.OperationError("execute ToggleConversationsVisibility () in ConversationControl", exception);
            }
        }

        /// <summary>
        /// Toggles the visibility of the video area
        /// </summary>
        public async Task ToggleVideoVisibility(Visibility visibility)
        {
            // Column sizes are changed on the calling thread before ToggleVideoCol runs.
            try
            {
                if (visibility == Visibility.Visible)
                {
                    // restore defaults
                    VideoColumnDefinition.Width = new GridLength(1, GridUnitType.Star);
                    // Showing restores a star width with the shared minimum from Constants; hiding
                    // below sets width and minimum to 0 so the column fully collapses.
                    VideoColumnDefinition.MinWidth = Constants.EA_VideoAreaMinimumWidth;
                    // ToggleVideoCol runs on a thread-pool thread rather than the UI thread, and
                    // this method awaits its completion.
                    await Task.Run(() =>
                    {
                        this.ToggleVideoCol();
                    });
                    
                }
                else
                {
                    // reduce video col width to 0
                    VideoColumnDefinition.Width = new GridLength(0);
                    VideoColumnDefinition.MinWidth = 0;
                    // Both branches make the same call; only the column sizes set beforehand
                    // differ.
                    await Task.Run(() =>
                    {
                        this.ToggleVideoCol();
                    });
                }
            }
            catch (Exception exception)
            {
                Logging.Logging.OperationError("execute ToggleVideoVisibility () in ConversationControl", exception);
            }
        }

        /// <summary>
        /// Sets focus on the message text box
        /// </summary>
        public void FocusMessageBox()
        {
            try
            {
                // A failed focus attempt is logged and otherwise ignored.
                this.message_textBox.Focus();
            }
            catch (Exception exception)
            {
                Logging.Logging.OperationError("execute FocusMessageBox () in ConversationControl", exception);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Sends message text to recepient
        /// </summary>
        private void SendMessage()
        {
            try
            {
                // IsNullOrWhiteSpace already covers null and empty, so text of only spaces or line
                // breaks is never sent.
                if (string.IsNullOrEmpty(this.message_textBox.Text) ||
                    string.IsNullOrWhiteSpace(this.message_textBox.Text))
                {
                    return;
                }

                // A chat-type message addressed to the contact's Jid, carrying the text box
                // contents unchanged.
                var message = new MessageItem()
                {
                    Type = MessageItemType.Chat,
                    To = this.m_subjectContact.Jid,
                    Body = message_textBox.Text
                };

                // The message goes out before the local copy is shown, so a send that throws
                // leaves the list unchanged.
                ExpertAdvisorInformation.CurrentClient.SendMessage(message);

                // create the conversation message and show it
                var conversationMessage = new ConversationTextItem()
                {
                    Sender = ExpertAdvisorInformation.CurrentUser,
                    Message = message,
                    Time = DateTime.Now
                };
                // The local copy is shown with the current user as sender and the local clock
                // time.
                this.ShowConversationItem(conversationMessage);


                // The box is cleared only after both send and display succeed; after a failure the
                // text stays for another try.
                this.message_textBox.Text = string.Empty;
            }
            catch (Exception exception)
            {
                Logging.Logging.OperationError("execute method SendMessage () in ConversationControl", exception);
            }
        }

        /// <summary>
        /// Saves the conversation transcript
        /// </summary>
        public void SaveConversation()
        {
            // Saves the whole list as one transcript row and records the list's last entry so
            // unchanged conversations are not saved twice.
            try
            {
                // An empty list gives LastOrDefault of null, which equals the initial null
                // m_lastSavedItem, so a conversation with no entries is never saved.
                if (this.ConversationMessages != null && object.Equals(this.ConversationMessages.LastOrDefault(), this.m_lastSavedItem))
                {
                    return;
                }

                SavedConversationItem conversationItem = new SavedConversationItem();
                // The subject is stored by the user part of the contact's Jid together with the
                // display name.
                conversationItem.SubjectID = this.SubjectContact.Jid.User;
                conversationItem.SubjectName = this.SubjectContact.Name;
                conversationItem.SavedTime = DateTime.Now;
                // The transcript is built from every entry in the list, including status entries
                // from earlier saves.
                conversationItem.ConversationsString = TranscriptProvider.Instance.GenerateTranscript(this.ConversationMessages);

                // A return of -1 means nothing was stored: no list entry or status item is added,
                // and m_lastSavedItem stays as it was, so the next call tries again.
                int conversationID = SavedConversationsDatabase.SetSavedConversations(conversationItem);
                if (conversationID != -1)
                {
                    conversationItem.ConversationID = conversationID;
                    // Inserted at index 0 so the shared saved-conversations list stays newest
                    // first.
                    ExpertAdvisorInformation.SavedConversations.Insert(0, conversationItem);

                    ConversationTextStatusItem statusItem = new ConversationTextStatusItem()
                    {
                        Sender = this.m_subjectContact,
                        Time = DateTime.Now,
                        Status = Bentley.Collaboration.UI.Properties.Resources.ConversationSavedMessage
                    };
                    // The status item is added before m_lastSavedItem is taken, so the recorded
                    // last entry is this status item; a second save with no new messages then
                    // returns early, while any new message makes the next save run.
                    this.ShowConversationItem(statusItem);

                    // saved the item
                    this.m_lastSavedItem = this.ConversationMessages.LastOrDefault();
                }
            }
            catch (Exception e)
            {
                Collaboration.Logging.Logging.OperationError("execute method SaveConversation () in ConversationControl", e);
            }
        }

        /// <summary>
        /// Initializes file transfer events
        /// </summary>
        private void InitializeFileTransferEvents()
        {
            // Connects this control to the provider's start, progress, end, abort, deny and error
            // events.
            try
            {
                // Without a provider no handlers are attached, and none are attached later even if
                // a provider appears.
                if (ExpertAdvisorInformation.CurrentFileProvider == null)
                {
                    return;
                }

                ExpertAdvisorInformation.CurrentFileProvider.OnStartEvent += FileTransferProvider_OnStartEvent;
                ExpertAdvisorInformation.CurrentFileProvider.OnProgressEvent += FileTransferProvider_OnProgressEvent;
                ExpertAdvisorInformation.CurrentFileProvider.OnEndEvent += FileTransferProvider_OnEndEvent;
                ExpertAdvisorInformation.CurrentFileProvider.OnAbortEvent += FileTransferProvider_OnAbortEvent;
                ExpertAdvisorInformation.CurrentFileProvider.OnDenyEvent += FileTransferProvider_OnDenyEvent;
                ExpertAdvisorInformation.CurrentFileProvider.OnErrorEvent += FileTransferProvider_OnErrorEvent;
            }
            catch (Exception exception)
            {
                Collaboration.Logging.Logging.OperationError("execute method InitializeFileTransferEvents () in ConversationControl", exception);
            }
        }

        /// <summary>
        /// DeInitializes file transfer events
        /// </summary>
		private void DeInitializeFileTransferEvents()
        {
            // Removes the six handlers added by InitializeFileTransferEvents.
            try
            {
                // The handlers come off whichever provider is current at Dispose; the provider
                // must be the same instance used at construction for the removal to take effect.
                if (ExpertAdvisorInformation.CurrentFileProvider == null)
                {
                    return;
                }

                ExpertAdvisorInformation.CurrentFileProvider.OnStartEvent -= FileTransferProvider_OnStartEvent;
                ExpertAdvisorInformation.CurrentFileProvider.OnProgressEvent -= FileTransferProvider_OnProgressEvent;
                ExpertAdvisorInformation.CurrentFileProvider.OnEndEvent -= FileTransferProvider_OnEndEvent;
                ExpertAdvisorInformation.CurrentFileProvider.OnAbortEvent -= FileTransferProvider_OnAbortEvent;
                ExpertAdvisorInformation.CurrentFileProvider.OnDenyEvent -= FileTransferProvider_OnDenyEvent;
                ExpertAdvisorInformation.CurrentFileProvider.OnErrorEvent -= FileTransferProvider_OnErrorEvent;
            }
            catch (Exception exception)
            {
                Collaboration.Logging.Logging.OperationError("execute method DeInitializeFileTransferEvents () in ConversationControl", exception);
            }
        }

        /// <summary>
        /// Finds a conversation file item whose sid is equal to the specified parameter
        /// </summary>
        /// <param name="sid">Sid used to find conversation item</param>
        /// <returns>Conversation file item with the specified sid</returns>
        private ConversationFileItem GetConversationFileItem(string sid)
        {
            // A linear scan over the whole list that returns the first file item with the given
            // Sid, or null if none matches.
            try
            {
                // Sid.Equals is an ordinal, case-sensitive string comparison.
                return this.ConversationMessages.Where((item) => item is ConversationFileItem && ((ConversationFileItem)item).FileTransferArguments.Sid.Equals(sid)).FirstOrDefault() as ConversationFileItem;
            }
            catch (Exception exception)
            {
                Collaboration.Logging.Logging.OperationError("execute method GetConversationFileItem () in ConversationControl", exception);
                // A failure during the scan, such as a file item whose Sid is null, is logged and
                // reported to the caller as not found.
                return null;
            }
        }

        /// <summary>
        /// Sends file in-band using IBB to other party
        /// </summary>
        /// <param name="file">FileInfo for the file being transferred</param>
        private void SendFileUsingIBB(FileInfo file)
        {
            // The transfer path used when the contact lacks the Disco_Filesharing_v1 feature, as
            // chosen in SendScreenShot.
            try
            {
                // init the transfer and update the conversation
                var args = Globals.ExpertAdvisorInformation.CurrentFileProvider.Send(this.m_subjectContact.Jid, file, "");
                // A null result from the provider means no transfer was started, so nothing is
                // shown.
                if (args == null)
                {
                    return;
                }

                // The outgoing file item is built from the provider's transfer arguments, with the
                // current user as sender.
                var conversationFileItem = new ConversationFileItem(args)
                {
                    Sender = ExpertAdvisorInformation.CurrentUser,
                    Time = DateTime.Now
                };
                this.ShowConversationItem(conversationFileItem);
            }
            catch (Exception exception)
            {
                Collaboration.Logging.Logging.OperationError("execute method SendFile () in ConversationControl", exception);
            }
        }

        /// <summary>
        /// Receives file
        /// </summary>
        /// <param name="conversationFileItem">The conversation file item for the file being transferred</param>
        /// <param name="fileInfo">FileInfo for new local file location</param>
        private void ReceiveFile(ConversationFileItem conversationFileItem, FileInfo fileInfo = null)
        {
            // Completes an incoming transfer. It settles the file name and directory, creates the
            // directory, picks a name that does not collide, then accepts. With
            // Disco_Filesharing_v1 it sends a FileReceived item for the Sid back to the sender
            // through IceLinkFileManager; otherwise it passes the arguments, converted by
            // ToMatrix, to the provider's AcceptFile.
            try
            {
                // A null item is ignored silently; the catch below can therefore rely on the item
                // being non-null.
                if (conversationFileItem == null)
                {
                    return;
                }

                // set new file and download directory
                if (fileInfo != null && !string.IsNullOrEmpty(fileInfo.Name))
                {
                    // A chosen FileInfo's name replaces the offered name; the directory part is
                    // then stripped, so "..\docs\a.txt" becomes "a.txt" and stays inside the
                    // target directory.
                    conversationFileItem.FileTransferArguments.FileName = fileInfo.Name;
                }

                // keep only the name part so the file lands in the download directory
                conversationFileItem.FileTransferArguments.FileName = Path.GetFileName(conversationFileItem.FileTransferArguments.FileName);

                // A chosen directory wins; otherwise the user's default downloads folder is used.
                if (fileInfo != null && !string.IsNullOrEmpty(fileInfo.DirectoryName))
                {
                    conversationFileItem.FileTransferArguments.Directory = fileInfo.DirectoryName;
                }
                else
                {
                    conversationFileItem.FileTransferArguments.Directory = ExpertAdvisorSettings.UserSettings.DefaultDownloadsFolder;
                }

                // ensure directory exists
                if (!Directory.Exists(conversationFileItem.FileTransferArguments.Directory))
                {
                    // Creating a missing folder here means a deleted default folder does not stop
                    // the download.
                    Directory.CreateDirectory(conversationFileItem.FileTransferArguments.Directory);
                }

                // ensure a file with the same name as new file does not exist
                if (File.Exists(Path.Combine(conversationFileItem.FileTransferArguments.Directory, conversationFileItem.FileTransferArguments.FileName)))
                {
                    // The base name and extension are taken once from the original name, so
                    // numbering does not pile up suffixes.
                    var oldName = conversationFileItem.FileTransferArguments.FileName;
                    oldName = Path.GetFileNameWithoutExtension(oldName);

                    var extension = conversationFileItem.FileTransferArguments.FileName;
                    extension = Path.GetExtension(extension);

                    var count = 0;
                    // Numbering starts at 0: if "report.pdf" and "report(0).pdf" both exist, the
                    // loop settles on "report(1).pdf".
                    while (File.Exists(Path.Combine(conversationFileItem.FileTransferArguments.Directory, conversationFileItem.FileTransferArguments.FileName)))
                    {
                        conversationFileItem.FileTransferArguments.FileName = string.Format("{0}({1}){2}", oldName, count, extension);
                        ++count;
                    }

                }


                // send matrix file item to sender so it knows where to send file to
                // IceLink2 api could take file item back and mutate it, too many assumptions have to be made
                // on the otherside, this is cleaner
                if (m_DiscoInformation != null && m_DiscoInformation.HasFeature(Bentley.Collaboration.UI.Properties.Constants.Disco_Filesharing_v1))
                {
                    // Use new UDT framework
                    IceLinkFileManager.Send(conversationFileItem.FileTransferArguments.Sid, conversationFileItem.Sender.Jid, IceLinkFileItemType.FileReceived);
                }
                else
                {
                    // Use XEP framework
                    Globals.ExpertAdvisorInformation.CurrentFileProvider.AcceptFile(conversationFileItem.FileTransferArguments.ToMatrix());
                }
            }
            catch (Exception exception)
            {
                // Every failure is logged; only the directory and access errors below are also
                // shown to the user.
                Collaboration.Logging.Logging.OperationError("execute method ReceiveFile () in ConversationControl", exception);

                // The dialog is modal and owned by this control's window, and it names the target
                // directory that could not be used.
                if (exception is DirectoryNotFoundException || exception is UnauthorizedAccessException)
                {
                    // conversation window will becaome active when the message window closes
                    new MessageWindow(string.Format(Bentley.Collaboration.UI.Properties.Resources.FileLocationErrorFormat, conversationFileItem.FileTransferArguments.Directory), Bentley.Collaboration.UI.Properties.Resources.FileReceiveErrorCaption) { Owner = Window.GetWindow(this), IconString = "\uF06A" }.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Checks if file is of a right extension type or not
        /// </summary>
        /// <param name="fileInfo">File to be checked</param>
        /// <returns>True if extension not permitted, false otherwise</returns>
        private bool CheckFileExtensionRestrictions(FileInfo fileInfo)
        {
            // Returns true for a rejected file, so a true result blocks the file.
            var filePermittedExtensions = new List<string>()
            {
                ".pdf", ".jpg", ".jpeg", ".png", ".gif", ".txt"
            };
            // The comparison ignores case: "photo.JPG" matches ".jpg" and returns false, while
            // "archive.zip" matches nothing and returns true.
            if (!filePermittedExtensions.Exists((extension) => { return extension.Equals(fileInfo.Extension, StringComparison.OrdinalIgnoreCase); }))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if file size is within accepted bounds
        /// </summary>
        /// <param name="fileInfo">File to be checked</param>
        /// <returns>True if file size not acceptable, false otherwise</returns>
        private bool CheckFileSizeRestrictions(FileInfo fileInfo)
        {
            //New UDT framework->10MB  XEP framework->500KB
            if (m_DiscoInformation != null && m_DiscoInformation.HasFeature(Bentley.Collaboration.UI.Properties.Constants.Disco_Filesharing_v1))
            {
                // 10 * 1048576 = 10,485,760 bytes; a file of exactly that size passes because the
                // test is strictly greater.
                if (fileInfo.Length > 10 * 1048576) //1048576 = 1MB
                {
                    return true;
                }
            }
            else if (fileInfo.Length > 500000) //500 KB
            {
                // Without the feature, or with no discovery information, the limit is 500,000
                // bytes; a 600,000 byte file is rejected here but would pass with the feature.
                return true;
            }

            // Like the extension check, false means the file is acceptable.
            return false;
        }


        /// <summary>
        /// Saves the bitmap as a PNG in the temp folder and sends it over the transfer path the
        /// contact's discovery feature allows.
        /// </summary>
        private void SendScreenShot(Bitmap bitmap)
        {
            try
            {
                // The name is the screenshot constant plus a timestamp to the second;
                // ShowConversationFileItem matches received screenshots by a file-name constant.
                var filename = Constants.ScreenshotFileNameAppend + DateTime.Now.ToString("yyyy_MM_dd_hh_mm_ss") + ".png";
                var path = Path.Combine(Path.GetTempPath(), filename);

                // save image to temporary folder
                ScreenshotProvider.Instance.SaveToFile(bitmap, path, ".png");

                // create fileinfo item and check for validity
                if (!File.Exists(path))
                {
                    // A file that failed to save ends the method without any message.
                    return;
                }

                var file = new FileInfo(path);
                // A zero-length file is not sent.
                if (file.Length <= 0)
                {
                    return;
                }
                // Contacts with Disco_Filesharing_v1 go through InitiateFileSharing; all others
                // fall back to the provider transfer.
                if (m_DiscoInformation != null && m_DiscoInformation.HasFeature(Bentley.Collaboration.UI.Properties.Constants.Disco_Filesharing_v1))
                {
                    this.InitiateFileSharing(file);
                }
                else
                {
                    // send file
                    this.SendFileUsingIBB(file);
                }
            }
            catch (Exception exception)
            {
                Collaboration.Logging.Logging.OperationError("execute method SendScreenShot () in ConversationControl.", exception);
            }
        }        

        /// <summary>
        /// Processes any icelink audio call that SHOULD be sent
        /// </summary>
        /// <param name="conversationCallItem">Corresposnding conversation item to be added to list</param>
        private void ProcessAudioIcelinkItemSent(ConversationCallItem conversationCallItem)
        {
            // Routes an outgoing IceLink audio item by type: an initiator request starts the
            // outgoing-call flow, a responder accept marks the call as active, and cancel, busy or
            // reject finish it. Any other type is ignored.
            if (conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.AudioInitiatorRequest)
            {
                // Called for the side that places the call.
                this.ProcessAudioInitiatorRequestSent(conversationCallItem);
            }
            else if (conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.AudioResponderAccept)
            {
                // Called for the side that answers an incoming call.
                this.ProcessAudioResponderAcceptSent(conversationCallItem);
            }
            else if (conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.AudioCancel || conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.AudioBusy || conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.AudioReject)
            {
                // Cancel, busy and reject share one handler.
                this.ProcessAudioFinishRequestSent(conversationCallItem);
            }
        }

        /// <summary>
        /// Processes the audio initiator request for call that SHOULD be sent.
        /// </summary>
        /// <param name="conversationCallItem">Corresposnding conversation item to be added to list</param>
        /// <remarks>
        /// This method performs start call logic, plays sounds, adds conversation items, etc.
        /// </remarks>
        private void ProcessAudioInitiatorRequestSent(ConversationCallItem conversationCallItem)
        {
            // initial state
            // Update status bar
            ExpertAdvisorInformation.CurrentConversationWindow.UpdateAudioCallButtons(true, this);

            // Play dial tone
            this.PlayDailtone();

            // start animation
            Storyboard vscb = this.TryFindResource("Storyboard_VoiceCallStart") as Storyboard;
            // There is no try block here, so an exception from an earlier step stops the steps
            // after it.
            vscb.Begin();

            // Show conversationItem
            DateTime currentTime = DateTime.Now;
            // The same captured time feeds both the displayed text and the item's Time, so the two
            // always agree.
            string outgoingCallText = string.Format(Bentley.Collaboration.UI.Properties.Resources.OutgoingCallDisplayText, this.m_subjectContact.Name, currentTime.ToString(Constants.EA_TimeFormat));
            // The notice is green and, with no sender passed, is attributed to the contact.
            this.ShowConversationCallItem(outgoingCallText, currentTime, ConversationIconColor.Green);
        }

        /// <summary>
        /// Processes the audio response accept for call that SHOULD be sent.
        /// </summary>
        /// <param name="conversationCallItem">Corresposnding conversation item to be added to list</param>        
        /// <remarks>
        /// This method updates the call buttons and starts the call animation.
        /// </remarks>
        private void ProcessAudioResponderAcceptSent(ConversationCallItem conversationCallItem)
        {
            // Update status bar
            ExpertAdvisorInformation.CurrentConversationWindow.UpdateAudioCallButtons(true, this);
            // start animation
            Storyboard vscb = this.TryFindResource("Storyboard_VoiceCallStart") as Storyboard;
            // Unlike the initiator path, accepting plays no dial tone and adds no conversation
            // entry; it only updates the call buttons and starts the animation.
            vscb.Begin();
        }

        #endregion
    }

    #endregion
}
