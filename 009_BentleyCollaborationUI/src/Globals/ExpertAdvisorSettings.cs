using System;
using Bentley.Collaboration.UI.Models;

namespace Bentley.Collaboration.UI.Globals
{
    /// <summary>
    /// The panel's settings (only the members that the built files use).
    /// </summary>
    public static class ExpertAdvisorSettings
    {
        /// <summary>The layout version stamped on each saved conversation: the one table layout
        /// that SavedConversationsDatabase creates.</summary>
        public static string CurrentSavedConversationsSchemaVersion { get; set; } = "1.0";

        /// <summary>The kind and version under which the user's settings are kept in the
        /// product-settings service.</summary>
        public static string CurrentSettingType { get; set; } = "UserSettings";

        public static string CurrentSettingsVersion { get; set; } = "1.0";

        /// <summary>The user's settings; a new item holds the defaults.</summary>
        public static SettingsItem UserSettings { get; set; } = new SettingsItem();

        /// <summary>How long without input before the user shows as away.</summary>
        public static TimeSpan InactivityStatusChangeTimeSpan { get; set; } = TimeSpan.FromMinutes(10);

        public static int TimeoutForWebServicesInSeconds { get; set; } = 30;
    }
}
