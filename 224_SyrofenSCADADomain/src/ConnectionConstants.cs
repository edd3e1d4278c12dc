/*
 * Holds the fragments that OLE DB connection strings are assembled from: the ACE provider, then
 * the data source and extended-properties keys.
 */
namespace Syrofen.SCADA.Domain
{
    public class ConnectionConstants
    {
        public static readonly string MS_ACE_OLEDB_PROVIDER = "provider=Microsoft.ACE.OLEDB.12.0";
        public static readonly string DATA_SOURCE = ";Data Source=";
        public static readonly string EXTENDED_PROPERTIES = ";Extended Properties=";

        private ConnectionConstants()
        {
        }
    }
}
