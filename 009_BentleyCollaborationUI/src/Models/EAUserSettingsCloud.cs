using System;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// One user's panel settings as the product-settings service stores them (UserSettingsService
    /// sends and reads it).
    /// </summary>
    public class EAUserSettingsCloud
    {
        public string SettingType { get; set; }

        public string UserId { get; set; }

        public string ProductId { get; set; }

        public string DataString { get; set; }

        public DateTime LastUpdated { get; set; }

        public string SettingsVersion { get; set; }
    }
}
