/*
 * The test makes a pond and its worksheet through PondMakerLibrary, then gives the worksheet three
 * rows with order indexes and a computed peak. A PondMakerWorksheetEditorModel, built on mocked
 * project and application objects, then assigns a second design scenario to the worksheet. Reading
 * the rows back checks which row took the scenario, what it was reset to, and what the other rows
 * kept.
 */
using System;
using System.IO;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The pond maker worksheet (p202pond's group) on a storm-sewer model (139): a design scenario
    /// added to a worksheet goes into the row the scenario setup grid adds last, after every other row,
    /// with that row's design and routing values cleared (PondMakerWorksheetEditorModel).
    /// </summary>
    public class PondTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the model file is never shared between
        /// tests.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202pond_" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource m_source;

        public PondTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            // The source is closed before the recursive delete removes the model file it was
            // using.
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void ANewDesignScenarioGoesAfterTheOtherRowsWithItsRowCleared()
        {
            IDomainDataSet dataSet = NewModel();
            int baseScenario = dataSet.ScenarioManager.ActiveScenarioID;
            int second = dataSet.ScenarioManager.Copy(baseScenario);
            int pond = dataSet.DomainElementManager((int)DomainElementType.PondElementManager).Add();
            // With no worksheet for the pond yet, this call makes one without a dialog and returns
            // its id.
            int worksheet = PondMakerLibrary.DetermineInitialPondMakerId(dataSet, pond);
            ISupportElementManager worksheets = dataSet.SupportElementManager((int)SupportElementType.PondMaker);
            IEditField rowsField = (IEditField)worksheets.SupportElementField("PondMakerWorksheetCollection");
            // The worksheet's rows come back as a list manager that is edited here and then stored
            // again with SetValue.
            ICollectionFieldListManager rows = (ICollectionFieldListManager)rowsField.GetValue(worksheet);
            IEditField orderField = (IEditField)rows.Field("PondMakerWorksheetCollection_OrderIndex");
            IEditField peakField = (IEditField)rows.Field("PondMakerWorksheetCollection_ComputedPeakOutflow");
            // With orders 2, 5 and 0, the last row has the lowest order, so placing a scenario
            // after every row takes a new order above 5, not just the last-added position.
            int[] orders = { 2, 5, 0 };
            for (int i = 0; i < orders.Length; i++)
            {
                int row = rows.Add();
                orderField.SetValue(row, orders[i]);
                // Every row gets the same peak of 12.5, so a NaN on one row afterwards shows that
                // its values were cleared.
                peakField.SetValue(row, 12.5);
            }
            ((IEditField)rows.Field("PondMakerWorksheetCollection_DesignScenarioID")).SetValue(0, baseScenario);
            rowsField.SetValue(worksheet, rows);

            PondMakerWorksheetEditorModel model = NewWorksheetModel(dataSet, worksheets);
            // Initialize loads the worksheet's rows before the scenario is assigned.
            model.Initialize(worksheet);
            // Only row 0 was given a scenario; the count of 3 below shows the second scenario
            // fills one of the existing rows instead of adding one.
            model.AssignDesignScenarioIdToNewRecord(second);

            rows = (ICollectionFieldListManager)rowsField.GetValue(worksheet);
            Assert.Equal(3, rows.Count);
            // Row 2 had order 0 and now gets 6, one past the highest other order of 5.
            Assert.Equal(6, rows.Field("PondMakerWorksheetCollection_OrderIndex").GetValue(2));
            Assert.Equal(second, rows.Field("PondMakerWorksheetCollection_DesignScenarioID").GetValue(2));
            // NaN is the value the cleared computed peak holds.
            Assert.True(double.IsNaN((double)rows.Field("PondMakerWorksheetCollection_ComputedPeakOutflow").GetValue(2)));
            // The other rows keep their order and values.
            Assert.Equal(5, rows.Field("PondMakerWorksheetCollection_OrderIndex").GetValue(1));
            Assert.Equal(12.5, rows.Field("PondMakerWorksheetCollection_ComputedPeakOutflow").GetValue(1));
        }

        private static PondMakerWorksheetEditorModel NewWorksheetModel(IDomainDataSet dataSet, ISupportElementManager worksheets)
        {
            // The formatters and the presentation manager are shared by the project mock and the
            // editor model.
            NumericPresentationManager formats = NumericPresentationManager.Initialized(StandardFormatters.StormSewerFormatters());
            Mock<IDomainProject> project = new Mock<IDomainProject>();
            project.Setup(p => p.DomainDataSet).Returns(dataSet);
            project.Setup(p => p.NumericPresentationManager).Returns(formats);
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel>();
            application.Setup(a => a.DomainElementEventChannel).Returns(new DomainElementEventChannel());
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
            // The project manager returns the project and the application, and the application
            // returns the project manager, so code that starts from either object reaches the
            // other.
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            projects.Setup(p => p.ApplicationModel).Returns(application.Object);
            application.Setup(a => a.ProjectManager).Returns(projects.Object);
            // The pond maker factory mock has no setups, so any member the model asks it for
            // returns Moq's default value.
            return new PondMakerWorksheetEditorModel(new Mock<IPondMakerFactory>().Object, worksheets, formats,
                new SupportElementEventChannel(), new UndoManager(10), project.Object, application.Object);
        }

        private IDomainDataSet NewModel()
        {
            // Create, Open and the schema edit that adds the storm-sewer data set type run in this
            // order before the data set is read.
            m_source = new StormSewerDataSource();
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            return m_source.StormSewerDomainDataSet;
        }
    }
}
