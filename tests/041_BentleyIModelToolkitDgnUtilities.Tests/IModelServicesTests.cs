using System;
using System.IO;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.IModelToolkit.DgnUtilities;
using Xunit;

namespace Bentley.IModelToolkit.DgnUtilities.Tests
{
    /// <summary>
    /// The i-model publishing services as a publisher drives them: a new design file, its EC schema read
    /// from XML, instances stored on elements, Publish, provenance, and the export of an i-model's EC data.
    /// The design-file host is not here (its stand-in makes, opens and publishes no file).
    /// </summary>
    public class IModelServicesTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "041-imodel-" + Path.GetRandomFileName());

        public IModelServicesTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            Directory.Delete(m_directory, true);
        }

        private string WriteSchema()
        {
            string path = Path.Combine(m_directory, "Network.01.00.ecschema.xml");
            File.WriteAllText(path,
                "<ECSchema schemaName=\"Network\" version=\"01.00\" nameSpacePrefix=\"net\">" +
                "<ECClass typeName=\"Pipe\"><ECProperty propertyName=\"Label\" typeName=\"string\" /></ECClass>" +
                "</ECSchema>");
            return path;
        }

        [Fact]
        public unsafe void ANewIModelReadsItsSchemaButStoresAndPublishesNothingWithoutTheHost()
        {
            string dgn = Path.Combine(m_directory, Path.GetRandomFileName() + ".dgn");
            IModelServices services = new IModelServices(dgn, false);

            IECSchema schema = services.LocateECSchemaFromXMLFile(WriteSchema(), 1, 0);
            Assert.Equal("Network", schema.Name);
            IECInstance pipe = new StandaloneECInstance(schema.GetClass("Pipe"));
            pipe.InstanceId = "P-1";

            ulong elementId = 7;
            uint localKey = 9;
            Assert.False(services.StoreECInstance(null, pipe, &elementId, &localKey));
            Assert.Equal(0UL, elementId);
            Assert.Null(services.Publish());
            Assert.False(File.Exists(dgn));
            services.Close();
        }

        [Fact]
        public void ASchemaFileIsReadOnceAndAMissingOneGivesNone()
        {
            IModelServices services = new IModelServices(Path.Combine(m_directory, "cache.dgn"), false);
            string path = WriteSchema();

            Assert.Same(services.LocateECSchemaFromXMLFile(path, 1, 0), services.LocateECSchemaFromXMLFile(path, 1, 0));
            Assert.Null(services.LocateECSchemaFromXMLFile(Path.Combine(m_directory, "Missing.01.00.ecschema.xml"), 1, 0));
        }

        [Fact]
        public void ServicesWithoutANewFileReadASchemaAndClose()
        {
            IModelServices services = new IModelServices(false);

            Assert.Equal("Network", services.LocateECSchemaFromXMLFile(WriteSchema(), 1, 0).Name);
            services.Close();
        }

        [Fact]
        public void TheRelationshipManagerRefusesAnInstanceThatIsNotThere()
        {
            IModelServices services = new IModelServices(Path.Combine(m_directory, "rel.dgn"), false);
            IECSchema schema = services.LocateECSchemaFromXMLFile(WriteSchema(), 1, 0);
            IECInstance pipe = new StandaloneECInstance(schema.GetClass("Pipe"));
            pipe.InstanceId = "P-1";

            Assert.False(services.AddToRelationshipManager(1, 2, null));
            Assert.True(services.AddToRelationshipManager(1, 2, pipe));
            Assert.True(services.AddToRelationshipManager(3, 4, pipe));
        }

        [Fact]
        public void ProvenanceIsNotAddedWithoutTheHost()
        {
            string source = Path.Combine(m_directory, "source.dgn");
            File.WriteAllText(source, "dgn");

            Assert.Equal(-1, IModelServices.AddFileProvenance(source, Path.Combine(m_directory, "target.dgn"), "StormCAD", "10.0", ""));
        }

        [Fact]
        public void ReadingAnIModelThatTheHostDoesNotOpenExportsNothing()
        {
            string imodel = Path.Combine(m_directory, "network.idgn");
            File.WriteAllText(imodel, "idgn");
            string output = Path.Combine(m_directory, "network.xml");

            IModelServices.ReadIDgn(imodel, output);

            Assert.False(File.Exists(output));
        }
    }
}
