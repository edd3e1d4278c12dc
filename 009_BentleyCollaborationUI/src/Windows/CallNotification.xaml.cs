using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Bentley.Collaboration.UI.UIControls;
using Bentley.Collaboration.UI.Managers;
using Bentley.Collaboration.UI.Handlers;
using Bentley.Collaboration.UI.Utilities;

using Bentley.Collaboration.RealTime;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.EventModels;

namespace Bentley.Collaboration.UI.Windows
{
    /// <summary>
    /// Interaction logic for CallNotification.xaml
    /// </summary>
    public partial class CallNotification : UIControls.Notification, System.ComponentModel.INotifyPropertyChanged
    {
        private MusicPlayer m_MusicPlayer;

        public Core.Models.ContactItem SubjectContact { get { return m_SubjectContact; } 
            set
            { 
                m_SubjectContact = value;
                this.OnPropertyChanged("SubjectContact");
            } }
        private ContactItem m_SubjectContact;

        public List<ConversationBaseItem> ConversationItems
        {
            get
            {
                if (m_conversationItems == null) { m_conversationItems = new List<ConversationBaseItem>(); }
                return m_conversationItems;
            }
            set 
            {
                m_conversationItems = value;
                this.OnPropertyChanged("ConversationItems");
            }
        }
        private List<ConversationBaseItem> m_conversationItems;

        public CallNotification()
        {

            try
            {
                InitializeComponent();
                InitializeEvents();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute constructor CallNotification ()", ex);
            }
        }
        #region Private Functions
        /// <summary>
        /// Method that reports the conversation items as not responded to.
        /// </summary>
        /// <returns></returns>
        public async Task SendNotResponded()
        {
            try
            {
                await NotificationHandler.Instance.ProcessNoResponse(m_conversationItems);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method SendNotResponded () in CallNotification.", ex);
            }
        }
        /// <summary>
        /// Method that registers and initializes all file transfer provider events.
        /// </summary>
        private void InitializeEvents()
        {
            try
            {
                ExpertAdvisorInformation.CurrentFileProvider.OnAbortEvent += FileTransferProvider_OnAbortEvent;
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method InitializeEvents () in CallNotification.", ex);
            }
        }
        /// <summary>
        /// Method that unregisters all file transfer provider events.
        /// </summary>
        private void DeInitializeEvents()
        {
            try
            {
                ExpertAdvisorInformation.CurrentFileProvider.OnAbortEvent -= FileTransferProvider_OnAbortEvent;
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method DeInitializeEvents () in CallNotification", ex);
            }
        }
        /// <summary>
        /// Method to filter a specific file transfer item by its sid.
        /// </summary>
        /// <param name="sid"></param>
        /// <returns>ConversationFileItem</returns>
        private ConversationFileItem GetConversationFileItem(string sid)
        {
            try
            {
                List<ConversationBaseItem> conversationBaseItems = ConversationItems;
                return (ConversationFileItem)conversationBaseItems.Where(item => item is ConversationFileItem && ((ConversationFileItem)item).FileTransferArguments.Sid.Equals(sid)).FirstOrDefault();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute method GetConversationFileItem () in CallNotification", ex);
                return null;
            }
        }
        /// <summary>
        /// Method to process for IceLink audio item.
        /// </summary>
        /// <param name="conversationCallItem"></param>
        private void ProcessAudioIcelinkItemReceived(ConversationCallItem conversationCallItem)
        {
            IceLinkItemType iceLinkType = conversationCallItem.IceLinkArguments.IceLinkItem.Type;
            if (conversationCallItem.Sender.Jid.Bare.Equals(SubjectContact.Jid.Bare) && iceLinkType == IceLinkItemType.End)
            {
                ExpertAdvisorInformation.CurrentCallNotification.Close();
            }
        }
        /// <summary>
        /// Method to stop the ringtone once played
        /// </summary>
        private void StopRingtone()
        {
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
                Logging.OperationError("execute event StopRingtone () in CallNotification", ex);
            }
        }
        /// <summary>
        /// Method that plays the ringtone
        /// </summary>
        private void PlayRingtone()
        {
            try
            {
                StopRingtone();

                m_MusicPlayer = new MusicPlayer(ExpertAdvisorSettings.UserSettings.RingtonePath);
                m_MusicPlayer.Play();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event PlayRingtone () in CallNotification", ex);
            }
        }
        #endregion

