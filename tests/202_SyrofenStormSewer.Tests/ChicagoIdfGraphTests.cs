/*
 * Builds an empty SQLite-backed Montana model in a per-test temporary folder, adds one storm event
 * group and imports a small IDF file into that group's IDF table. It then checks the series a
 * ChicagoIDFGraphModel builds from that table. The constructor creates the folder. Dispose closes
 * the source if the test opened it, then deletes the folder with everything in it.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Montana;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The graph of a storm event group's IDF table that the Chicago storm generator shows (on a pond
    /// model, 133's schema, which holds storm event groups).
    /// </summary>
    public class ChicagoIdfGraphTests : IDisposable
    {
        /// <summary>
        /// A new GUID in "N" format (32 hex digits, no hyphens) gives each test instance its own
        /// folder, so runs never share files.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202c_" + Guid.NewGuid().ToString("N"));
        private MontanaDataSource m_source;

        public ChicagoIdfGraphTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            // m_source stays null until the test assigns it, so this check keeps cleanup from
            // throwing when the test fails before that point.
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void EachReturnPeriodIsOneSeriesAgainstTheSharedDurations()
        {
            m_source = new MontanaDataSource();
            m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            // The data set type has to be added inside a schema edit before MontanaDomainDataSet
            // is read.
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(MontanaDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            IDomainDataSet dataSet = m_source.MontanaDomainDataSet;
            // Add returns the new group's id, which becomes the owner of the IDF table below.
            int group = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup).Add();
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            IDFCollectionFieldListManager idf = new IDFCollectionFieldListManager(IDFStormEventTreeNodeType.IdfTable, "IDFCurve",
                dataSet, formats, group, null, null);
            idf.BatchEdit = true;
            string path = Path.Combine(m_directory, "Gauge " + Path.GetRandomFileName() + ".idf");
            // After a header and a ';' line, the count 3 is followed by three column headers. Each
            // data row is a duration followed by one value per column, so this table has three
            // columns and two durations (5 and 60).
            File.WriteAllText(path, "Rainfall - Metric Units\n; durations in minutes\n3\n2 10 100\n5 127 177.8 230\n60 25.4 50.8 70\n");
            // The import reports success as a bool, so a parse failure fails here rather than in
            // the graph checks.
            Assert.True(idf.ImportInRoadsIDFFile(path));

            // As the Chicago storm generator opens it: durations in minutes, intensities in the formatter's unit.
            ChicagoIDFGraphModel graph = new ChicagoIDFGraphModel(idf, formats, (UnitConversionManager.UnitIndex)195, UnitConversionManager.UnitIndex.None);

            // One series per IDF column, three here.
            Assert.Equal(3, graph.GraphSeriesModels.Count);
            // Every series pairs this shared duration field (index 0) with its own column field
            // (index 1).
            IField time = idf.Field("IDFCurve_IDFTime");
            for (int i = 0; i < 3; i++)
            {
                GraphSeriesModelBase series = (GraphSeriesModelBase)graph.GraphSeriesModels[i];
                Assert.Equal(idf.Columns()[i].Label, series.Label);
                Assert.Equal(time.Name, series.FieldDefinitions[0].Name);
                Assert.Equal(idf.Columns()[i].Name, series.FieldDefinitions[1].Name);
            }
            // The axis list holds the durations and one intensity definition that every series shares an axis with.
            Assert.Equal(2, graph.FieldDefinitions.Length);
            Assert.Equal(AxisType.BottomAxis, graph.FieldDefinitions[0].AxisType);
        }
    }
}
