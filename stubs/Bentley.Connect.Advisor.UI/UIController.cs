// Stand-in for the advisor's dialog library (the maker's, outside code): the advisor's dialog, its
// content service and its user-settings database are not here. The settings it is given are kept;
// every call that would show, initialise or save answers -1 (not done), no dialog is ever open and
// no feature is known.
using System;

namespace Bentley.Connect.Advisor.UI
{
    public static class UIController
    {
        public const int NotAvailable = -1;

        private static string s_productName;
        private static string s_productVersion;
        private static string s_connectedProjectGuid;
        private static string s_whatsNewTags;
        private static bool s_openOnWhatsNew;
        private static bool s_isOutOfProcess;

        public static void setAdvisorProductName(string productName) { s_productName = productName; }
        public static void setCurrentProductVersion(string productVersion) { s_productVersion = productVersion; }
        public static void setIsOOP(bool isOutOfProcess) { s_isOutOfProcess = isOutOfProcess; }

        public static void SetWhatsNewTags(string tags, bool openOnWhatsNew)
        {
            s_whatsNewTags = tags;
            s_openOnWhatsNew = openOnWhatsNew;
        }

        public static int SetConnectedProjectGuid(string projectGuid)
        {
            s_connectedProjectGuid = projectGuid;
            return 0;
        }

        public static int InitializeAndShowCA(int productId, string communitiesUrl, string generationName, string uiCulture,
            string youtubeChannelName, string releaseLabel, IntPtr parentWindow, string documentationDirectory)
        {
            return NotAvailable;
        }

        public static int ShowAdvisorDialog(IntPtr parentWindow, string searchString) { return NotAvailable; }
        public static int ShowAdvisorDialogIfNeeded(IntPtr parentWindow, string searchString) { return NotAvailable; }
        public static int showRecommendation(string featureGuids, string helpTopics, string context) { return NotAvailable; }
        public static int saveUserSettingstoDB() { return NotAvailable; }
        public static IntPtr getAdvisorDialogHandle() { return IntPtr.Zero; }
        public static bool isDialogOpen() { return false; }
        public static string GetValidGuidsList() { return string.Empty; }
        public static string GetInvalidGuidsList() { return string.Empty; }
    }
}
