using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Water.DataExchange.Controls.Tests
{
    /// <summary>
    /// The controls text file read into a water model and written back, the way the water
    /// program's import and export actions drive 216: a ControlsImporter over a
    /// ControlsImporterDataSource, and an Exporter from a ControlsExporterDataSource into a
    /// ControlsExporterDataTarget.
    /// </summary>
    public class ControlsTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "216-controls-" + Guid.NewGuid().ToString("N"));
        private readonly IdahoDataSource m_source = new IdahoDataSource();
        private readonly IDomainDataSet m_dataSet;

        public ControlsTests()
        {
            Directory.CreateDirectory(m_directory);
            m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_dataSet = m_source.IdahoDomainDataSet;
            AddElement(DomainElementType.IdahoPipeElementManager, "P-1");
            AddElement(DomainElementType.StandardPumpElementManager, "PMP-1");
        }

        public void Dispose()
        {
            m_source.Close();
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void TwoRulesAreImportedAndExportedBack()
        {
            Import("[LOGICALCONTROLS]",
                "LOGICAL LC1",
                "IF PIPE P-1 STATUS = OPEN",
                "THEN PUMP PMP-1 STATUS IS CLOSED",
                "LOGICAL LC2",
                "IF PIPE P-1 STATUS = CLOSED",
                "THEN PUMP PMP-1 STATUS IS OPEN");
            Assert.Equal(2, m_dataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager).ElementIDs().Count);

            string exported = Path.Combine(m_directory, "exported.txt");
            ControlsExporterDataTarget target = new ControlsExporterDataTarget();
            target.Open(exported);
            ControlsExporterDataSource source = new ControlsExporterDataSource(m_dataSet);
            try
            {
                new Exporter(source, target, m_dataSet, (IProject)null).Execute();
            }
            finally
            {
                target.Close();
                source.Close();
            }

            string text = File.ReadAllText(exported);
            Assert.Contains("[LOGICALCONTROLS]", text);
            Assert.Contains("THEN PUMP \"PMP-1\" STATUS IS CLOSED", text);
            Assert.Contains("THEN PUMP \"PMP-1\" STATUS IS OPEN", text);
        }

        [Fact]
        public void ARuleNamingAMissingElementIsRefusedWithItsMessage()
        {
            ApplicationException refused = Assert.Throws<ApplicationException>(() => Import("[LOGICALCONTROLS]",
                "LOGICAL LC1",
                "IF PIPE P-9 STATUS = OPEN",
                "THEN PUMP PMP-1 STATUS IS CLOSED"));
            Assert.Contains(TextManager.Current["hwdec_ElementLabelNotFound"], refused.Message);
        }

        private void Import(params string[] lines)
        {
            string file = Path.Combine(m_directory, "controls.txt");
            File.WriteAllLines(file, lines);
            ControlsImporterDataSource source = new ControlsImporterDataSource();
            ControlsImporter importer = new ControlsImporter(source, m_dataSet, null);
            source.Open(file);
            try
            {
                importer.Execute();
            }
            finally
            {
                source.Close();
            }
        }

        private void AddElement(DomainElementType type, string label)
        {
            IDomainElementManager manager = m_dataSet.DomainElementManager((int)type);
            ((IEditLabeled)manager.Element(manager.Add())).Label = label;
        }
    }
}
