using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.RealTime.Models;
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Managers;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Properties;
using Bentley.Collaboration.UI.Utilities;
using Bentley.Collaboration.UI.Windows;

namespace Bentley.Collaboration.UI.Controls
{
    /// <summary>
    /// Interaction logic for ConversationControl.xaml
    /// </summary>
    public partial class ConversationControl : UserControl, INotifyPropertyChanged, IDisposable
    {
        #region Events Handlers
        /// <summary>
        /// Executes the <see cref="VoiceChat_Click" /> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private async void VoiceChat_Click(object sender, EventArgs e)
        {
            // Toggle: a click while in an audio call ends it, otherwise it starts one. Exceptions
            // from either path are logged rather than rethrown, because an async void handler has
            // no caller to catch them.
            try
            {
                if (IsInAudioCall)
                {
                    // Awaited so the call is fully torn down before the handler returns. The
                    // return keeps the same click from starting a new call.
                    await TerminateAudioCall();
                    return;
                }

                InitiateAudioCall();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event VoiceChat_Click () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Delegate HandleEventHandler for the <see cref="MessageWindow.OnConfirmationEvent" /> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="btn">The button that was pressed.</param>
        private async void OnShareScreen(object sender, MessageWindowButtons btn)
        {
            // IsInScreenboarding is checked again because the state may have changed while the
            // dialog was open. If screenboarding has already ended, confirming does nothing.
            if (btn == MessageWindowButtons.Ok && IsInScreenboarding)
            {
                // Screenboarding must finish terminating before screen sharing starts, so both
                // sessions are never active at once.
                await TerminateScreenboarding();
                ProcessScreenShare();
            }
        }
        
        /// <summary>
        /// Executes the <see cref="ShareScreen_Click" /> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private async void ShareScreen_Click(object sender, EventArgs e)
        {
            try
            {
                // Screenboarding and screen sharing are mutually exclusive. The user is asked to
                // end screenboarding first, and the share only starts from OnShareScreen after Ok.
                if (IsInScreenboarding)
                {
                    //Message to suggest user to close screenboard if they want to screenshare
                    MessageWindow shareScreenboardingWindow = new MessageWindow(Properties.Resources.ActiveScreenboardingMessage, Properties.Resources.ActiveScreenboardingCaption);
                    shareScreenboardingWindow.Owner = Window.GetWindow(this);
                    shareScreenboardingWindow.IconString = "\uF05A";
                    shareScreenboardingWindow.IconColor = new SolidColorBrush(Colors.RoyalBlue);
                    shareScreenboardingWindow.ShowCancelButton = true;
                    shareScreenboardingWindow.CancelButtonText = Properties.Resources.No;
                    shareScreenboardingWindow.OkButtonText = Properties.Resources.Yes;
                    // The follow-up work happens in the confirmation handler, not here. ShowDialog
                    // is modal, so this handler waits until the dialog closes.
                    shareScreenboardingWindow.OnConfirmationEvent += OnShareScreen;
                    shareScreenboardingWindow.ShowDialog();
                    // Return so nothing further runs on this click. Answering No leaves the
                    // screenboarding session untouched.
                    return;
                }

                // Any direction other than None means a share is active, so this click stops it
                // instead of starting one.
                if (ScreenShareStatus != SharingDirection.None)
                {
                    // The conversations panel may have been toggled during the share. Flip its
                    // visibility and the flag back so the panel is restored before the share ends.
                    if (m_conversationToggled)
                    {
                        ToggleConversationsVisibility(!(Conversations_Border.Visibility == Visibility.Visible) ? Visibility.Visible : Visibility.Collapsed);
                        m_conversationToggled = !m_conversationToggled;
                    }
                    // Feature tracking is marked only after termination completes. If it throws,
                    // the catch below skips the tracking call.
                    await TerminateScreenShare();
                    FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ShareScreenStopClicked);
                    return;
                }

                //If another conversation is screen sharing show an alert bar and do not start screen share.
                if (ExpertAdvisorInformation.CurrentConversationWindow.CheckExistingScreenSharing(this))
                {
                    AlertBar.IconString = "\uF26E";
                    AlertBar.Message = Properties.Resources.ScreenSharingExisitingSession;
                    AlertBar.Show();
                }
                else if (IsInWhiteboarding)
                {
                    //Message to suggest user to close whiteboard if they want to screenshare
                    MessageWindow shareWhiteboardingWindow = new MessageWindow(Properties.Resources.ActiveWhiteboardingMessage, Properties.Resources.ActiveWhiteboardingCaption);
                    shareWhiteboardingWindow.Owner = Window.GetWindow(this);
                    shareWhiteboardingWindow.IconString = "\uF05A";
                    shareWhiteboardingWindow.IconColor = new SolidColorBrush(Colors.RoyalBlue);
                    shareWhiteboardingWindow.ShowCancelButton = true;
                    shareWhiteboardingWindow.CancelButtonText = Properties.Resources.No;
                    shareWhiteboardingWindow.OkButtonText = Properties.Resources.Yes;
                    // Confirmation is routed to OnShareScreenWhiteboardConfirmation, which decides
                    // whether to leave whiteboarding and start the share.
                    shareWhiteboardingWindow.OnConfirmationEvent += OnShareScreenWhiteboardConfirmation;
                    shareWhiteboardingWindow.ShowDialog();
                }
                //Only if screen share is not already started, we can share.
                else if (ScreenShareStatus == SharingDirection.None)
                    ProcessScreenShare();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ShareScreen_Click () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Delegate HandleEventHandler for the <see cref="MessageWindow.OnConfirmationEvent" /> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="btn">The button that was pressed.</param>
        private async void OnWhiteboardScreenboardConfirmation(object sender, MessageWindowButtons btn)
        {
            // Ok alone is not enough; screenboarding must still be active when the dialog closes.
            // Termination is awaited before whiteboarding starts so the two never overlap.
            if (btn == MessageWindowButtons.Ok && IsInScreenboarding)
            {
                await TerminateScreenboarding();
                InitiateWhiteboarding();
            }
        }

        /// <summary>
        /// Delegate HandleEventHandler for the <see cref="MessageWindow.OnConfirmationEvent" /> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="btn">The button that was pressed.</param>
        private async void OnWhiteboardScreenShareConfirmation(object sender, MessageWindowButtons btn)
        {
            // Confirm only acts if a share is still running when the dialog closes.
            if (btn == MessageWindowButtons.Ok && ScreenShareStatus != SharingDirection.None)
            {
                await TerminateScreenShare();
                // ScreenShareStatus is reset to None right after termination, before whiteboarding
                // starts.
                ScreenShareStatus = SharingDirection.None;
                InitiateWhiteboarding();
            }
        }

        /// <summary>
        /// Delegate HandleEventHandler for the <see cref="MessageWindow.OnConfirmationEvent" /> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="btn">The button that was pressed.</param>
        private async void OnShareScreenboard(object sender, MessageWindowButtons btn)
        {
            // The same pattern as the whiteboard case: stop the share, reset the status, then
            // start screenboarding.
            if (btn == MessageWindowButtons.Ok && ScreenShareStatus != SharingDirection.None)
            {
                await TerminateScreenShare();
                ScreenShareStatus = SharingDirection.None;
                InitiateScreenboarding();
            }
        }

        /// <summary>
        /// Executes the <see cref="ShareScreenboard_Click" /> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private async void ShareScreenboard_Click(object sender, EventArgs e)
        {
            try
            {
                // Uncheck the more button first, so it is unchecked on every path out of this
                // handler, including the early returns.
                more_Button.IsChecked = false;

                // With no discovery information the peer is treated as unsupported, so
                // screenboarding is never started without a confirmed feature.
                if (m_DiscoInformation == null || !m_DiscoInformation.HasFeature(Constants.Disco_Screenboarding_v1))
                {
                    AlertBar.IconString = "\uF26E";
                    AlertBar.Message = string.Format(Properties.Resources.ScreenboardingUnsupportedFormat, m_subjectContact.Name);
                    AlertBar.Show();
                    return;
                }
                
                // Toggle: a click during screenboarding ends it.
                if (IsInScreenboarding)
                {
                    await TerminateScreenboarding();
                    return;
                }

                // An active screen share or whiteboard session each needs user confirmation before
                // screenboarding. Both branches return, so InitiateScreenboarding below runs only
                // when neither is active.
                if (ScreenShareStatus != SharingDirection.None)
                {
                    //Message to suggest user to close screenshare if they want to screenboard
                    MessageWindow shareScreenboardingWindow = new MessageWindow(Properties.Resources.ActiveScreensharingMessage, Properties.Resources.ActiveScreensharingCaption);
                    shareScreenboardingWindow.Owner = Window.GetWindow(this);
                    shareScreenboardingWindow.IconString = "\uF05A";
                    shareScreenboardingWindow.IconColor = new SolidColorBrush(Colors.RoyalBlue);
                    shareScreenboardingWindow.ShowCancelButton = true;
                    shareScreenboardingWindow.CancelButtonText = Properties.Resources.No;
                    shareScreenboardingWindow.OkButtonText = Properties.Resources.Yes;
                    shareScreenboardingWindow.OnConfirmationEvent += OnShareScreenboard;
                    shareScreenboardingWindow.ShowDialog();
                    return;
                }
                else if (IsInWhiteboarding)
                {
                    //Message to suggest user to close whiteboard if they want to screenboard
                    MessageWindow shareWhiteboardingWindow = new MessageWindow(Properties.Resources.ActiveWhiteboardingMessage, Properties.Resources.ActiveWhiteboardingCaption);
                    shareWhiteboardingWindow.Owner = Window.GetWindow(this);
                    shareWhiteboardingWindow.IconString = "\uF05A";
                    shareWhiteboardingWindow.IconColor = new SolidColorBrush(Colors.RoyalBlue);
                    shareWhiteboardingWindow.ShowCancelButton = true;
                    shareWhiteboardingWindow.CancelButtonText = Properties.Resources.No;
                    shareWhiteboardingWindow.OkButtonText = Properties.Resources.Yes;
                    shareWhiteboardingWindow.OnConfirmationEvent += OnShareScreenboardWhiteboardConfirmation;
                    shareWhiteboardingWindow.ShowDialog();
                    return;
                }
                InitiateScreenboarding();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ShareScreenboard_Click () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Executes the <see cref="CancelFile_MouseDown" /> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private async void CancelFile_MouseDown(object sender, EventArgs e)
        {
            try
            {
                // The TextBlock's Tag carries the key of the file item. A sender that is not a
                // TextBlock, or a null Tag, throws here and is only logged.
                string tag = ((TextBlock)sender).Tag.ToString();
                ConversationFileItem fileItem = GetConversationFileItem(tag);
                
                // An unknown key does nothing, but feature tracking below still records the click.
                if( fileItem != null )
                {
                    // The item is marked as not accepted and canceled before any protocol work, so
                    // its canceled state holds even if a later step throws.
                    fileItem.FileTransferArguments.Accept = false;
                    fileItem.FileTransferArguments.Status = FileUITransferStatus.Canceled;
                    // Peers advertising the file-sharing feature go through the real-time path.
                    // Other peers fall back to the file provider's Abort.
                    if(m_DiscoInformation != null && m_DiscoInformation.HasFeature(Constants.Disco_Filesharing_v1))
                    {
                        // The real-time manager keeps its own item for an in-progress transfer.
                        // That item must also be marked Canceled, not only the UI item.
                        FileItemEventArgs curr = m_RealTimeManager.GetCurrentProcessingFileItem(tag);
                        if (curr != null)
                            curr.Status = FileUITransferStatus.Canceled;

                        // As sender, a Cancel message is sent to the peer; the file at
                        // Directory/FileName is the user's own and is kept. As receiver, the file
                        // share session is terminated instead.
                        if (fileItem.FileTransferArguments.Direction == FileTransferDirection.Sending)
                        {
                            IceLinkFileManager.Send(fileItem.FileTransferArguments.Sid, fileItem.Sender.Jid, IceLinkFileItemType.Cancel);
                        }
                        else
                            await TerminateFileShare(fileItem.FileTransferArguments.Sid);
                    }
                    else
                    {
                      ExpertAdvisorInformation.CurrentFileProvider.Abort(fileItem.FileTransferArguments.ToMatrix());
                    }
                }

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.CancelFileMouseDown);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event CancelFile_MouseDown () in ConversationControl", ex);
            }
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Executes the <see cref="IceLinkManager.OnIceLinkCallItemReceivedEvent" /> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private async void IceLinkManager_OnIceLinkCallItemReceivedEvent(object sender, ConversationCallEventArgs e)
        {
            try
            {
                // Another subscriber may already have handled this signal. Skipping it prevents
                // duplicate processing.
                if (e.Handled)
                    return;

                // Only signals from this control's contact are processed. Comparing bare JIDs
                // matches regardless of resource.
                if (e.ConversationCallItem.Sender.Jid.Bare.Equals(SubjectContact.Jid.Bare))
                {
                    // A video start request is refused while whiteboarding. Marking it Handled
                    // stops further processing of the request.
                    if (e.ConversationCallItem.IceLinkArguments.IceLinkItem.MediaType == IceLinkMediaType.Video &&
                            e.ConversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.RequestStart)
                    {
                        if (IsInWhiteboarding)
                        {
                            IceLinkManager.Send("", m_subjectContact.Jid, IceLinkItemType.DenyVideo, IceLinkMediaType.Video);
                            e.Handled = true;
                            return;

                        }
                    }

                    switch (e.ConversationCallItem.IceLinkArguments.IceLinkItem.MediaType)
                    {
                        case IceLinkMediaType.Audio:
                            {
                                ProcessAudioIcelinkItemReceived(e.ConversationCallItem);

                                break;
                            }
                        case IceLinkMediaType.Video:
                            {
                                // Video signals serve both screenboarding and screen sharing, so
                                // the current mode decides which processor gets them.
                                if (IsInScreenboarding)
                                {
                                    ProcessScreenboardIcelinkItemReceived(e.ConversationCallItem);
                                }
                                else
                                {
                                    await ProcessScreenIcelinkItemReceived(e.ConversationCallItem);
                                }

                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event IceLinkManager_OnIceLinkCallItemReceivedEvent () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Executes the <see cref="IceLinkManager.OnIceLinkCallItemSentEvent" /> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private async void IceLinkManager_OnIceLinkCallItemSentEvent(object sender, ConversationCallEventArgs e)
        {
            try
            {
                // Sent signals follow the same rules as received ones: skip handled ones, match
                // the contact by bare JID, and route video by screenboarding mode.
                if (e.Handled)
                    return;

                if (e.ConversationCallItem.Sender.Jid.Bare.Equals(SubjectContact.Jid.Bare))
                {
                    switch (e.ConversationCallItem.IceLinkArguments.IceLinkItem.MediaType)
                    {
                        case IceLinkMediaType.Audio:
                            {
                                ProcessAudioIcelinkItemSent(e.ConversationCallItem);

                                break;
                            }
                        case IceLinkMediaType.Video:
                            {
                                if (IsInScreenboarding)
                                {
                                   ProcessScreenboardIcelinkItemSent(e.ConversationCallItem);
                                }
                                else
                                {
                                    await ProcessScreenIcelinkItemSent(e.ConversationCallItem);
                                }

                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event IceLinkManager_OnIceLinkCallItemSentEvent () in ConversationControl", ex);
            }
        }
        #endregion
    }
}
