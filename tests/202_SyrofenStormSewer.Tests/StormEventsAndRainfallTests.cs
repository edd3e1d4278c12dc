using System;
using System.Data;
using System.IO;
using System.Linq;
using Moq;
using Syrofen.Calculations.StormDerivedEngine.Support.StormEvents;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.Support.StormEvents.Australia;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The storm event editor's Chicago storm (storm events and rainfall group): an IDF table entered
    /// in a new storm of a storm-sewer model's (139) storm event group, turned into a Chicago storm by
    /// the generator's form model as the intensity storm panel opens it.
    /// </summary>
    public class StormEventsAndRainfallTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202sr_" + Guid.NewGuid().ToString("N"));
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();

        public StormEventsAndRainfallTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        private IDomainDataSet NewModel()
        {
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            return m_source.StormSewerDomainDataSet;
        }

        private static IDomainApplicationModel Application(IDomainDataSet dataSet)
        {
            Mock<IDomainProject> project = new Mock<IDomainProject>();
            // The storm-sewer formatters with the rainfall intensity one that the product's project adds.
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            formats.AddFormatter(StandardFormatters.RainfallIntensity());
            project.Setup(p => p.NumericPresentationManager).Returns(formats);
            project.Setup(p => p.DomainDataSet).Returns(dataSet);
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel>();
            application.Setup(a => a.ProjectManager).Returns(projects.Object);
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
            return application.Object;
        }

        [Fact]
        public void AChicagoStormFromAnEnteredIdfTablePeaksAtTheShortestDurationsIntensity()
        {
            IDomainDataSet dataSet = NewModel();
            ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            int group = groups.Add();
            ICollectionFieldListManager storms = (ICollectionFieldListManager)groups.SupportElementField("StormEventsCollection").GetValue(group);
            // The new row the panel adds before it opens the generator.
            int row = storms.Add();
            ((IEditField)storms.Field("StormEventsCollection_Label")).SetValue(row, "Chicago 10 year");
            ((IEditField)storms.Field("ChicagoStormDataFormatType")).SetValue(row, (int)ChicagoStormDataFormatType.IDFCurve_AltBlocks);

            // The IDF table entered: 5 to 20 minutes, 4, 3, 2.5 and 2 in/h.
            ICollectionFieldListManager idf = (ICollectionFieldListManager)storms.Field("ChicagoStormIntensities").GetValue(row);
            IUnitizedField time = (IUnitizedField)idf.Field("ChicagoStormIntensities_IDFTime");
            time.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            IUnitizedField intensity = (IUnitizedField)idf.Field("ChicagoStormIntensities_IDFIntensity");
            intensity.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
            double[] minutes = { 5, 10, 15, 20 };
            double[] inPerHour = { 4.0, 3.0, 2.5, 2.0 };
            for (int i = 0; i < minutes.Length; i++)
            {
                int point = idf.Add();
                ((IEditField)time).SetValue(point, minutes[i]);
                ((IEditField)intensity).SetValue(point, inPerHour[i]);
            }
            ((IEditField)storms.Field("ChicagoStormIntensities")).SetValue(row, idf);

            GenerateChicagoStormEventFormModel generator = new GenerateChicagoStormEventFormModel(Application(dataSet), storms, row, true);
            Assert.Null(generator.Validate(false));
            generator.Ok();

            ChicagoStormEventCurve curve = generator.ChicagoStormEventCurve.ChicagoStormEvent;
            Assert.True(generator.ChicagoStormEventCurve.IsChicagoData);
            Assert.Equal("Chicago 10 year", generator.ChicagoStormEventCurve.Label);
            // Alternating blocks of 5 minutes: the 5-minute intensity is the peak, in the block before the middle.
            Assert.Equal(300.0, curve.Increment, 6);
            Assert.Equal(4, curve.Intensities.Length);
            Assert.Equal(4.0, curve.Intensities.Max(), 6);
            Assert.Equal(4.0, curve.Intensities[1], 6);
            // The others are the increments of depth: 10 minutes at 3 in/h less 5 at 4, over 5 minutes.
            Assert.Equal(new[] { 1.5, 4.0, 2.0, 0.5 }, curve.Intensities.Select(i => Math.Round(i, 6)).ToArray());
        }

        [Fact]
        public void TheAustralianFrequentRainfallImportTurnsEachDurationsDepthsIntoIntensities()
        {
            // The table body as the Australian IDF import copies it out (durations, then depths in mm).
            string path = Path.Combine(m_directory, "frequent.csv");
            File.WriteAllText(path, "15 min,15,10,12\n1 hour,60,20,30\n");

            DataTable table = new FrequentRainfallImporter(null, true).Import(path, "Duration,Duration in min,1EY,0.5EY");

            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(4, table.Columns.Count);
            // 10 mm in a quarter of an hour is 40 mm/h; 30 mm in an hour, 30 mm/h.
            Assert.Equal(40.0, (double)table.Rows[0][2], 6);
            Assert.Equal(48.0, (double)table.Rows[0][3], 6);
            Assert.Equal(20.0, (double)table.Rows[1][2], 6);
            Assert.Equal(30.0, (double)table.Rows[1][3], 6);
        }

        [Fact]
        public void AnAustralianRainfallFileWithABadLineGivesNoTable()
        {
            string path = Path.Combine(m_directory, "frequent.csv");
            File.WriteAllText(path, "15 min,15,10,12\n1 hour,60,twenty,30\n");

            Assert.Null(new FrequentRainfallImporter(null, true).Import(path, "Duration,Duration in min,1EY,0.5EY"));
        }
    }
}
