using System;
using System.IO;
using Bentley.ExtensionDiscovery;
using Bentley.IModelToolkit.Api;
using Bentley.IModelToolkit.DgnApi;
using Xunit;

namespace Bentley.IModelToolkit.DgnApi.Tests
{
    /// <summary>A create plug-in found through the registry, as an application registers it.</summary>
    [IModelCreateExtension]
    public class TestCreatePlugin : IIModelCreate
    {
        public static bool Called;

        public string GetIdentifier() { return "TESTCREATE"; }

        public bool Create(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion,
                           string productName, string productVersion, IExtendedData extendedData)
        {
            Called = extendedData is CreateExternalExtendedData;
            return true;
        }
    }

    public class IModelDgnServicesTests : IDisposable
    {
        private readonly string m_product = "P" + Path.GetRandomFileName().Replace(".", "");
        private readonly string m_location = typeof(TestCreatePlugin).Assembly.Location;
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public IModelDgnServicesTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            RegistryIndex.RemoveExtension(m_product, "1.0", m_location);
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void CreateIDgn_RunsTheRegisteredPlugin_AndTheHostStandInPublishesNothing()
        {
            RegistryIndex.AddExtension(m_product, "1.0", "1.0", "1.0", m_location);
            var data = new CreateExtendedData();
            data.DgnFileName = Path.Combine(m_dir, "a.dgn");
            TestCreatePlugin.Called = false;

            Exception e = Assert.ThrowsAny<Exception>(() => IModelDgnServices.CreateIDgn(
                Path.Combine(m_dir, "a.dgn"), Path.Combine(m_dir, "s.ecschema.xml"), 1, 0, m_product, "1.0", "TESTCREATE", data));

            Assert.True(TestCreatePlugin.Called);
            // Without the host (041's stand-in) the design file gets no provenance, so nothing is published.
            Assert.Equal("Adding the file provenance failed.", e.Message);
            Assert.Equal(Path.Combine(m_dir, "a.dgn"), data.DgnFileName);
        }

        [Fact]
        public void CreateIDgn_WithNoSuchPlugin_Fails()
        {
            Exception e = Assert.ThrowsAny<Exception>(() => IModelDgnServices.CreateIDgn(
                Path.Combine(m_dir, "b.dgn"), Path.Combine(m_dir, "s.ecschema.xml"), 1, 0, m_product, "1.0", "NONE", new CreateExtendedData()));

            Assert.Equal("No i-model plug-in with the identifier NONE is registered.", e.Message);
        }
    }
}
