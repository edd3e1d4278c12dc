using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.Core.Providers;
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Handlers;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Properties;
using Bentley.Collaboration.UI.Utilities;
using System;
using System.Collections.Specialized;

namespace Bentley.Collaboration.UI.Managers
{
    internal class IceLinkManager
    {
        #region Private Fields

        private static IceLinkProvider s_IceLinkProvider;
        #endregion Private Fields

        #region Private Properties

        private static bool s_IsProcessingAudioRequest = false;
        private static string s_ProcessingAudioRequestJID;

        #endregion Private Properties

        #region Public Events

        /// <summary>
        /// An event occurring when the item (of type Bentley.Collaboration.UI.Models.ConversationCallItem) is received from ICELink protocol.
        /// </summary>
        public static event EventHandler<ConversationCallEventArgs> OnIceLinkCallItemReceivedEvent;
        /// <summary>
        /// An event occurring when the item (of type Bentley.Collaboration.UI.Models.ConversationCallItem) is sent with ICELink protocol.
        /// </summary>
        public static event EventHandler<ConversationCallEventArgs> OnIceLinkCallItemSentEvent;

        #endregion Public Events

        #region Public Methods

        /// <summary>
        /// A method to send the JSON.
        /// </summary>
        /// <param name="json">The JSON string to send.</param>
        /// <param name="subjectContact">The target JID to send the string.</param>
        /// <param name="type">The IceLink item type.</param>
        /// <param name="mediaType">The media type.</param>
        public static void Send(string json, JidItem subjectContact, IceLinkItemType type,
            IceLinkMediaType mediaType)
        {
            try
            {
                if (s_IceLinkProvider == null)
                {
                    Initialize();
                }
                if (OnIceLinkCallItemSentEvent != null)
                {
                    var contactItem = RosterHandler.GetContactItemFromJID(subjectContact);
                    var iceLinkArguments = new IceLinkItemEventArgs
                    {
                        Error = null,
                        Sender = subjectContact,
                        IceLinkItem = new IceLinkItem { Type = type, MediaType = mediaType, Json = json }
                    };
                    var conversationCallItem = new ConversationCallItem
                    {
                        IceLinkArguments = iceLinkArguments,
                        Sender = contactItem,
                        Time = DateTime.Now,
                        IconColor = ConversationIconColor.Green
                    };
                    OnIceLinkCallItemSentEvent(s_IceLinkProvider,
                        new ConversationCallEventArgs(conversationCallItem));
                }
                if (NetworkManager.IsConnectedToInternet())
                {
                    s_IceLinkProvider.Send(json, subjectContact, type, mediaType);
                }
                if (mediaType == IceLinkMediaType.Produce)
                {
                    // A Media type = Produce and Item type = Request. This means that, we are sending an audio call request.
                    // So, we start BE feature tracking indicating that we have started the voiceCall feature.
                    if (type == IceLinkItemType.Request)
                    {
                        s_IsProcessingAudioRequest = true;
                        s_ProcessingAudioRequestJID = subjectContact.Bare;

                        // Send subject as username because we can ensure username will be non-null. But, can't ensure the email and email may be null.
                        StringDictionary analyticsData = new StringDictionary();
                        analyticsData.Add(Constants.VoiceCall_SubjectUser, subjectContact.User);
                        FeatureTrackingAPI.StartFeature(FeatureTrackingAPI.VoiceCall, analyticsData);
                    }
                    // For accept, reject, and bye we end voice call feature with BE feature tracking.
                    else if (subjectContact.Bare.Equals(s_ProcessingAudioRequestJID) && (type == IceLinkItemType.Answer ||
                                        type == IceLinkItemType.Terminate || type == IceLinkItemType.Reject || type == IceLinkItemType.Cancel))
                    {
                        s_IsProcessingAudioRequest = false;
                        s_ProcessingAudioRequestJID = string.Empty;
                        FeatureTrackingAPI.EndFeature(FeatureTrackingAPI.VoiceCall);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event Send () in IcelinkManager", ex);
            }
        }

        /// <summary>
        /// A method to initialize with IceLink provider.
        /// </summary>
        public static void Initialize()
        {
            s_IceLinkProvider = new IceLinkProvider(ExpertAdvisorInformation.CurrentClient);
            s_IceLinkProvider.OnIceLinkItemReceivedEvent += IceLinkProvider_OnIceLinkItemReceivedEvent;
        }

        public static void DeInitialize()
        {
            if (s_IceLinkProvider != null)
            {
                s_IceLinkProvider.OnIceLinkItemReceivedEvent -= IceLinkProvider_OnIceLinkItemReceivedEvent;
                s_IceLinkProvider.Dispose();
                s_IceLinkProvider = null;
            }
        }

        #endregion Public Methods

        #region Private Methods

        private static void IceLinkProvider_OnIceLinkItemReceivedEvent(object sender, IceLinkItemEventArgs e)
        {
            try
            {
                if (e == null || e.Error != null)
                {
                    return;
                }
                else if (e.IceLinkItem.MediaType == IceLinkMediaType.Produce && !PermissionManager.CheckVoiceCallPermission(e.Sender))
                {
                    return;
                }
                else if (e.IceLinkItem.MediaType == IceLinkMediaType.Display && (ExpertAdvisorInformation.CurrentConversationWindow == null ||
                    ExpertAdvisorInformation.CurrentConversationWindow.SelectedTab == null || !ExpertAdvisorInformation.CurrentConversationWindow.SelectedTab.Control.IsInScreenboarding)
                    && !PermissionManager.CheckScreenSharingPermission(e.Sender)) // Incoming call for screensharing OR screenboarding request rejected if they are locally disabled.
                {
                    return;
                }
                else if (e.IceLinkItem.MediaType == IceLinkMediaType.Produce)
                {
                    if (s_IsProcessingAudioRequest && e.IceLinkItem.Type == IceLinkItemType.Request)
                    {
                        s_IceLinkProvider.Send(string.Empty, e.Sender, IceLinkItemType.Reject, IceLinkMediaType.Produce);
                        return;
                    }
                    else if (s_IsProcessingAudioRequest && !e.Sender.Bare.Equals(s_ProcessingAudioRequestJID) && e.IceLinkItem.Type == IceLinkItemType.Answer)
                    {
                        return;
                    }
                }
                // If there is an incoming request for screen sharing, we first check if a screensharing session is already ongoing
                // in the current conversation window, and if so, we reject the request. Else allow it.
                else if (e.IceLinkItem.MediaType == IceLinkMediaType.Display && e.IceLinkItem.Type == IceLinkItemType.Request && ExpertAdvisorInformation.CurrentConversationWindow != null
                    && ExpertAdvisorInformation.CurrentConversationWindow.CheckExistingScreenSharing() == true) // Incoming call for ScreenSharing request rejected if they are already present.
                {
                    s_IceLinkProvider.Send(string.Empty, e.Sender, IceLinkItemType.Reject, IceLinkMediaType.Display);
                    return;
                }

                ContactItem contactItem = RosterHandler.GetContactItemFromJID(e.Sender);
                ConversationCallItem conversationCallItem = new ConversationCallItem
                {
                    IceLinkArguments = e,
                    Sender = contactItem,
                    Time = DateTime.Now,
                    IconColor = ConversationIconColor.Green
                };

                if (OnIceLinkCallItemReceivedEvent != null)
                {
                    OnIceLinkCallItemReceivedEvent(sender, new ConversationCallEventArgs(conversationCallItem));
                }
                if (e.IceLinkItem.MediaType == IceLinkMediaType.Produce)
                {
                    // A Media type = Produce and Item type = Request. This means that, somebody is sending an audio call request.
                    // So, we start BE feature tracking indicating that we have started the voiceCall feature.
                    if (e.IceLinkItem.Type == IceLinkItemType.Request)
                    {
                        s_IsProcessingAudioRequest = true;
                        s_ProcessingAudioRequestJID = contactItem.Jid.Bare;

                        // Send subject as username because we can ensure username will be non-null. But, can't ensure the email and email may be null.
                        StringDictionary analyticsData = new StringDictionary();
                        analyticsData.Add(Constants.VoiceCall_SubjectUser, e.Sender.User);
                        FeatureTrackingAPI.StartFeature(FeatureTrackingAPI.VoiceCall, analyticsData);
                    }
                    // For accept, reject, and bye we end voice call feature with BE feature tracking.
                    else if (contactItem.Jid.Bare.Equals(s_ProcessingAudioRequestJID) && (e.IceLinkItem.Type == IceLinkItemType.Answer ||
                                        e.IceLinkItem.Type == IceLinkItemType.Terminate || e.IceLinkItem.Type == IceLinkItemType.Reject ||
                                        e.IceLinkItem.Type == IceLinkItemType.Cancel))
                    {
                        s_IsProcessingAudioRequest = false;
                        s_ProcessingAudioRequestJID = string.Empty;
                        FeatureTrackingAPI.EndFeature(FeatureTrackingAPI.VoiceCall);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute event IceLinkProvider_OnIceLinkItemReceivedEvent () in IcelinkManager", ex);
            }
        }
        #endregion Private Methods
    }
}
