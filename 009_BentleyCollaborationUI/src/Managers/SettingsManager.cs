using System;
using System.Threading.Tasks;
using Bentley.Collaboration.UI.Database;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Services;
using Newtonsoft.Json;

namespace Bentley.Collaboration.UI.Managers
{
    /// <summary>
    /// Keeps the user's panel settings: on this machine and in the product-settings service.
    /// </summary>
    internal static class SettingsManager
    {
        /// <summary>
        /// Stores the current settings for the signed-in user, first locally and then in the
        /// service.
        /// </summary>
        public static async Task UpdateUserSettings()
        {
            try
            {
                string dataString = JsonConvert.SerializeObject(ExpertAdvisorSettings.UserSettings);
                DateTime lastUpdated = DateTime.UtcNow;
                UserSettingsDatabase.SetUserSettings(ExpertAdvisorInformation.UserName, dataString, lastUpdated);
                await UserSettingsService.UpdateCloudUserSettings(ExpertAdvisorInformation.UserName, dataString, lastUpdated, ExpertAdvisorSettings.CurrentSettingsVersion);
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute UpdateUserSettings () in SettingsManager", ex);
            }
        }
    }
}
