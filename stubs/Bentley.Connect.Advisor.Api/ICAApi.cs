// Stand-in for the advisor's API library (the maker's, outside code): the API contract that the
// factory's out-of-process wrapper implements, the product settings that the host sets before it
// asks for the API, and the hand-on to the factory that creates it.
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Api
{
    public interface ICAApi
    {
        int BeginInitialize();
        int FinishInitialize();
        int Show(string searchString);
        int SaveUserSettings();
        int DisplayLiveRecommendations(string FTGuids, string HelpTopics);
        IntPtr GetAdvisorWindowHandle();
        bool IsAdvisorDialogOpen();
        int ShowIfNeeded();
        int CloseAdvisorDialog();
        string GetValidGuidsList();
        string GetInvalidGuidsList();
        int SetConnectedProjectGuid(string projectGuid);
        bool IsAdvisorInstalled();
    }

    /// <summary>
    /// The host product's settings (SetApiSettingValue, under "CONNECTAdvisor_" names) and the
    /// creation of the API: CreateApi hands on to the API factory library
    /// (Bentley.Connect.Advisor.ApiFactory), loaded by name beside the host.
    /// </summary>
    public static class CAApiFactory
    {
        private const string Prefix = "CONNECTAdvisor_";
        private static readonly Dictionary<string, string> s_settings = new Dictionary<string, string>();

        public static void SetApiSettingValue(string name, string value)
        {
            lock (s_settings)
                s_settings[name] = value;
        }

        public static string GetApiSettingValue(string name)
        {
            lock (s_settings)
                return s_settings.TryGetValue(name, out string value) ? value : null;
        }

        public static ICAApi CreateApi()
        {
            Type factory = Type.GetType("Bentley.Connect.Advisor.ApiFactory.CAApiFactory, Bentley.Connect.Advisor.ApiFactory", false);
            return factory == null ? null : factory.GetMethod("CreateApi").Invoke(null, null) as ICAApi;
        }

        /// <summary>-1 until the host sets it: the factory creates no API then.</summary>
        public static int ProductId
        {
            get { return int.TryParse(GetApiSettingValue(Prefix + "ProductId"), out int id) ? id : -1; }
        }

        public static string ProductBeCommunitiesUrlBuddi { get { return GetApiSettingValue(Prefix + "ProductBeCommunitiesUrlBuddi"); } }
        public static string ProductGenerationName { get { return GetApiSettingValue(Prefix + "ProductGenerationName"); } }
        public static string ProductYoutubeChannelName { get { return GetApiSettingValue(Prefix + "ProductYoutubeChannelName"); } }
        public static string UICultureInfo { get { return GetApiSettingValue(Prefix + "UICultureInfo"); } }
        public static string ReleaseLabel { get { return GetApiSettingValue(Prefix + "ReleaseLabel"); } }
        public static string ProductDocumentationDirectory { get { return GetApiSettingValue(Prefix + "ProductDocumentationDirectory"); } }
        public static string ProductName { get { return GetApiSettingValue(Prefix + "ProductName"); } }
        public static string ProductVersion { get { return GetApiSettingValue(Prefix + "ProductVersion"); } }
        public static string ConnectedProjectGuid { get { return GetApiSettingValue(Prefix + "ConnectedProjectGuid"); } }
        public static string WhatsNewTags { get { return GetApiSettingValue(Prefix + "WhatsNewTags"); } }
        public static bool OpenCAOnWhatsNew { get { return GetApiSettingValue(Prefix + "OpenCAOnWhatsNew") == bool.TrueString; } }

        public static IntPtr ParentWindowHandle
        {
            get { return long.TryParse(GetApiSettingValue(Prefix + "ParentWindowHandle"), out long handle) ? new IntPtr(handle) : IntPtr.Zero; }
        }
    }
}
