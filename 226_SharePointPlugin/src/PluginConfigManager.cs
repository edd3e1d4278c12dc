using Bentley.Connect.IntegrateConnectAdvisor;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SharePointPlugin
{
    /// <summary>
    /// The plug-in's settings, as the host hands them to Initialize: each configuration sets the
    /// setting of the same name (the case of its first letter aside), e.g. "SiteUrl" sets siteUrl.
    /// The SharePoint field names (title, relativeUrl, ...) name the library columns that are read.
    /// </summary>
    internal static class PluginConfigManager
    {
        public static string pluginOrgName;
        public static string siteUrl;
        public static string domainUrl;
        public static string orgData;
        public static string orgSocialChannelName;
        public static string yammerGroupName;
        public static string groupId;
        public static string accessToken;
        public static string sharePointListName;
        public static string libraryType;
        public static string bentley_Product;
        public static string assetLibrary;
        public static string fieldProductId;
        public static string title;
        public static string fileLeafRef;
        public static string relativeUrl;
        public static string fileDirectory;
        public static string fileType;
        public static string serverRedirectUrl;
        public static string uniqueId;
        public static string parentUniqueId;
        public static string moduleDescription;
        public static string sequenceNumber;

        public static void initConfigData(List<KeyValuePair<string, string>> pluginConfigurations)
        {
            foreach (KeyValuePair<string, string> configuration in pluginConfigurations)
            {
                FieldInfo setting = typeof(PluginConfigManager).GetField(configuration.Key,
                    BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                if (setting != null)
                {
                    setting.SetValue(null, configuration.Value);
                }
                else
                {
                    Logger.info("Unknown plugin configuration: " + configuration.Key);
                }
            }
        }
    }
}
