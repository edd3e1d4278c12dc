/*
 * Turns screenboard and whiteboard state changes into conversation entries for this control, and
 * shows or hides the video area to match. An event handler builds a ConversationScreenboardItem,
 * and the Process methods then set its icon colour and its display text. That text comes from a
 * resource format string filled with the sender's name and the item's time, formatted with
 * Constants.EA_TimeFormat, before ShowConversationItem displays it. Every Process method awaits
 * the video visibility change before showing its entry. The disconnect handlers also read and
 * clear the shared m_conversationToggled flag, so a toggled conversation panel is flipped back.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Bentley.Collaboration.Core;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.Core.Services;
using Bentley.Collaboration.Logging;
using Bentley.Collaboration.RealTime.EventModels;
using Bentley.Collaboration.RealTime.Models;
using Bentley.Collaboration.UI.Managers;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Properties;
using File = Bentley.Collaboration.Core.Models.File;
using Image = System.Windows.Controls.Image;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Windows.Automation.Peers;
using System.Windows.Threading;
using System.IO;

#endregion

namespace Bentley.Collaboration.UI.Controls
{
    public partial class ConversationControl : INotifyPropertyChanged
    {
        #region Event methods
        /// <summary>
        /// Being async void, this handler catches everything itself, because an exception left
        /// unhandled here would be raised on the dispatcher's context. On failure
        /// m_DiscoInformation keeps its previous value and the error is only logged.
        /// </summary>
        private async void ConversationControl_Initialized (object sender, EventArgs e)
        {
            try {
                m_DiscoInformation = await DiscoManager.DiscoverInformation (m_subjectContact.Jid);
            }catch (Exception ex) {
                Logging.OperationError ("execute event ConversationControl_Initialized () in ConversationControl", ex);
            }
        }
        #endregion

        #region Event handlers

        #region RealTime events

        private async Task RealTimeManager_ScreenboardFinishRequestSent (ConnectionItem connectionItem)
        {
            // An entry is added only when the connection state is neither Finish nor Quit.
            if ((connectionItem.State != ConnectionStateItem.Finish) && (connectionItem.State != ConnectionStateItem.Quit)) {
                // The entry is stamped with the current local time and with SubjectContact as
                // sender, then passed on to be processed.
                var conversationScreenboardItem = new ConversationScreenboardItem ()
                {
                    Time = DateTime.Now,
                    Sender = SubjectContact
                };


                await ProcessScreenboardFinishRequestSent (conversationScreenboardItem);
            }
        }
        #endregion

        #endregion

        #region Public Methods

        #region Terminate sharing

        /// <summary>
        /// The screen share is ended and awaited before the screenboard manager is told to
        /// terminate. If TerminateScreenShare throws, the manager call is skipped. Errors are
        /// logged and not rethrown, so the returned task completes normally either way.
        /// </summary>
        public async Task TerminateScreenboarding ()
        {
            try {
                await TerminateScreenShare ();
                m_ScreenboardManager.TerminateScreenboarding ();
            } catch (Exception ex) {
                Logging.OperationError ("execute method TerminateScreenboarding () in ConversationControl", ex);
            }
        }

        /// <summary>
        /// Any failure from the real-time manager is logged and swallowed, so callers cannot tell
        /// from the task whether the share was ended.
        /// </summary>
        public async Task TerminateFileShare (string fileId)
        {
            try {
                await m_RealTimeManager.TerminateFileShare (fileId);
            } catch (Exception ex) {
                Logging.OperationError ("execute method TerminateFileShare () in ConversationControl", ex);
            }
        }
        #endregion

        #region Accept & Decline screen share 

        #region Screen invitation accepted/declined

        /// <summary>
        /// The video area is made visible first, then a green entry is added. That entry uses the
        /// subject contact's name and the moment of acceptance, formatted with EA_TimeFormat.
        /// </summary>
        private async Task ProcessScreenboardAccept ()
        {
            await this.ToggleVideoVisibility (Visibility.Visible);
            var dateTimeScreenboardInitiated = DateTime.Now;
            var conversationText = String.Format (Resources.ScreenboardInitiated, m_subjectContact.Name, dateTimeScreenboardInitiated.ToString (Constants.EA_TimeFormat));
            this.ShowConversationScreenboardItem (conversationText, dateTimeScreenboardInitiated, ConversationIconColor.Green, null);
        }
        #endregion

        private async Task ProcessScreenboardConnected (ConversationScreenboardItem conversationScreenboardItem)
        {
            #region Fill the incoming conversation item
            // A separate item is built for the "incoming" notice so the original can then carry
            // the "connected" text. The two share the same ScreenboardArguments reference but have
            // their own DisplayText.
            var incomingScreenboardItem = new ConversationScreenboardItem ()
            {
                IconColor = conversationScreenboardItem.IconColor,
                Sender = conversationScreenboardItem.Sender,
                Time = conversationScreenboardItem.Time,
                ScreenboardArguments = conversationScreenboardItem.ScreenboardArguments
            };
            incomingScreenboardItem.DisplayText = String.Format (Resources.ScreenboardIncoming, conversationScreenboardItem.Sender.Name, conversationScreenboardItem.Time.ToString (Constants.EA_TimeFormat));
            #endregion

            // The incoming notice is shown before the video becomes visible and the whiteboard
            // starts, so it appears above the connected entry.
            ShowConversationItem (incomingScreenboardItem);

            await ToggleVideoVisibility (Visibility.Visible);

            // The whiteboard starts only after the video area is visible.
            WhiteboardControl.Start ();

            conversationScreenboardItem.DisplayText = String.Format (Resources.ScreenboardConnected, conversationScreenboardItem.Sender.Name, conversationScreenboardItem.Time.ToString (Constants.EA_TimeFormat));

            ShowConversationItem (conversationScreenboardItem);
        }

        private async Task ProcessScreenboardFinishRequestReceived (ConversationScreenboardItem conversationScreenboardItem)
        {
            // The video is collapsed before the entry is shown.
            await ToggleVideoVisibility (Visibility.Collapsed);

            #region Fill the conversation item
            conversationScreenboardItem.IconColor = ConversationIconColor.Red;
            // The default text is "disconnected". It is kept when ScreenboardArguments is null or
            // its item type is anything other than Finish.
            conversationScreenboardItem.DisplayText = String.Format (Resources.ScreenboardDisconnected, conversationScreenboardItem.Sender.Name, conversationScreenboardItem.Time.ToString (Constants.EA_TimeFormat));

            if (conversationScreenboardItem.ScreenboardArguments != null) {
                var type = conversationScreenboardItem.ScreenboardArguments.ScreenboardItem.Type;
                if (type == ScreenboardItemType.Finish) {
                    conversationScreenboardItem.DisplayText = String.Format (Resources.ScreenboardEnded, conversationScreenboardItem.Sender.Name, conversationScreenboardItem.Time.ToString (Constants.EA_TimeFormat));
                }
            }
            #endregion

            ShowConversationItem (conversationScreenboardItem);
        }

        private async Task ProcessScreenboardNotReceived (ConversationScreenboardItem conversationScreenboardItem)
        {
            // An item without an error is ignored entirely: no entry is shown and the video
            // visibility is left as it was.
            if (conversationScreenboardItem.ScreenboardArguments.Error == null) {
                return;
            }

            await ToggleVideoVisibility (Visibility.Collapsed);

            #region Fill the conversation item
            conversationScreenboardItem.IconColor = ConversationIconColor.Red;
            // The text reports that no response arrived, with the sender's name and the item's
            // time.
            conversationScreenboardItem.DisplayText = String.Format (Resources.ScreenboardNoResponseReceived, conversationScreenboardItem.Sender.Name, conversationScreenboardItem.Time.ToString (Constants.EA_TimeFormat));
            #endregion

            ShowConversationItem (conversationScreenboardItem);
        }

        private async Task ProcessScreenboardDisconnected (ConversationScreenboardItem conversationScreenboardItem)
        {
            // The flag marks that the conversation panel was toggled during the session. The
            // panel's current visibility is inverted (for example Collapsed becomes Visible) and
            // the flag is cleared, so a second disconnect does not flip it again.
            if (m_conversationToggled) {
                ToggleConversationsVisibility (Conversations_Border.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible);
                m_conversationToggled = !m_conversationToggled;
            }

            await ToggleVideoVisibility (Visibility.Collapsed);

            #region Fill the conversation item
            conversationScreenboardItem.IconColor = ConversationIconColor.Red;
            // Text is chosen by item type. Finish gives "ended", Busy gives "busy", and any other
            // type or null arguments keep "disconnected".
            conversationScreenboardItem.DisplayText = String.Format (Resources.ScreenboardDisconnected, conversationScreenboardItem.Sender.Name, conversationScreenboardItem.Time.ToString (Constants.EA_TimeFormat));

            if (conversationScreenboardItem.ScreenboardArguments != null) {
                var type = conversationScreenboardItem.ScreenboardArguments.ScreenboardItem.Type;
                if (type == ScreenboardItemType.Finish) {
                    conversationScreenboardItem.DisplayText = String.Format (Resources.ScreenboardEnded, conversationScreenboardItem.Sender.Name, conversationScreenboardItem.Time.ToString (Constants.EA_TimeFormat));
                } else if (type == ScreenboardItemType.Busy) {
                    conversationScreenboardItem.DisplayText = String.Format (Resources.ScreenboardBusy, conversationScreenboardItem.Sender.Name, conversationScreenboardItem.Time.ToString (Constants.EA_TimeFormat));
                }
            }
            #endregion

            ShowConversationItem (conversationScreenboardItem);
        }

        #endregion

        #region Whiteboard 

        /// <summary>
        /// This is the whiteboard counterpart of ProcessScreenboardNotReceived. It returns early
        /// when WhiteboardArguments.Error is null, and otherwise collapses the video and shows a
        /// red no-response entry.
        /// </summary>
        private async Task ProcessWhiteboardNotReceived (ConversationWhiteboardItem conversationWhiteboardItem)
        {
            if (conversationWhiteboardItem.WhiteboardArguments.Error == null) {
                return;
            }

            await ToggleVideoVisibility (Visibility.Collapsed);

            #region Fill the conversation item
            conversationWhiteboardItem.IconColor = ConversationIconColor.Red;
            conversationWhiteboardItem.DisplayText = String.Format (Resources.WhiteboardNoResponseReceived, conversationWhiteboardItem.Sender.Name, conversationWhiteboardItem.Time.ToString (Constants.EA_TimeFormat));
            #endregion

            ShowConversationItem (conversationWhiteboardItem);
        }

        /// <summary>
        /// This mirrors ProcessScreenboardDisconnected for whiteboard items. It restores a toggled
        /// conversation panel, collapses the video, then chooses the ended, busy or disconnected
        /// text from the whiteboard item type.
        /// </summary>
        private async Task ProcessWhiteboardDisconnected (ConversationWhiteboardItem conversationWhiteboardItem)
        {
            if (m_conversationToggled) {
                // The visibility is inverted and not set to a fixed value, so the result depends
                // on the panel's state at this moment.
                ToggleConversationsVisibility (Conversations_Border.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible);
                m_conversationToggled = !m_conversationToggled;
            }

            await ToggleVideoVisibility (Visibility.Collapsed);

            #region Fill the conversation item
            conversationWhiteboardItem.IconColor = ConversationIconColor.Red;
            // "Disconnected" is the fallback when WhiteboardArguments is null or its type is
            // neither Finish nor Busy.
            conversationWhiteboardItem.DisplayText = String.Format (Resources.WhiteboardDisconnected, conversationWhiteboardItem.Sender.Name, conversationWhiteboardItem.Time.ToString (Constants.EA_TimeFormat));

            if (conversationWhiteboardItem.WhiteboardArguments != null) {
                var type = conversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Type;
                if (type == WhiteboardItemType.Finish) {
                    conversationWhiteboardItem.DisplayText = String.Format (Resources.WhiteboardEnded, conversationWhiteboardItem.Sender.Name, conversationWhiteboardItem.Time.ToString (Constants.EA_TimeFormat));
                } else if (type == WhiteboardItemType.Busy) {
                    conversationWhiteboardItem.DisplayText = String.Format (Resources.WhiteboardBusy, conversationWhiteboardItem.Sender.Name, conversationWhiteboardItem.Time.ToString (Constants.EA_TimeFormat));
                }
            }
            #endregion

            // The entry is shown only after the video collapse has been awaited.
            ShowConversationItem (conversationWhiteboardItem);
        }
        #endregion

        #endregion
    }
}
