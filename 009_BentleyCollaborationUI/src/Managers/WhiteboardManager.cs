/*
 * Bridges whiteboard traffic between one shared WhiteboardProvider and the UI through two static
 * events. Initialize creates the provider, or the first Send does when none exists. DeInitialize
 * unhooks its received event and disposes it. Send raises the sent event with a fresh conversation
 * item, then gives the data to the provider. Received items are dropped on error or missing
 * permission, and otherwise wrapped and raised. Items on both paths carry the local time of
 * wrapping and a contact resolved from the JID through RosterHandler.
 */
using System;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.Core.Providers;
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Handlers;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Utilities;

namespace Bentley.Collaboration.UI.Managers
{
    /// <summary>
    /// Static wrapper around a single lazily created WhiteboardProvider that turns whiteboard signals into
    /// conversation items for the UI.
    /// </summary>
    internal class WhiteboardManager
    {
        #region Public Events

        public static event EventHandler<ConversationWhiteboardEventArgs> OnWhiteboardItemReceivedEvent;
        public static event EventHandler<ConversationWhiteboardEventArgs> OnWhiteboardItemSentEvent;

        #endregion

        #region Private Fields

        /// <summary>
        /// Null until Initialize runs and again after DeInitialize; Send creates the provider when
        /// it finds null here.
        /// </summary>
        private static WhiteboardProvider s_currentWhiteboardProvider = null;

        #endregion

        #region Public Methods

        /// <summary>
        /// The UI is told of the sent item first; the signal goes out only while connected.
        /// </summary>
        public static void Send(string data, JidItem subjectContact, WhiteboardItemType type)
        {
            try
            {
                // Lets Send be the first call, taking the client that ExpertAdvisorInformation
                // holds at that moment.
                if (s_currentWhiteboardProvider == null)
                {
                    Initialize();
                }

                // subjectContact serves as the item's Sender and is also passed unchanged to the
                // provider.
                var whiteboardItemEventArgs = new WhiteboardItemEventArgs()
                {
                    Error = null,
                    Sender = subjectContact,
                    WhiteboardItem = new WhiteboardItem()
                    {
                        Type = type,
                        Data = data
                    }
                };
                // Nothing is wrapped or looked up without listeners. The handlers run
                // synchronously before the network send, so an exception in one of them skips the
                // send and is only logged.
                if (OnWhiteboardItemSentEvent != null)
                {
                    var conversationWhiteboardItem = new ConversationWhiteboardItem
                    {
                        WhiteboardArguments = whiteboardItemEventArgs,
                        Sender = RosterHandler.GetContactItemFromJID(subjectContact),
                        Time = DateTime.Now
                    };
                    OnWhiteboardItemSentEvent(s_currentWhiteboardProvider, new ConversationWhiteboardEventArgs(conversationWhiteboardItem));
                }

                // Offline, the item already appears as sent in the UI, yet no signal goes out.
                if (NetworkManager.IsConnectedToInternet(false))
                {
                    s_currentWhiteboardProvider.Send(data, subjectContact, type);
                }
            }
            catch (Exception ex)
            {
                // Every error in Send stops here and is logged, not rethrown.
                Logging.OperationError("execute Send () in WhiteboardManager", ex);
            }
        }

        public static void Initialize()
        {
            s_currentWhiteboardProvider = new WhiteboardProvider(ExpertAdvisorInformation.CurrentClient);
            s_currentWhiteboardProvider.OnWhiteboardItemReceivedEvent += WhiteboardProvider_OnWhiteboardItemReceivedEvent;
        }

        public static void DeInitialize()
        {
            if (s_currentWhiteboardProvider != null)
            {
                // The handler is removed before Dispose, so the old provider no longer reaches it.
                s_currentWhiteboardProvider.OnWhiteboardItemReceivedEvent -= WhiteboardProvider_OnWhiteboardItemReceivedEvent;
                s_currentWhiteboardProvider.Dispose();
                s_currentWhiteboardProvider = null;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Items with an error, and items from senders without whiteboard permission, are dropped.
        /// </summary>
        private static void WhiteboardProvider_OnWhiteboardItemReceivedEvent(object sender, WhiteboardItemEventArgs e)
        {
            try
            {
                // A null or failed item is dropped before the permission lookup.
                if (e == null || e.Error != null)
                {
                    return;
                }
                if (!PermissionManager.CheckWhiteboardingPermission(e.Sender))
                {
                    return;
                }
                var conversationWhiteboardItem = new ConversationWhiteboardItem
                {
                    WhiteboardArguments = e,
                    Sender = RosterHandler.GetContactItemFromJID(e.Sender),
                    Time = DateTime.Now
                };
                // Handlers receive the provider's sender object unchanged.
                OnWhiteboardItemReceivedEvent?.Invoke(sender, new ConversationWhiteboardEventArgs(conversationWhiteboardItem));
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event WhiteboardProvider_OnWhiteboardItemReceivedEvent () in WhiteboardManager", ex);
            }
        }

        #endregion
    }
}
