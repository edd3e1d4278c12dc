/*
 * Reads and writes a user's cloud-stored settings through a region-specific product settings web
 * service. FetchUserSettings asks GetSettingFromService for the requested settings version, falls
 * back to an unversioned request on 404, and, if that also returns 404, has UserSettingsDatabase
 * push all of the user's local settings to the cloud. UpdateCloudUserSettings builds an
 * EAUserSettingsCloud record and hands it to PostUserSettings. Both HTTP paths resolve the base
 * URL and a SAML token from ExpertAdvisorInformation.Regioncode, check connectivity, and send the
 * same fixed Authorization, User-Agent and Accept-Language headers on a fresh HttpClient.
 */
namespace Bentley.Collaboration.UI.Services
{
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading.Tasks;
    using Bentley.Collaboration.UI.Database;
    using Bentley.Collaboration.UI.Globals;
    using Bentley.Collaboration.UI.Models;
    using Bentley.Collaboration.UI.Utilities;
    using Newtonsoft.Json;

    /// <summary>
    /// UserSettingsService
    /// </summary>
    public static class UserSettingsService
    {
        /// <summary>
        /// Fetches the user settings.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="productId">The product identifier.</param>
        /// <param name="settingVersion">The setting version.</param>
        /// <returns>EAUserSettings</returns>
        public static async Task<EAUserSettingsCloud> FetchUserSettings(string userId, string productId, string settingVersion)
        {
            // Any exception, including one rethrown by GetSettingFromService, is logged here and
            // the method returns null.
            try
            {
                // A null response means there was no network connection.
                var response = await GetSettingFromService(userId, productId, settingVersion);

                if (response != null && response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    // Passing an empty version makes GetSettingFromService leave the
                    // settingversion parameter out, so this asks for the user's settings without a
                    // version filter.
                    response = await GetSettingFromService(userId, productId, string.Empty);

                    if (response != null && response.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        // Neither request found anything, so the local settings are uploaded. The
                        // response stays 404, so this call still returns null.
                        await System.Threading.Tasks.Task.Run(() => UserSettingsDatabase.UpdateAllUserSettingsToCloud(userId));
                    }
                }

                // Any 2xx status reaches here. This covers the first response or the fallback
                // response, whichever was kept.
                if (response != null && response.IsSuccessStatusCode)
                {
                    var content = response.Content.ReadAsStringAsync().Result;

                    // An empty body yields null rather than a deserialized object.
                    if (!string.IsNullOrEmpty(content))
                    {
                        return JsonConvert.DeserializeObject<EAUserSettingsCloud>(content);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("FetchUserSettings : ", ex);
            }

            return null;
        }

        /// <summary>
        /// Updates the cloud user settings.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="dataString">The data string.</param>
        /// <param name="lastUpdated">The last updated.</param>
        /// <param name="settingsVersion">The settings version.</param>
        /// <returns>Task</returns>
        public static async System.Threading.Tasks.Task UpdateCloudUserSettings(string userId, string dataString, DateTime lastUpdated, string settingsVersion)
        {
            try
            {
                // The timing wraps only the post, and the post's own errors are already caught
                // inside PostUserSettings.
                var startTime = DateTime.UtcNow;

                EAUserSettingsCloud userSettings = new EAUserSettingsCloud();
                // The product id comes from a constant rather than a parameter, unlike
                // FetchUserSettings.
                userSettings.SettingType = ExpertAdvisorSettings.CurrentSettingType;
                userSettings.UserId = userId;
                userSettings.ProductId = Bentley.Collaboration.UI.Properties.Constants.CAProductId;
                userSettings.DataString = dataString;
                userSettings.LastUpdated = lastUpdated;
                userSettings.SettingsVersion = settingsVersion;

                // The true/false result is not checked, so a failed post is still logged below
                // with its elapsed time.
                await PostUserSettings(userSettings);
                var endTime = DateTime.UtcNow;
                var executiontime = endTime - startTime;
                // For example, a start of 12:00:00.000 and an end of 12:00:01.250 log 1250.
                var milliseconds = executiontime.TotalMilliseconds;
                Logging.Info("UpdateCloudUserSettingsCallExecutionTime : " + milliseconds);
            }
            catch (Exception ex)
            {
                Logging.OperationError("UpdateCloudUserSettings ", ex);
            }
        }            

        /// <summary>
        /// Gets the setting from service.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="productId">The product identifier.</param>
        /// <param name="settingVersion">The setting version.</param>
        /// <returns>HttpResponseMessage</returns>
        private static async Task<HttpResponseMessage> GetSettingFromService(string userId, string productId, string settingVersion)
        {
            var baseUri = await Utility.GetProductSettingsServiceUrlByRegionCode(ExpertAdvisorInformation.Regioncode);
            // The setting type always comes from ExpertAdvisorSettings.CurrentSettingType, not
            // from the caller.
            var url = baseUri + "settings?UserId=" + userId + "&ProductId=" + productId + "&settingtype=" + ExpertAdvisorSettings.CurrentSettingType;
              
            // A null or empty version adds no settingversion filter.
            if (!string.IsNullOrEmpty(settingVersion))
            {
                url = url + "&settingversion=" + settingVersion;
            }

            var serviceUrl = await Utility.GetProductSettingsServiceRelyingPartyUrlByRegionCode(ExpertAdvisorInformation.Regioncode);
            // The token is requested before the connectivity check, so it is requested even when
            // the machine is offline.
            var authRequestHeader = "SAML " + await SecurityTokenManager.GetSecurityToken(serviceUrl);
               
            if (!NetworkManager.IsConnectedToInternet(true))
            {
                Logging.Error("Network is not available, unable to ping www.bentley.com");
                // FetchUserSettings treats this null as "no settings".
                return null;
            }

            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", authRequestHeader);
                    var userAgent = "Bentley-CONNECT-WinClient/9.99.99.99 (Windows NT 6.2; Win64)";
                    client.DefaultRequestHeaders.Add("User-Agent", userAgent.ToString());
                    client.DefaultRequestHeaders.Add("Accept-Language", "en");
                    // The configured value is in seconds and is converted to milliseconds. For
                    // example, 30 becomes a 30000 ms timeout.
                    client.Timeout = new TimeSpan(0, 0, 0, 0, ExpertAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);
                    // The response is returned whatever its status code, so 404 handling is left
                    // to the caller.
                    var httpResponseMessage = client.GetAsync(url).Result;

                    return httpResponseMessage;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("GetSettingFromService : " + url, ex);
                // The exception is logged here with the URL, then passed on to FetchUserSettings,
                // which logs it again and returns null.
                throw ex;
            }
        }

        /// <summary>
        /// Posts the user settings.
        /// </summary>
        /// <param name="userSettings">The user settings.</param>
        /// <returns>Task</returns>
        public static async Task<bool> PostUserSettings(EAUserSettingsCloud userSettings)
        {
            var baseUri = await Utility.GetProductSettingsServiceUrlByRegionCode(ExpertAdvisorInformation.Regioncode);
            // A single endpoint handles both creating and updating a settings record.
            var url = baseUri + "settings/createorupdate";

            var serviceUrl = await Utility.GetProductSettingsServiceRelyingPartyUrlByRegionCode(ExpertAdvisorInformation.Regioncode);
            var authRequestHeader = "SAML " + await SecurityTokenManager.GetSecurityToken(serviceUrl);

            if (!NetworkManager.IsConnectedToInternet(true))
            {
                Logging.Error("Network is not available, unable to ping www.bentley.com");
                // Being offline gives the same false result as a non-success status or an
                // exception.
                return false;
            }

            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", authRequestHeader);
                    var userAgent = "Bentley-CONNECT-WinClient/9.99.99.99 (Windows NT 6.2; Win64)";
                    client.DefaultRequestHeaders.Add("User-Agent", userAgent.ToString());
                    client.DefaultRequestHeaders.Add("Accept-Language", "en");
                    client.Timeout = new TimeSpan(0, 0, 0, 0, ExpertAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);

                    // The whole EAUserSettingsCloud object is sent as UTF-8 JSON, with the content
                    // type set on the content rather than on the client.
                    string data = JsonConvert.SerializeObject(userSettings);
                    byte[] bytes = Encoding.UTF8.GetBytes(data);
                    var byteArrayContent = new ByteArrayContent(bytes);
                    byteArrayContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    var httpResponseMessage = client.PostAsync(url, byteArrayContent).Result;

                    // These extra logs are written only in developer mode, and they include the
                    // settings object itself.
                    if (ExpertAdvisorInformation.IsDeveloperMode)
                    {
                        Logging.Debug("Request URL is : " + url);
                        Logging.Debug("Response is : " + httpResponseMessage.ToString());
                        Logging.Debug("PostUserSettings: " + userSettings);
                    }

                    // Only a 2xx status returns true. Any other status falls through to the false
                    // at the end.
                    if (httpResponseMessage.IsSuccessStatusCode)
                    {
                        Logging.Debug("PostUserSettingsSuccess");
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("PostUserSettings : " + url, ex);
            }

            return false;
        }
    }
}
