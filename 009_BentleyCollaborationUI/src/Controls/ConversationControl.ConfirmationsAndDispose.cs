/*
 * Handles confirmation-dialog results that swap a whiteboarding session for screen sharing or
 * screenboarding, tears the control down in Dispose, and resizes the media pane and conversation
 * window. Dispose runs in a fixed order: it detaches manager event handlers, ends active file
 * sharing, audio, screen share, whiteboard and screenboard sessions, then disposes child controls
 * and managers. ToggleVideoVisibility widens the window when the media pane opens and restores the
 * saved width only when no screen share, whiteboard or screenboard session remains.
 * ProcessIceLinkItem routes desktop-share items to the offer, answer or finish handlers. Most
 * methods catch and log exceptions instead of rethrowing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Threading.Tasks;
using Bentley.Collaboration.RealTime;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.UI.Logging;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Managers;
using Bentley.Collaboration.UI.Properties;
using Bentley.Collaboration.UI.Windows;
using Constants = Bentley.Collaboration.UI.Properties.Constants;


namespace Bentley.Collaboration.UI.Controls
{
    public partial class ConversationControl : UserControl, INotifyPropertyChanged, IDisposable
    {
#region Event Management
        private void ScreenShareConfirmation_Closed(object sender, MessageWindowButtons btn)
        {
            // Acts only on a Yes answer while whiteboarding is active, ending whiteboarding before
            // screen sharing starts; any other button, or no active whiteboard, leaves everything
            // unchanged.
            if (btn == MessageWindowButtons.Yes && IsInWhiteboarding)
            {
                TerminateWhiteboarding();
                ProcessScreenShare();
            }
        }

        private void ScreenboardConfirmation_Closed(object sender, MessageWindowButtons btn)
        {
            // Same rule as the screen-share confirmation, but a Yes answer starts screenboarding
            // after whiteboarding ends.
            if (btn == MessageWindowButtons.Yes && IsInWhiteboarding)
            {
                TerminateWhiteboarding();
                InitiateScreenboarding();
            }
        }
#endregion

#region Local Function
        /// <summary>
        /// Because this is async void, a caller of IDisposable.Dispose regains control at the first
        /// await, so the later steps run after Dispose has returned; exceptions cannot reach the
        /// caller and are only logged by the catch below.
        /// </summary>
        public async void Dispose()
        {
            try
            {
                // Unsubscribe all local Actions and Event

                // Unsubscribe file transfer events
                DeInitializeFileTransferEvents();

                // Unsubscribe ScreenboardManager.OnScreenboardItemReceivedEvent/OnScreenboardItemSendedEvent
                ScreenboardManager.OnScreenboardItemSentEvent -= ScreenboardManager_OnScreenboardItemSentEvent;
                // Removing a handler that is not attached has no effect, so these removals do not
                // depend on which sessions were started.
                ScreenboardManager.OnScreenboardItemReceivedEvent -=
                    ScreenboardManager_OnScreenboardItemReceivedEvent;

                // Unsubscribe WhiteboardManager.OnWhiteboardItemReceivedEvent/OnWhiteboardItemSentEvent
                WhiteboardManager.OnWhiteboardItemSentEvent -= WhiteboardManager_OnWhiteboardItemSentEvent;
                WhiteboardManager.OnWhiteboardItemReceivedEvent -= WhiteboardManager_OnWhiteboardItemReceivedEvent;

                // Unsubscribe IceLinkManager.OnIceLinkCallItemReceivedEvent/OnIceLinkCallItemSendedEvent
                IceLinkManager.OnIceLinkCallItemReceivedEvent -= IceLinkManager_OnIceLinkCallItemReceivedEvent;
                IceLinkManager.OnIceLinkCallItemSentEvent -= IceLinkManager_OnIceLinkCallItemSentEvent;

                // Termination Existing FileTransfer
                await m_RealTimeManager.TerminateActiveFileSharing();

                // File-item handlers are detached only after TerminateActiveFileSharing completes,
                // so file items raised while that termination runs can still reach this control.
                IceLinkFileManager.OnIceLinkFileItemReceivedEvent -= IceLinkFileManager_OnIceLinkFileItemReceivedEvent;
                IceLinkFileManager.OnIceLinkFileItemSentEvent -= IceLinkFileManager_OnIceLinkFileItemSentEvent;

                // These handlers are detached from the real-time manager before it is disposed
                // further down.
                m_RealTimeManager.OnConnectionStateChanged -= RealTimeManager_OnConnectionStateChanged;
                m_RealTimeManager.OnFileStatusChanged -= RealTimeManager_OnFileStatusChanged;

                // The current client is global state, and while this handler stays attached the
                // client keeps a reference to this control.
                Globals.ExpertAdvisorInformation.CurrentClient.OnPresenceEvent -= CurrentClient_OnPresenceEvent;

                // Get rid of Audio. 
                if (IsInAudioCall)
                {
                    // The local TerminateAudioCall wrapper logs its own errors, so a failed hangup
                    // does not skip the remaining teardown steps.
                    await TerminateAudioCall();
                }
                // Get rid of ScreenSharing. 
                if (ScreenShareStatus != ScreenShareStatusType.None)
                {
                    await TerminateScreenShare();
                }

                if (ConversationWindowCallPopup.IsOpen)
                {
                    // While the call popup is still open, a Hangup audio item with an empty
                    // payload is sent to the subject contact's Jid.
                    IceLinkManager.Send(string.Empty, m_subjectContact.Jid, IceLinkItemType.Hangup,
                                        IceLinkMediaType.Audio);
                }

                if (IsInWhiteboarding)
                {
                    // Whiteboarding ends synchronously, while screenboarding termination is
                    // awaited.
                    TerminateWhiteboarding();
                }
                if (IsInScreenboarding)
                {
                    await TerminateScreenboarding();
                }

                // Child controls are disposed only after every session above has been ended.
                CallStatusControl.Dispose();
                WhiteboardControl.Dispose();

                // Each manager is disposed only if present, and its field is cleared afterwards.
                if (m_ScreenboardManager != null)
                {
                    m_ScreenboardManager.Dispose();
                    m_ScreenboardManager = null;
                }
                if (m_WhiteboardManager != null)
                {
                    m_WhiteboardManager.Dispose();
                    m_WhiteboardManager = null;
                }
                if (m_RealTimeManager != null)
                {
                    m_RealTimeManager.Dispose();
                    m_RealTimeManager = null;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute Dispose () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Shows a file item in the conversation list and, when the sender supports file sharing
        /// v1, registers the transfer with the real-time manager. An exception before
        /// ShowConversationItem is logged, and the item is then not shown.
        /// </summary>
        async Task ShowConversationFileItem(ConversationFileItem conversationItem)
        {
            try
            {
                // Discovery runs only for the first file item; later items reuse the cached result
                // without checking who sent them.
                if (m_DiscoInformation == null)
                {
                    // Update local DiscoInformation
                    m_DiscoInformation = await DiscoManager.DiscoverInformation(conversationItem.Sender.Jid);
                }

                if (m_DiscoInformation != null && m_DiscoInformation.HasFeature(Constants.Disco_Filesharing_v1))
                {
                    FileItemEventArgs fileItem =
                        m_RealTimeManager.GetCurrentProcessingFileItem(conversationItem.FileTransferArguments.Sid);

                    // Registers the transfer by its Sid only if the real-time manager is not
                    // already tracking it, so a repeated item does not add a duplicate entry.
                    if (fileItem == null)
                    {
                        // Update file item info via RealTimeManager
                        m_RealTimeManager.AddCurrentProcessingFileItem(conversationItem.FileTransferArguments.ToRealTime());
                    }
                }

                // Show FileItem in Conversation list
                ShowConversationItem(conversationItem);
            }

            catch (Exception ex)
            {
                Logging.OperationError("execute ShowConversationFileItem in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Opens or closes the media column, choosing video or the whiteboard control for it, and
        /// widens or restores the conversation window to match.
        /// </summary>
        async Task ToggleVideoVisibility(Visibility visibility)
        {
            try
            {
                MediaMessage = string.Empty;
                VideoCanvas.Visibility = visibility;
                var currentConversationWindow = Globals.ExpertAdvisorInformation.CurrentConversationWindow;

                if (visibility == Visibility.Visible)
                {
                    // An active whiteboard or screenboard takes the pane instead of video, and the
                    // whiteboard control is initialized with the discovery information each time
                    // it is shown.
                    if (IsInWhiteboarding || IsInScreenboarding)
                    {
                        await WhiteboardControl.Initialize(m_DiscoInformation);
                        WhiteboardControl.Visibility = Visibility.Visible;
                        VideoCanvas.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        VideoCanvas.Visibility = Visibility.Visible;
                        WhiteboardControl.Visibility = Visibility.Collapsed;
                    }

                    // For example, a 400-pixel window would become 1000; this happens only if 1000
                    // is below the maximized primary screen width, and the old width is saved for
                    // the restore branch.
                    double currentWindowWidth = currentConversationWindow.Width * 2.5;
                    if (currentWindowWidth < SystemParameters.MaximizedPrimaryScreenWidth)
                    {
                        m_windowLastWidth = currentConversationWindow.Width;
                        currentConversationWindow.Width = currentWindowWidth;
                        // Setting MinWidth to the new width keeps the window from being shrunk
                        // below the widened size.
                        currentConversationWindow.MinWidth = currentConversationWindow.Width;
                    }
                    // Two star units here against the conversation column's one star give video
                    // about two thirds of the width, and never less than 300.
                    VideoColumnDefinition.Width = new GridLength(2, GridUnitType.Star);
                    VideoColumnDefinition.MinWidth = 300;
                }
                else
                {
                    VideoCanvas.Visibility = Visibility.Collapsed;
                    WhiteboardControl.Visibility = Visibility.Collapsed;

                    VideoColumnDefinition.Width = new GridLength(0);
                    VideoColumnDefinition.MinWidth = 0;

                    // Each check is given this control, and the window is restored only if none of
                    // the three reports an existing session.
                    bool isScreenShare = Globals.ExpertAdvisorInformation.CurrentConversationWindow.
                                            CheckExistingScreenSharing(this);
                    bool isWhiteboarding = Globals.ExpertAdvisorInformation.CurrentConversationWindow.
                                            CheckExistingWhiteboarding(this);
                    bool isScreenboarding = Globals.ExpertAdvisorInformation.CurrentConversationWindow.
                                            CheckExistingScreenboarding(this);

                    if (!isScreenShare && !isWhiteboarding && !isScreenboarding)
                    {
                        // More than one contact needs a minimum width of 470; otherwise the
                        // minimum is 300.
                        if (currentConversationWindow.ConversationContacts != null &&
                            currentConversationWindow.ConversationContacts.Count > 1)
                        {
                            currentConversationWindow.MinWidth = 470;
                        }
                        else
                        {
                            currentConversationWindow.MinWidth = 300;
                        }
                        currentConversationWindow.Width = m_windowLastWidth;
                    }
                }

                // The conversation column is reset in both branches so it always keeps one star
                // and at least 250 pixels.
                ConversationColumnDefinition.MinWidth = 250;
                ConversationColumnDefinition.Width = new GridLength(1, GridUnitType.Star);
                Conversations_Border.Visibility = Visibility.Visible;
            }

            catch (Exception ex)
            {
                Logging.OperationError("execute ToggleVideoVisibility () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Opens the media pane, plays the Storyboard_ScreenShareStart resource, then adds a green
        /// call item naming the contact and the start time formatted with EA_TimeFormat.
        /// </summary>
        private async Task ShowScreenSharingHeaderAsync()
        {
            try
            {
                // Show video
                await ToggleVideoVisibility(Visibility.Visible);
                Storyboard storyboard = TryFindResource("Storyboard_ScreenShareStart") as Storyboard;
                storyboard.Begin();

                // The same timestamp is used in the message text and as the call item's time, so
                // the two always agree.
                DateTime startTime = DateTime.Now;
                string stringContent = string.Format(Properties.Resources.ScreenSharingInitiated, m_subjectContact.Name,
                                                     startTime.ToString(Constants.EA_TimeFormat));
                ShowConversationCallItem(stringContent, startTime,
                                         ConversationIconColor.Green, null, "\uF108");
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute ShowScreenSharingHeader () in ConversationControl",
                                       ex);
            }
        }

        /// <summary>
        /// Wraps the real-time manager's audio termination so that failures are logged instead of
        /// propagating to callers such as Dispose.
        /// </summary>
        private async Task TerminateAudioCall()
        {
            try
            {
                await m_RealTimeManager.TerminateAudioCall();
            }
            catch (Exception ex)
            {
                Logging.OperationError(
                    "execute method TerminateAudioCall () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Has no try block, so exceptions from the handlers below reach whoever awaits this task;
        /// item types not listed are ignored.
        /// </summary>
        private async Task ProcessIceLinkItem(ConversationCallItem conversationCallItem)
        {
            switch (conversationCallItem.IceLinkArguments.IceLinkItem.Type)
            {
                case IceLinkItemType.DesktopShareOffer:
                    {
                        // Responder: process call offer
                        await ProcessScreenInitiatorRequestSent(conversationCallItem);
                    }
                    break;

                case IceLinkItemType.DesktopShareAnswer:
                    {
                        // Responder: process call accept
                        await ProcessScreenResponderAcceptSent(conversationCallItem);
                    }
                    break;

                // A hangup, a declined share and a finished share all go through the same finish
                // handler.
                case IceLinkItemType.Hangup:
                case IceLinkItemType.DesktopShareNegative:
                case IceLinkItemType.DesktopShareFinish:
                    {
                        await ProcessScreenFinishRequestSent(conversationCallItem);
                    }
                    break;
            }
        }
#endregion
    }
}
