namespace Bentley.Collaboration.UI.Properties {
    
    
    /// <summary>
    ///   The panel's string table, in the form of Constants.Designer.cs (the properties are the keys
    ///   its callers read). Resources.resx holds the table: a key it lacks reads as null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Bentley.Collaboration.UI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ActiveConversationCaption {
            get {
                return ResourceManager.GetString("ActiveConversationCaption", resourceCulture);
            }
        }

        public static string ActiveConversationCloseCaption {
            get {
                return ResourceManager.GetString("ActiveConversationCloseCaption", resourceCulture);
            }
        }

        public static string ActiveConversationCloseMessage {
            get {
                return ResourceManager.GetString("ActiveConversationCloseMessage", resourceCulture);
            }
        }

        public static string ActiveConversationMessage {
            get {
                return ResourceManager.GetString("ActiveConversationMessage", resourceCulture);
            }
        }

        public static string ActiveScreenboardingCaption {
            get {
                return ResourceManager.GetString("ActiveScreenboardingCaption", resourceCulture);
            }
        }

        public static string ActiveScreenboardingMessage {
            get {
                return ResourceManager.GetString("ActiveScreenboardingMessage", resourceCulture);
            }
        }

        public static string ActiveScreensharingCaption {
            get {
                return ResourceManager.GetString("ActiveScreensharingCaption", resourceCulture);
            }
        }

        public static string ActiveScreensharingMessage {
            get {
                return ResourceManager.GetString("ActiveScreensharingMessage", resourceCulture);
            }
        }

        public static string ActiveWhiteboardingCaption {
            get {
                return ResourceManager.GetString("ActiveWhiteboardingCaption", resourceCulture);
            }
        }

        public static string ActiveWhiteboardingMessage {
            get {
                return ResourceManager.GetString("ActiveWhiteboardingMessage", resourceCulture);
            }
        }

        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }

        public static string CallBusy {
            get {
                return ResourceManager.GetString("CallBusy", resourceCulture);
            }
        }

        public static string CallConnected {
            get {
                return ResourceManager.GetString("CallConnected", resourceCulture);
            }
        }

        public static string CallDeclineReceived {
            get {
                return ResourceManager.GetString("CallDeclineReceived", resourceCulture);
            }
        }

        public static string CallDeclineSent {
            get {
                return ResourceManager.GetString("CallDeclineSent", resourceCulture);
            }
        }

        public static string CallDisconnected {
            get {
                return ResourceManager.GetString("CallDisconnected", resourceCulture);
            }
        }

        public static string CallEnded {
            get {
                return ResourceManager.GetString("CallEnded", resourceCulture);
            }
        }

        public static string CallIncoming {
            get {
                return ResourceManager.GetString("CallIncoming", resourceCulture);
            }
        }

        public static string CallNoResponseReceived {
            get {
                return ResourceManager.GetString("CallNoResponseReceived", resourceCulture);
            }
        }

        public static string CallNoResponseSent {
            get {
                return ResourceManager.GetString("CallNoResponseSent", resourceCulture);
            }
        }

        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string CaptureMessage {
            get {
                return ResourceManager.GetString("CaptureMessage", resourceCulture);
            }
        }

        public static string ConnectAPITimeOutMessage {
            get {
                return ResourceManager.GetString("ConnectAPITimeOutMessage", resourceCulture);
            }
        }

        public static string ConversationSavedMessage {
            get {
                return ResourceManager.GetString("ConversationSavedMessage", resourceCulture);
            }
        }

        public static string DownloadMessage {
            get {
                return ResourceManager.GetString("DownloadMessage", resourceCulture);
            }
        }

        public static string Experts {
            get {
                return ResourceManager.GetString("Experts", resourceCulture);
            }
        }

        public static string FileCanceled {
            get {
                return ResourceManager.GetString("FileCanceled", resourceCulture);
            }
        }

        public static string FileDecline {
            get {
                return ResourceManager.GetString("FileDecline", resourceCulture);
            }
        }

        public static string FileExtensionRestricted {
            get {
                return ResourceManager.GetString("FileExtensionRestricted", resourceCulture);
            }
        }

        public static string FileFailed {
            get {
                return ResourceManager.GetString("FileFailed", resourceCulture);
            }
        }

        public static string FileLocationErrorFormat {
            get {
                return ResourceManager.GetString("FileLocationErrorFormat", resourceCulture);
            }
        }

        public static string FileReceiveErrorCaption {
            get {
                return ResourceManager.GetString("FileReceiveErrorCaption", resourceCulture);
            }
        }

        public static string FileRestrictedCaption {
            get {
                return ResourceManager.GetString("FileRestrictedCaption", resourceCulture);
            }
        }

        public static string FileSent {
            get {
                return ResourceManager.GetString("FileSent", resourceCulture);
            }
        }

        public static string FileSizeRestricted {
            get {
                return ResourceManager.GetString("FileSizeRestricted", resourceCulture);
            }
        }

        public static string FileSizeRestricted_old_version {
            get {
                return ResourceManager.GetString("FileSizeRestricted_old_version", resourceCulture);
            }
        }

        public static string FileTransferReceiveFileTranserEvent {
            get {
                return ResourceManager.GetString("FileTransferReceiveFileTranserEvent", resourceCulture);
            }
        }

        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }

        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }

        public static string OfflineMessageNotificationText {
            get {
                return ResourceManager.GetString("OfflineMessageNotificationText", resourceCulture);
            }
        }

        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }

        public static string OutgoingCallDisplayText {
            get {
                return ResourceManager.GetString("OutgoingCallDisplayText", resourceCulture);
            }
        }

        public static string RBACNoRole {
            get {
                return ResourceManager.GetString("RBACNoRole", resourceCulture);
            }
        }

        public static string ScreenSharedMessage {
            get {
                return ResourceManager.GetString("ScreenSharedMessage", resourceCulture);
            }
        }

        public static string ScreenSharingBusy {
            get {
                return ResourceManager.GetString("ScreenSharingBusy", resourceCulture);
            }
        }

        public static string ScreenSharingConnected {
            get {
                return ResourceManager.GetString("ScreenSharingConnected", resourceCulture);
            }
        }

        public static string ScreenSharingDisconnected {
            get {
                return ResourceManager.GetString("ScreenSharingDisconnected", resourceCulture);
            }
        }

        public static string ScreenSharingEnded {
            get {
                return ResourceManager.GetString("ScreenSharingEnded", resourceCulture);
            }
        }

        public static string ScreenSharingExisitingSession {
            get {
                return ResourceManager.GetString("ScreenSharingExisitingSession", resourceCulture);
            }
        }

        public static string ScreenSharingExisitingSessionSameUser {
            get {
                return ResourceManager.GetString("ScreenSharingExisitingSessionSameUser", resourceCulture);
            }
        }

        public static string ScreenSharingIncoming {
            get {
                return ResourceManager.GetString("ScreenSharingIncoming", resourceCulture);
            }
        }

        public static string ScreenSharingInitiated {
            get {
                return ResourceManager.GetString("ScreenSharingInitiated", resourceCulture);
            }
        }

        public static string ScreenSharingNoResponseReceived {
            get {
                return ResourceManager.GetString("ScreenSharingNoResponseReceived", resourceCulture);
            }
        }

        public static string ScreenboardBusy {
            get {
                return ResourceManager.GetString("ScreenboardBusy", resourceCulture);
            }
        }

        public static string ScreenboardConnected {
            get {
                return ResourceManager.GetString("ScreenboardConnected", resourceCulture);
            }
        }

        public static string ScreenboardDisconnected {
            get {
                return ResourceManager.GetString("ScreenboardDisconnected", resourceCulture);
            }
        }

        public static string ScreenboardEnded {
            get {
                return ResourceManager.GetString("ScreenboardEnded", resourceCulture);
            }
        }

        public static string ScreenboardIncoming {
            get {
                return ResourceManager.GetString("ScreenboardIncoming", resourceCulture);
            }
        }

        public static string ScreenboardInitiated {
            get {
                return ResourceManager.GetString("ScreenboardInitiated", resourceCulture);
            }
        }

        public static string ScreenboardNoResponseReceived {
            get {
                return ResourceManager.GetString("ScreenboardNoResponseReceived", resourceCulture);
            }
        }

        public static string ScreenboardSingleScreenMessage {
            get {
                return ResourceManager.GetString("ScreenboardSingleScreenMessage", resourceCulture);
            }
        }

        public static string ScreenboardingExisitingSessionSameUser {
            get {
                return ResourceManager.GetString("ScreenboardingExisitingSessionSameUser", resourceCulture);
            }
        }

        public static string ScreenboardingUnsupportedFormat {
            get {
                return ResourceManager.GetString("ScreenboardingUnsupportedFormat", resourceCulture);
            }
        }

        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }

        public static string Tools {
            get {
                return ResourceManager.GetString("Tools", resourceCulture);
            }
        }

        public static string TranscriptCallItemFormat {
            get {
                return ResourceManager.GetString("TranscriptCallItemFormat", resourceCulture);
            }
        }

        public static string TranscriptFileItemFormat {
            get {
                return ResourceManager.GetString("TranscriptFileItemFormat", resourceCulture);
            }
        }

        public static string TranscriptScreenboardItemFormat {
            get {
                return ResourceManager.GetString("TranscriptScreenboardItemFormat", resourceCulture);
            }
        }

        public static string TranscriptWhiteboardItemFormat {
            get {
                return ResourceManager.GetString("TranscriptWhiteboardItemFormat", resourceCulture);
            }
        }

        public static string Users {
            get {
                return ResourceManager.GetString("Users", resourceCulture);
            }
        }

        public static string VoiceCallStop {
            get {
                return ResourceManager.GetString("VoiceCallStop", resourceCulture);
            }
        }

        public static string WhiteboardBusy {
            get {
                return ResourceManager.GetString("WhiteboardBusy", resourceCulture);
            }
        }

        public static string WhiteboardConnected {
            get {
                return ResourceManager.GetString("WhiteboardConnected", resourceCulture);
            }
        }

        public static string WhiteboardDisconnected {
            get {
                return ResourceManager.GetString("WhiteboardDisconnected", resourceCulture);
            }
        }

        public static string WhiteboardEnded {
            get {
                return ResourceManager.GetString("WhiteboardEnded", resourceCulture);
            }
        }

        public static string WhiteboardImageSavedFormat {
            get {
                return ResourceManager.GetString("WhiteboardImageSavedFormat", resourceCulture);
            }
        }

        public static string WhiteboardIncoming {
            get {
                return ResourceManager.GetString("WhiteboardIncoming", resourceCulture);
            }
        }

        public static string WhiteboardInitiated {
            get {
                return ResourceManager.GetString("WhiteboardInitiated", resourceCulture);
            }
        }

        public static string WhiteboardNoResponseReceived {
            get {
                return ResourceManager.GetString("WhiteboardNoResponseReceived", resourceCulture);
            }
        }

        public static string WhiteboardStop {
            get {
                return ResourceManager.GetString("WhiteboardStop", resourceCulture);
            }
        }

        public static string WhiteboardingUnsupportedFormat {
            get {
                return ResourceManager.GetString("WhiteboardingUnsupportedFormat", resourceCulture);
            }
        }

        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
