/*
 * Sets up a water project in a temp folder with a mocked feature manager standing in for the map,
 * then exercises quick-add fire demand rows, fire demand and shutdown highlighting, and the
 * multi-element pick form. The mock records each after-draw layer by id in m_layers, adding it on
 * update and dropping it on removal. It also captures the single-pick and multiple-select objects
 * handed to it, so a test can finish a pick itself by calling SelectElement or AddElement and then
 * inspect what was drawn. The constructor writes the base date and analysis start time into the
 * active scenario's options before any test runs. NewTable is the only place that sets m_options,
 * so the tests that use m_options call it first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Moq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.Drawing.SCADA;
using Syrofen.Water.Forms.Forms.SCADA;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.Library.SCADA;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The SCADA simulator's quick-add fire demands over the EPANET options of a water project
    /// (189's ScadaWaterModel) with two junctions: rows whose node is picked on the drawing through
    /// QuickAddFireDemandSinglePickHelper into QuickAddFireDemandCollectionTableModel, and the map
    /// highlighting (SCADAFormsHighlightingLibrary) that the quick-add form refreshes from those
    /// rows. The map is played by a feature manager that records its after-draw layers.
    /// </summary>
    public class QuickAddFireDemandTests : IDisposable
    {
        /// <summary>
        /// Only the date part goes into the base date field; the full value goes into the analysis
        /// start time.
        /// </summary>
        private static readonly DateTime AnalysisStart = new DateTime(2024, 3, 1, 10, 0, 0);
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217fd-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WizardWaterApplicationModel m_model;
        /// <summary>
        /// This is a loose mock, so calls without a setup, such as CenterOn and GetCurrentZoom
        /// before its setup, return defaults and can be checked later with Verify.
        /// </summary>
        private readonly Mock<IFeatureManager> m_features = new Mock<IFeatureManager>();
        /// <summary>
        /// Holds, for each after-draw id, the last data passed to UpdateAfterDraw. RemoveAfterDraw
        /// deletes the key, so ContainsKey tells whether a layer is currently drawn.
        /// </summary>
        private readonly Dictionary<int, AfterDrawDrawingData> m_layers = new Dictionary<int, AfterDrawDrawingData>();
        /// <summary>
        /// Holds the last pick passed to DoSinglePick, and stays null until some code starts a
        /// pick.
        /// </summary>
        private ISinglePick m_pick;
        /// <summary>
        /// Assigned only in NewTable.
        /// </summary>
        private CalculationOptionsManagerEditorModel m_options;

        public QuickAddFireDemandTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WizardWaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Fire network.wtg"));

            // Every layer reports itself enabled, whatever the project or id.
            m_features.Setup(f => f.IsAfterDrawEnabled(It.IsAny<IDomainProject>(), It.IsAny<int>())).Returns(true);
            m_features.Setup(f => f.UpdateAfterDraw(It.IsAny<IDomainProject>(), It.IsAny<int>(), It.IsAny<AfterDrawDrawingData>()))
                .Callback<IDomainProject, int, AfterDrawDrawingData>((p, id, data) => m_layers[id] = data);
            m_features.Setup(f => f.RemoveAfterDraw(It.IsAny<IDomainProject>(), It.IsAny<int>()))
                .Callback<IDomainProject, int>((p, id) => m_layers.Remove(id));
            // The pick is stored rather than run, so the test plays the user's click by calling
            // SelectElement itself.
            m_features.Setup(f => f.DoSinglePick(It.IsAny<ISinglePick>(), It.IsAny<bool>(), It.IsAny<string>()))
                .Callback<ISinglePick, bool, string>((pick, modal, prompt) => m_pick = pick);
            m_model.FeatureManager = m_features.Object;

            ((IEditField)Options.CalculationOptionsField("EpaNetEngine_BaseDate")).SetValue(OptionsID, AnalysisStart.Date);
            ((IEditField)Options.CalculationOptionsField("EpaNetEngine_AnalysisStartTime")).SetValue(OptionsID, AnalysisStart);
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            // The project is stopped before the window and water model are disposed. The temp
            // folder, which holds the project and the prototype database, is deleted last.
            m_window.Dispose();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        private IDomainProject Project
        {
            // Read on each access, so it always returns the project created in the constructor.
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
                // The options id is resolved from the active scenario each time it is read, rather
                // than cached.
                IScenario scenario = (IScenario)Project.ScenarioManager.Element(Project.ScenarioManager.ActiveScenarioID);
                return scenario.CalculationOptionsID("EpaNetEngine");
            }
        }

        private int NewJunction(double x, double y)
        {
            // Every junction is added through the manager for type 55. The ZoomTo test later
            // expects this same type id in its CenterOn check.
            IDomainElementManager junctions = Project.DomainDataSet.DomainElementManager(55);
            int id = junctions.Add();
            ((IEditField)junctions.DomainElementField("HMIGeometry", "HmiDataSetGeometry")).SetValue(id, new GeometryPoint(x, y));
            // Laid out on the map, as the drawing does: only active nodes can be picked.
            ((IEditField)junctions.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(id, true);
            // Pick helpers and the rows' demand node field refer to the element by this id.
            return id;
        }

        /// <summary>The table as the simulator's options grid builds it, over the options' fire demands.</summary>
        private QuickAddFireDemandCollectionTableModel NewTable()
        {
            NumericPresentationManager npm = Project.NumericPresentationManager;
            CalculationOptionsManagerEditorModel optionsModel = new CalculationOptionsManagerEditorModel("EpaNetEngine",
                (int)ModelingElementType.CalculationOptions, npm, m_model.ModelingElementEventChannel, Project.UndoManager, Project);
            // The options model is pointed at the active scenario's options record and placed at
            // row 0 before it goes into the table's args.
            optionsModel.UpdateElementID(OptionsID);
            optionsModel.Position = 0;

            m_options = optionsModel;
            // The fire demand rows are read from the options record. The table edits this list,
            // and its Commit writes the edits into it.
            ICollectionFieldListManager fireDemands = (ICollectionFieldListManager)Options.CalculationOptionsField("QuickAddFireDemandCollection").GetValue(OptionsID);
            return new QuickAddFireDemandCollectionTableModel(fireDemands, "QuickAddFireDemandCollection", npm,
                new QuickAddFireDemandCollectionArgs(m_model, m_features.Object, optionsModel, new Mock<ISelectFromDrawingAssistanceFormHelper>().Object));
        }

        /// <summary>As the quick-add form's New: a row is added and its node picked on the drawing.</summary>
        private int AddRowPicking(QuickAddFireDemandCollectionTableModel table, int node)
        {
            // AddNew returns the new row's index. Position is moved to that row before the pick
            // starts, and the first test relies on each picked node landing in the row just added.
            int row = table.AddNew();
            table.Position = row;
            QuickAddFireDemandSinglePickHelper helper = new QuickAddFireDemandSinglePickHelper(Project, table, OptionsID, true,
                m_model.ApplicationEventChannel, m_window);
            helper.DoSinglePick(QuickAddFireDemandSinglePickHelper.FireSelectionType.NewRowInGrid, null,
                new Mock<ISelectFromDrawingAssistanceFormHelper>().Object, null);
            // The mocked DoSinglePick only stores the pick, so a null here means the helper never
            // started one.
            Assert.NotNull(m_pick);
            // True means the pick accepted the node.
            Assert.True(m_pick.SelectElement(node));
            return row;
        }

        private static T Field<T>(object form, string name)
        {
            // GetField returns null for a name that does not exist, so a renamed control makes
            // this throw.
            return (T)form.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
        }

        private static GeometryPoint[] FireDemandMarkers(AfterDrawDrawingData data)
        {
            AfterDrawCustomShapeType[] shapes;
            GeometryPoint[] geometry;
            int[] lengths;
            DrawingColor[] colors;
            float[] thickness;
            double[] scaleX, scaleY;
            AfterDrawColorDataStyle style;
            // Only shapes and geometry are read; the other outputs are required by the method's
            // signature.
            data.GetCustomShapeData(out shapes, out geometry, out lengths, out colors, out thickness, out scaleX, out scaleY, out style);
            // The layer must hold exactly one shape entry, a filled triangle, whose points are the
            // demand markers.
            Assert.Equal(new[] { AfterDrawCustomShapeType.NORTHPOINTER_FILLED_TRIANGLE }, shapes);
            return geometry;
        }

        [Fact]
        public void OnlyTheEnabledRowsPickedNodesAreDrawnOnTheFireDemandLayer()
        {
            // The two junctions sit at distinct coordinates, so a marker's position shows which
            // node was drawn.
            int first = NewJunction(100, 200);
            int second = NewJunction(300, 400);
            QuickAddFireDemandCollectionTableModel table = NewTable();

            int row = AddRowPicking(table, first);
            ((IDomainFieldDefinition)table.FieldDefinitionNamed("QuickAddFireDemandCollection_DemandEnabled")).SetValue(row, true);
            AddRowPicking(table, second);
            // The edits are committed to the collection list manager before the rows are read back
            // from it.
            table.Commit();

            ICollectionFieldListManager rows = table.CollectionFieldListManager;
            Assert.Equal(2, rows.Count);
            // The rows keep the order they were added in: index 0 holds the first junction and
            // index 1 the second.
            Assert.Equal(first, Convert.ToInt32(rows.Field("QuickAddFireDemandCollection_DemandNode").GetValue(0)));
            Assert.Equal(second, Convert.ToInt32(rows.Field("QuickAddFireDemandCollection_DemandNode").GetValue(1)));

            // As the quick-add form does when its rows change.
            SCADAFormsHighlightingLibrary.RefreshFireDemandsHightlight(Project, rows, true);

            // Two rows were added but only row 0 is enabled, so exactly one marker is expected, at
            // the first junction's point (100, 200).
            GeometryPoint[] markers = FireDemandMarkers(m_layers[(int)AfterDrawIDs.FireDemands]);
            Assert.Single(markers);
            Assert.Equal(100, markers[0].X);
            Assert.Equal(200, markers[0].Y);
        }

        [Fact]
        public void TheQuickAddFormsNewPicksARowsNodeOnTheDrawingAndZoomsToIt()
        {
            int node = NewJunction(100, 200);
            // NewTable is called here only for its side effect of setting m_options.
            NewTable();
            // This zoom value should come back unchanged in the CenterOn call verified below.
            m_features.Setup(f => f.GetCurrentZoom()).Returns(2.0);

            // As the simulator's options grid opens it: the collection field over the options model.
            IEditField field = (IEditField)Options.CalculationOptionsField("QuickAddFireDemandCollection");
            CollectionDomainFieldDefinition collection = new CollectionDomainFieldDefinition(field.Name, typeof(QuickAddFireDemandCollectionTableModel), m_options,
                Project.NumericPresentationManager, field, field.Name,
                new QuickAddFireDemandCollectionArgs(m_model, m_features.Object, m_options, new Mock<ISelectFromDrawingAssistanceFormHelper>().Object));
            QuickAddFireDemandCollectionFormModel formModel = new QuickAddFireDemandCollectionFormModel("QuickAddFireDemandCollectionFormModel",
                m_options, collection, string.Empty, OptionsID, 5, collection, m_features.Object);
            // The window is shown first so the form can be shown as owned by it.
            m_window.Show();
            using (QuickAddFireDemandCollectionForm form = new QuickAddFireDemandCollectionForm(formModel))
            {
                form.Show(m_window);
                // Pumping messages lets the form finish loading before its private controls are
                // read.
                System.Windows.Forms.Application.DoEvents();
                CollectionFieldDefinitionControl grid = Field<CollectionFieldDefinitionControl>(form, "quickAddFireDemandCollectionControl");
                // The list starts empty because the options hold no fire demand rows yet.
                Assert.Equal(0, grid.CollectionTableModel.Count);

                // New adds a row and starts a pick on the drawing; the user picks the junction.
                Field<System.Windows.Forms.ToolStripButton>(form, "toolStripButtonNew").PerformClick();
                // m_pick was set when the New click reached the mocked DoSinglePick.
                Assert.True(m_pick.SelectElement(node));
                // Messages queued by the pick are processed before the row count is checked.
                System.Windows.Forms.Application.DoEvents();
                Assert.Equal(1, grid.CollectionTableModel.Count);
                ICollectionFieldListManager rows = ((CollectionElementTableEditorModelBase)grid.CollectionTableModel).CollectionFieldListManager;
                Assert.Equal(node, Convert.ToInt32(rows.Field("QuickAddFireDemandCollection_DemandNode").GetValue(0)));

                System.Windows.Forms.ToolStripItem zoomTo = Field<System.Windows.Forms.ToolStripButton>(form, "toolStripButtonZoomTo");
                // ZoomTo is enabled once the current row has a node.
                Assert.True(zoomTo.Enabled);
                zoomTo.PerformClick();
                // Traced: the project, type 55, the picked node, and the 2.0 returned by
                // GetCurrentZoom.
                m_features.Verify(f => f.CenterOn(Project, 55, node, 2.0));

                // OK commits the options model (the simulator's options grid, which holds this
                // collection field, writes the rows back) and closes the list.
                Field<System.Windows.Forms.Button>(form, "buttonOK").PerformClick();
                // The form hides itself on OK.
                Assert.False(form.Visible);
            }
        }

        /// <summary>
        /// SelectMultipleElementsCollectionForm over a row collection of element ids: the power
        /// outage table opens it on a row's outage elements; here it runs over the options' fire
        /// demand nodes.
        /// SelectElements picks on the drawing and shows the picked list; Cancel puts the list back.
        /// </summary>
        [Fact]
        public void ElementsPickedIntoACollectionShowInTheListAndCancelPutsItBack()
        {
            int first = NewJunction(100, 200);
            int second = NewJunction(300, 400);
            NewTable();
            // This pick is captured in a local, since m_pick only covers single picks.
            IMultipleSelect multiSelect = null;
            m_features.Setup(f => f.DoMultipleSelect(It.IsAny<IMultipleSelect>(), It.IsAny<bool>(), It.IsAny<string>()))
                .Callback<IMultipleSelect, bool, string>((select, modal, prompt) => multiSelect = select);

            IEditField field = (IEditField)Options.CalculationOptionsField("QuickAddFireDemandCollection");
            Syrofen.Drawing.Control.Adapting.SelectMultipleElementsCollectionFieldDefinition collection =
                new Syrofen.Drawing.Control.Adapting.SelectMultipleElementsCollectionFieldDefinition(field.Name,
                    typeof(Syrofen.Drawing.Control.EditorModel.Collection.SelectMultipleElementsCollectionTableEditorModel), m_options,
                    Project.NumericPresentationManager, field, field.Name,
                    new Syrofen.Drawing.Control.EditorModel.Collection.SelectMultipleElementsCollectionEventArgs(m_model, "QuickAddFireDemandCollection_DemandNode"));
            Syrofen.Drawing.Windows.Forms.SelectMultipleElementsCollectionFormModel model = new Syrofen.Drawing.Windows.Forms.SelectMultipleElementsCollectionFormModel(
                "QuickAddFireDemandCollection_DemandNode", Project, collection, OptionsID, "QuickAddFireDemandCollection_DemandNode",
                new[] { 55 }, m_model, m_window, m_features.Object);
            m_window.Show();
            using (SelectMultipleElementsCollectionForm form = new SelectMultipleElementsCollectionForm(model))
            {
                form.Owner = m_window;
                // SelectElements hides the form while the drawing pick runs.
                form.SelectElements();
                Assert.False(form.Visible);
                // The mocked DoMultipleSelect must have received a StandardMultiSelectEx. Both
                // junctions are then added and the selection ended, as the user would do.
                StandardMultiSelectEx picking = Assert.IsType<StandardMultiSelectEx>(multiSelect);
                picking.AddElement(55, first);
                picking.AddElement(55, second);
                picking.EndSelection();
                System.Windows.Forms.Application.DoEvents();

                // The form shows again once the selection ends.
                Assert.True(form.Visible);
                // Ids sorts the list, so the order of the picks does not matter.
                Assert.Equal(new[] { first, second }, Ids(model.SelectedElementsTableModel.CurrentIDCollection));

                Field<System.Windows.Forms.Button>(form, "buttonCancel").PerformClick();
                Assert.Equal(System.Windows.Forms.DialogResult.Cancel, form.DialogResult);
                // Cancel leaves the picked list empty again.
                Assert.Empty(Ids(model.SelectedElementsTableModel.CurrentIDCollection));
            }
        }

        private static int[] Ids(HmIDCollection ids)
        {
            // The collection is copied into an array and sorted ascending so comparisons do not
            // depend on order.
            int[] result = new int[ids.Count];
            for (int i = 0; i < ids.Count; i++)
            {
                result[i] = ids[i];
            }
            Array.Sort(result);
            return result;
        }

        [Fact]
        public void AShutdownPickedBeforeItsListIsBoundIsDrawnAloneAtThePick()
        {
            // A null list is passed together with the picked point's coordinates.
            SCADAFormsHighlightingLibrary.HighlightSinglePickShutdown(Project, null, 12.5, 7.5);

            AfterDrawCustomShapeType[] shapes;
            GeometryPoint[] geometry;
            int[] lengths;
            DrawingColor[] colors;
            float[] thickness;
            double[] scaleX, scaleY;
            AfterDrawColorDataStyle style;
            m_layers[(int)AfterDrawIDs.Shutdowns].GetCustomShapeData(out shapes, out geometry, out lengths, out colors, out thickness, out scaleX, out scaleY, out style);
            // The circle and its X at the picked point, and no closed elements.
            Assert.Equal(new[] { AfterDrawCustomShapeType.SHUTDOWN, AfterDrawCustomShapeType.SHUTDOWN_X, AfterDrawCustomShapeType.NORTHPOINTER_FILLED_X }, shapes);
            // The circle and the X hold one point each, and the third shape holds none.
            Assert.Equal(new[] { 1, 1, 0 }, lengths);
            // Every point stored on the layer is the picked point (12.5, 7.5).
            Assert.All(geometry, p => { Assert.Equal(12.5, p.X); Assert.Equal(7.5, p.Y); });
        }

        [Fact]
        public void OptionsWhoseFireDemandsAreOffTakeTheLayerAway()
        {
            // The layer is seeded first so that its removal can be observed.
            m_layers[(int)AfterDrawIDs.FireDemands] = new AfterDrawDrawingData();

            // QuickFireDemandType 0: the options' fire demands take no part, so the layer goes
            // although highlighting is on.
            SCADAFormsHighlightingLibrary.RefreshFireDemandsHightlight(Project, OptionsID, true);
            // The seeded layer has been removed.
            Assert.False(m_layers.ContainsKey((int)AfterDrawIDs.FireDemands));

            ((IEditField)Options.CalculationOptionsField("QuickFireDemandType")).SetValue(OptionsID, 1);
            SCADAFormsHighlightingLibrary.RefreshFireDemandsHightlight(Project, OptionsID, true);
            // With the type set to 1, the same call draws the layer again.
            Assert.True(m_layers.ContainsKey((int)AfterDrawIDs.FireDemands));
        }
    }
}
