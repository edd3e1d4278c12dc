/*
 * Handles the screenboarding, file-sharing and toolbar-button side of a conversation control.
 * Incoming screenboard signals arrive through the Process* callbacks: a request shows a modal
 * confirmation, an accept sizes the whiteboard canvas and starts screen sharing, a size message
 * resizes the peer's canvas, and a finish or a Disconnected connection state ends screen sharing
 * and whiteboarding. File-transfer signals, received or sent, are dispatched by type and set the
 * FileTransferArguments status that the UI shows. The button handlers each log their own
 * exceptions and record a feature event, and they choose between starting, stopping or warning
 * from the shared flags IsInScreenboarding, IsInWhiteboarding and ScreenShareStatus and from the
 * features in m_DiscoInformation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Application = System.Windows.Application;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.RealTime;
using Bentley.Collaboration.RealTime.EventModels;
using Bentley.Collaboration.RealTime.Models;
using Bentley.Collaboration.UI.Common;
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Managers;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Properties;
using Bentley.Collaboration.UI.Services;
using Bentley.Collaboration.UI.Utilities;
using Bentley.Collaboration.UI.Windows;
using Constants = Bentley.Collaboration.UI.Properties.Constants;
using Logging = Bentley.Collaboration.Logging.Logging;
using RelayCommand = Bentley.Collaboration.UI.Common.RelayCommand<object>;
using Newtonsoft.Json;
using UserControl = System.Windows.Controls.UserControl;
using WinForms = System.Windows.Forms;

namespace Bentley.Collaboration.UI.Controls
{
    public partial class ConversationControl : UserControl, INotifyPropertyChanged
    {
    #region Protected/Private Members

        #region Callback Methods
        #region Screenboarding

        /// <summary>
        /// Runs on the side that receives a screenboard request. The prompt names the
        /// recommendation only when its name is not null or whitespace. The dialog result decides
        /// between sending a canceled status back to the contact and starting the local whiteboard
        /// plus a DirectUI connection built from the ufrag and password of both sides.
        /// </summary>
        private async Task ProcessScreenboardInitiatorRequestReceived(ConversationScreenboardItem conversationScreenboardItem)
        {
            // Display confirmation window
            var message = "User " + conversationScreenboardItem.Sender.Name + " requested to screenboard with you" + (!string.IsNullOrWhiteSpace(ExpertAdvisorInformation.Recommendation.Name) ? " for " + ExpertAdvisorInformation.Recommendation.Name : "") + "." + Environment.NewLine + Environment.NewLine + "Do you accept to screenboard? The user will now be able to visualize your screen";

            // GetWindow returns null when the control is not hosted in a window, in which case the
            // dialog has no owner.
            var strConfirm = new MessageWindow(message, "Screenboard request")
            {
                Owner = Window.GetWindow(this),
                IconString = "\xF0B1"
            };

            // The flag is raised only for the duration of the blocking ShowDialog call, so other
            // code reading IsConfirmationWindowShown sees true exactly while this prompt is open.
            ExpertAdvisorInformation.IsConfirmationWindowShown = true;
            var confirmation = strConfirm.ShowDialog();
            // The flag is cleared right after the dialog closes and before either branch runs,
            // whatever the answer was.
            ExpertAdvisorInformation.IsConfirmationWindowShown = false;

            // Only an explicit false counts as a decline; any other result, true or null, takes
            // the accept branch.
            if (confirmation == false)
            {
                // Notify that I declined
                Managers.ScreenboardManager.Send(Bentley.Collaboration.UI.Properties.Constants.IQ_STATUS_CANCELED, SubjectContact.Jid, ScreenboardItemType.ScreenboardError);

                // The decline path ends by returning focus to the message box; the accept path
                // does not, since it minimizes the window next.
                FocusMessageBox();
            }
            else
            {
                // The accept path starts the whiteboard, minimizes the hosting window, then opens
                // the DirectUI connection; when that connection reports Connected,
                // ProcessScreenboardingConnectionStateChanged maximizes the window again.
                WhiteboardControl.Start();

                System.Windows.Window window = Window.GetWindow(this);
                // Minimizing is skipped when the control is not hosted in a window.
                if (window != null)
                {
                    // Minimize screen
                    window.WindowState = WindowState.Minimized;
                }


                // Connect to the sender using DirectUI
                m_RealTimeManager.DirectUIConnectAsync(conversationScreenboardItem.ScreenboardArguments.Ufrag, conversationScreenboardItem.ScreenboardArguments.Password,
                    conversationScreenboardItem.Sender.Ufrag, conversationScreenboardItem.Sender.Password);
            }
        }

        /// <summary>
        /// Runs on the initiator once the responder accepts. It starts the whiteboard, sizes its
        /// canvas to the scaled capture resolution, maximizes the conversation window, collapses
        /// the conversation list, points the real-time manager's video output at that canvas, tells
        /// the contact the chosen size, starts screen sharing and finally posts a connected entry.
        /// </summary>
        private void ProcessScreenboardResponderAcceptReceived(ConversationScreenboardItem conversationScreenboardItem)
        {
            // Open whiteboard control
            WhiteboardControl.Start();

            // Adjust whiteboard controls to match the size
            var videoSource = DeviceManager.Instance.DesiredVideoSource;
            // The size comes from the desired video source scaled by ScreenboardingScaling, e.g. a
            // 1920x1080 source at scaling 0.5 gives 960x540; without a source the canvas keeps its
            // current size and that size is what gets sent.
            var width = videoSource != null ? videoSource.ResolutionWidth * ExpertAdvisorInformation.ScreenboardingScaling : WhiteboardControl.ScreenCanvas.Width;
            var height = videoSource != null ? videoSource.ResolutionHeight * ExpertAdvisorInformation.ScreenboardingScaling : WhiteboardControl.ScreenCanvas.Height;

            // The canvas is resized only when a source exists; otherwise width and height already
            // equal the canvas size.
            if (videoSource != null)
            {
                WhiteboardControl.ScreenCanvas.Width = width;
                WhiteboardControl.ScreenCanvas.Height = height;
            }

            // If the conversation window is present and current tab is the one clicked
            if (ExpertAdvisorInformation.CurrentConversationWindow != null)
            {
                // Maximize conversation window
                ExpertAdvisorInformation.CurrentConversationWindow.WindowState = WindowState.Maximized;
            }

            // The receiving side collapses the list the same way in
            // ProcessScreenboardScreenSizeShareReceived, so both sides hide the conversations
            // while screenboarding.
            ToggleConversationsVisibility(Visibility.Collapsed);

            // Update local as well
            m_RealTimeManager.VideoCanvas = WhiteboardControl.ScreenCanvas;
            // The canvas is assigned before ShowLocalScreen is turned on so the local screen uses
            // the whiteboard canvas. The size sent next is formatted as "width:height", which
            // ProcessScreenboardScreenSizeShareReceived splits on the first colon.
            m_RealTimeManager.ShowLocalScreen = true;

            // The responder have updated it's canvas - broadcast that information
            Managers.ScreenboardManager.Send(width + ":" + height, SubjectContact.Jid, ScreenboardItemType.ScreenboardScreenSize);

            // Start screen sharing, don't block UI
            InitiateScreenShare();

            // Annotate item for UI updates
            conversationScreenboardItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.ScreenboardConnected,
                conversationScreenboardItem.Sender.Name, conversationScreenboardItem.Time.ToString(Bentley.Collaboration.UI.Properties.Constants.EA_TimeFormat));

            // Show on the UI screenboard connected
            ShowConversationItem(conversationScreenboardItem);
        }

        /// <summary>
        /// Handles a finish signal from the contact for either a screenboard or a whiteboard
        /// session; the branches are exclusive, so screenboarding wins when both flags are set. In
        /// each branch the first conversation entry of the matching ended type gets the finish time
        /// and its text is passed to TalkText; later matching entries are left untouched because of
        /// the break.
        /// </summary>
        private async Task ProcessScreenboardFinishRequestReceived(ConversationScreenboardItem conversationScreenboardItem)
        {
            // When neither flag is set the signal is ignored.
            if (IsInScreenboarding == true)
            {
                // Terminate local screenboard info
                WhiteboardControl.Stop();
                // The flag is cleared before the awaits below, so a second finish arriving while
                // screen sharing is still being ended no longer takes this branch.
                IsInScreenboarding = false;

                // Release mic button
                App.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // BeginInvoke queues ReleaseVoiceButton on the UI thread and returns at once,
                    // so this method does not wait for it.
                    ReleaseVoiceButton();
                }));

                // Screen sharing is ended only when some direction is active; with None there is
                // nothing to end.
                if (ScreenShareStatus != SharingDirection.None)
                {
                    // Terminate screen sharing - not from IM but from screenboard (otherwise 2 alerts are shown)
                    await InternalTerminateScreenShareAsync();
                }

                // Show talking heads
                ExpertAdvisorInformation.CurrentConversationWindow.ShowTalkingHeads(true);

                // Looks up this contact's conversation items by bare JID and stops at the first
                // ScreenboardEnded entry.
                foreach (var conversationItem in IMManager.CurrentConversations[SubjectContact.BareJid])
                {
                    if (conversationItem.Type == ConversationType.ScreenboardEnded)
                    {
                        // The entry's Received time comes from the finish item's Time, while
                        // TalkText is given the local DateTime.Now.
                        conversationItem.Received = conversationScreenboardItem.Time;
                        TalkText(conversationItem.DisplayText, false, DateTime.Now);
                        break;
                    }
                }
            }
            else if (IsInWhiteboarding == true)
            {
                //Update Whiteboard Status
                TerminateWhiteboarding();

                // Same lookup as the screenboard branch, matching WhiteboardEnded instead.
                foreach (var conversationItem in IMManager.CurrentConversations[SubjectContact.BareJid])
                {
                    if (conversationItem.Type == ConversationType.WhiteboardEnded)
                    {
                        conversationItem.Received = conversationScreenboardItem.Time;
                        TalkText(conversationItem.DisplayText, false, DateTime.Now);
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Runs when the contact sends its canvas size as "width:height". Split with a count of 2
        /// keeps everything after the first colon in the second part, so "960:540" gives 960 and
        /// 540. With no colon only one part exists and the canvas keeps its size, but the window is
        /// still maximized and the conversation list collapsed.
        /// </summary>
        private void ProcessScreenboardScreenSizeShareReceived(ConversationScreenboardItem conversationScreenboardItem)
        {
            // The responder have updated it's canvas - update info
            var formats = conversationScreenboardItem.ScreenboardArguments.ScreenboardItem.Data.Split(new char[] { ':' }, 2);

            // The size is applied only when both parts are present.
            if (formats != null && formats.Count() > 1)
            {
                // double.Parse reads with the current culture and throws on text that is not a
                // number, which propagates out of this method.
                WhiteboardControl.ScreenCanvas.Width = double.Parse(formats[0]);
                WhiteboardControl.ScreenCanvas.Height = double.Parse(formats[1]);
            }

            // Maximizing is skipped when the control is not hosted in a window.
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                // Maximize current window
                window.WindowState = WindowState.Maximized;
            }

            ToggleConversationsVisibility(Visibility.Collapsed);
        }

        /// <summary>
        /// Routes IceLink call signals received during screenboarding: an initiator request goes to
        /// one handler, while Busy, Decline, End and Error all go to the finish handler; any other
        /// type is ignored.
        /// </summary>
        private void ProcessScreenboardIcelinkItemReceived(ConversationCallItem conversationCallItem)
        {
            var signalType = conversationCallItem.IceLinkArguments.IceLinkItem.Type;

            if (signalType == IceLinkItemType.InitiatorRequest)
            {
                ProcessScreenboardIcelinkInitiatorRequestReceived(conversationCallItem);
            }
            else if (signalType == IceLinkItemType.Busy ||
                signalType == IceLinkItemType.Decline ||
                signalType == IceLinkItemType.End ||
                signalType == IceLinkItemType.Error)
            {
                ProcessScreenboardIcelinkFinishRequestReceived(conversationCallItem);
            }
        }

        private void ProcessScreenboardIcelinkInitiatorRequestReceived(ConversationCallItem conversationCallItem)
        {

        }

        private void ProcessScreenboardIcelinkFinishRequestReceived(ConversationCallItem conversationCallItem)
        {
        }

        /// <summary>
        /// Reacts to state changes of the screenboard connection. On Connected it hides the talking
        /// heads and, for a direct candidate, marks screenboarding active, finds the IceLink client
        /// whose connection ID matches, shows that client's screen and makes its send screen source
        /// the current video source. On Disconnected it ends screen sharing and then whiteboarding,
        /// but only while screenboarding is active. The other listed states cause no action.
        /// </summary>
        private async Task ProcessScreenboardingConnectionStateChanged(ConnectionItem connectionItem)
        {
            System.Windows.Window window = Window.GetWindow(this);

            if (connectionItem.State == ConnectionState.Connected)
            {
                // Show talking heads
                ExpertAdvisorInformation.CurrentConversationWindow.ShowTalkingHeads(false);

                // Only a direct candidate sets IsInScreenboarding; a relay connection leaves the
                // flags as they are.
                if (connectionItem.LocationType == CandidateLocation.Direct)
                {
                    // Update flags for UI reference
                    IsInScreenboarding = true;

                    // Stops at the first client whose ConnectionID equals the item's ConnectionId;
                    // if none matches, no source is switched and the window is not maximized.
                    foreach (var iceLink in m_RealTimeManager.IceLinkManager.IceLinkClients)
                    {
                        //Fix select on screenshare
                        if (iceLink.IceLinkClient.ConnectionID == connectionItem.ConnectionId)
                        {
                            // The display item wraps the same IceLinkClient, so the screen shown
                            // is the one from the matched connection.
                            iceLink.DisplayScreenItem = new SubscribeScreenItem() { IceLinkClient = iceLink.IceLinkClient };
                            // The device manager's source is switched first, and
                            // InitializeVideoSourceInputAsync below is then run on that same
                            // source.
                            DeviceManager.Instance.VideoSource = iceLink.SendScreenSource;

                            if (window != null)
                            {
                                // Toggle UI visibility
                                window.WindowState = WindowState.Maximized;
                            }

                            // Awaited inside the loop, so the break runs only after the source has
                            // been initialized.
                            await InitializeVideoSourceInputAsync(iceLink.SendScreenSource);

                            break;
                        }
                    }
                }
                else if (connectionItem.LocationType == CandidateLocation.Relay)
                {
                }
            }
            else if (connectionItem.State == ConnectionState.Connecting ||
                connectionItem.State == ConnectionState.Checking ||
                connectionItem.State == ConnectionState.Retrying ||
                connectionItem.State == ConnectionState.New ||
                connectionItem.State == ConnectionState.Completed ||
                connectionItem.State == ConnectionState.New ||
                connectionItem.State == ConnectionState.Disconnected)
            {
                // Of the states in the outer list, only Disconnected leads to any action.
                if (connectionItem.State == ConnectionState.Disconnected)
                {
                    // Terminate screen sharing
                    if (IsInScreenboarding == true)
                    {
                        // Screen sharing ends first; whiteboarding is then ended only if it is
                        // also active.
                        await InternalTerminateScreenShareAsync();

                        if (IsInWhiteboarding == true)
                        {
                            TerminateWhiteboarding();
                        }
                    }
                }
            }
        }
   
        #endregion

        #region File Sharing

        /// <summary>
        /// Starts an outgoing transfer on the flow ShareFile_Click picks when the contact has the
        /// file-sharing v1 feature. It describes the file with a fresh GUID string as session ID
        /// and a Preparing status, registers it with the real-time manager before handing it to
        /// InitiateFileTransfer, and logs any exception instead of throwing.
        /// </summary>
        private void InitiateFileSharing(FileInfo fileInfo)
        {
            try
            {
                // FileInfo.Length throws if the file no longer exists at this point; the catch
                // below logs that and nothing is registered.
                var rtpFileEventArgs = new RtpFileItemEventArgs()
                {
                    Direction = RtpFileDirection.Outgoing,
                    FileName = fileInfo.Name,
                    Directory = fileInfo.DirectoryName,
                    FileSize = fileInfo.Length,
                    Sid = Guid.NewGuid().ToString(),
                    Status = RtpFileTransferStatus.Preparing
                };

                // Registration comes before the transfer call, so the item is already tracked when
                // the transfer begins.
                m_RealTimeManager.AddCurrentProcessingFileItem(rtpFileEventArgs);

                m_RealTimeManager.InitiateFileTransfer(rtpFileEventArgs);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method InitiateFileSharing () in ConversationControl",
                                       ex);
            }
        }

        /// <summary>
        /// Registers a transfer created elsewhere in the same processing list used by
        /// InitiateFileSharing.
        /// </summary>
        public void AddFileInProcessing(RtpFileItemEventArgs rtpFile)
        {
            m_RealTimeManager.AddCurrentProcessingFileItem(rtpFile);
        }

        /// <summary>
        /// Awaits the real-time manager's termination for the given file ID; exceptions are not
        /// caught here.
        /// </summary>
        public async Task TerminateFileShare(string fileId)
        {
            await m_RealTimeManager.TerminateFileShare(fileId);
        }

        /// <summary>
        /// Dispatches a received file signal by type. For Accept, End and Decline the incoming item
        /// is replaced by the one GetConversationFileItem returns for the signal's Json, so later
        /// status changes apply to that item rather than the freshly received one; a
        /// RequestFileTransfer keeps the incoming item. Other types are ignored.
        /// </summary>
        private void ProcessFileIcelinkItemReceived(ConversationFileItem conversationFileItem)
        {
            var signalType = conversationFileItem.IceLinkFileArguments.IceLinkFileItem.Type;

            if (signalType == IceLinkFileItemType.RequestFileTransfer)
            {
                ProcessFileInitiatorRequestReceived(conversationFileItem);
            }
            else if (signalType == IceLinkFileItemType.Accept)
            {
                conversationFileItem = GetConversationFileItem(conversationFileItem.IceLinkFileArguments.IceLinkFileItem.Json);

                ProcessFileResponderAcceptReceived(conversationFileItem);
            }
            else if (signalType == IceLinkFileItemType.End || signalType == IceLinkFileItemType.Decline)
            {
                conversationFileItem = GetConversationFileItem(conversationFileItem.IceLinkFileArguments.IceLinkFileItem.Json);

                ProcessFileFinishRequestReceived(conversationFileItem, signalType);
            }
        }

        /// <summary>
        /// Handles an incoming transfer request. Without an error, the item is shown as Pending
        /// only when this control is the conversation window's selected tab and no item with the
        /// same Sid exists yet, so a repeated request is dropped.
        /// </summary>
        private void ProcessFileInitiatorRequestReceived(ConversationFileItem conversationFileItem)
        {
            if (conversationFileItem.IceLinkFileArguments.Error == null)
            {
                if (ExpertAdvisorInformation.CurrentConversationWindow.SelectedTab != null &&
                    ExpertAdvisorInformation.CurrentConversationWindow.SelectedTab.Control == this)
                {
                    // Only add the item if not previously received - this works in case that the DSR went faster
                    // than the file IBB event received

                    bool added = GetConversationFileItem(conversationFileItem.FileTransferArguments.Sid) == null;

                    // added is true only when the Sid lookup found nothing.
                    if (added)
                    {
                        conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Pending;

                        ExpertAdvisorInformation.CurrentConversationWindow.ShowConversationItem(conversationFileItem);
                    }
                }
            }
            else
            {
                // An error on the request skips the tab and Sid checks, so the error item is shown
                // even when this control is not the selected tab.
                conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Error;

                ExpertAdvisorInformation.CurrentConversationWindow.ShowConversationItem(conversationFileItem);
            }
        }

        /// <summary>
        /// Marks the transfer accepted and started. The Accept flag set here later decides whether
        /// a received Decline shows as Canceled or Declined.
        /// </summary>
        private void ProcessFileResponderAcceptReceived(ConversationFileItem conversationFileItem)
        {
            conversationFileItem.FileTransferArguments.Accept     = true;
            conversationFileItem.FileTransferArguments.Status     = FileUITransferStatus.Started;
        }

        /// <summary>
        /// Finishes a transfer from a received End or Decline. For End, a transfer whose
        /// transmitted byte count equals the file size becomes Ended; otherwise it becomes Canceled
        /// unless already Ended. For Decline, an accepted transfer counts as Canceled and an
        /// unaccepted one as Declined. In both cancel paths an incoming file already present at
        /// Directory and FileName is deleted.
        /// </summary>
        private void ProcessFileFinishRequestReceived(ConversationFileItem conversationFileItem, IceLinkFileItemType signalType)
        {
            if (conversationFileItem.IceLinkFileArguments != null)
            {
                if (signalType == IceLinkFileItemType.End)
                {
                    // Example: 1048576 of 1048576 bytes gives Ended, while 524288 of 1048576 gives
                    // Canceled; a zero-byte file with zero bytes transmitted also counts as Ended.
                    if (conversationFileItem.FileTransferArguments.BytesTransmitted == conversationFileItem.FileTransferArguments.FileSize)
                    {
                        conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Ended;
                    }
                    else
                    {
                        // An item already marked Ended keeps its status and its file, so an End
                        // arriving after completion does not delete a finished download.
                        if (conversationFileItem.FileTransferArguments.Status != FileUITransferStatus.Ended)
                        {
                            conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Canceled;

                            // On cancel - delete file if it was created
                            if (conversationFileItem.FileTransferArguments.Direction == RtpFileDirection.Incoming &&
                                File.Exists(Path.Combine(conversationFileItem.FileTransferArguments.Directory, conversationFileItem.FileTransferArguments.FileName)))
                            {
                                // Only incoming files are deleted; an outgoing file is the local
                                // source and is not touched.
                                File.Delete(Path.Combine(conversationFileItem.FileTransferArguments.Directory, conversationFileItem.FileTransferArguments.FileName));
                            }
                        }
                    }
                }
                else if (signalType == IceLinkFileItemType.Decline)
                {
                    if (conversationFileItem.FileTransferArguments.Accept)
                    {
                        conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Canceled;
                    }
                    else
                    {
                        // Example: the contact declines before anyone accepted, so Accept is still
                        // false and the status becomes Declined; once
                        // ProcessFileResponderAcceptReceived has set Accept, the same signal
                        // yields Canceled.
                        conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Declined;
                    }

                    // On cancel - delete file if it was created
                    if (conversationFileItem.FileTransferArguments.Direction == RtpFileDirection.Incoming &&
                        File.Exists(Path.Combine(conversationFileItem.FileTransferArguments.Directory, conversationFileItem.FileTransferArguments.FileName)))
                    {
                        File.Delete(Path.Combine(conversationFileItem.FileTransferArguments.Directory, conversationFileItem.FileTransferArguments.FileName));
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches file signals this side sent: a request is shown as Pending, End and Decline
        /// set the final status, and other types are ignored.
        /// </summary>
        private void ProcessFileIcelinkItemSent(ConversationFileItem conversationFileItem)
        {
            var signalType = conversationFileItem.IceLinkFileArguments.IceLinkFileItem.Type;

            if (signalType == IceLinkFileItemType.RequestFileTransfer)
            {
                ProcessFileInitiatorRequestSent(conversationFileItem);
            }
            else if (signalType == IceLinkFileItemType.End || signalType == IceLinkFileItemType.Decline)
            {
                ProcessFileFinishRequestSent(conversationFileItem);
            }
        }

        /// <summary>
        /// The sender is set to the current user because this side issued the request, and Accept
        /// stays false until the contact accepts.
        /// </summary>
        private void ProcessFileInitiatorRequestSent(ConversationFileItem conversationFileItem)
        {
            // Update sender on UI
            conversationFileItem.Sender = ExpertAdvisorInformation.CurrentUser;
            conversationFileItem.FileTransferArguments.Accept = false;
            conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Pending;

            // Show conversation
            ShowConversationItem(conversationFileItem);
        }

        /// <summary>
        /// A sent Decline is shown as Declined; a sent End becomes Canceled unless the transfer
        /// already reached Ended. Unlike the received path, no file is deleted here.
        /// </summary>
        private void ProcessFileFinishRequestSent(ConversationFileItem conversationFileItem)
        {
            // Update sender on UI
            conversationFileItem.Sender = ExpertAdvisorInformation.CurrentUser;
            conversationFileItem.FileTransferArguments.Accept = false;

            if (conversationFileItem.IceLinkFileArguments.IceLinkFileItem.Type == IceLinkFileItemType.Decline)
            {
                conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Declined;
            }
            else if (conversationFileItem.IceLinkFileArguments.IceLinkFileItem.Type == IceLinkFileItemType.End)
            {
                if (conversationFileItem.FileTransferArguments.Status != FileUITransferStatus.Ended)
                {
                    conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Canceled;
                }
            }
        }

        #endregion

        #endregion

        #region Events

        #region Commands

        #region Input

        /// <summary>
        /// Created on first read and cached in message_EnterPressed, so later reads return the same
        /// instance; running it sends the message and records the Enter-key feature.
        /// </summary>
        public ICommand Message_EnterPressed => message_EnterPressed ?? (
            message_EnterPressed = new RelayCommand(param =>
            {
                SendMessage();
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.TextMessageEnterPressed);
            }));

        #endregion

        #endregion

        #region Buttons

        /// <summary>
        /// Sends the message, puts focus back in the message box and records the click; any
        /// exception is logged rather than rethrown.
        /// </summary>
        private void Send_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SendMessage();
                FocusMessageBox();
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.TextMessageSendClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event Send_Click () in ConversationControl",
                                       ex);
            }
        }

        /// <summary>
        /// m_conversationToggled flips on each click, while the new visibility is the opposite of
        /// Conversations_Border's current one, so Visible becomes Collapsed and Collapsed or Hidden
        /// becomes Visible.
        /// </summary>
        private void ToggleConversations_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                m_conversationToggled = !m_conversationToggled;
                ToggleConversationsVisibility((Conversations_Border.Visibility == Visibility.Visible ?
                                               Visibility.Collapsed : Visibility.Visible));
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ToggleConversationsClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ToggleConversations_Click () in ConversationControl",
                                       ex);
            }
        }

        /// <summary>
        /// Puts focus in the message box once the control has loaded; failures are logged.
        /// </summary>
        private void ConversationControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                FocusMessageBox();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ConversationControl_Loaded () in ConversationControl",
                                       ex);
            }
        }

        /// <summary>
        /// async void event handler, so the try block is the only place its errors are handled. A
        /// failure in startup or in the awaited discovery of the room's features is logged, the
        /// three initial-received flags are cleared, and the hosting window is closed.
        /// </summary>
        private async void ConversationControl_Initialized(object sender,
                                                                EventArgs e)
        {
            try
            {
                // InitializeKickstart runs synchronously before the discovery await; a failure in
                // either lands in the same catch.
                m_RealTimeManager.InitializeKickstart();

                // Discover MUC information (XEP-0030, 32)
                await m_RealTimeManager.DiscoverInformationAsync(
                    ExpertAdvisorInformation.Room.Jid);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ConversationControl_Initialized () in ConversationControl",
                                       ex);

                m_RealTimeManager.IsInitialMessageReceived = false;
                m_RealTimeManager.IsInitialPresenceReceived = false;
                m_RealTimeManager.IsInitialIQReceived = false;

                var owner = Window.GetWindow(this);
                // GetWindow returns null when the control is not hosted in a window; in that case
                // there is no window to close.
                owner?.Close();
            }
        }

        /// <summary>
        /// Unchecks more_Button, as the other more-menu actions here do, before starting voice
        /// chat.
        /// </summary>
        private async void VoiceChat_Click(object sender,
                                                RoutedEventArgs e)
        {
            try
            {
                more_Button.IsChecked = false;
                VoiceChat();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event VoiceChat_Click () in ConversationControl",
                                       ex);
            }
        }

        /// <summary>
        /// Picks a file and routes it: an extension restriction is reported first, then a size
        /// restriction, and only an unrestricted file is sent, through InitiateFileSharing when the
        /// contact has the file-sharing v1 feature and through SendFileUsingIBB otherwise.
        /// </summary>
        private void ShareFile_Click(object sender,
                                          RoutedEventArgs e)
        {
            try
            {
                FileInfo fileInfo = Dialogs.OpenSelectFileDialog();

                // A cancelled dialog or a file that no longer exists returns early, before the
                // feature is recorded.
                if (fileInfo == null || fileInfo.Exists == false)
                {
                    return;
                }

                // Both checks run before either result is used; the extension message takes
                // precedence when both apply.
                var restricted = CheckFileExtensionRestrictions(fileInfo);
                var fileSizeRestricted = CheckFileSizeRestrictions(fileInfo);

                if (restricted == true)
                {
                    var strMessage = new MessageWindow(Properties.Resources.FileExtensionRestricted, Properties.Resources.FileRestrictedCaption)
                    {
                        Owner = Window.GetWindow(this),
                        IconString = "\xF06A"
                    };

                    strMessage.ShowDialog();
                }
                else if (fileSizeRestricted == true)
                {
                    MessageWindow strMessage = null;
                    
                    // The size message carries the limit text for the contact's flow: "10 MB" with
                    // the v1 feature, "500 KB" in the older template otherwise; the check itself
                    // is done in CheckFileSizeRestrictions.
                    if (m_DiscoInformation != null && m_DiscoInformation.HasFeature(Properties.Constants.Disco_Filesharing_v1))
                    {
                        strMessage = new MessageWindow(string.Format(Properties.Resources.FileSizeRestricted, "10 MB"), Properties.Resources.FileRestrictedCaption);
                    }
                    else
                    {
                        strMessage = new MessageWindow(string.Format(Properties.Resources.FileSizeRestricted_old_version, "500 KB"), Properties.Resources.FileRestrictedCaption);
                    }

                    strMessage.Owner = Window.GetWindow(this);
                    strMessage.IconString = "\xF06A";
                    strMessage.ShowDialog();
                }
                else if (m_DiscoInformation != null && m_DiscoInformation.HasFeature(Properties.Constants.Disco_Filesharing_v1))
                {
                    // Begin new IBB flow
                    InitiateFileSharing(fileInfo);
                }
                else
                {
                    // Begin file sharing - through the IBB route
                    SendFileUsingIBB(fileInfo);
                }

                // Recorded for restricted files as well, since the restriction branches only show
                // a message and fall through.
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ShareFileClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ShareFile_Click () in ConversationControl",
                                       ex);
            }
        }

        /// <summary>
        /// Fills the screenshot list with one entry per video source input: the ScreenInfo becomes
        /// the Content and a capture of that screen becomes the Tag, which
        /// ScreenshotScreen_SelectionChanged later reads back as a Bitmap.
        /// </summary>
        private void ShareScreenshot_Click(object sender,
                                                RoutedEventArgs e)
        {
            try
            {
                // Clean list
                screenshotScreen_ListView.Items.Clear();

                // Add screen items to list
                List<ScreenInfo> list = DeviceManager.Instance.GetVideoSourceInputs();

                foreach (var item in list)
                {
                    var listItem = new ListViewItem();
                    listItem.Style = FindResource("ListViewItemCaptureScreenStyle") as Style;
                    listItem.Padding = new Thickness(30, 10, 30, 10);
                    listItem.Content = item;
                    // The capture rectangle is built from the screen's left, top, width and height
                    // truncated to int, e.g. 1920.6 becomes 1920; whether the cursor is included
                    // follows ExpertAdvisorSettings.ScreenshotCaptureCursor.
                    listItem.Tag = ScreenshotProvider.Instance.Capture(new System.Drawing.Point((int)item.ResolutionLeft, (int)item.ResolutionTop), System.Drawing.Point.Empty,
                        new System.Drawing.Rectangle((int)item.ResolutionLeft, (int)item.ResolutionTop, (int)item.ResolutionWidth, (int)item.ResolutionHeight), ExpertAdvisorSettings.ScreenshotCaptureCursor);
                    screenshotScreen_ListView.Items.Add(listItem);
                }

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ShareScreenshotClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ShareScreenshot_Click () in ConversationControl",
                                       ex);
            }
        }

        /// <summary>
        /// Rebuilds the desired video source with a single input for the selected screen and
        /// re-initializes video with it, then either starts screen sharing when none is active or
        /// switches an outgoing share to that screen. An incoming share is left as it is.
        /// </summary>
        private async void ShareScreen_Click(object sender, 
                                                  RoutedEventArgs e)
        {
            try
            {
                VideoSource videoSource = DeviceManager.Instance.VideoSource;
                videoSource.Sources = new List<VideoInput>();

                // The button is flipped only to read its new checked state into IsScreenChecked,
                // then set back to unchecked, so it ends unchecked after the click.
                screen_Button.IsChecked = !screen_Button.IsChecked;

                // A null IsChecked counts as false.
                videoSource.IsScreenChecked = screen_Button.IsChecked ?? false;
                // Sources was replaced with an empty list just above, so it now holds only this
                // screen input.
                videoSource.Sources.Add(new VideoInput() { DeviceName = ExpertAdvisorInformation.SelectedScreen.Value });

                screen_Button.IsChecked = false;

                DeviceManager.Instance.VideoSource = null;
                DeviceManager.Instance.DesiredVideoSource = videoSource;

                await InitializeVideoAsync(videoSource, true);

                if (ScreenShareStatus == SharingDirection.None)
                {
                    // With no share active, a new one is started with the source just initialized.
                    InitiateScreenShare();
                }
                else if (ScreenShareStatus == SharingDirection.Outgoing)
                {
                    VideoInput videoInput        = null;

                    if (ExpertAdvisorInformation.SelectedScreen != null)
                    {
                        // First matches the single input added above, whose DeviceName is the
                        // selected screen's Value.
                        videoInput = videoSource.Sources.Where(vis => vis.DeviceName.Equals(ExpertAdvisorInformation.SelectedScreen.Value)).First();

                        await UpdateVideoSourceAsync(videoInput); //for picking the screen used (devicename)
                    }
                }

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ShareScreenClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ShareScreen_Click () in ConversationControl",
                                       ex);
            }
        }

        /// <summary>
        /// Only records the feature; any menu behaviour of the button is not handled here.
        /// </summary>
        private void More_Click(object sender,
                                     RoutedEventArgs e)
        {
            try
            {
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.MoreClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event More_Click () in ConversationControl",
                                       ex);
            }
        }

        /// <summary>
        /// Unchecks more_Button, saves the conversation and records the click.
        /// </summary>
        private void SaveConversation_Click(object sender,
                                                 RoutedEventArgs e)
        {
            try
            {
                more_Button.IsChecked = false;
                SaveConversation();
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.SaveConversationClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event SaveConversation_Click () in ConversationControl",
                                       ex);
            }
        }

        /// <summary>
        /// Shows the audio device window modally and records the feature only after it closes.
        /// </summary>
        private void ManageAudioDevices_Click(object sender,
                                                   RoutedEventArgs e)
        {
            try
            {
                var window = new Windows.AudioDevicesWindow
                {
                    Owner = Window.GetWindow(this)
                };
                window.ShowDialog();
                FeatureTrackingAPI.MarkFeature(
                    FeatureTrackingAPI.ManageAudioDevicesClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ManageAudioDevices_Click () in ConversationControl",
                                       ex);
            }
        }

        /// <summary>
        /// Decides what the whiteboard button does, in order: a contact without the whiteboarding
        /// v1 feature, or a null m_DiscoInformation, gets an alert naming the contact; an active
        /// whiteboard is ended; an active screenboard or screen share asks for confirmation and
        /// sends a screenboarding-terminated signal when confirmed; otherwise whiteboarding starts.
        /// In the confirmation cases this handler does not start the whiteboard.
        /// </summary>
        private void ShareWhiteboard_Click(object sender,
                                                RoutedEventArgs e)
        {
            try
            {
                more_Button.IsChecked = false;

                if (m_DiscoInformation == null || m_DiscoInformation.HasFeature(Bentley.Collaboration.UI.Properties.Constants.Disco_Whiteboarding_v1) == false)
                {
                    AlertBar.IconString = "\xF26E"; //Alert Circle
                    AlertBar.Message = string.Format(Bentley.Collaboration.UI.Properties.Resources.WhiteboardingUnsupportedFormat, m_subjectContact.Name);
                    AlertBar.Show();
                }
                //Stop whiteboarding
                else if (IsInWhiteboarding)
                {
                    TerminateWhiteboarding();
                }
                //Alert user if there's a Screenboarding
                else if (IsInScreenboarding)
                {
                    var message = new MessageWindow(Properties.Resources.ActiveScreenboardingMessage, Properties.Resources.ActiveScreenboardingCaption)
                    {
                        Owner = Window.GetWindow(this),
                        IconString = "\xF05A",
                        IconColor = new SolidColorBrush(Colors.RoyalBlue),
                        ShowCancelButton = true,
                        CancelButtonText = Bentley.Collaboration.UI.Properties.Resources.No,
                        OkButtonText = Bentley.Collaboration.UI.Properties.Resources.Yes
                    };

                    message.OnConfirmationEvent += async (s, btn) =>
                    {
                        // true is passed only for an active screenboard; the screen-share case
                        // calls the same method without it.
                        SendScreenboardingTerminated(true);
                    };

                    // ShowDialog blocks until the user answers, so the feature is recorded after
                    // the dialog closes.
                    message.ShowDialog();
                }
                //If there exists screensharing alert that it will be halted to initiate Whiteboarding
                else if (ScreenShareStatus != SharingDirection.None)
                {
                    var message = new MessageWindow(Properties.Resources.ActiveScreensharingMessage, Properties.Resources.ActiveScreensharingCaption)
                    {
                        Owner = Window.GetWindow(this),
                        IconString = "\xF05A",
                        IconColor = new SolidColorBrush(Colors.RoyalBlue),
                        ShowCancelButton = true,
                        CancelButtonText = Bentley.Collaboration.UI.Properties.Resources.No,
                        OkButtonText = Bentley.Collaboration.UI.Properties.Resources.Yes
                    };

                    message.OnConfirmationEvent += async (s, btn) =>
                    {
                        SendScreenboardingTerminated();
                    };

                    message.ShowDialog();
                }
                else //start
                {
                    InitiateWhiteboarding();
                }

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.WhiteboardClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ShareWhiteboard_Click () in ConversationControl",
                                       ex);
            }
        }

        /// <summary>
        /// Decides what the screenboard button does: an active screenboard is ended and the
        /// conversation window restored; an active whiteboard asks to end it first; otherwise the
        /// contact must have the screenboarding v1 feature, an active screen share asks to be ended
        /// first, and only then is a request entry shown, a pending request sent to the contact and
        /// DirectUI started.
        /// </summary>
        private async void ShareScreenboard_Click(object sender,RoutedEventArgs e)
        {
            try
            {
                more_Button.IsChecked = false;

                if (IsInScreenboarding == true)
                {
                    TerminateScreenboardingAsync(false);

                    // Hide the screen - do this on the main thread
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Dispatcher.Invoke runs the restore synchronously on the UI thread;
                        // nothing is restored when CurrentConversationWindow is null.
                        if (ExpertAdvisorInformation.CurrentConversationWindow != null)
                        {
                            // Restore the window
                            ExpertAdvisorInformation.CurrentConversationWindow.WindowState = WindowState.Normal;
                        }
                    },
                    System.Windows.Threading.DispatcherPriority.Normal);
                }
                else if (IsInWhiteboarding)
                {
                    var message = new MessageWindow(Properties.Resources.ActiveWhiteboardingMessage, Properties.Resources.ActiveWhiteboardingCaption)
                    {
                        Owner = Window.GetWindow(this),
                        IconString = "\xF05A",
                        IconColor = new SolidColorBrush(Colors.RoyalBlue),
                        ShowCancelButton = true,
                        CancelButtonText = Bentley.Collaboration.UI.Properties.Resources.No,
                        OkButtonText = Bentley.Collaboration.UI.Properties.Resources.Yes
                    };

                    message.OnConfirmationEvent += async (s, btn) =>
                    {
                        SendWhiteboardingTerminated();
                    };

                    message.ShowDialog();
                }
                else
                {
                    // A null m_DiscoInformation is treated like a contact without the feature.
                    if (m_DiscoInformation == null || m_DiscoInformation.HasFeature(Constants.Disco_Screenboarding_v1) == false)
                    {
                        AlertBar.IconString = "\xF26E"; //Alert Circle
                        AlertBar.Message = string.Format(Bentley.Collaboration.UI.Properties.Resources.ScreenboardingUnsupportedFormat, m_subjectContact.Name);
                        AlertBar.Show();
                    }
                    else if (ScreenShareStatus != SharingDirection.None)
                    {
                        var message = new MessageWindow(Properties.Resources.ActiveScreensharingMessage, Properties.Resources.ActiveScreensharingCaption)
                        {
                            Owner = Window.GetWindow(this),
                            IconString = "\xF05A",
                            IconColor = new SolidColorBrush(Colors.RoyalBlue),
                            ShowCancelButton = true,
                            CancelButtonText = Bentley.Collaboration.UI.Properties.Resources.No,
                            OkButtonText = Bentley.Collaboration.UI.Properties.Resources.Yes
                        };

                        message.OnConfirmationEvent += async (s, btn) =>
                        {
                            SendScreenboardingTerminated();
                        };

                        message.ShowDialog();
                    }
                    else
                    {
                        var conversationScreenboardItem = new ConversationScreenboardItem(new Message(SubjectContact, ExpertAdvisorInformation.CurrentUser,
                            ExpertAdvisorInformation.Room),
                                ScreenboardType.InitiatorRequest);

                        // The request entry is shown before the pending status is sent, and the
                        // DirectUI start is awaited last; a failure in either is logged by the
                        // catch below.
                        ShowConversationItem(conversationScreenboardItem);
                        Managers.ScreenboardManager.Send(Properties.Constants.IQ_STATUS_PENDING, SubjectContact.Jid, ScreenboardItemType.ScreenboardRequest);
    
                        // Create a new thread, otherwise the elapsed timer will block main UI thread
                        await m_RealTimeManager.StartDirectUIAsync();
                    }
                }

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ScreenboardClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ShareScreenboard_Click () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Opens a preview for the chosen screenshot. It returns early unless the sender is a
        /// ListView whose selected item is a ListViewItem with a Bitmap Tag, as built by
        /// ShareScreenshot_Click; sending from the preview goes through
        /// ScreenRegionSelector_OnScreenshotSendEvent.
        /// </summary>
        private void ScreenshotScreen_SelectionChanged(object sender,
            System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (sender == null ||
                    !(sender is System.Windows.Controls.ListView) ||
                    ((System.Windows.Controls.ListView)sender).SelectedItem == null ||
                    !(((System.Windows.Controls.ListView)sender).SelectedItem is System.Windows.Controls.ListViewItem))
                {
                    return;
                }
                var listViewItem = (System.Windows.Controls.ListViewItem)
                    ((System.Windows.Controls.ListView)
                    sender).SelectedItem;

                if (listViewItem.Tag == null ||
                    !(listViewItem.Tag is System.Drawing.Bitmap))
                {
                    return;
                }

                //Before displaying full screen preview
                var previewWindow = new ScreenshotPreviewWindow((System.Drawing.Bitmap)listViewItem.Tag, (ScreenInfo)listViewItem.Content)
                {
                    Owner = Window.GetWindow(this)
                };

                // Each preview is a new window with its own subscription, so its send event
                // reaches SendScreenShot once.
                previewWindow.OnScreenshotSendEvent += ScreenRegionSelector_OnScreenshotSendEvent;

                // ShowDialog blocks, so the popup closes only after the preview window is
                // dismissed.
                previewWindow.ShowDialog();

                FeatureTrackingAPI.MarkFeature(
                    FeatureTrackingAPI.ScreenshotScreenSelectionChanged);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ScreenshotScreen_SelectionChanged () in ConversationControl",
                                       ex);
            }

            // Reached after a shown preview or a logged exception; the early returns above leave
            // the popup open.
            screenshot_Popup.IsOpen = false;
        }

        /// <summary>
        /// Forwards the bitmap chosen in the preview to SendScreenShot and records the feature;
        /// exceptions are logged rather than rethrown.
        /// </summary>
        private void ScreenRegionSelector_OnScreenshotSendEvent(object sender,
                                                                 Bitmap e)
        {
            try
            {
                SendScreenShot(e);
                FeatureTrackingAPI.MarkFeature(
                    FeatureTrackingAPI.ScreenRegionSelectorOnScreenshotSend);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ScreenRegionSelector_OnScreenshotSendEvent () in ConversationControl",
                                       ex);
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
