/*
 * Stores the user's serialized settings text, with its timestamp, in a JSON file under local
 * application data, and later pushes that file's contents to the settings service. SetUserSettings
 * replaces the file on each call. UpdateAllUserSettingsToCloud reads the file back and forwards
 * both values with the current settings version. Both methods find the file through
 * GetUserSettingsPath, so they use the same file only when given the same userId.
 */
using System;
using System.IO;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Services;
using Newtonsoft.Json;

namespace Bentley.Collaboration.UI.Database
{
    /// <summary>
    /// The user's panel settings kept on this machine, one file per user beside the
    /// saved-conversations database.
    /// </summary>
    public static class UserSettingsDatabase
    {
        private class LocalUserSettings
        {
            public string DataString { get; set; }

            public DateTime LastUpdated { get; set; }
        }

        private static string GetUserSettingsPath(string userId)
        {
            // The three pieces are joined by plain string concatenation, so any separator between
            // them must come from the constants themselves.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                + Properties.Constants.AdvisoryServicePath + Properties.Constants.AdvisoryServiceVersion;
            // Base64 keeps the id's own characters out of the file name, and '/' is swapped
            // because it would split the path; for example "a" gives "YQ==.settings.json". A null
            // id gets the same name as an empty one.
            string fileName = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(userId ?? string.Empty)).Replace('/', '_') + ".settings.json";
            return Path.Combine(folder, fileName);
        }

        public static void SetUserSettings(string userId, string dataString, DateTime lastUpdated)
        {
            string path = GetUserSettingsPath(userId);
            // Creates the folder on the first save and does nothing when it already exists; write
            // errors propagate to the caller.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(new LocalUserSettings { DataString = dataString, LastUpdated = lastUpdated }));
        }

        /// <summary>
        /// Sends the settings kept on this machine for the user to the service; nothing is sent when
        /// none are kept.
        /// </summary>
        public static void UpdateAllUserSettingsToCloud(string userId)
        {
            try
            {
                string path = GetUserSettingsPath(userId);
                if (!File.Exists(path))
                    return;
                var local = JsonConvert.DeserializeObject<LocalUserSettings>(File.ReadAllText(path));
                if (local == null)
                    return;
                // Wait blocks until the upload ends; a failure arrives wrapped in an
                // AggregateException and is logged below.
                UserSettingsService.UpdateCloudUserSettings(userId, local.DataString, local.LastUpdated, ExpertAdvisorSettings.CurrentSettingsVersion).Wait();
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute UpdateAllUserSettingsToCloud () in UserSettingsDatabase", ex);
            }
        }
    }
}
