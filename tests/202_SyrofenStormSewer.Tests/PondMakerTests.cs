/*
 * Each test builds a fresh storm-sewer model in its own temp directory through NewModel. NewModel
 * keeps the data source in a field so Dispose can close it before the directory is removed. The
 * worksheet tests call PondMakerLibrary.DetermineInitialPondMakerId directly. When the pond
 * already has worksheets, OpenAndPick answers the dialog that call brings up by polling the open
 * forms from a timer. The scenario test writes worksheet rows through a detached collection list
 * manager, stores the list back in the worksheet field, and reads the order back through a minimal
 * calculator subclass.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Forms.PondMaker;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The pond maker on a storm-sewer model (139): opening it for a pond that has no worksheet
    /// makes one for that pond (PondMakerLibrary), and its calculator takes the design scenarios of
    /// a worksheet in the order of the worksheet rows and refuses a row with no design scenario
    /// (PondMakerCalculatorBase, which the product's calculator, 204, derives from).
    /// </summary>
    public class PondMakerTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own directory and model
        /// file.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "202pm_" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource m_source;

        public PondMakerTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        /// <summary>
        /// The chart test never calls NewModel, so m_source can be null here; the source is closed
        /// before the recursive delete removes the model file it was using.
        /// </summary>
        public void Dispose()
        {
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void OpeningThePondMakerForAPondWithNoWorksheetMakesOneForThatPond()
        {
            IDomainDataSet dataSet = NewModel();
            IDomainElementManager ponds = dataSet.DomainElementManager((int)DomainElementType.PondElementManager);
            int pond = ponds.Add();
            ((IEditField)ponds.ModelingElementField("Label")).SetValue(pond, "North Pond");

            // This call runs without OpenAndPick, so it has to return without waiting on a dialog;
            // it returns the id of a worksheet it has just added for the pond.
            int worksheet = PondMakerLibrary.DetermineInitialPondMakerId(dataSet, pond);

            ISupportElementManager worksheets = dataSet.SupportElementManager((int)SupportElementType.PondMaker);
            // The returned id is the first worksheet id the manager lists.
            Assert.Equal(new[] { worksheet }, new[] { worksheets.ElementIDs()[0] });
            Assert.Equal(pond, worksheets.SupportElementField("PondMaker_PondID").GetValue(worksheet));
            // The pond's label "North Pond" is carried into the label of the worksheet made for
            // it.
            Assert.Equal("Pond Maker North Pond - 1", worksheets.ModelingElementField("Label").GetValue(worksheet));
            // An id of 0 names no pond, and the call then returns 0.
            Assert.Equal(0, PondMakerLibrary.DetermineInitialPondMakerId(dataSet, 0));
        }

        [Fact]
        public void OpeningThePondMakerForAPondWithWorksheetsOpensThePickedOne()
        {
            IDomainDataSet dataSet = NewModel();
            IDomainElementManager ponds = dataSet.DomainElementManager((int)DomainElementType.PondElementManager);
            int pond = ponds.Add();
            // The pond has no worksheet yet, so this call makes its first one without a dialog.
            int first = PondMakerLibrary.DetermineInitialPondMakerId(dataSet, pond);
            ISupportElementManager worksheets = dataSet.SupportElementManager((int)SupportElementType.PondMaker);
            int other = worksheets.Add();
            ((IEditField)worksheets.SupportElementField("PondMaker_PondID")).SetValue(other, pond);
            ((IEditField)worksheets.ModelingElementField("Label")).SetValue(other, "PM-Other");

            // The dialog lists the new worksheet entry, then the pond's worksheets; the user picks one.
            Assert.Equal(other, OpenAndPick(dataSet, pond, "PM-Other"));
            // Picking an existing worksheet adds none, so the count stays at the two worksheets
            // made above.
            Assert.Equal(2, worksheets.ElementIDs().Count);

            // The new worksheet entry makes one more worksheet for the pond.
            int made = OpenAndPick(dataSet, pond, null);
            // Picking index 0 adds a third worksheet, linked to the same pond and distinct from
            // the first.
            Assert.Equal(3, worksheets.ElementIDs().Count);
            Assert.Equal(pond, worksheets.SupportElementField("PondMaker_PondID").GetValue(made));
            Assert.NotEqual(first, made);
        }

        /// <summary>Opens the pond maker for the pond and, in its worksheet dialog, picks the
        /// worksheet labelled so (or the new worksheet entry when null) and presses OK.</summary>
        private static int OpenAndPick(IDomainDataSet dataSet, int pond, string label)
        {
            // A Windows Forms timer ticks through the thread's message loop, so its handler can
            // run while the dialog opened inside DetermineInitialPondMakerId pumps messages on
            // this same thread.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // Each tick scans every open form; ticks that come before the dialog appears find
                // none and leave the timer running for the next tick.
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    PondMakerWorksheetSelectionForm selection = form as PondMakerWorksheetSelectionForm;
                    if (selection == null)
                        continue;
                    // Stopping first keeps a later tick from picking again while the click closes
                    // the dialog.
                    timer.Stop();
                    // Index 0 is the new worksheet entry; otherwise IndexOf takes the first list
                    // item whose text equals the label.
                    selection.WorksheetList.SelectedIndex = label == null ? 0 : selection.WorksheetList.Items.IndexOf(label);
                    ((Button)selection.AcceptButton).PerformClick();
                    return;
                }
            };
            timer.Start();
            try
            {
                // The returned id is the worksheet the dialog's OK settled on.
                return PondMakerLibrary.DetermineInitialPondMakerId(dataSet, pond);
            }
            finally
            {
                // Disposing in finally stops the timer even when the call throws, so its ticks
                // cannot reach later tests.
                timer.Dispose();
            }
        }

        [Fact]
        public void TheDesignScenariosFollowTheRowOrderAndARowWithoutOneIsRefused()
        {
            IDomainDataSet dataSet = NewModel();
            int baseScenario = dataSet.ScenarioManager.ActiveScenarioID;
            // The base scenario and two copies give three distinct scenario ids.
            int second = dataSet.ScenarioManager.Copy(baseScenario);
            int third = dataSet.ScenarioManager.Copy(baseScenario);
            ISupportElementManager worksheets = dataSet.SupportElementManager((int)SupportElementType.PondMaker);
            int worksheet = worksheets.Add();
            ICollectionField rowsField = (ICollectionField)worksheets.SupportElementField("PondMakerWorksheetCollection");
            ICollectionFieldListManager rows = rowsField.GetEmptyCollectionFieldListManager();
            IEditField scenarioField = (IEditField)rows.Field("PondMakerWorksheetCollection_DesignScenarioID");
            IEditField orderField = (IEditField)rows.Field("PondMakerWorksheetCollection_OrderIndex");
            // The base, second and third scenarios get order indexes 2, 0 and 1, so the sorted
            // order differs from the order the rows are added in.
            int[,] scenarioAndOrder = { { baseScenario, 2 }, { second, 0 }, { third, 1 } };
            for (int i = 0; i < 3; i++)
            {
                int row = rows.Add();
                scenarioField.SetValue(row, scenarioAndOrder[i, 0]);
                orderField.SetValue(row, scenarioAndOrder[i, 1]);
            }
            ((IEditField)rowsField).SetValue(worksheet, rows);
            // The calculator is built once but reads the worksheet on each call, since the later
            // calls see the rows changed after it was made.
            ProductCalculator calculator = new ProductCalculator(dataSet, worksheet);

            // Sorted by order index 0, 1, 2, the scenarios come out as second, third, base.
            Assert.Equal(new[] { second, third, baseScenario }, calculator.DetermineDesignScenarios());

            // The rows are read back from the worksheet, edited, and stored again through the
            // field, as when they were first written.
            rows = (ICollectionFieldListManager)rowsField.GetValue(worksheet);
            ((IEditField)rows.Field("PondMakerWorksheetCollection_DesignScenarioID")).SetValue(2, 0);
            ((IEditField)rowsField).SetValue(worksheet, rows);

            // Row 2 holds the third scenario, whose order index 1 puts it in the middle, so
            // clearing it to 0 makes the validating call throw, while the non-validating call
            // keeps the order and returns 0 in that place.
            PondMakerException refused = Assert.Throws<PondMakerException>(() => calculator.DetermineDesignScenarios());
            Assert.Equal(PondMakerExceptionEnum.NoDesignScenarioAssigned, refused.ExceptionType);
            Assert.Equal(new[] { second, 0, baseScenario }, calculator.DetermineDesignScenariosNoValidate());
        }

        [Fact]
        public void AnEstimatedStorageChartWhoseOneSeriesHasASinglePointShadesNothing()
        {
            // As before results are computed: the chart's only series holds one point.
            Steema.TeeChart.Styles.Line series = new Steema.TeeChart.Styles.Line();
            // The series holds one point, at x 0 and y 1.
            series.Add(0.0, 1.0);

            // With one point there is no area to shade, and the method returns null; the other two
            // arguments are passed as null.
            Assert.Null(Syrofen.StormSewer.Components.PondMaker.PondMakerEstimatedStorageUserControl.GetShadedAreaPoints(null, series, null));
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

        /// <summary>
        /// The product's calculator (204's StormSewerProductPondMakerCalculator, not built yet) in
        /// its plainest form: the design alternatives and the initial pond volume are not asked for
        /// by the design scenario steps.
        /// </summary>
        private sealed class ProductCalculator : PondMakerCalculatorBase
        {
            public ProductCalculator(IDomainDataSet dataSet, int pondMakerId)
                : base(dataSet, pondMakerId, null, null)
            {
            }

            public override void GetDesignAltIds(out int physicalAltId, out int infiltrationAltId, out int initialConditionAltId, out int activeTopologyAltId)
            {
                // Every alternative id comes back as 0.
                physicalAltId = infiltrationAltId = initialConditionAltId = activeTopologyAltId = 0;
            }

            protected override double GetInitialPondVolume(double[] elevationsFeet, double[] volumesCubicFeet)
            {
                return 0;
            }
        }
    }
}
