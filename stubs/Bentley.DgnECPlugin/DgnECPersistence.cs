// Stand-in for the maker's DGN EC plug-in: the persistence names and connection options of the DGN
// plug-in, the location helper, and the DGN side of an open connection (Utils), as 041 calls them;
// the instance ids of 044's persistence strategy.
using Bentley.DgnECPlugin;
using Bentley.ECSystem.Repository;

namespace Bentley.ECPlugin.Persistence
{
    public static class DgnECPersistence
    {
        public const string PluginID = "Bentley.DgnECPlugin";
        public const string ConnectionExtendedParameterKey_DgnModelRefP_as_IntPtr = "DgnModelRefP_as_IntPtr";
        public const string ConnectionLocation_DgnModelRefP_as_IntPtr = "DgnModelRefP_as_IntPtr";

        /// <summary>
        /// The id of an instance a strategy keeps on an element: the model's file name, the element
        /// and the strategy's local key ("file:element:key"), so an element's instances under one key share it.
        /// </summary>
        public static string CreateInstanceId(DgnRepositoryConnection connection, DgnModelRef model, long elementRef, string localKey)
        {
            string fileName = model == null ? string.Empty : System.IO.Path.GetFileName(model.FileName);
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1}:{2}", fileName, elementRef, localKey);
        }
    }

    public enum DiscoverComponentTypesOptions
    {
        eDiscoverComponentTypesOption_None
    }

    public enum PropertyEnablerSearchSupportOptions
    {
        eSupportOnly_ECRules,
        eSupportOnly_ECExtendedType
    }

    public enum ReferenceModelScopeOptions
    {
        eReferenceModelScope_None
    }

    /// <summary>The options of a DGN connection, handed to the service as its connection information.</summary>
    public class DgnECConnectionOptions
    {
        public DiscoverComponentTypesOptions DiscoverComponentTypes { get; set; }
        public PropertyEnablerSearchSupportOptions PropertyEnablerSearchSupport { get; set; }
        public ReferenceModelScopeOptions ReferenceModelScope { get; set; }
        public bool ChangeNotifications { get; set; }
        public bool AllowEditing { get; set; }

        public object ConnectionInfoObject
        {
            get { return this; }
        }
    }
}

namespace Bentley.ECPlugin.Common
{
    public static class ECRepositoryConnectionHelper
    {
        /// <summary>The location of a repository: its server and its path, or the path alone.</summary>
        public static string BuildLocation(string server, string path)
        {
            return string.IsNullOrEmpty(server) ? path : server + "/" + path;
        }
    }
}

namespace Bentley.DGNECPlugin
{
    public static class Utils
    {
        /// <summary>The DGN side of the connection, or null when it was not opened on a DGN file.</summary>
        public static DgnRepositoryConnection GetDgnRepositoryConnection(RepositoryConnection connection)
        {
            DgnRepositoryConnection dgnConnection;
            return DgnRepositoryConnectionAccessor.TryGetFrom(connection.ExtendedData, out dgnConnection) ? dgnConnection : null;
        }
    }
}
