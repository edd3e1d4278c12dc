using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.Civil.DTM.ImportExport;
using Bentley.ECObjects.Instance;
using Xunit;

namespace Bentley.Civil.MX.ModelFile.Tests
{
    public class MXProviderTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "005_ModelFile_" + Guid.NewGuid().ToString("N"));

        public MXProviderTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// The terrain import/export manager finds the MX provider plug-in; it lists the terrains of a model
        /// file (none here: the MX file engine is not installed) and gives none for a missing file.
        /// </summary>
        [Fact]
        public void ManagerHoldsTheMXProviderWhichListsTheTerrainsOfAModelFile()
        {
            DTMImportExportProvider provider = DTMImportExportManager.Instance.GetProvider("MXShared");
            Assert.NotNull(provider);
            Assert.True(provider.IsFileSupported("site.FIL"));

            string file = Path.Combine(m_folder, "site.fil");
            System.IO.File.WriteAllBytes(file, new byte[16]);
            Assert.Empty(provider.GetDTMNames(file));
            Assert.Null(provider.GetDTMNames(Path.Combine(m_folder, "missing.fil")));
            Assert.Null(provider.GetDTMNames(Path.Combine(m_folder, "site.xml")));
        }

        /// <summary>
        /// The export settings: model names of up to 28 capitals, digits, spaces or underscores, string names of
        /// exactly four capitals or digits (names are upper-cased first).
        /// </summary>
        [Fact]
        public void ExportSettingsCheckTheModelAndStringNames()
        {
            DTMImportExportProvider provider = DTMImportExportManager.Instance.GetProvider("MXShared");
            IECInstance settings = provider.GetExportProperties("");
            provider.SetExportPropertyDefaults(false);
            settings.GetPropertyValue("ModelName").StringValue = "ground model";
            settings.GetPropertyValue("StringName").StringValue = "tx01";
            provider.ValidateExportProperties(settings.GetPropertyValue("ModelName"));
            provider.ValidateExportProperties(settings.GetPropertyValue("StringName"));
            Assert.Equal("GROUND MODEL", settings.GetPropertyValue("ModelName").StringValue);

            settings.GetPropertyValue("StringName").StringValue = "TX1";
            Assert.Equal("MXError_InvalidStringName", Assert.Throws<Exception>(() => provider.ValidateExportProperties(settings.GetPropertyValue("StringName"))).Message);
            settings.GetPropertyValue("ModelName").StringValue = "GROUND-1";
            Assert.Equal("MXError_InvalidModelName", Assert.Throws<Exception>(() => provider.ValidateExportProperties(settings.GetPropertyValue("ModelName"))).Message);
        }
    }
}
