/*
 * Turns screen-sharing and whiteboard events into entries in the conversation view and shows or
 * hides the video area to match. Received screen-share events are routed by their link item type.
 * An initiator opens the video area, or reports no response when the event carries an error; the
 * four ending types play the end storyboard, collapse the video and post a red entry. Sent
 * requests follow the connection state: Connected posts a green status entry, and Closed builds a
 * fresh call item and runs the sent-finish path. Whiteboard events open or collapse the video
 * area, start the whiteboard control and post incoming, connected or ended entries.
 */
namespace Bentley.Collaboration.UI.Controls
{
    #region Imports

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net.NetworkInformation;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;

    using Bentley.Collaboration.Core.Models;
    using Bentley.Collaboration.RealTime;
    using Bentley.Collaboration.RealTime.Args;
    using Bentley.Collaboration.RealTime.Models;
    using Bentley.Collaboration.UI.Helpers;
    using Bentley.Collaboration.UI.Models;
    using Bentley.Collaboration.UI.Properties;

    #endregion 

    /// <summary>
    /// Interaction logic for ConversationControl.xaml
    /// </summary>
    public partial class ConversationControl : UserControl, INotifyPropertyChanged, IDisposable
    {
        #region Methods

        /// <summary>
        /// Processes the Received Screen Sharing Requests
        /// </summary>
        /// <param name="conversationCallItem">The conversationCallItem.</param>
        /// <returns></returns>
        private async Task ProcessScreenSharingRequestsReceived(Models.ConversationCallItem conversationCallItem)
        {
            // IceLinkArguments and its IceLinkItem are dereferenced without a check, so every
            // received call item must carry both. Item types not listed below fall through the
            // switch and produce no entry.
            switch (conversationCallItem.IceLinkArguments.IceLinkItem.Type)
            {
                case IceLinkItemType.Initiator:
                    await this.ProcessScreenInitiatorRequestReceived(conversationCallItem);
                    break;

                // These four types share one handler, which gives distinct text only to Finish and
                // Busy. Decline and NoResponse keep the generic disconnected text.
                case IceLinkItemType.Finish:
                case IceLinkItemType.Busy:
                case IceLinkItemType.Decline:
                case IceLinkItemType.NoResponse:
                    await this.ProcessScreenFinishRequestReceived(conversationCallItem);
                    break;
            }
        }

