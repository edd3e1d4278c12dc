// Stand-in for the advisor's API library (the maker's, outside code): the API contract that the
// factory's out-of-process wrapper implements, and the product settings that the host sets before
// the factory creates the API.
using System;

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

    /// <summary>The host product's settings, read by the API factory when it creates the API.</summary>
    public static class CAApiFactory
    {
        /// <summary>-1 until the host sets it: the factory creates no API then.</summary>
        public static int ProductId { get; set; } = -1;
        public static string ProductBeCommunitiesUrlBuddi { get; set; }
        public static string ProductGenerationName { get; set; }
        public static string ProductYoutubeChannelName { get; set; }
        public static string UICultureInfo { get; set; }
        public static string ReleaseLabel { get; set; }
        public static IntPtr ParentWindowHandle { get; set; }
        public static string ProductDocumentationDirectory { get; set; }
        public static string ProductName { get; set; }
        public static string ProductVersion { get; set; }
        public static string ConnectedProjectGuid { get; set; }
        public static string WhatsNewTags { get; set; }
        public static bool OpenCAOnWhatsNew { get; set; }
    }
}
