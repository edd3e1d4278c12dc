/*
 * Sends file-related items through a peer-to-peer transfer provider. It turns both sent and
 * received items into conversation file entries, which subscribers get through two static events.
 * One static provider is created lazily by Send or directly by Initialize, which also hooks its
 * receive event; DeInitialize unhooks and disposes it. A payload is colon-separated text holding
 * name, size and session id for files, and a bare session id for other types. Failures are logged
 * and not rethrown.
 */
using System;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.Core.Providers;
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Handlers;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Utilities;
using Bentley.Collaboration.RealTime.EventModels;

namespace Bentley.Collaboration.UI.Managers
{
    internal class IceLinkFileManager
    {
        #region Public Events

        /// <summary>
        /// Raised with a conversation entry for each incoming item that passes the error and
        /// permission checks.
        /// </summary>
        public static event EventHandler<ConversationFileItemEventArgs> OnIceLinkFileItemReceivedEvent;
        /// <summary>
        /// Raised for each outgoing item before it is transmitted, even when the connectivity check
        /// then stops the send.
        /// </summary>
        public static event EventHandler<ConversationFileItemEventArgs> OnIceLinkFileItemSentEvent;

        #endregion

        #region Private Fields

        /// <summary>
        /// Shared by Send, Initialize and DeInitialize; null until first use and after
        /// DeInitialize.
        /// </summary>
        private static IceLinkFileTransferProvider s_currentIceLinkFileTransferProvider = null;

        #endregion

        #region  Public Methods

        public static void Send(string json, JidItem subjectContact, IceLinkFileItemType type)
        {
            try
            {
                if(s_currentIceLinkFileTransferProvider == null)
                {
                    Initialize();
                }
                // Subscribers to OnIceLinkFileItemSentEvent are notified when present; the item is
                // sent over the network either way.
                if(s_currentIceLinkFileTransferProvider != null)
                {
                    // The contact is looked up from the recipient JID, so the outgoing entry's
                    // Sender is the contact the item goes to.
                    ContactItem contactItem = RosterHandler.GetContactItemFromJID(subjectContact);
                    IceLinkFileItemEventArgs iceLinkFileItemEventArgs = new IceLinkFileItemEventArgs()
                    {
                        Error = null,
                        Sender = subjectContact,
                        IceLinkFileItem = new IceLinkFileItem()
                        {
                            Type = type,
                            Json = json
                        }
                    };
                    ConversationFileItem conversationFileItem = null;
                   RtpFileItemEventArgs rtpFileItem = new RtpFileItemEventArgs();
                    if(type == IceLinkFileItemType.File)
                    {
                        // File payloads read as name:size:sid:directory, and the directory holds
                        // one colon, so it is rebuilt from parts 3 and 4. For example,
                        // a.txt:120:s1:C:\tmp gives name a.txt, size 120, sid s1 and directory
                        // C:\tmp. Fewer than five parts or a non-numeric size throws, so the item
                        // is neither raised nor sent.
                        string[] arr = iceLinkFileItemEventArgs.IceLinkFileItem.Json.Split(':');
                        rtpFileItem.FileName = arr[0];
                        rtpFileItem.FileSize = Int64.Parse(arr[1]);
                        rtpFileItem.Sid = arr[2];
                        rtpFileItem.Directory = arr[3]+":"+arr[4];
                        rtpFileItem.Direction = RealTime.EventModels.RtpFileDirection.Outgoing;
                        conversationFileItem = new ConversationFileItem(iceLinkFileItemEventArgs, rtpFileItem);
                    }
                    else
                    {
                        // Any other type carries only the session id as its payload.
                        rtpFileItem.Sid = iceLinkFileItemEventArgs.IceLinkFileItem.Json;
                        conversationFileItem = new ConversationFileItem(iceLinkFileItemEventArgs, rtpFileItem);
                    }
                    conversationFileItem.Sender = contactItem;
                    conversationFileItem.Time = DateTime.Now;
                    if(OnIceLinkFileItemSentEvent != null)
                    {
                        OnIceLinkFileItemSentEvent(s_currentIceLinkFileTransferProvider, new ConversationFileItemEventArgs(conversationFileItem));
                    }

                    // Transmission needs a live connection; offline, the sent event has already
                    // fired but the provider is not called.
                    if(NetworkManager.IsConnectedToInternet(false))
                    {
                        s_currentIceLinkFileTransferProvider.Send(iceLinkFileItemEventArgs.IceLinkFileItem, subjectContact);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event Send () in IcelinkFileManager", ex);
            }
        }

        #endregion

        #region Private Methods

        public static void Initialize()
        {
            // The receive handler is attached here, so incoming items reach
            // OnIceLinkFileItemReceivedEvent only after Initialize has run.
            s_currentIceLinkFileTransferProvider = new IceLinkFileTransferProvider(ExpertAdvisorInformation.CurrentClient);
            s_currentIceLinkFileTransferProvider.OnIceLinkFileItemReceivedEvent += IceLinkProvider_OnIceLinkFileItemReceivedEvent;
        }
        public static void DeInitialize()
        {
            if(s_currentIceLinkFileTransferProvider != null)
            {
                // Unhooked before disposal so the discarded provider can no longer call into this
                // class.
                s_currentIceLinkFileTransferProvider.OnIceLinkFileItemReceivedEvent -= IceLinkProvider_OnIceLinkFileItemReceivedEvent;
                s_currentIceLinkFileTransferProvider.Dispose();
                s_currentIceLinkFileTransferProvider = null;
            }
        }
        private static void IceLinkProvider_OnIceLinkFileItemReceivedEvent(object sender, IceLinkFileItemEventArgs e)
        {
            try
            {
                // Items that are missing or carry an error are dropped silently.
                if(e == null || e.Error != null)
                {
                    return;
                }
                // Items from senders without file-sharing permission are dropped before any
                // parsing.
                if(!PermissionManager.CheckFileSharingPermission(e.Sender))
                {
                    return;
                }
                ConversationFileItem conversationMessageItem;
                RtpFileItemEventArgs rtpFileItem = new RtpFileItemEventArgs();
                if(e.IceLinkFileItem.Type == IceLinkFileItemType.File)
                {
                    // Incoming file payloads are read as name:size:sid; unlike outgoing ones, no
                    // directory is read, so the entry has none. A short payload or a bad size
                    // throws and is logged.
                    string[] arr = e.IceLinkFileItem.Json.Split(':');
                    rtpFileItem.FileName = arr[0];
                    rtpFileItem.FileSize = Int64.Parse(arr[1]);
                    rtpFileItem.Sid = arr[2];
                    rtpFileItem.Direction = RtpFileDirection.Incoming;
                }
                else
                {
                    rtpFileItem.Sid = e.IceLinkFileItem.Json;
                }
                conversationMessageItem = new ConversationFileItem(e, rtpFileItem);
                ContactItem contactItem = RosterHandler.GetContactItemFromJID(e.Sender);
                conversationMessageItem.Sender = contactItem;
                conversationMessageItem.Time = DateTime.Now;
                if(OnIceLinkFileItemReceivedEvent != null)
                {
                    // The provider that raised the event is passed on unchanged as the sender to
                    // subscribers.
                    OnIceLinkFileItemReceivedEvent(sender, new ConversationFileItemEventArgs(conversationMessageItem));
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event IceLinkProvider_OnIceLinkFileItemReceivedEvent () in IcelinkFileManager", ex);
            }
        }

        #endregion
    }
}
