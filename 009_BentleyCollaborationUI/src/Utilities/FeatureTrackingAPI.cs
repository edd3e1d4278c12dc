/*
 * Gives the panel's tracked UI actions fixed identities and passes them to
 * Bentley.Connect.Advisor.FeatureTracking.FeatureTrackingAPI. Each public static Feature is built
 * once, when the class is first used, and hashes its name into a Guid. The four static methods
 * pass that Guid and the name unchanged to the external methods of the same name. MarkFeature
 * records a single event, with or without user data, while StartFeature and EndFeature both send
 * the same Id and Name for one Feature. No state is kept here beyond the readonly Feature
 * instances.
 */
using System;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Text;

namespace Bentley.Collaboration.UI.Utilities
{
    /// <summary>
    /// The panel's features as the feature-tracking API of 012 records them. Each feature's id is made
    /// from its name, so it stays the same from run to run; whether anything is recorded is
    /// decided by 012's licence start.
    /// </summary>
    public static class FeatureTrackingAPI
    {
        /// <summary>
        /// Pairs a display name with a Guid derived from it, so callers never handle raw ids.
        /// </summary>
        public class Feature
        {
            /// <summary>
            /// Hashes the UTF-8 bytes of the name, with "Bentley.Collaboration.UI." in front, using
            /// MD5. The 16-byte digest is exactly the length the Guid(byte[]) constructor requires,
            /// so the same name always gives the same Id on every run and machine. Because of the
            /// prefix, a name here maps to a different id than the bare name would.
            /// </summary>
            public Feature(string name)
            {
                Name = name;
                // A fresh MD5 instance is made for each Feature and disposed after its one hash.
                using (var md5 = MD5.Create())
                {
                    // Guid(byte[]) reads its first eight bytes as little-endian fields, so the
                    // Guid's text does not follow the digest's byte order; compare ids as Guids,
                    // not as hex hash strings.
                    Id = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("Bentley.Collaboration.UI." + name)));
                }
            }

            /// <summary>
            /// The setter is private and only the constructor sets it, so a Feature's id cannot
            /// drift from its name.
            /// </summary>
            public Guid Id { get; private set; }

