using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.UI.Models;
using System;
using System.Threading.Tasks;
using Bentley.Collaboration.UI.Properties;
using Bentley.Collaboration.UI.Utilities;

namespace Bentley.Collaboration.UI.Managers
{
    /// <summary>
    /// A class for permission manager.
    /// </summary>
    internal class PermissionManager
    {
        public static Permission CurrentPermissions { get; set; }

        private PermissionManager()
        {
            CurrentPermissions = new Permission();
        }

        /// <summary>
        /// A method to initialize permission manager.
        /// </summary>
        public async static Task Initialize(string currentUserGuid)
        {
            try
            {
                CurrentPermissions = await RBACManager.Instance.GetUserPermissions(currentUserGuid);
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in initialize method of PermissionManager.", ex);
                CurrentPermissions = new Permission();
            }
        }

        /// <summary>
        /// A method to check voice call permission.
        /// </summary>
        /// <returns>A boolean value indicating voice call permission is enabled or not.</returns>
        public static bool CheckVoiceCallPermission(JidItem responseReceiver = null)
        {
            if (!CurrentPermissions.IsVoiceCallEnabled && responseReceiver != null)
            {
                SendResponse(responseReceiver, Constants.Permission_NoCall);
            }

            return CurrentPermissions.IsVoiceCallEnabled;
        }

        /// <summary>
        /// A method to check text conversation permission.
        /// </summary>
        /// <returns>A boolean value indicating text conversation permission is enabled or not.</returns>
        public static bool CheckTextConversationPermission(JidItem responseReceiver = null)
        {
            if (!CurrentPermissions.IsTextConversationEnabled && responseReceiver != null)
            {
                SendResponse(responseReceiver, Constants.Permission_NoCall);
            }

            return CurrentPermissions.IsTextConversationEnabled;
        }

        /// <summary>
        /// A method to check file sharing permission.
        /// </summary>
        /// <returns>A boolean value indicating file sharing permission is enabled or not.</returns>
        public static bool CheckFileSharingPermission(JidItem responseReceiver = null)
        {
            if (!CurrentPermissions.IsFileSharingEnabled && responseReceiver != null)
            {
                SendResponse(responseReceiver, Constants.Permission_NoFileSharing);
            }

            return CurrentPermissions.IsFileSharingEnabled;
        }

        /// <summary>
        /// A method to check screenshot sharing permission.
        /// </summary>
        /// <returns>A boolean value indicating screenshot share permission is enabled or not.</returns>
        public static bool CheckScreenshotSharingPermission(JidItem responseReceiver = null)
        {
            if (!CurrentPermissions.IsScreenshotSharingEnabled && responseReceiver != null)
            {
                SendResponse(responseReceiver, Constants.Permission_NoScreenshotSharing);
            }

            return CurrentPermissions.IsScreenshotSharingEnabled;
        }

        /// <summary>
        /// A method to check screen sharing permission.
        /// </summary>
        /// <returns>A boolean value indicating screen share permission is enabled or not.</returns>
        public static bool CheckScreenSharingPermission(JidItem responseReceiver = null)
        {
            if (!CurrentPermissions.IsScreenSharingEnabled && responseReceiver != null)
            {
                SendResponse(responseReceiver, Constants.Permission_NoScreenSharing);
            }

            return CurrentPermissions.IsScreenSharingEnabled;
        }

        /// <summary>
        /// A method to check whiteboarding permission.
        /// </summary>
        /// <returns>A boolean value indicating whiteboarding permission is enabled or not.</returns>
        public static bool CheckWhiteboardingPermission(JidItem responseReceiver = null)
        {
            if (!CurrentPermissions.IsWhiteboardingEnabled && responseReceiver != null)
            {
                SendResponse(responseReceiver, Constants.Permission_NoWhiteboarding);
            }

            return CurrentPermissions.IsWhiteboardingEnabled;
        }

        /// <summary>
        /// A method to check screenboarding permission.
        /// </summary>
        /// <returns>A boolean value indicating screen boarding permission is enabled or not.</returns>
        public static bool CheckScreenboardingPermission(JidItem responseReceiver = null)
        {
            if (!CurrentPermissions.IsScreenboardingEnabled && responseReceiver != null)
            {
                SendResponse(responseReceiver, Constants.Permission_NoScreenboarding);
            }

            return CurrentPermissions.IsScreenboardingEnabled;
        }

        private static void SendResponse(JidItem responseReceiver, string responseText)
        {
            try
            {
                var messageItem = new MessageItem
                {
                    Type = MessageItemType.Chat,
                    Error = new ErrorItem { Type = ErrorItemType.Cancel, Condition = ErrorItemCondition.NotAllowed },
                    To = responseReceiver,
                    Body = responseText
                };
                ExpertAdvisorInformation.CurrentClient.SendMessage(messageItem);
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in SendResponse method of PermissionManager", ex);
            }
        }
    }
}
