using System;
using System.Runtime.Serialization;

namespace Bentley.Connect.Advisor.ServiceContract;

/// <summary>
/// Data contract
/// </summary>
[DataContract]
public struct CAApiDataContract
{
    /// <summary>
    /// ProductId
    /// </summary>
    [DataMember]
    public int ProductId { get; set; }

    /// <summary>
    /// Product communities url
    /// </summary>
    [DataMember]
    public string ProductBeCommunitiesUrlBuddi { get; set; }

    /// <summary>
    /// Product generation name
    /// </summary>
    [DataMember]
    public string ProductGenerationName { get; set; }

    /// <summary>
    /// Product youtube channel name
    /// </summary>
    [DataMember]
    public string ProductYoutubeChannelName { get; set; }

    /// <summary>
    /// UI Culture info
    /// </summary>
    [DataMember]
    public string UICultureInfo { get; set; }

    /// <summary>
    /// Release label
    /// </summary>
    [DataMember]
    public string ReleaseLabel { get; set; }

    /// <summary>
    /// parent window handle
    /// </summary>
    [DataMember]
    public IntPtr ParentWindowHandle { get; set; }

    /// <summary>
    /// Documentation directory full path
    /// </summary>
    [DataMember]
    public string ProductDocumentationDirectory { get; set; }

    /// <summary>
    /// Product name
    /// </summary>
    [DataMember]
    public string ProductName { get; set; }

    /// <summary>
    /// Product version
    /// </summary>
    [DataMember]
    public string ProductVersion { get; set; }

    /// <summary>
    /// Current connect project guid
    /// </summary>
    [DataMember]
    public string ConnectedProjectGuid { get; set; }

    /// <summary>
    /// Default whats new tags
    /// </summary>
    [DataMember]
    public string WhatsNewTags { get; set; }


    /// <summary>
    /// Flag to show CA on whats new
    /// </summary>
    [DataMember]
    public bool OpenCAOnWhatsNew { get; set; }
}
