using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Handlers;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Windows;
using System;

namespace Bentley.Collaboration.UI.Managers
{
    /// <summary>
    /// A class for notification manager.
    /// </summary>
    internal class NotificationManager
    {
        #region Public Methods

        /// <summary>
        /// A method to initialize notification manager.
        /// </summary>
        public static void Initialize()
        {
            IceLinkManager.OnIceLinkCallItemReceivedEvent += IceLinkManager_OnIceLinkCallItemReceivedEvent;
            IceLinkFileManager.OnIceLinkFileItemReceivedEvent += IceLinkFileManager_OnIceLinkFileItemReceivedEvent;
            WhiteboardManager.OnWhiteboardItemReceivedEvent += WhiteboardManager_OnWhiteboardItemReceivedEvent;
            ScreenboardManager.OnScreenboardItemReceivedEvent += ScreenboardManager_OnScreenboardItemReceivedEvent;
        }

        /// <summary>
        /// A method to de-initialize notification manager.
        /// </summary>
        public static void DeInitialize()
        {
            ScreenboardManager.OnScreenboardItemReceivedEvent -= ScreenboardManager_OnScreenboardItemReceivedEvent;
            WhiteboardManager.OnWhiteboardItemReceivedEvent -= WhiteboardManager_OnWhiteboardItemReceivedEvent;
            IceLinkFileManager.OnIceLinkFileItemReceivedEvent -= IceLinkFileManager_OnIceLinkFileItemReceivedEvent;
            IceLinkManager.OnIceLinkCallItemReceivedEvent -= IceLinkManager_OnIceLinkCallItemReceivedEvent;
        }

        #endregion Public Methods

        #region Private Methods

