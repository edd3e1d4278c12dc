/*
 * Bridges screenboard traffic between one shared ScreenboardProvider and the UI through two static
 * events. The provider is created by Initialize, or by the first Send when none exists. Its
 * received event is routed to the handler here until DeInitialize unhooks it and disposes the
 * provider. Send raises the sent event with a new conversation item and then hands the data to the
 * provider. Incoming items pass an error filter and a permission filter before being wrapped and
 * raised as received. Both paths stamp the item with the local time at wrapping and turn the JID
 * into a contact through RosterHandler.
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
    /// Static wrapper around a single lazily created ScreenboardProvider that turns screenboard signals into
    /// conversation items for the UI.
    /// </summary>
    internal class ScreenboardManager
    {
        #region Public Events

        public static event EventHandler<ConversationScreenboardEventArgs> OnScreenboardItemReceivedEvent;
        public static event EventHandler<ConversationScreenboardEventArgs> OnScreenboardItemSentEvent;

        #endregion

        #region Private Fields

        /// <summary>
        /// Null before Initialize and after DeInitialize; Send treats null as the cue to create the
        /// provider.
        /// </summary>
        private static ScreenboardProvider s_currentScreenboardProvider = null;

        #endregion

        #region Public Methods

        /// <summary>
        /// The UI is told of the sent item first; the signal goes out only while connected.
        /// </summary>
        public static void Send(string data, JidItem subjectContact, ScreenboardItemType type)
        {
            try
            {
                // Lazy creation lets Send work without an earlier Initialize call, using whatever
                // client ExpertAdvisorInformation holds at that moment.
                if (s_currentScreenboardProvider == null)
                {
                    Initialize();
                }

                // subjectContact becomes the item's Sender here and is passed unchanged to the
                // provider below.
                var screenboardItemEventArgs = new ScreenboardItemEventArgs()
                {
                    Error = null,
                    Sender = subjectContact,
                    ScreenboardItem = new ScreenboardItem()
                    {
                        Type = type,
                        Data = data
                    }
                };
                // The item is built only when someone listens, so no roster lookup happens
                // otherwise. Handlers run before the network send, and a handler that throws skips
                // that send, because the catch below takes the exception.
                if (OnScreenboardItemSentEvent != null)
                {
                    var conversationScreenboardItem = new ConversationScreenboardItem
                    {
                        ScreenboardArguments = screenboardItemEventArgs,
                        Sender = RosterHandler.GetContactItemFromJID(subjectContact),
                        Time = DateTime.Now
                    };
                    OnScreenboardItemSentEvent(s_currentScreenboardProvider, new ConversationScreenboardEventArgs(conversationScreenboardItem));
                }

                // When offline, the UI has still shown the item as sent, but no signal leaves.
                if (NetworkManager.IsConnectedToInternet(false))
                {
                    s_currentScreenboardProvider.Send(data, subjectContact, type);
                }
            }
            catch (Exception ex)
            {
                // Errors end here and are logged, not rethrown to the caller.
                Logging.OperationError("execute Send () in ScreenboardManager", ex);
            }
        }

        public static void Initialize()
        {
            s_currentScreenboardProvider = new ScreenboardProvider(ExpertAdvisorInformation.CurrentClient);
            s_currentScreenboardProvider.OnScreenboardItemReceivedEvent += ScreenboardProvider_OnScreenboardItemReceivedEvent;
        }

        public static void DeInitialize()
        {
            if (s_currentScreenboardProvider != null)
            {
                // Unhooking before Dispose stops this provider from calling the handler
                // afterwards.
                s_currentScreenboardProvider.OnScreenboardItemReceivedEvent -= ScreenboardProvider_OnScreenboardItemReceivedEvent;
                s_currentScreenboardProvider.Dispose();
                s_currentScreenboardProvider = null;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Items with an error, and items from senders without screenboard permission, are dropped.
        /// </summary>
        private static void ScreenboardProvider_OnScreenboardItemReceivedEvent(object sender, ScreenboardItemEventArgs e)
        {
            try
            {
                // Checked first, so that a null or failed item never reaches the permission
                // lookup.
                if (e == null || e.Error != null)
                {
                    return;
                }
                if (!PermissionManager.CheckScreenboardingPermission(e.Sender))
                {
                    return;
                }
                var conversationScreenboardItem = new ConversationScreenboardItem
                {
                    ScreenboardArguments = e,
                    Sender = RosterHandler.GetContactItemFromJID(e.Sender),
                    Time = DateTime.Now
                };
                // The provider's own sender object is passed through to the UI handlers.
                OnScreenboardItemReceivedEvent?.Invoke(sender, new ConversationScreenboardEventArgs(conversationScreenboardItem));
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event ScreenboardProvider_OnScreenboardItemReceivedEvent () in ScreenboardManager", ex);
            }
        }

        #endregion
    }
}
