using System;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.EngineeringContent.Storage.Oracle;
using Bentley.EngineeringContent.Utility;
using Xunit;

namespace Bentley.EngineeringContent.Storage.Oracle.Tests
{
    public class OracleConnectorTests
    {
        // The connector's licence (product 1691 at this assembly's version) is asked of the
        // licence service, whose stand-in refuses: the connector is not licensed.
        [Fact]
        public void ConnectorLicenseIsRefused()
        {
            IConnectorLicensingFactory factory = new ConnectorLicensingFactory();
            IConnectorLicensing license = factory.CreateConnectorLicense();
            Assert.False(license.IsLicensed);
            Assert.True(license.IsTimedOut);
        }

        // Topology layers read from the Oracle topology metadata: the stored keyword COLLECTION is a
        // collection layer (any case), and a keyword the connector doesn't know is refused.
        [Fact]
        public void TopologyLayerTypesFromMetadata()
        {
            ECTopologyInfo topology = new ECTopologyInfo("CITY_TOPO", "GIS", 1, 0.005, 8307, "N_SEQ", "E_SEQ", "F_SEQ", "TG_SEQ");
            topology.AddLayer(new ECTopologyLayerInfo("PARCELS", "GIS", "TOPO_GEOM", 2, "collection", 0, 0));

            IECTopoLayerInfo[] layers = topology.GetTopoLayerInfo();
            Assert.Single(layers);
            Assert.Equal(ECLayerType.LAYERTYPE_Collection, layers[0].LayerType);

            ArgumentException refusal = Assert.Throws<ArgumentException>(
                () => new ECTopologyLayerInfo("ROADS", "GIS", "TOPO_GEOM", 3, "SURFACE", 0, 0));
            Assert.Equal("SURFACE", refusal.Message);
        }

        // Logging on to an Oracle server: there is none here, so OCI refuses the logon and the
        // session reports the refusal (with OCI's message) as it would a wrong password.
        [Fact]
        public void OracleLogonIsRefusedWithoutAServer()
        {
            ApplicationException refusal = Assert.Throws<ApplicationException>(
                () => new ECOracleRelationalStorageSession("SCOTT", "TIGER", "ORCL_" + System.IO.Path.GetRandomFileName()));
            Assert.StartsWith("ORA-12541", refusal.Message);
        }

        // The Oracle coordinate-system dictionary opens without work and offers no transformation
        // factory; looking a system up runs a statement over its connection, which OCI refuses, and
        // the refusal comes back as an ApplicationException with OCI's message.
        [Fact]
        public void OracleSpatialReferenceLookupIsRefusedWithoutAServer()
        {
            SRSOracleBOCIDictionary dictionary = new SRSOracleBOCIDictionary();
            Assert.True(dictionary.Open("MDSYS"));
            Assert.Null(dictionary.GetCoordinateTransformationFactory());

            ApplicationException refusal = Assert.Throws<ApplicationException>(() => dictionary.GetWKTFromSRID("8307"));
            Assert.StartsWith("ORA-12541", refusal.Message);
            Assert.True(dictionary.Close());
        }
    }
}