        #region Events Functions
        /// <summary>
        /// Event that is called when a file transfer is aborted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileTransferProvider_OnAbortEvent(object sender, Core.EventModels.FileTransferItemEventArgs e)
        {
            try
            {
                if (e == null)
                {
                    return;
                }
                ConversationFileItem conversationFileItem = GetConversationFileItem(e.Sid);
                if (conversationFileItem != null)
                {
                    conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Canceled;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event FileTransferProvider_OnAbortEvent in CallNotification", ex);
            }
        }
        /// <summary>
        /// Event that is called when the Close button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await NotificationHandler.Instance.ProcessDecline(m_conversationItems);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event Close_Click () in CallNotification", ex);
            }
            Close();
            FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.CallNotificationCloseClicked);
        }
        /// <summary>
        /// Event that is called when the Accept button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Accept_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                NotificationHandler.Instance.ProcessCallAccept(m_conversationItems, SubjectContact);
                Close();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event Accept_Click () in CallNotification", ex);
            }
            FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.CallNotificationAcceptClick);
        }
        /// <summary>
        /// Event that is called when the Decline button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Decline_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await NotificationHandler.Instance.ProcessDecline(m_conversationItems);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event Decline_Click () in CallNotification", ex);
            }
            Close();
            FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.CallNotificationDeclineClick);
        }
        /// <summary>
        /// Event called when the window is hidden.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void NotificationWindow_DisplayStateHidden(object sender, DisplayStates e)
        {
            try
            {
                if (e == DisplayStates.Hidden)
                {
                    await NotificationHandler.Instance.ProcessNoResponse(m_conversationItems);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event NotificationWindow_DisplayStateHidden () in CallNotification", ex);
            }
            Close();
        }
        /// <summary>
        /// Event that is called when the window is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NotificationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                IceLinkManager.OnIceLinkCallItemReceivedEvent += IceLinkManager_OnIceLinkCallItemReceivedEvent;
                PlayRingtone();
                Logging.Info("Call Notification window loaded");
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event NotificationWindow_Loaded () in CallNotification", ex);
            }
        }
        /// <summary>
        /// Event that is called when the window is closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NotificationWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                if (ExpertAdvisorInformation.CurrentConversationWindow != null && ExpertAdvisorInformation.CurrentConversationWindow.SelectedTab != null && ExpertAdvisorInformation.CurrentConversationWindow.SelectedTab.Control != null)
                {
                    ExpertAdvisorInformation.CurrentConversationWindow.SelectedTab.Control.FocusMessageBox();
                }
                IceLinkManager.OnIceLinkCallItemReceivedEvent -= IceLinkManager_OnIceLinkCallItemReceivedEvent;
                StopRingtone();
                DeInitializeEvents();
                DisplayStateHidden -= NotificationWindow_DisplayStateHidden;
                ExpertAdvisorInformation.CurrentCallNotification = null;
                Logging.Info("Call Notification window closed");
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event NotificationWindow_Closed () in CallNotification", ex);
            }
        }
        /// <summary>
        /// Event that is called when a one-on-one Icelink item is received.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IceLinkManager_OnIceLinkCallItemReceivedEvent(object sender, ConversationCallEventArgs e)
        {
            try
            {
                IceLinkMediaType iceLinkMediaType = e.ConversationCallItem.IceLinkArguments.IceLinkItem.MediaType;
                if (iceLinkMediaType == IceLinkMediaType.Audio)
                {
                    ProcessAudioIcelinkItemReceived(e.ConversationCallItem);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event IceLinkManager_OnIceLinkCallItemReceivedEvent () in CallNotification", ex);
            }
        }
        #endregion
    }
}
