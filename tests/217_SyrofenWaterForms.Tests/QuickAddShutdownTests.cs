/*
 * Uses the same temp project and mocked map as the fire demand tests, and additionally captures
 * the multiple-select object. A single test follows one shutdown from start to finish. A row is
 * added, and its pipe is picked with an offset point. The elements it closes are picked through
 * the multi-select form into the row's nested collection. Then the inner collection, the table and
 * the quick-add args are committed in that order, and the stored options are read back. Finally
 * the map highlighting is checked. Each step depends on the one before it: the highlighting reads
 * only what args.Commit stored in the options.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Moq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Control.EditorModel.Collection;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Drawing.SCADA;
using Syrofen.Water.Forms.Forms.SCADA;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.Library.SCADA;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The SCADA simulator's quick-add shutdowns over the EPANET options of a water project
    /// (189's ScadaWaterModel), whose rows each hold the elements the shutdown closes (a nested
    /// collection of the options' shutdown rows, 138's schema): a row's pipe picked on the drawing
    /// through QuickAddShutdownSinglePickHelper into ShutdownCollectionTableModel, its closed
    /// elements picked on the drawing into the row, the rows stored in the
    /// options as the quick-add does, and the map highlighting (SCADAFormsHighlightingLibrary)
    /// drawn from the stored options. The map is played by a feature manager that records its
    /// after-draw layers.
    /// </summary>
    public class QuickAddShutdownTests : IDisposable
    {
        private static readonly DateTime AnalysisStart = new DateTime(2024, 3, 1, 10, 0, 0);
        /// <summary>
        /// The folder name is unique to each test instance and is deleted recursively in Dispose.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217sd-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WizardWaterApplicationModel m_model;
        private readonly Mock<IFeatureManager> m_features = new Mock<IFeatureManager>();
        /// <summary>
        /// Holds, for each after-draw id, the last data passed to UpdateAfterDraw, and loses the
        /// key when RemoveAfterDraw is called.
        /// </summary>
        private readonly Dictionary<int, AfterDrawDrawingData> m_layers = new Dictionary<int, AfterDrawDrawingData>();
        /// <summary>
        /// Holds the last pick passed to DoSinglePick; the test completes it with an offset point.
        /// </summary>
        private ISinglePick m_pick;
        /// <summary>
        /// Holds the last selection passed to DoMultipleSelect; the test feeds it the closed
        /// elements.
        /// </summary>
        private IMultipleSelect m_multiSelect;

        public QuickAddShutdownTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WizardWaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Shutdown network.wtg"));

            m_features.Setup(f => f.IsAfterDrawEnabled(It.IsAny<IDomainProject>(), It.IsAny<int>())).Returns(true);
            m_features.Setup(f => f.UpdateAfterDraw(It.IsAny<IDomainProject>(), It.IsAny<int>(), It.IsAny<AfterDrawDrawingData>()))
                .Callback<IDomainProject, int, AfterDrawDrawingData>((p, id, data) => m_layers[id] = data);
            m_features.Setup(f => f.RemoveAfterDraw(It.IsAny<IDomainProject>(), It.IsAny<int>()))
                .Callback<IDomainProject, int>((p, id) => m_layers.Remove(id));
            m_features.Setup(f => f.DoSinglePick(It.IsAny<ISinglePick>(), It.IsAny<bool>(), It.IsAny<string>()))
                .Callback<ISinglePick, bool, string>((pick, modal, prompt) => m_pick = pick);
            // The selection is stored rather than run, so the test adds elements and ends it
            // itself.
            m_features.Setup(f => f.DoMultipleSelect(It.IsAny<IMultipleSelect>(), It.IsAny<bool>(), It.IsAny<string>()))
                .Callback<IMultipleSelect, bool, string>((select, modal, prompt) => m_multiSelect = select);
            m_model.FeatureManager = m_features.Object;

            ((IEditField)Options.CalculationOptionsField("EpaNetEngine_BaseDate")).SetValue(OptionsID, AnalysisStart.Date);
            ((IEditField)Options.CalculationOptionsField("EpaNetEngine_AnalysisStartTime")).SetValue(OptionsID, AnalysisStart);
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            // The project is stopped before the window and water model are disposed and the temp
            // folder is deleted.
            m_window.Dispose();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        private IDomainProject Project
        {
            get { return (IDomainProject)m_model.ProjectManager.CurrentProject; }
        }

        private ICalculationOptionsManager Options
        {
            get { return Project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine"); }
        }

        private int OptionsID
        {
            get
            {
                IScenario scenario = (IScenario)Project.ScenarioManager.Element(Project.ScenarioManager.ActiveScenarioID);
                return scenario.CalculationOptionsID("EpaNetEngine");
            }
        }

        /// <summary>An element laid out on the map, as the drawing does: only active elements can be picked.</summary>
        private int NewElement(int typeID, object geometry)
        {
            IDomainElementManager manager = Project.DomainDataSet.DomainElementManager(typeID);
            int id = manager.Add();
            ((IEditField)manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry")).SetValue(id, geometry);
            ((IEditField)manager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(id, true);
            // Returns the new element's id. The geometry is either a single GeometryPoint or an
            // array of them, as each caller passes.
            return id;
        }

        private static T Field<T>(object form, string name)
        {
            // GetField returns null for a name that does not exist, so a renamed control makes
            // this throw.
            return (T)form.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void AShutdownPickedOnTheDrawingStoresTheElementsItClosesAndTheMapDrawsThem()
        {
            // Type 69 is given two-point lines; this first one runs from (0, 0) to (200, 0), so
            // the later pick at (50, 0) lies on it.
            int pipe = NewElement(69, new[] { new GeometryPoint(0, 0), new GeometryPoint(200, 0) });
            int valve = NewElement(64, new GeometryPoint(50, 80));
            int closedPipe = NewElement(69, new[] { new GeometryPoint(300, 0), new GeometryPoint(300, 100) });

            // The shutdowns table as the simulator's options grid builds it, over the options' shutdowns.
            NumericPresentationManager npm = Project.NumericPresentationManager;
            CalculationOptionsManagerEditorModel optionsModel = new CalculationOptionsManagerEditorModel("EpaNetEngine",
                (int)ModelingElementType.CalculationOptions, npm, m_model.ModelingElementEventChannel, Project.UndoManager, Project);
            // The options model is pointed at the active scenario's options record and placed at
            // row 0 before it goes into the args.
            optionsModel.UpdateElementID(OptionsID);
            optionsModel.Position = 0;
            // The args are kept in a local because their Commit is what stores the rows in the
            // options later.
            QuickAddShutdownCollectionArgs args = new QuickAddShutdownCollectionArgs(m_model, m_features.Object, optionsModel,
                new Mock<ISelectFromDrawingAssistanceFormHelper>().Object);
            ICollectionFieldListManager shutdowns = (ICollectionFieldListManager)Options.CalculationOptionsField("ShutdownCollection").GetValue(OptionsID);
            ShutdownCollectionTableModel table = new ShutdownCollectionTableModel(shutdowns, "ShutdownCollection", npm, args);

            // New adds a row and the pipe is picked on the drawing.
            int row = table.AddNew();
            table.Position = row;
            QuickAddShutdownSinglePickHelper helper = new QuickAddShutdownSinglePickHelper(Project, table, OptionsID, true,
                m_model.ApplicationEventChannel, m_window);
            helper.DoSinglePick(QuickAddShutdownSinglePickHelper.ShutdownSelectionType.NewRowInGrid, null,
                new Mock<ISelectFromDrawingAssistanceFormHelper>().Object, null);
            // The single pick here must be an ISinglePickWithOffset. The offset (50, 0) lies on
            // the pipe, and the marker drawn later sits at Y 0.
            Assert.True(((ISinglePickWithOffset)m_pick).SelectElement(pipe, 50, 0));
            ((IDomainFieldDefinition)table.FieldDefinitionNamed("ShutdownCollection_ShutdownEnabled")).SetValue(row, true);
            // The pick has written the pipe's id into the row that Position points at.
            Assert.Equal(pipe, Convert.ToInt32(table.CollectionFieldListManager.Field("ShutdownCollection_ShutdownPipeID").GetValue(row)));

            // The row's closed elements, picked on the drawing into the row's closed-elements
            // collection (the table's SelectMultipleElementsCollectionFieldDefinition) through
            // SelectMultipleElementsCollectionForm, as the power outage table does for its outage
            // elements: the shutdown table's own candidate elements to close form cannot open here
            // (its layout and QuickAddStartDateTimeUserControl's are missing). Then the row takes the
            // picked list as the table's end of a closed-elements pick does.
            SelectMultipleElementsCollectionFieldDefinition closedElements =
                (SelectMultipleElementsCollectionFieldDefinition)table.FieldDefinitionNamed("ShutdownElementsCollection");
            // The row index is passed where the fire demand form took the options id, so the picks
            // go into this row's closed elements.
            SelectMultipleElementsCollectionFormModel pickModel = new SelectMultipleElementsCollectionFormModel("ShutdownElementsCollection_ShutdownElement",
                Project, closedElements, row, "ShutdownElementsCollection_ShutdownElement", new[] { 64, 65, 66, 60, 61, 62, 71, 69 }, m_model, m_window, m_features.Object);
            m_window.Show();
            using (SelectMultipleElementsCollectionForm form = new SelectMultipleElementsCollectionForm(pickModel))
            {
                form.Owner = m_window;
                form.SelectElements();
                // Any IMultipleSelectEx is accepted here, not just one exact type.
                IMultipleSelectEx picking = Assert.IsAssignableFrom<IMultipleSelectEx>(m_multiSelect);
                picking.AddElement(64, valve);
                picking.AddElement(69, closedPipe);
                picking.EndSelection();
                System.Windows.Forms.Application.DoEvents();
                // OK accepts the two picked elements.
                Field<System.Windows.Forms.Button>(form, "buttonOK").PerformClick();
                Assert.Equal(System.Windows.Forms.DialogResult.OK, form.DialogResult);
            }
            // The picked list is committed and then assigned back to the field before the table
            // itself commits. Committing the table first would leave the closed elements out of
            // the row.
            SelectMultipleElementsCollectionTableEditorModel picked = (SelectMultipleElementsCollectionTableEditorModel)closedElements.Value;
            picked.Commit();
            closedElements.Value = picked;
            table.Commit();

            // Stored in the options as the quick-add does, and read back from them.
            args.Commit(table.CollectionFieldListManager, Project);
            ICollectionFieldListManager stored = (ICollectionFieldListManager)Options.CalculationOptionsField("ShutdownCollection").GetValue(OptionsID);
            Assert.Equal(1, stored.Count);
            ICollectionFieldListManager closed = (ICollectionFieldListManager)stored.Field("ShutdownElementsCollection").GetValue(0);
            IField element = closed.Field("ShutdownElementsCollection_ShutdownElement");
            // The ids are sorted before comparing, so the order of the picks does not matter.
            Assert.Equal(new[] { valve, closedPipe }, Enumerable.Range(0, closed.Count).Select(i => Convert.ToInt32(element.GetValue(i))).OrderBy(id => id).ToArray());

            // With shutdowns on, the map draws the shutdown on its pipe and the closed pipe as a
            // stippled line.
            ((IEditField)Options.CalculationOptionsField("ShutdownType")).SetValue(OptionsID, 1);
            // The highlighting reads the stored options, not the table.
            SCADAFormsHighlightingLibrary.RefreshShutdownHightlight(Project, OptionsID, true);
            AfterDrawDrawingData layer = m_layers[(int)AfterDrawIDs.Shutdowns];
            AfterDrawCustomShapeType[] shapes;
            GeometryPoint[] geometry;
            int[] lengths;
            DrawingColor[] colors;
            float[] thickness;
            double[] scaleX, scaleY;
            AfterDrawColorDataStyle style;
            layer.GetCustomShapeData(out shapes, out geometry, out lengths, out colors, out thickness, out scaleX, out scaleY, out style);
            Assert.Equal(new[] { AfterDrawCustomShapeType.SHUTDOWN, AfterDrawCustomShapeType.SHUTDOWN_X, AfterDrawCustomShapeType.NORTHPOINTER_FILLED_X }, shapes);
            // The shutdown circle and its X hold one point each.
            Assert.Equal(1, lengths[0]);
            Assert.Equal(1, lengths[1]);
            // Y 0 is the offset picked on the first pipe.
            Assert.Equal(0, geometry[0].Y);
            GeometryPoint[] lines;
            int[] lineLengths;
            DrawingColor[] lineColors;
            float width;
            layer.GetStippledLineData(out lines, out lineLengths, out lineColors, out width, out style);
            // There is one stippled line of two points. Its second point, (300, 100), is the
            // closed pipe's far end.
            Assert.Equal(new[] { 2 }, lineLengths);
            Assert.Equal(300, lines[1].X);
            Assert.Equal(100, lines[1].Y);
        }
    }
}
