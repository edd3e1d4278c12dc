/*
 * Turns real-time audio call, screen-sharing, whiteboard and screenboard events for one
 * conversation into chat entries, and starts or stops the matching sessions. Incoming and outgoing
 * IceLink items are routed by their item type (Start, Accept, Stop, Busy, Decline, NoResponse) to
 * per-case handlers. These handlers pick a resource string, set the icon colour and hand the item
 * to ShowConversationItem. The audio handlers share the m_MusicPlayer field for the dial tone, and
 * they stop it, together with an end storyboard, once no audio request or call notification
 * remains open. Session start and stop requests go through m_RealTimeManager, m_WhiteboardManager
 * and m_ScreenboardManager; the awaited public Terminate methods report and display errors, while
 * the private Initiate methods only log them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Managers;
using Bentley.Collaboration.UI.Properties;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Windows;
using Bentley.Collaboration.UI.Utilities;
using Bentley.Collaboration.RealTime;
using Bentley.Collaboration.RealTime.Models;
using System.Threading.Tasks;
using System.ComponentModel;

namespace Bentley.Collaboration.UI.Controls
{
    /// <summary>
    /// Interaction logic for ConversationControl.xaml
    /// </summary>
    public partial class ConversationControl : UserControl, INotifyPropertyChanged
    {
        #region audio call member functions
        /// <summary>
        /// Builds the chat entry for an audio call this side ended, declined or let time out, and
        /// is also reused when the connection fails. The text starts as the generic disconnected
        /// message and is replaced only when IceLinkArguments is present and names Stop, Decline or
        /// NoResponse. Any other type, or a null IceLinkArguments as passed from the Failed
        /// connection case, keeps the disconnected text.
        /// </summary>
        private void ProcessAudioFinishRequestSent(ConversationCallItem conversationCallItem)
        {
            // The end animation and dial-tone stop run only when the conversation window has no
            // other pending audio request and no call notification is showing, so finishing one
            // call does not silence a tone that still belongs to another.
            if(!(ExpertAdvisorInformation.CurrentConversationWindow.CheckExistingAudioCallRequests() || ExpertAdvisorInformation.CurrentCallNotification != null))
            {
                var storyboard = TryFindResource("Storyboard_VoiceCallEnd") as Storyboard;
                storyboard.Begin();
                StopDailtone();
            }

            // Red marks the call as over; it is set before the text so every branch below shares
            // it.
            conversationCallItem.IconColor = ConversationIconColor.Red;
            conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallDisconnected, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));

            if (conversationCallItem.IceLinkArguments != null)
            {
                var icelinkItemType = conversationCallItem.IceLinkArguments.IceLinkItem.Type;

                if (icelinkItemType == IceLinkItemType.Stop)
                {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallEnded, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                }
                else if (icelinkItemType == IceLinkItemType.Decline)
                {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallDeclineSent, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                }
                else if (icelinkItemType == IceLinkItemType.NoResponse)
                {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallNoResponseSent, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                }
            }

            ShowConversationItem(conversationCallItem);
        }

        /// <summary>
        /// Routes a received audio IceLink item by type: Start goes to the incoming-request
        /// handler, and Stop, Busy, Decline and NoResponse go to the finish handler. Other types,
        /// such as Accept, produce no chat entry here. IceLinkArguments must be non-null, because
        /// its item is read without a check.
        /// </summary>
        private void ProcessAudioIcelinkItemReceived(ConversationCallItem conversationCallItem)
        {
            if (conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.Start)
            {
                ProcessAudioInitiatorRequestReceived(conversationCallItem);
            }
            else if (conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.Stop
                || conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.Busy
                || conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.Decline
                || conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.NoResponse)
            {
                ProcessAudioFinishRequestReceived(conversationCallItem);
            }
        }

        /// <summary>
        /// With no error, the popup and the incoming-call entry appear only if the conversation
        /// window is active and its selected tab holds this control; otherwise the request adds
        /// nothing here. An error on the arguments is shown as a red no-response entry instead,
        /// whatever window or tab is in front.
        /// </summary>
        private void ProcessAudioInitiatorRequestReceived(ConversationCallItem conversationCallItem)
        {
            if(conversationCallItem.IceLinkArguments.Error == null)
            {
                if (ExpertAdvisorInformation.CurrentConversationWindow.IsActive &&
                    ExpertAdvisorInformation.CurrentConversationWindow.SelectedTab != null &&
                    ExpertAdvisorInformation.CurrentConversationWindow.SelectedTab.Control == this)
                {
                    ConversationWindowCallPopup.Show();

                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallIncoming, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));

                    ShowConversationItem(conversationCallItem);
                }
            }
            else
            {
                conversationCallItem.IconColor = ConversationIconColor.Red;
                conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallNoResponseReceived, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));

                ShowConversationItem(conversationCallItem);
            }
        }

        /// <summary>
        /// Mirror of ProcessAudioFinishRequestSent for items that came from the other party, so it
        /// uses the received-side strings and also handles Busy. The same guard decides whether the
        /// end animation plays and the dial tone stops.
        /// </summary>
        private void ProcessAudioFinishRequestReceived(ConversationCallItem conversationCallItem)
        {

            if (!(ExpertAdvisorInformation.CurrentConversationWindow.CheckExistingAudioCallRequests() || ExpertAdvisorInformation.CurrentCallNotification != null))
            {
                var storyboard = TryFindResource("Storyboard_VoiceCallEnd") as Storyboard;
                storyboard.Begin();
                StopDailtone();
            }

            conversationCallItem.IconColor = ConversationIconColor.Red;
            conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallDisconnected, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));

            if (conversationCallItem.IceLinkArguments != null)
            {
                var icelinkItemType = conversationCallItem.IceLinkArguments.IceLinkItem.Type;

                if (icelinkItemType == IceLinkItemType.Stop)
                {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallEnded, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                    
                    // A Stop from the other party can arrive while the incoming-call popup is
                    // still open; hiding it here removes the answer prompt for a call that has
                    // ended.
                    if (ConversationWindowCallPopup.IsOpen)
                    {
                        ConversationWindowCallPopup.Hide();
                    }
                }
                else if (icelinkItemType == IceLinkItemType.Busy)
                {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallBusy, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                }
                else if (icelinkItemType == IceLinkItemType.Decline)
                {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallDeclineReceived, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                }
                else if (icelinkItemType == IceLinkItemType.NoResponse)
                {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallNoResponseReceived, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                }
            }

            ShowConversationItem(conversationCallItem);
        }

        /// <summary>
        /// Reacts to the audio connection's state. Connecting stops the dial tone, Connected adds a
        /// green entry stamped with the current local time, and Failed is handled as a finish sent
        /// by this side.
        /// </summary>
        private void ProcessAudioConnectionStateChanged(ConnectionItem connectionItem)
        {
            if (connectionItem.State == ConnectionStateItem.Connecting)
            {
                StopDailtone();
            }
            else if (connectionItem.State == ConnectionStateItem.Connected)
            {
                // One DateTime value feeds both the formatted text and the item time, so the shown
                // time and the stored time cannot differ.
                DateTime now = DateTime.Now;

                string displayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallConnected, this.SubjectContact.Name, now.ToString(Constants.EA_TimeFormat));
                // Green marks a live call, in contrast to the red used for every ended one in this
                // file.
                ShowConversationCallItem(displayText, now, ConversationIconColor.Green, null, "\uF095");
            }
            else if (connectionItem.State == ConnectionStateItem.Failed)
            {
                // Indirectly finish stream when connection fails.

                // Compose the call time message.
                ConversationCallItem conversationCallItem = new ConversationCallItem()
                {
                    Time = DateTime.Now,
                    Sender = this.SubjectContact
                };
                // The item has no IceLinkArguments, so the finish handler keeps the generic
                // disconnected text, and setting SubjectContact as sender puts the other party's
                // name into it.
                ProcessAudioFinishRequestSent(conversationCallItem);
            }
        }

        /// <summary>
        /// Public entry for ending the audio call; errors from the manager are reported through
        /// FaultHandler and then shown to the user instead of propagating to the caller.
        /// </summary>
        public async Task TerminateAudioCall()
        {
            try
            {
                await m_RealTimeManager.TerminateAudioCall();
            }
            catch (Exception ex)
            {
                 FaultHandler.GenericFaultReport(System.Reflection.MethodInfo.GetCurrentMethod(), ex);
                 CollaborationException.DisplayCollaborationException(ex);
             }
        }
        
        /// <summary>
        /// Starts an audio call through the real-time manager; a synchronous exception is only
        /// logged, so the caller gets no sign of failure.
        /// </summary>
        private void InitiateAudioCall()
        {
            try
            {
                m_RealTimeManager.InitiateAudioCall();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method InitiateAudioCall () in ConversationControl", ex);
            }
        }

        //停止拨打电话
        private void StopDailtone()
      {
            // Repeated calls do nothing after the first, because m_MusicPlayer is cleared after
            // disposal, and PlayDailtone can then create a new player. If Stop or Dispose throws,
            // the exception is logged and the field keeps the old player.
            try
            {
                if (m_MusicPlayer != null)
                {
                    m_MusicPlayer.Stop();
                    m_MusicPlayer.Dispose();
                    m_MusicPlayer = null;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event StopDailtone () in ConversationControl", ex);
            }
        }

        //播放拨打电话音乐
        private void PlayDailtone()
        {
            // Stops any current player first so only one dial tone plays, and the previous player
            // is disposed before m_MusicPlayer is replaced. The tone file comes from the user
            // settings path; a failure to create or start the player is only logged.
            try
            {
                StopDailtone();
                m_MusicPlayer = new MusicPlayer(ExpertAdvisorSettings.UserSettings.DialTonePath);
                m_MusicPlayer.Play();
            }
            catch(Exception ex)
            {
                Logging.OperationError("execute event PlayDailtone () in ConversationControl", ex);
            }            
        }

        #endregion

        #region screen share member functions
        /// <summary>
        /// Starts screen sharing. EnsureDesiredVideoSource supplies the screens; with exactly one,
        /// sharing starts at once. With any other count, for example two monitors giving a count of
        /// 2, or none at all, the user picks a screen in ScreenSelectionWindow first.
        /// </summary>
        private void ProcessScreenShare()
        {
            List<ScreenInfo> screenInfos = DeviceManager.Instance.EnsureDesiredVideoSource();
            if (screenInfos.Count == 1)
            {
                // The canvas and ShowLocalScreen are set on the manager before
                // InitiateScreenShare, so the session uses this control's VideoCanvas and does not
                // show the local screen.
                m_RealTimeManager.VideoCanvas = VideoCanvas;
                m_RealTimeManager.ShowLocalScreen = false;
                InitiateScreenShare();
                // InitiateScreenShare catches its own exceptions, so the feature is marked even
                // when starting the share failed.
                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ScreenShareStartClicked);
            }
            else
            {
                var screenSelectionWindow = new ScreenSelectionWindow(screenInfos);
                // The handler is attached before ShowDialog because ShowDialog blocks until the
                // window closes. Errors are caught inside the handler because they are raised from
                // the window's event rather than from this method.
                screenSelectionWindow.OnScreenSelectedEvent += (s, arg) =>
                {
                    try
                    {
                        // A screen-sharing session already running in the conversation window
                        // prevents a second one, and the alert bar tells the user instead.
                        if (ExpertAdvisorInformation.CurrentConversationWindow.CheckExistingScreenSharing())
                        {
                            AlertBar.IconString = "\uF26E";
                            AlertBar.Message = Bentley.Collaboration.UI.Properties.Resources.ScreenSharingExisitingSessionSameUser;
                            AlertBar.Show();
                        }
                        else
                        {
                            //Set desired screen
                            DeviceManager.Instance.DesiredVideoSource = arg;

                            // This is the same manager set-up as the single-screen path, applied
                            // only after the chosen screen has been stored on DeviceManager.
                            m_RealTimeManager.VideoCanvas = VideoCanvas;
                            m_RealTimeManager.ShowLocalScreen = false;
                            InitiateScreenShare();
                            FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ScreenShareStartClicked);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.OperationError("execute event OnScreenSelectedEvent () in ConversationControl", ex);
                    }
                };

                // Owning the dialog by this control's window keeps it in front of that window.
                screenSelectionWindow.Owner = Window.GetWindow(this);
                screenSelectionWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Handles an IceLink item this side sent for screen sharing. Any current screen share is
        /// terminated first and awaited, for every item type; then Start, Accept or the finishing
        /// types are dispatched. The types are exclusive, so at most one of the three checks runs,
        /// and Busy or any other type only causes the termination.
        /// </summary>
        private async Task ProcessScreenIcelinkItemSent(ConversationCallItem conversationCallItem)
        {
            await m_RealTimeManager.TerminateScreenShare();
            
            IceLinkItemType icelinkItemType = conversationCallItem.IceLinkArguments.IceLinkItem.Type;
            if (icelinkItemType == IceLinkItemType.Start)
            {
                await ProcessScreenInitiatorRequestSent(conversationCallItem);
            }

            if (icelinkItemType == IceLinkItemType.Accept)
            {
               await ProcessScreenResponderAcceptSent(conversationCallItem);
            }

            if (icelinkItemType == IceLinkItemType.Stop
                || icelinkItemType == IceLinkItemType.Decline
                || icelinkItemType == IceLinkItemType.NoResponse)
            {
                await ProcessScreenFinishRequestSent(conversationCallItem);
            }
        }

        private async Task ProcessScreenInitiatorRequestSent(ConversationCallItem conversationCallItem)
        {
            await Task.Factory.StartNew(() => {});
        }

        private async Task ProcessScreenResponderAcceptSent(ConversationCallItem conversationCallItem)
        {
            await Task.Factory.StartNew(() => { });
        }

        /// <summary>
        /// Red entry for a screen share this side finished. Unlike the audio handlers, it formats
        /// with SubjectContact's name rather than the item's sender. Stop keeps the default stop
        /// text, while Decline and NoResponse replace it. The second argument to
        /// ShowConversationItem is true here, unlike every other entry in this file.
        /// </summary>
        private async Task ProcessScreenFinishRequestSent(ConversationCallItem conversationCallItem)
        {
            conversationCallItem.IconColor = ConversationIconColor.Red;
            conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.VoiceCallStop, SubjectContact.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));

            if (conversationCallItem.IceLinkArguments != null)
            {
                var icelinkItemType = conversationCallItem.IceLinkArguments.IceLinkItem.Type;

                if (icelinkItemType == IceLinkItemType.Decline)
                {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallDeclineSent, SubjectContact.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                }
                else if (icelinkItemType == IceLinkItemType.NoResponse)
                {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallNoResponseSent, SubjectContact.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                }
            }
            ShowConversationItem(conversationCallItem, true);
        }

        /// <summary>
        /// Received-side router for screen sharing. Like the sent side, it first awaits termination
        /// of any current screen share, then sends Start to the incoming handler and Stop, Busy,
        /// Decline and NoResponse to the finish handler.
        /// </summary>
        private async Task ProcessScreenIcelinkItemReceived(ConversationCallItem conversationCallItem)
        {
            await m_RealTimeManager.TerminateScreenShare();

            if (conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.Start)
            {
                await ProcessScreenInitiatorRequestReceived(conversationCallItem);
            }
            else if (conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.Stop
                || conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.Busy
                || conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.Decline
                || conversationCallItem.IceLinkArguments.IceLinkItem.Type == IceLinkItemType.NoResponse)
            {
                await ProcessScreenFinishRequestReceived(conversationCallItem);
            }
        }

        /// <summary>
        /// An incoming share request shows text with only the sender's name and no time, and its
        /// icon colour is left as given. An error on the arguments gives a red no-response entry
        /// named after SubjectContact.
        /// </summary>
        private async Task ProcessScreenInitiatorRequestReceived(ConversationCallItem conversationCallItem)
        {
            if(conversationCallItem.IceLinkArguments.Error == null)
            {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.ScreenSharingIncoming, conversationCallItem.Sender.Name);
                    ShowConversationItem(conversationCallItem);
            }
            else
            {
                conversationCallItem.IconColor = ConversationIconColor.Red;
                conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallNoResponseReceived, SubjectContact.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));

                ShowConversationItem(conversationCallItem);
            }
            await Task.Factory.StartNew(() => { });
        }

        /// <summary>
        /// Same text choice as the received audio finish handler, but without the end animation,
        /// dial tone or popup handling.
        /// </summary>
        private async Task ProcessScreenFinishRequestReceived(ConversationCallItem conversationCallItem)
        {
            conversationCallItem.IconColor = ConversationIconColor.Red;
            conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallDisconnected, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));

            if (conversationCallItem.IceLinkArguments != null)
            {
                var icelinkItemType = conversationCallItem.IceLinkArguments.IceLinkItem.Type;

                if (icelinkItemType == IceLinkItemType.Stop)
                {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallEnded, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                }
                else if (icelinkItemType == IceLinkItemType.Busy)
                {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallBusy, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                }
                else if (icelinkItemType == IceLinkItemType.Decline)
                {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallDeclineReceived, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                }
                else if (icelinkItemType == IceLinkItemType.NoResponse)
                {
                    conversationCallItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.CallNoResponseReceived, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                }
            }

            ShowConversationItem(conversationCallItem);

            await Task.Factory.StartNew(() => { });
        }

        private async Task ProcessScreenConnectionStateChanged(Bentley.Collaboration.RealTime.Models.ConnectionItem connectionItem)
        {
            await Task.Factory.StartNew(() => { });
        }

        /// <summary>
        /// Public stop for screen sharing, with the same report-and-display error handling as
        /// TerminateAudioCall.
        /// </summary>
        public async Task TerminateScreenShare()
        {
            try
            {
                await m_RealTimeManager.TerminateScreenShare();
            }
            catch (Exception ex)
            {
                 FaultHandler.GenericFaultReport(System.Reflection.MethodInfo.GetCurrentMethod(), ex);
                 CollaborationException.DisplayCollaborationException(ex);
             }
        }

        /// <summary>
        /// Only logs a synchronous failure; both callers set the canvas and the local-screen flag
        /// on the manager before calling this.
        /// </summary>
        private void InitiateScreenShare()
        {
            try
            {
                m_RealTimeManager.InitiateScreenShare();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method InitiateScreenShare () in ConversationControl", ex);
            }
        }
        #endregion

        #region whiteboarding member functions
        /// <summary>
        /// Starts a whiteboard session through m_WhiteboardManager; an exception is logged and not
        /// passed on.
        /// </summary>
        private void InitiateWhiteboarding()
        {
            try
            {
                m_WhiteboardManager.InitiateWhiteboarding();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method InitiateWhiteboarding () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Public, but unlike the other public Terminate methods it only logs errors and returns
        /// void, so callers cannot await it or see a failure.
        /// </summary>
        public void TerminateWhiteboarding()
        {
            try
            {
                m_WhiteboardManager.TerminateWhiteboarding();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method TerminateWhiteboarding () in ConversationControl", ex);
            }
        }

        private async Task ProcessWhiteboardInitiatorRequestSent(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            await Task.Factory.StartNew(() => { });
        }

        /// <summary>
        /// The local WhiteboardControl starts before the connected entry is shown; the received
        /// accept follows the same order.
        /// </summary>
        private async Task ProcessWhiteboardResponderAcceptSent(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            WhiteboardControl.Start();

            conversationWhiteboardItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.WhiteboardConnected, conversationWhiteboardItem.Sender.Name, conversationWhiteboardItem.Time.ToString(Constants.EA_TimeFormat));
            ShowConversationItem(conversationWhiteboardItem);
            await Task.Factory.StartNew(() => { });
        }

        /// <summary>
        /// The stop text uses SubjectContact's name here, while the received stop uses the item's
        /// sender.
        /// </summary>
        private async Task ProcessWhiteboardFinishRequestSent(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            conversationWhiteboardItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.WhiteboardStop, SubjectContact.Name, conversationWhiteboardItem.Time.ToString(Constants.EA_TimeFormat));
            ShowConversationItem(conversationWhiteboardItem);

            await Task.Factory.StartNew(() => { });
        }

        /// <summary>
        /// The incoming invitation text carries only the sender's name, with no time.
        /// </summary>
        private async Task ProcessWhiteboardInitiatorRequestReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            conversationWhiteboardItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.WhiteboardIncoming, conversationWhiteboardItem.Sender.Name);
            ShowConversationItem(conversationWhiteboardItem);

            await Task.Factory.StartNew(() => { });
        }

        /// <summary>
        /// Unlike the other whiteboard handlers, this one is synchronous and returns void.
        /// </summary>
        private void ProcessWhiteboardResponderAcceptReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            WhiteboardControl.Start();

            conversationWhiteboardItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.WhiteboardConnected, conversationWhiteboardItem.Sender.Name, conversationWhiteboardItem.Time.ToString(Constants.EA_TimeFormat));
            ShowConversationItem(conversationWhiteboardItem);
        }

        private async Task ProcessWhiteboardFinishRequestReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            conversationWhiteboardItem.DisplayText = string.Format(Bentley.Collaboration.UI.Properties.Resources.WhiteboardStop, conversationWhiteboardItem.Sender.Name, conversationWhiteboardItem.Time.ToString(Constants.EA_TimeFormat));
            ShowConversationItem(conversationWhiteboardItem);

            await Task.Factory.StartNew(() => { });
        }
        #endregion

        #region screenboarding member functions
        /// <summary>
        /// Starts screenboarding. With exactly one screen, an information message is shown modally,
        /// and screenboarding starts after the user closes it, however it was closed; with any
        /// other count, the user picks a screen first. The outer catch covers the screen lookup and
        /// both dialogs, while the selection handler has its own catch because it runs when the
        /// window raises its event.
        /// </summary>
        private void InitiateScreenboarding()
        {
            try
            {
                List<ScreenInfo> screenInfos = DeviceManager.Instance.EnsureDesiredVideoSource();
                if (screenInfos.Count == 1)
                {
                    // ShowDialog blocks, so the InitiateScreenboarding call below runs only after
                    // this message window closes.
                    new MessageWindow(Bentley.Collaboration.UI.Properties.Resources.ScreenboardSingleScreenMessage, Bentley.Collaboration.UI.Properties.Resources.Info)
                    {
                        Owner = Window.GetWindow(this),
                        IconString = "\uF05A",
                        IconColor = new SolidColorBrush(Colors.RoyalBlue)
                    }
                    .ShowDialog();

                    //Begin screenboarding
                    m_ScreenboardManager.InitiateScreenboarding();
                    // Feature tracking is marked only when InitiateScreenboarding returns without
                    // throwing; an exception skips it and goes to the outer catch.
                    FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ScreenboardClicked);
                }
                else
                {
                    var screenSelectionWindow = new ScreenSelectionWindow(screenInfos);
                    screenSelectionWindow.OnScreenSelectedEvent += (s, arg) =>
                    {
                        try
                        {
                            // An existing screenboarding session in the conversation window
                            // prevents a second one and shows an alert bar message instead.
                            if (ExpertAdvisorInformation.CurrentConversationWindow.CheckExistingScreenboarding())
                            {
                                AlertBar.IconString = "\uF26E";
                                AlertBar.Message = Bentley.Collaboration.UI.Properties.Resources.ScreenboardingExisitingSessionSameUser;
                                AlertBar.Show();
                            }
                            else
                            {
                                //Set desired screen
                                DeviceManager.Instance.DesiredVideoSource = arg;

                                //Begin screenboarding
                                m_ScreenboardManager.InitiateScreenboarding();
                                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.ScreenboardClicked);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.OperationError("execute event OnScreenSelectedEvent () in ConversationControl", ex);
                        }
                    };

                    screenSelectionWindow.Owner = Window.GetWindow(this);
                    screenSelectionWindow.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method InitiateScreenboarding () in ConversationControl", ex);
            }
        }
        /// <summary>
        /// Public stop for screenboarding; errors are reported through FaultHandler and displayed,
        /// as with the other awaited Terminate methods.
        /// </summary>
        public async Task TerminateScreenboarding()
        {
            try
            {
                await m_ScreenboardManager.TerminateScreenboarding();
            }
            catch (Exception ex)
            {
                FaultHandler.GenericFaultReport(System.Reflection.MethodInfo.GetCurrentMethod(), ex);
                CollaborationException.DisplayCollaborationException(ex);
            }
        }
        private async Task ProcessScreenboardInitiatorRequestSent(ConversationScreenboardItem conversationScreenboardItem)
        {
            await Task.Factory.StartNew(() => { });
        }

        private async Task ProcessScreenboardResponderAcceptSent(ConversationScreenboardItem conversationScreenboardItem)
        {
            await Task.Factory.StartNew(() => { });
        }

        private async Task ProcessScreenboardFinishRequestSent(ConversationScreenboardItem conversationScreenboardItem)
        {
            await Task.Factory.StartNew(() => { });
        }

        /// <summary>
        /// Routes an IceLink item this side sent during screenboarding. Unlike the screen-share
        /// router, it runs synchronously and does not terminate the screen share first. Of the
        /// three dispatched cases, only the Accept path changes any state here.
        /// </summary>
        private void ProcessScreenboardIcelinkItemSent(ConversationCallItem conversationCallItem)
        {
            IceLinkItemType icelinkItemType = conversationCallItem.IceLinkArguments.IceLinkItem.Type;
            if (icelinkItemType == IceLinkItemType.Start)
            {
                ProcessScreenboardIcelinkInitiatorRequestSent(conversationCallItem);
            }

            if (icelinkItemType == IceLinkItemType.Accept)
            {
                ProcessScreenboardIcelinkResponderAcceptSent(conversationCallItem);
            }

            if (icelinkItemType == IceLinkItemType.Stop 
                || icelinkItemType == IceLinkItemType.Decline
                || icelinkItemType == IceLinkItemType.NoResponse)
            {
                ProcessScreenboardIcelinkFinishRequestSent(conversationCallItem);
            }
        }

        private void ProcessScreenboardIcelinkInitiatorRequestSent(ConversationCallItem conversationCallItem)
        {
        }

        /// <summary>
        /// After this side accepts, and only while IsInScreenboarding is true, the real-time
        /// manager's video target becomes WhiteboardControl.ScreenCanvas with ShowLocalScreen true.
        /// This is the opposite of the screen-share path, which uses VideoCanvas with
        /// ShowLocalScreen false.
        /// </summary>
        private void ProcessScreenboardIcelinkResponderAcceptSent(ConversationCallItem conversationCallItem)
        {
            if (IsInScreenboarding)
            {
                m_RealTimeManager.VideoCanvas = WhiteboardControl.ScreenCanvas;
                m_RealTimeManager.ShowLocalScreen = true;
            }
        }

        private void ProcessScreenboardIcelinkFinishRequestSent(ConversationCallItem conversationCallItem)
        {
        }        

        #endregion
    }
}
