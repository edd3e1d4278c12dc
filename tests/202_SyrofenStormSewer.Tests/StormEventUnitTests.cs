using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Montana;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// Storm events in the units the program stores and shows: an InRoads IDF file read into a storm
    /// event group's IDF table on a pond model (133's schema, which holds storm event groups), and a rainfall curve's time column.
    /// </summary>
    public class StormEventUnitTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202u_" + Guid.NewGuid().ToString("N"));
        private MontanaDataSource m_source;

        public StormEventUnitTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        private IDomainDataSet NewModel()
        {
            m_source = new MontanaDataSource();
            m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(MontanaDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            return m_source.MontanaDomainDataSet;
        }

        [Fact]
        public void AnInRoadsIdfFileInMetricUnitsFillsTheIdfTableInStoredUnits()
        {
            IDomainDataSet dataSet = NewModel();
            int group = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup).Add();
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            IDFCollectionFieldListManager idf = new IDFCollectionFieldListManager(IDFStormEventTreeNodeType.IdfTable, "IDFCurve",
                dataSet, formats, group, null, null);
            // Read as a batch edit: the table is filled without being written back to the group
            // (the pond schema's storm events lack StormEvent_DimensionlessCurveLibraryGUID, which a
            // commit writes).
            idf.BatchEdit = true;
            string path = Path.Combine(m_directory, "Gauge " + Path.GetRandomFileName() + ".idf");
            File.WriteAllText(path, "Rainfall - Metric Units\n; durations in minutes\n2\n2 10\n5 127 177.8\n60 25.4 50.8\n");

            Assert.True(idf.ImportInRoadsIDFFile(path));

            Assert.Equal(2, idf.Count);
            Assert.Equal(2, idf.Columns().Count);
            IUnitizedField time = (IUnitizedField)idf.Field("IDFCurve_IDFTime");
            time.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
            Assert.Equal(1.0, time.GetDoubleValue(1), 6);
            // The file's millimetres per hour read back in inches per hour: 50.8 mm/h is 2 in/h.
            IUnitizedField tenYear = (IUnitizedField)idf.Columns()[1];
            tenYear.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
            Assert.Equal(2.0, tenYear.GetDoubleValue(1), 6);
            Assert.Equal(7.0, tenYear.GetDoubleValue(0), 6);
            Assert.Equal(Path.GetFileNameWithoutExtension(path),
                dataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.StormEventGroup).GetValue(group));
        }

        [Fact]
        public void ARainfallCurvesTimeColumnIsKeptInHoursAndShownInTheFormattersUnit()
        {
            TimeField time = new TimeField();
            time.Start = 0.0;
            time.Step = 0.25;
            IUnitizedField field = time;

            NumericFormatter formatter = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters())[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StormTime1Decimal)];
            Unit stored = Unit.FromIndex(field.StorageUnitIndex);

            // The third point of a curve stepping a quarter hour is half an hour: 30 minutes shown.
            Assert.Equal(30.0, formatter.DisplayUnit.ConvertFrom(field.GetDoubleValue(2), stored), 6);
        }
    }
}