            public string Name { get; private set; }
        }

        /// <summary>
        /// The string passed here decides the id, not the field name. Editing a string therefore
        /// gives that feature a new id, which no longer matches ids sent before. Renaming only the
        /// field keeps the id.
        /// </summary>
        public static readonly Feature AudioInputDevicesSelectionChanged = new Feature("AudioInputDevicesSelectionChanged");
        public static readonly Feature AudioOutputDevicesSelectionChanged = new Feature("AudioOutputDevicesSelectionChanged");
        public static readonly Feature CallNotificationAcceptClick = new Feature("CallNotificationAcceptClick");
        public static readonly Feature CallNotificationCloseClicked = new Feature("CallNotificationCloseClicked");
        public static readonly Feature CallNotificationDeclineClick = new Feature("CallNotificationDeclineClick");
        public static readonly Feature CancelFileMouseDown = new Feature("CancelFileMouseDown");
        public static readonly Feature ChangeProjectClicked = new Feature("ChangeProjectClicked");
        public static readonly Feature ChooseDownloadLocationClicked = new Feature("ChooseDownloadLocationClicked");
        public static readonly Feature ConnectedProject = new Feature("ConnectedProject");
        public static readonly Feature ConnectedUserID = new Feature("ConnectedUserID");
        public static readonly Feature ContactItemDoubleClicked = new Feature("ContactItemDoubleClicked");
        public static readonly Feature ConversationWindowCallPopupOnAccept = new Feature("ConversationWindowCallPopupOnAccept");
        public static readonly Feature ConversationWindowCallPopupOnClose = new Feature("ConversationWindowCallPopupOnClose");
        public static readonly Feature ConversationWindowCallPopupOnDecline = new Feature("ConversationWindowCallPopupOnDecline");
        public static readonly Feature CustomColorClicked = new Feature("CustomColorClicked");
        public static readonly Feature DeclineFileMouseDown = new Feature("DeclineFileMouseDown");
        public static readonly Feature EraserClicked = new Feature("EraserClicked");
        public static readonly Feature FileMouseDown = new Feature("FileMouseDown");
        public static readonly Feature HighlightClicked = new Feature("HighlightClicked");
        public static readonly Feature HightlightSizeChanged = new Feature("HightlightSizeChanged");
        public static readonly Feature LearnMoreClicked = new Feature("LearnMoreClicked");
        public static readonly Feature ManageAudioDevicesClicked = new Feature("ManageAudioDevicesClicked");
        public static readonly Feature MoreClicked = new Feature("MoreClicked");
        public static readonly Feature OpenFileFolderMouseDown = new Feature("OpenFileFolderMouseDown");
        public static readonly Feature OpenFileMouseDown = new Feature("OpenFileMouseDown");
        public static readonly Feature PenClicked = new Feature("PenClicked");
        public static readonly Feature PenSizeChanged = new Feature("PenSizeChanged");
        public static readonly Feature PointerAnnotationDrawn = new Feature("PointerAnnotationDrawn");
        public static readonly Feature PointerClicked = new Feature("PointerClicked");
        public static readonly Feature PresenceStatusChanged = new Feature("PresenceStatusChanged");
        public static readonly Feature RetryClicked = new Feature("RetryClicked");
        public static readonly Feature SaveAsClicked = new Feature("SaveAsClicked");
        public static readonly Feature SaveAsFileMouseDown = new Feature("SaveAsFileMouseDown");
        public static readonly Feature SaveConversationClicked = new Feature("SaveConversationClicked");
        public static readonly Feature SaveFileMouseDown = new Feature("SaveFileMouseDown");
        public static readonly Feature ScreenRegionSelectorOnScreenshotSend = new Feature("ScreenRegionSelectorOnScreenshotSend");
        public static readonly Feature ScreenShareStartClicked = new Feature("ScreenShareStartClicked");
        public static readonly Feature ScreenboardClicked = new Feature("ScreenboardClicked");
        public static readonly Feature ScreenshotPreviewWindowSelectRegionClicked = new Feature("ScreenshotPreviewWindowSelectRegionClicked");
        public static readonly Feature ScreenshotPreviewWindowSendScreenshotClicked = new Feature("ScreenshotPreviewWindowSendScreenshotClicked");
        public static readonly Feature ScreenshotScreenSelectionChanged = new Feature("ScreenshotScreenSelectionChanged");
        public static readonly Feature SelectColorChanged = new Feature("SelectColorChanged");
        public static readonly Feature SelectFontChanged = new Feature("SelectFontChanged");
        public static readonly Feature SelectFontSizeChanged = new Feature("SelectFontSizeChanged");
        public static readonly Feature ShareFileClicked = new Feature("ShareFileClicked");
        public static readonly Feature ShareScreenClicked = new Feature("ShareScreenClicked");
        public static readonly Feature ShareScreenStopClicked = new Feature("ShareScreenStopClicked");
        public static readonly Feature ShareScreenshotClicked = new Feature("ShareScreenshotClicked");
        public static readonly Feature StrokeCollected = new Feature("StrokeCollected");
        public static readonly Feature StrokeErasing = new Feature("StrokeErasing");
        public static readonly Feature TextAnnotationDrawn = new Feature("TextAnnotationDrawn");
        public static readonly Feature TextClicked = new Feature("TextClicked");
        public static readonly Feature TextMessageEnterPressed = new Feature("TextMessageEnterPressed");
        public static readonly Feature TextMessageSendClicked = new Feature("TextMessageSendClicked");
        public static readonly Feature ToggleConversationsClicked = new Feature("ToggleConversationsClicked");
        public static readonly Feature VoiceCall = new Feature("VoiceCall");
        public static readonly Feature WhiteboardClicked = new Feature("WhiteboardClicked");

        /// <summary>
        /// Records one occurrence with no user data. A null feature throws NullReferenceException
        /// when its Id is read, before the external call is made.
        /// </summary>
        public static void MarkFeature(Feature feature)
        {
            Bentley.Connect.Advisor.FeatureTracking.FeatureTrackingAPI.MarkFeature(feature.Id, feature.Name);
        }

        /// <summary>
        /// Same as the overload above, but also hands userData to the external call as given.
        /// </summary>
        public static void MarkFeature(Feature feature, StringDictionary userData)
        {
            Bentley.Connect.Advisor.FeatureTracking.FeatureTrackingAPI.MarkFeature(feature.Id, feature.Name, userData);
        }

        /// <summary>
        /// Sends the feature's Id and Name together with userData. EndFeature later sends the same
        /// Id and Name but takes no user data.
        /// </summary>
        public static void StartFeature(Feature feature, StringDictionary userData)
        {
            Bentley.Connect.Advisor.FeatureTracking.FeatureTrackingAPI.StartFeature(feature.Id, feature.Name, userData);
        }

        /// <summary>
        /// Uses the same Id and Name that StartFeature sent for this Feature, since both read them
        /// from the one readonly instance.
        /// </summary>
        public static void EndFeature(Feature feature)
        {
            Bentley.Connect.Advisor.FeatureTracking.FeatureTrackingAPI.EndFeature(feature.Id, feature.Name);
        }
    }
}