        /// <summary>
        /// Processes the Sent Screen Sharing Requests
        /// </summary>
        /// <param name="connectionItem">The connectionItem</param>
        /// <returns></returns>
        private async Task ProcessScreenSharingRequestsSent(ConnectionItem connectionItem)
        {
            // Only the Connected and Closed states are handled; any other connection state leaves
            // the view unchanged.
            if (connectionItem.State == ConnectionStateItem.Connected)
            {
                // The media message is set only while this side is sending and a desired video
                // source exists; on the receiving side no message is set here.
                if (DeviceManager.Instance.DesiredVideoSource != null && this.ScreenShareStatus == SharingDirection.Sending)
                {
                    // Every "." and "\" is removed from the device name before formatting, so a
                    // name such as @"\\.\DISPLAY1" is shown as "DISPLAY1".
                    this.MediaMessage = string.Format(Properties.Resources.ScreenSharedMessage, DeviceManager.Instance.DesiredVideoSource.DeviceName.Replace(".", string.Empty).Replace(@"\", string.Empty));
                }

                // One timestamp feeds both the formatted status text and the entry time, so the
                // two always agree.
                DateTime currentTime = DateTime.Now;
                string statusDisplayText = string.Format(Properties.Resources.ScreenSharingConnected, this.SubjectContact.Name, currentTime.ToString(Constants.EA_TimeFormat));
                this.ShowConversationCallItem(statusDisplayText, currentTime, ConversationIconColor.Green, null, "\uF108");
            }
            else if (connectionItem.State == ConnectionStateItem.Closed)
            {
                // This item has no IceLinkArguments, so the sent-finish path skips its type switch
                // and shows the generic disconnected text.
                Models.ConversationCallItem conversationCallItem = new Models.ConversationCallItem()
                {
                    Time = DateTime.Now,
                    Sender = this.SubjectContact,
                    Icon = "\uF108",
                };

                await this.ProcessScreenFinishRequestSent(conversationCallItem);
            }
        }

        /// <summary>
        /// Processes the Received Screen Sharing Requests
        /// </summary>
        /// <param name="conversationCallItem">the conversationCallItem</param>
        /// <returns></returns>
        private async Task ProcessScreenInitiatorRequestReceived(Models.ConversationCallItem conversationCallItem)
        {
            // The icon is set before the branch so that both the success entry and the error entry
            // carry it.
            conversationCallItem.Icon = "\uF108";

            // A non-null error on an initiator is reported as no response: the video area is
            // collapsed and the entry is marked red instead of being opened.
            if (conversationCallItem.IceLinkArguments.Error == null)
            {
                await this.ToggleVideoVisibility(Visibility.Visible);
                conversationCallItem.DisplayText = string.Format(Properties.Resources.ScreenSharingIncoming, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
            }
            else
            {
                await this.ToggleVideoVisibility(Visibility.Collapsed);
                conversationCallItem.IconColor = ConversationIconColor.Red;
                conversationCallItem.DisplayText = string.Format(Properties.Resources.ScreenSharingNoResponseReceived, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
            }

            this.ShowConversationItem(conversationCallItem);
        }

        /// <summary>
        /// Processes the Received Screen Sharing Requests
        /// </summary>
        /// <param name="conversationCallItem">the conversationCallItem</param>
        /// <returns></returns>
        private async Task ProcessScreenFinishRequestReceived(Models.ConversationCallItem conversationCallItem)
        {
            // The end animation is looked up by resource key and started before the video area is
            // collapsed.
            Storyboard storyboard = this.TryFindResource("Storyboard_ScreenShareEnd") as Storyboard;
            storyboard.Begin();

            // If the conversation panel was toggled earlier, its current visibility is flipped
            // back and the flag is cleared. The panel is then restored only once, and a later
            // finish does not flip it again.
            if (this.m_conversationToggled)
            {
                this.ToggleConversationsVisibility(this.Conversations_Border.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible);
                this.m_conversationToggled = !this.m_conversationToggled;
            }

            // The video area is awaited closed before the entry text is built, so the entry
            // appears after the layout change.
            await this.ToggleVideoVisibility(Visibility.Collapsed);
            conversationCallItem.IconColor = ConversationIconColor.Red;
            conversationCallItem.Icon = "\uF108";
            // This disconnected text is the default; the switch below overwrites it only for
            // Finish and Busy.
            conversationCallItem.DisplayText = string.Format(Properties.Resources.ScreenSharingDisconnected, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));

            // The null check lets items without link arguments through, which then keep the
            // default text.
            if (conversationCallItem.IceLinkArguments != null)
            {
                IceLinkItemType type = conversationCallItem.IceLinkArguments.IceLinkItem.Type;
                switch (type)
                {
                    case IceLinkItemType.Finish:
                        conversationCallItem.DisplayText = string.Format(Properties.Resources.ScreenSharingEnded, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                        break;

                    case IceLinkItemType.Busy:
                        conversationCallItem.DisplayText = string.Format(Properties.Resources.ScreenSharingBusy, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                        break;
                }
            }

            this.ShowConversationItem(conversationCallItem);
        }

        /// <summary>
        /// Processes the Sent Screen Sharing Requests
        /// </summary>
        /// <param name="conversationCallItem">the conversationCallItem</param>
        /// <returns></returns>
        private async Task ProcessScreenFinishRequestSent(Models.ConversationCallItem conversationCallItem)
        {
            // This mirrors the received-finish path but leaves the conversation panel toggle state
            // untouched.
            Storyboard storyboard = this.TryFindResource("Storyboard_ScreenShareEnd") as Storyboard;
            storyboard.Begin();

            await this.ToggleVideoVisibility(Visibility.Collapsed);
            conversationCallItem.IconColor = ConversationIconColor.Red;
            conversationCallItem.Icon = "\uF108";
            conversationCallItem.DisplayText = string.Format(Properties.Resources.ScreenSharingDisconnected, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));

            // For the item built when a connection closes, this branch is skipped because no link
            // arguments are attached.
            if (conversationCallItem.IceLinkArguments != null)
            {
                IceLinkItemType type = conversationCallItem.IceLinkArguments.IceLinkItem.Type;
                switch (type)
                {
                    case IceLinkItemType.Finish:
                        conversationCallItem.DisplayText = string.Format(Properties.Resources.ScreenSharingEnded, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                        break;

                    case IceLinkItemType.Busy:
                        conversationCallItem.DisplayText = string.Format(Properties.Resources.ScreenSharingBusy, conversationCallItem.Sender.Name, conversationCallItem.Time.ToString(Constants.EA_TimeFormat));
                        break;
                }
            }

            this.ShowConversationItem(conversationCallItem);
        }

        /// <summary>
        /// Executes after a user cancels a Screen Share Request
        /// </summary>
        /// <returns>
        /// A Task
        /// </returns>
        private async Task TerminateScreenShare()
        {
            // Exceptions from the manager are logged and swallowed, so callers awaiting this
            // method always see it complete normally.
            try
            {
                await this.m_RealTimeManager.TerminateScreenShare();
            }
            catch (Exception exception)
            {
                Logging.OperationError("execute method TerminateScreenShare () in ConversationControl", exception);
            }
        }

        /// <summary>
        /// Executes after a user is notified for a Screen Share Request Confirmation
        /// </summary>
        /// <returns>
        /// A Task
        /// </returns>
        private async Task PerformScreenShareSetup()
        {
            // The manager receives this control's VideoCanvas and has ShowLocalScreen turned off
            // before the video area is shown and the start storyboard runs.
            this.m_RealTimeManager.VideoCanvas = this.VideoCanvas;
            this.m_RealTimeManager.ShowLocalScreen = false;
            await this.ToggleVideoVisibility(Visibility.Visible);

            Storyboard storyboard = this.TryFindResource("Storyboard_ScreenShareStart") as Storyboard;
            storyboard.Begin();
        }

        /// <summary>
        /// Executes after a user confirms a whiteboard request
        /// </summary>
        /// <returns>
        /// A Task
        /// </returns>
        private async Task PerformWhiteboardCall()
        {
            // The video area is shown before the green initiated entry is posted.
            await this.ToggleVideoVisibility(Visibility.Visible);

            DateTime currentTime = DateTime.Now;
            // The name is read from the m_subjectContact field directly, whereas the screen-share
            // handlers read the SubjectContact property.
            string statusDisplayText = string.Format(Properties.Resources.WhiteboardInitiated, this.m_subjectContact.Name, currentTime.ToString(Constants.EA_TimeFormat));
            this.ShowConversationWhiteboardItem(statusDisplayText, currentTime, ConversationIconColor.Green, null);
        }

        /// <summary>
        /// Processes the Received Whiteboard Sharing Requests
        /// </summary>
        /// <param name="conversationWhiteboardItem">the conversationWhiteboardItem</param>
        /// <returns></returns>
        private async Task ProcessWhiteboardRequestsReceived(Models.ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // A separate item is copied from the incoming one, so the incoming entry keeps its own
            // text while the original object is reused below for the connected entry.
            Models.ConversationWhiteboardItem conversationWhiteboardRequestItem = new Models.ConversationWhiteboardItem()
            {
                IconColor = conversationWhiteboardItem.IconColor,
                Sender = conversationWhiteboardItem.Sender,
                Time = conversationWhiteboardItem.Time,
                WhiteboardArguments = conversationWhiteboardItem.WhiteboardArguments,
                DisplayText = string.Format(Properties.Resources.WhiteboardIncoming, conversationWhiteboardItem.Sender.Name, conversationWhiteboardItem.Time.ToString(Constants.EA_TimeFormat)),
            };

            // The incoming entry is shown first, so it appears before the connected entry in the
            // conversation.
            this.ShowConversationItem(conversationWhiteboardRequestItem);

            await this.ToggleVideoVisibility(Visibility.Visible);

            // The whiteboard is started only after the video area has been made visible.
            this.WhiteboardControl.Start();

            // The original item is updated with the connected text and shown as a second entry
            // after the copy.
            conversationWhiteboardItem.DisplayText = string.Format(Properties.Resources.WhiteboardConnected, conversationWhiteboardItem.Sender.Name, conversationWhiteboardItem.Time.ToString(Constants.EA_TimeFormat));
            this.ShowConversationItem(conversationWhiteboardItem);
        }

        /// <summary>
        /// Processes the Finished Whiteboard Requests
        /// </summary>
        /// <param name="conversationWhiteboardItem">the conversationWhiteboardItem</param>
        /// <returns></returns>
        private async Task ProcessWhiteboardRequestsFinished(Models.ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // The video area is collapsed before the finished entry is built.
            await this.ToggleVideoVisibility(Visibility.Collapsed);

            conversationWhiteboardItem.IconColor = ConversationIconColor.Red;

            conversationWhiteboardItem.DisplayText = string.Format(Properties.Resources.WhiteboardDisconnected, conversationWhiteboardItem.Sender.Name, conversationWhiteboardItem.Time.ToString(Constants.EA_TimeFormat));

            // Only the Finish type overrides the default; any other whiteboard type keeps the red
            // disconnected text set above.
            if (conversationWhiteboardItem.WhiteboardArguments != null)
            {
                WhiteboardItemType type = conversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Type;
                switch (type)
                {
                    case WhiteboardItemType.Finish:
                        conversationWhiteboardItem.DisplayText = string.Format(Properties.Resources.WhiteboardEnded, conversationWhiteboardItem.Sender.Name, conversationWhiteboardItem.Time.ToString(Constants.EA_TimeFormat));
                        break;
                }
            }

            this.ShowConversationItem(conversationWhiteboardItem);
        }
        #endregion
    }
}