        private static void ProcessAudioIcelinkItemReceived(ConversationCallItem conversationCallItem)
        {
            try
            {
                var itemType = conversationCallItem.IceLinkArguments.IceLinkItem.Type;
                if (itemType == IceLinkItemType.Request)
                {
                    var conversationWindow = ExpertAdvisorInformation.CurrentConversationWindow;
                    if (ExpertAdvisorInformation.CurrentConversationNotification == null && // No conversation notification popup is open.
                        ExpertAdvisorInformation.CurrentCallNotification == null && // No call notification popup is open.
                        conversationWindow == null) // No current conversation window exists
                    {
                        NotificationHandler.Instance.ShowCallNotification(conversationCallItem);
                    }
                    else if (conversationWindow != null && ExpertAdvisorInformation.CurrentCallNotification == null &&
                        !conversationWindow.CheckExistingAudioCallRequests() && !conversationWindow.CheckExistingAudioCalls()) // No audio calls are in progress and no call is initiated by the opposite person to the conversation window.
                    {
                        if (!conversationWindow.IsActive) // Conversation window is not active. Show the call notification for it.
                        {
                            NotificationHandler.Instance.ShowCallNotification(conversationCallItem, true);
                        }
                        else if (conversationWindow.SelectedTab != null && conversationWindow.SelectedTab.Contact != null && !conversationWindow.SelectedTab.Contact.Jid.Bare.Equals(conversationCallItem.Sender.Jid.Bare)) // Conversation window is present but the opposite person is not the selected current tab. So, add a new tab in the conversation window for audio call tab.
                        {
                            NotificationHandler.Instance.ShowCallNotification(conversationCallItem, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute ProcessAudioIcelinkItemReceived () in NotificationManager", ex);
            }
        }

        private static void ProcessScreenIcelinkItemReceived(ConversationCallItem conversationCallItem)
        {
            IceLinkItemType itemType = conversationCallItem.IceLinkArguments.IceLinkItem.Type;
            if (itemType == IceLinkItemType.Request)
            {
                if (ExpertAdvisorInformation.CurrentConversationWindow == null)
                {
                    ExpertAdvisorInformation.CurrentConversationWindow = new ConversationWindow(conversationCallItem.Sender);
                    ExpertAdvisorInformation.CurrentConversationWindow.Owner = ExpertAdvisorInformation.OwnerWindow;
                    ExpertAdvisorInformation.CurrentConversationWindow.Show();
                    ExpertAdvisorInformation.CurrentConversationWindow.ShowIncomingScreenItem(conversationCallItem);
                    // We query folks to send the request. If user accepts, the below result is sent automatically to the originator. Else : it is rejected and
                    // the originator is notified about the same with Reject ICELink protocol result item.
                    IceLinkManager.Send(string.Empty, conversationCallItem.Sender.Jid, IceLinkItemType.Accept, IceLinkMediaType.Display);
                }
            }
        }

        private static void ProcessFileIcelinkItemReceived(ConversationFileItem conversationFileItem)
        {
            try
            {
                IceLinkFileItemType itemType = conversationFileItem.IceLinkFileArguments.IceLinkFileItem.Type;
                if (itemType == IceLinkFileItemType.Request)
                {
                    conversationFileItem.FileTransferArguments.Status = FileUITransferStatus.Pending;
                    if (ExpertAdvisorInformation.CurrentConversationWindow != null) // Conversation window already exists. So, show the file.
                    {
                        ExpertAdvisorInformation.CurrentConversationWindow.ShowConversationItem(conversationFileItem);
                    }
                    else if (ExpertAdvisorInformation.CurrentConversationNotification == null &&
                        ExpertAdvisorInformation.CurrentCallNotification == null) // No current conversation window or any other notification window. So, create a conversation notification and show the requested file in it.
                    {
                        ExpertAdvisorInformation.CurrentConversationNotification = new ConversationNotification
                        {
                            Owner = ExpertAdvisorInformation.OwnerWindow
                        };
                        ExpertAdvisorInformation.CurrentConversationNotification.Show();
                        ExpertAdvisorInformation.CurrentConversationNotification.SubjectContact = conversationFileItem.Sender;
                        ExpertAdvisorInformation.CurrentConversationNotification.ConversationItems.Add(conversationFileItem);
                        ExpertAdvisorInformation.CurrentConversationNotification.Notify();
                    }
                    else if (ExpertAdvisorInformation.CurrentCallNotification != null)
                    {
                        ExpertAdvisorInformation.CurrentCallNotification.ConversationItems.Add(conversationFileItem);
                    }
                    else if (ExpertAdvisorInformation.CurrentConversationNotification != null)
                    {
                        ExpertAdvisorInformation.CurrentConversationNotification.ConversationItems.Add(conversationFileItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute ProcessFileIcelinkItemReceived () in NotificationManager", ex);
            }
        }

        private static void IceLinkManager_OnIceLinkCallItemReceivedEvent(object sender, ConversationCallEventArgs e)
        {
            try
            {
                var mediaType = e.ConversationCallItem.IceLinkArguments.IceLinkItem.MediaType;
                if (mediaType == IceLinkMediaType.Produce)
                {
                    ProcessAudioIcelinkItemReceived(e.ConversationCallItem);
                }
                else if (mediaType == IceLinkMediaType.Display)
                {
                    ProcessScreenIcelinkItemReceived(e.ConversationCallItem);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event IceLinkManager_OnIceLinkCallItemReceivedEvent () in NotificationManager", ex);
            }
        }

        private static void IceLinkFileManager_OnIceLinkFileItemReceivedEvent(object sender, ConversationFileItemEventArgs e)
        {
            ProcessFileIcelinkItemReceived(e.ConversationFileItem);
        }

        private static void WhiteboardManager_OnWhiteboardItemReceivedEvent(object sender, ConversationWhiteboardEventArgs e)
        {
            try
            {
                var itemType = e.ConversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Type;
                if (itemType == WhiteboardItemType.Request)
                {
                    if (ExpertAdvisorInformation.CurrentConversationWindow == null)
                    {
                        // Instead of popping up the independent modal notification window, we create a conversation window so that we can chat even while the user is reviewing the canvas image.
                        // Initialize a conversation window and show the opened whiteboard in it.
                        ExpertAdvisorInformation.CurrentConversationWindow = new ConversationWindow(e.ConversationWhiteboardItem.Sender);
                        ExpertAdvisorInformation.CurrentConversationWindow.Owner = ExpertAdvisorInformation.OwnerWindow;
                        ExpertAdvisorInformation.CurrentConversationWindow.Show();

                        // We query folks to send the request. If user accepts, the below result is sent automatically to the originator. Else : it is rejected and
                        // the originator is notified about the same with Reject ICELink protocol result item.
                        WhiteboardManager.Send(string.Empty, e.ConversationWhiteboardItem.Sender.Jid, WhiteboardItemType.Answer);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event WhiteboardManager_OnWhiteboardItemReceivedEvent () in NotificationManager", ex);
            }
        }

        private static void ScreenboardManager_OnScreenboardItemReceivedEvent(object sender, ConversationScreenboardEventArgs e)
        {
            try
            {
                var itemType = e.ConversationScreenboardItem.ScreenboardArguments.ScreenboardItem.Type;
                if (itemType == ScreenboardItemType.Request)
                {
                    if (ExpertAdvisorInformation.CurrentConversationWindow == null)
                    {
                        // Instead of popping up the independent modal notification window, we create a conversation window so that we can chat even while the user is reviewing the canvas image.
                        // Initialize a conversation window and show the opened screenboard in it.
                        ExpertAdvisorInformation.CurrentConversationWindow = new ConversationWindow(e.ConversationScreenboardItem.Sender);
                        ExpertAdvisorInformation.CurrentConversationWindow.Owner = ExpertAdvisorInformation.OwnerWindow;
                        ExpertAdvisorInformation.CurrentConversationWindow.Show();

                        // We query folks to send the request. If user accepts, the below result is sent automatically to the originator. Else : it is rejected and
                        // the originator is notified about the same with Reject ICELink protocol result item.
                        ScreenboardManager.Send(string.Empty, e.ConversationScreenboardItem.Sender.Jid, ScreenboardItemType.Invite);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ScreenboardManager_OnScreenboardItemReceivedEvent () in NotificationManager", ex);
            }
        }

        #endregion Private Methods
    }
}
