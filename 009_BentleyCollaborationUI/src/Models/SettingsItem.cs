using System;
using System.IO;

namespace Bentley.Collaboration.UI.Models
{
    /// <summary>
    /// The user's panel settings. A new item holds the defaults that RestoreDefaults goes back to.
    /// </summary>
    public class SettingsItem
    {
        public SettingsItem()
        {
            DefaultDownloadsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
        }

        /// <summary>Where received files are saved.</summary>
        public string DefaultDownloadsFolder { get; set; }

        /// <summary>Whether received files are saved without asking.</summary>
        public bool AutoDownloadFilesEnabled { get; set; }

        /// <summary>The sound of an incoming call; none by default.</summary>
        public string RingtonePath { get; set; }

        /// <summary>The sound of an outgoing call; none by default.</summary>
        public string DialTonePath { get; set; }
    }
}
