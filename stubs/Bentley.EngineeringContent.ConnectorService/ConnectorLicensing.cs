// Stand-in for the maker's connector licensing service (Bentley.EngineeringContent.ConnectorService,
// outside library): a licence for a connector product and version, asked of a licence server that
// no machine here runs, so it always refuses: nobody is signed in, the connector is not licensed,
// is not in demo mode, and counts as timed out (no longer usable).
namespace Bentley.EngineeringContent.Utility
{
    public class ConnectorLicensing : IConnectorLicensing
    {
        private readonly int m_productId;
        private readonly string m_productVersion;

        public ConnectorLicensing(int productId, string productVersion)
        {
            m_productId = productId;
            m_productVersion = productVersion;
        }

        public bool IsTimedOut
        {
            get { return true; }
        }

        public string UserId
        {
            get { return null; }
        }

        public bool IsLicensed
        {
            get { return false; }
        }

        public bool IsDemoMode
        {
            get { return false; }
        }
    }
}
