/*
 * Declares the contract a plugin must meet, plus the two data classes its methods return. Every
 * list-returning query yields CAProperties rows, except GetAllProductLibraryMapping, which yields
 * ProductLibraryMapping rows. The interface only declares signatures, so call order and behaviour
 * belong to each implementing class.
 */
using System.Collections.Generic;
using System.Windows;

namespace PluginContract
{
    /// <summary>
    /// A flat set of auto-properties with no validation or defaults, so any member not assigned
    /// stays null, or false for IsLiked.
    /// </summary>
    public class CAProperties
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Author { get; set; }
        public string UniqueId { get; set; }
        public string Created { get; set; }
        public string Url { get; set; }
        public string CourseLevel { get; set; }
        /// <summary>
        /// SortOrder, FileSize, MediaLength and Created are strings, so a consumer sorting by them
        /// compares text, where "10" comes before "9", unless it parses them first.
        /// </summary>
        public string SortOrder { get; set; }
        public string FileType { get; set; }
        public string FileSize { get; set; }
        public string MediaLength { get; set; }
        public string Generation { get; set; }
        public string Language { get; set; }
        public string ReleaseLabel { get; set; }
        public string LibraryName { get; set; }
        public string ParentLink { get; set; }
        /// <summary>
        /// NotifiedUsers has no initializer and is null until set, so callers must check it before
        /// enumerating.
        /// </summary>
        public List<string> NotifiedUsers { get; set; }
        public string MessageID { get; set; }
        public string SenderID { get; set; }
        public string RepliedToID { get; set; }
        public string GroupName { get; set; }
        public string LikedBy { get; set; }
        public string MugshotUrl { get; set; }
        public bool IsLiked { get; set; }
        public string ThreadId { get; set; } 
    }

    /// <summary>
    /// One row per product, all strings, as returned by GetAllProductLibraryMapping.
    /// </summary>
    public class ProductLibraryMapping
    {
        public string ProductID { get; set; }
        public string ProductName { get; set; }
        public string LibraryName { get; set; }
        public string LibraryType { get; set; }
    }

    public interface IPluginCA
    {
        string Name { get; }
        string PluginCookie { get; }
        string OrgData { get; }
        string OrgSocialChannel { get; }
        string YammerGroupName { get; }
        string DomainUrl { get; }
        /// <summary>
        /// A list of KeyValuePair, unlike a dictionary, allows duplicate keys, so the
        /// implementation decides which duplicate wins; SetYammerAccessToken takes the same shape.
        /// </summary>
        void Initialize(List<KeyValuePair<string, string>> pluginConfigurations);
        bool SetCookieContainer();
        bool TestPluginCookie();
        /// <summary>
        /// Two Login overloads: this one reports its outcome as a bool, while the credential
        /// overload returns nothing.
        /// </summary>
        bool Login();
        void Login(string username, string password);
        void LoginForYammer();
        List<ProductLibraryMapping> GetAllProductLibraryMapping();
        List<CAProperties> GetRootFolderList(string libraryName, string generation, string releaseLabel);
        List<CAProperties> GetModulesList(string libraryName, string serverRelativeUrl, string rootFolderId);
        List<CAProperties> GetSharePointSearchResults(string keyword, List<string> libraryNames);
        List<CAProperties> GetSharepointOngoingTrainings(List<string> ongoingCourseLinks);
        List<CAProperties> GetCompletePost(string messageId);
        List<CAProperties> getYammerData();
        /// <summary>
        /// Taking a WPF Window as owner ties this member to the UI thread and WPF.
        /// </summary>
        void getFolderData(Window ownerWindow, string title, string url, string uniqueId);
        List<CAProperties> getYammerSearchResults(string keyword);
        string LikeYammerPost(string messageId);
        string UnlikeYammerPost(string messageId);
        string ReplyYammerPost(string messageId, string body);
        bool IsYammerAccessTokenPresent();
        string GetYammerAccessToken();
        void SetYammerAccessToken(List<KeyValuePair<string, string>> pluginConfigurations);
    }
}
