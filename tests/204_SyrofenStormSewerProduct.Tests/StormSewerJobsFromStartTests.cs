using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syrofen.Calculations.StormDerivedEngine.Support.StormEvents;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.SanitaryLoadsControlCenter;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.EditorModel.SanitaryLoadsControlCenter;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Forms;
using Syrofen.StormSewer.Forms.Components;
using Syrofen.StormSewer.Forms.SanitaryLoadsControlCenter;
using Syrofen.StormSewer.Forms.StormEvents;
using Syrofen.StormSewer.Forms.Support.Hydraulics;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Components.Network;
using Syrofen.StormSewerProduct.EditorModel.Components.Network;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.StormSewer.Support.Profiling;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The storm-sewer jobs (202's StormSewerActionFactory) as the program runs them on a new project of the
    // product's start (137's storm data set, copied from 204's prototype store): the ribbon's commands through the UI
    // model's ExecuteCommand, and the drawing's node profile through the factory. They stopped there, not on 139's
    // model: fields the editors read that 137's schema lacked (catalog conduit, inlet, Chicago storm, conduit shape
    // label), the sanitary hydrograph collection's other name, the control center's product list, and the profile's
    // manhole and outfall kinds. Each dialog is worked once it shows and closed.
    [Collection("Application descriptions")]
    public class StormSewerJobsFromStartTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-jobs-" + Guid.NewGuid().ToString("N"));
        private readonly StormSewerProductParentFormUIModel m_ui;
        private readonly GraphicalDrawingParentForm m_window;
        private readonly IProjectManager m_manager;
        private readonly List<string> m_messages = new List<string>();

        public StormSewerJobsFromStartTests()
        {
            Directory.CreateDirectory(m_folder);
            IApplicationModel applicationModel;
            IApplicationDescription description;
            m_ui = StormProductStartTests.StartInMainsOrder(out applicationModel, out description);
            m_window = new GraphicalDrawingParentForm(m_ui);
            ((GraphicalApplicationModel)applicationModel).SetCOMUserInterface(m_window);
            m_manager = ((IProjectApplicationModel)applicationModel).ProjectManager;
            m_manager.CreateProject(Path.Combine(m_folder, "storm." + description.LeadFileExtension));
        }

        public void Dispose()
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f != m_window).ToArray())
                form.Close();
            m_manager.CloseCurrentProject(ProjectProperties.Default);
            m_window.Dispose();
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        private IDomainDataSet DataSet { get { return ((IDomainProject)m_manager.CurrentProject).DomainDataSet; } }

        /// <summary>
        /// Runs the job; a message is noted and closed, a stored-response prompt answered Yes, and a modal dialog of
        /// type T worked and closed.
        /// </summary>
        /// <summary>A manhole draining through a storm pump to a manhole and an outfall.</summary>
        private static readonly DomainElementType[] PumpChain = { DomainElementType.ManholeElementManager, DomainElementType.PumpElementManager,
            DomainElementType.ManholeElementManager, DomainElementType.OutfallElementManager };

        /// <summary>
        /// Nodes of the given types 50 ft apart on a line, their inverts falling by 1 ft from 100 ft, joined in order by
        /// conduits of 1.5 ft diameter, each starting at its upstream node.
        /// </summary>
        private int[] AddChain(DomainElementType[] types, out int[] conduits)
        {
            int[] nodes = new int[types.Length];
            conduits = new int[types.Length - 1];
            for (int i = 0; i < types.Length; i++)
            {
                nodes[i] = GVFProductEngineTests.AddElement(DataSet, types[i], "N-" + i, new GeometryPoint(50.0 * i, 0.0));
                GVFProductEngineTests.Set(DataSet, types[i], "Physical", "Physical_InvertElevation", nodes[i], 100.0 - i);
            }
            for (int i = 0; i < conduits.Length; i++)
            {
                conduits[i] = GVFProductEngineTests.AddElement(DataSet, DomainElementType.ConduitElementManager, "CO-" + i,
                    new[] { new GeometryPoint(50.0 * i, 0.0), new GeometryPoint(50.0 * (i + 1), 0.0) });
                GVFProductEngineTests.Set(DataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", conduits[i], nodes[i]);
                GVFProductEngineTests.Set(DataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", conduits[i], nodes[i + 1]);
                GVFProductEngineTests.Set(DataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduits[i], 1.5);
            }
            return nodes;
        }

        private object Run<T>(Func<object> job, Action<T> work) where T : Form
        {
            Exception failure = null;
            // A dialog is worked on the tick after it shows (once it has loaded).
            HashSet<Form> shown = new HashSet<Form>();
            Timer timer = new Timer { Interval = 400 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToArray())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        m_messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                        form.Close();
                    }
                    else if (form.GetType().Name == "StoredResponseMessageBox")
                        form.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).Concat(form.Controls.Cast<Control>())
                            .OfType<Button>().First(b => b.Text == "buttonYes" || b.Text.Replace("&", "") == "Yes").PerformClick();
                    else if (form is T && work != null && !shown.Add(form))
                    {
                        timer.Stop();
                        try { work((T)form); } catch (Exception exc) { failure = exc; }
                        if (form.Visible)
                            form.Close();
                        timer.Start();
                    }
                }
            };
            timer.Start();
            try
            {
                object result = job();
                Assert.Null(failure);
                return result;
            }
            finally
            {
                timer.Dispose();
            }
        }

        [Fact]
        public void ThePipeCatalogCommandAddsACatalogPipe()
        {
            Run<CatalogConduitEditorForm>(() => m_ui.ExecuteCommand(CommandType.PipeCatalog, null), form =>
            {
                IListViewEditorModel list = ((CatalogConduitEditorFormModel)form.FormModel).CatalogConduitControlModel.ListViewEditorModel;
                int position = list.AddNew();
                ((IPositioningFieldDefinition)((IDomainElementEditorModel)list).FieldDefinitionNamed("CatalogConduitShape")).SetValueAt(position, (int)CatalogConduitShapeEnum.PipeArch);
                ((IPositioningFieldDefinition)((IDomainElementEditorModel)list).FieldDefinitionNamed("CatalogConduitRise")).SetValueAt(position, 2.0);
                ((IPositioningFieldDefinition)((IDomainElementEditorModel)list).FieldDefinitionNamed("CatalogConduitSpan")).SetValueAt(position, 3.0);
                ((IPositioningFieldDefinition)((IDomainElementEditorModel)list).FieldDefinitionNamed("CatalogConduit_Material")).SetValueAt(position, "Concrete");
                // The entered fields show their values, as typed ones do (Mono's close writes every bound control back),
                // and the window closes as its close box closes it, committing the pending edit.
                string[] entered = { "CatalogConduitShape", "CatalogConduitRise", "CatalogConduitSpan", "CatalogConduit_Material" };
                Func<Control, IEnumerable<Control>> controls = null;
                controls = c => c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(controls(child)));
                foreach (Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl control in controls(form).OfType<Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl>().Where(f => f.FieldDefinition != null && entered.Contains(f.FieldDefinition.Name)))
                    control.RefreshControls();
                // A constant-roughness pipe shows its Manning's n box on the fields page (the roughness group lay below the
                // page's bottom), and a value typed there is stored.
                Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl manningsN = controls(form).OfType<Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl>()
                    .Single(f => f.FieldDefinition != null && f.FieldDefinition.Name == "ConstantRoughnessType_ManningsN");
                Control page = manningsN.Parent.Parent;
                Assert.True(manningsN.Visible && page.ClientRectangle.Contains(page.RectangleToClient(manningsN.RectangleToScreen(manningsN.ClientRectangle))));
                manningsN.ActiveInputControl.Text = "0.024";
                form.Close();
            });

            ISupportElementManager catalog = DataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
            Assert.Equal(3.0, (double)catalog.SupportElementField("CatalogConduitSpan").GetValue(catalog.ElementIDs()[0]), 6);
            Assert.Equal(0.024, (double)catalog.SupportElementField("ConstantRoughnessType_ManningsN").GetValue(catalog.ElementIDs()[0]), 6);
        }

        [Fact]
        public void TheInletCommandStoresAnInlet()
        {
            Run<InletEditorForm>(() => m_ui.ExecuteCommand(CommandType.InletEditor, null), form =>
            {
                IListViewEditorModel list = ((InletEditorFormModel)form.FormModel).InletListViewControlModel.ListViewEditorModel;
                int position = list.AddNew();
                ((IPositioningFieldDefinition)((IDomainElementEditorModel)list).FieldDefinitionNamed("Inlet_StructureWidth")).SetValueAt(position, 4.0);
                list.Commit();
            });

            ISupportElementManager inlets = DataSet.SupportElementManager((int)SupportElementType.InletElementManager);
            Assert.Equal(4.0, (double)inlets.SupportElementField("Inlet_StructureWidth").GetValue(inlets.ElementIDs()[0]), 6);
        }

        [Fact]
        public void TheStormDataCommandMakesAChicagoStormFromAnIdfTable()
        {
            double[] intensities = null;
            Run<IDFStormEventsEditorForm>(() => m_ui.ExecuteCommand(CommandType.CumulativeRainfallCurves, null), editor =>
            {
                IDFStormEventsEditorFormModel formModel = (IDFStormEventsEditorFormModel)editor.FormModel;
                IDFStormEventsTreeViewEditorModel tree = formModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel;
                ITreeNodeModel table = Added(tree, IDFStormEventTreeNodeType.IdfTable);
                IDFTableUserControlModel idf = formModel.IDFTableUserControlModel;
                idf.Refresh((int)table.Identifier);
                idf.AddReturnPeriod("10");
                idf.IDFTableEditorModel.AddDuration(5.0);
                idf.IDFTableEditorModel.AddDuration(10.0);
                IUnitizedField column = (IUnitizedField)idf.IDFTableEditorModel.ActiveIDFCollection.Columns()[0];
                column.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
                ((IEditField)column).SetValue(0, 4.5);
                ((IEditField)column).SetValue(1, 3.0);
                idf.Commit();

                ITreeNodeModel group = Added(tree, IDFStormEventTreeNodeType.Intensity);
                IntensityStormEventUserControlModel panel = formModel.IntensityStormEventUserControlModel;
                panel.Refresh((int)group.Identifier);
                GenerateChicagoStormEventFormModel generator = panel.NewGenerateChicagoStormEventFormModel(panel.IntensityStormEventsEditorModel.AddNew(), true);
                generator.ChicagoStormGeneratorEditorModel.BindingFieldDefinitionNamed("ChicagoStormDataFormatType").Value = (int)ChicagoStormDataFormatType.IDFCurve_AltBlocks;
                Run<IDFStormSelectorForm>(() => generator.ImportIDFTable(), selector =>
                {
                    ISupportElementManager groups = DataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
                    ICollectionFieldListManager storms = (ICollectionFieldListManager)groups.SupportElementField("StormEventsCollection").GetValue((int)table.Identifier);
                    ((IDFStormSelectorEditorModel)((IDFStormSelectorFormModel)selector.FormModel).ChicagoStormEditorModel).SelectedIDFStorm =
                        new Guid((string)storms.Field("StormEventsCollection_StormIdentifier").GetValue(0));
                    selector.DialogResult = DialogResult.OK;
                });
                generator.Ok();
                intensities = generator.ChicagoStormEventCurve.ChicagoStormEvent.Intensities;
            });

            // Alternating blocks of the table's 5-minute step peak at its 5-minute intensity.
            Assert.Equal(4.5, intensities.Max(), 6);
        }

        private static ITreeNodeModel Added(IDFStormEventsTreeViewEditorModel tree, IDFStormEventTreeNodeType type)
        {
            ITreeNodeModel root = tree.GetRootTreeNodeModel((int)type);
            Assert.True(tree.AddElement(root, (int)type));
            ITreeNodeModel added = tree.GetChildTreeNodeModels(root).Single();
            tree.SelectedNodeModel = added;
            return added;
        }

        [Fact]
        public void TheLoadControlCenterListsALoadAndImportsHydrographs()
        {
            int manhole = GVFProductEngineTests.AddElement(DataSet, DomainElementType.ManholeElementManager, "MH-1", new GeometryPoint(0.0, 0.0));
            Run<Form>(() => m_ui.ExecuteCommand(CommandType.LoadControlCenter, null), null);
            SanitaryLoadControlCenterFormModel model = (SanitaryLoadControlCenterFormModel)System.Windows.Forms.Application.OpenForms
                .OfType<SanitaryLoadControlCenterForm>().Single().FormModel;
            model.AddInflows(new NullProgressIndicator(), (int)DomainElementType.ManholeElementManager, new HmIDCollection(new[] { manhole }),
                (int)LoadDefinitionEnum.SanitaryPatternLoadType, 0, 0.5, -1, 0.0);

            // Opened again, the center's manhole grid lists the added pattern load.
            System.Windows.Forms.Application.OpenForms.OfType<SanitaryLoadControlCenterForm>().Single().Close();
            Run<Form>(() => m_ui.ExecuteCommand(CommandType.LoadControlCenter, null), null);
            SanitaryLoadControlCenterForm form = System.Windows.Forms.Application.OpenForms.OfType<SanitaryLoadControlCenterForm>().Single();
            model = (SanitaryLoadControlCenterFormModel)form.FormModel;
            FlexGridControl grid = (FlexGridControl)typeof(SanitaryLoadControlCenterForm)
                .GetField("flexGridControlManhole", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            Assert.Equal(1, grid.TableModel.Count);

            // The bulk import of a made file and of a file with a bad line.
            string good = Path.Combine(m_folder, "good.csv"), bad = Path.Combine(m_folder, "bad.csv");
            File.WriteAllText(good, "MH-1,0,0\nMH-1,1,2.5\n");
            File.WriteAllText(bad, "MH-1,0,0\nMH-1,one,2\n");
            Run<Form>(() => { model.ImportHydrographs(new NullProgressIndicator(), good, bad); return null; }, null);

            // The center's table lists the manhole's two loads, the imported hydrograph beside the pattern load, and its
            // grid paints them (the import replaced the pattern load's row, which the table read before).
            Assert.Same(model.ControlCenterTableModelFor((int)DomainElementType.ManholeElementManager), grid.TableModel);
            Assert.Equal(2, grid.TableModel.Count);
            using (Bitmap bitmap = new Bitmap(grid.Width, grid.Height))
                grid.Grid.DrawToBitmap(bitmap, new Rectangle(0, 0, grid.Width, grid.Height));
            IField curve = DataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).DomainElementField("SanitaryInflowHydrographCurve", "SanitaryLoading");
            Assert.Equal(2, ((ICollectionFieldListManager)curve.GetValue(manhole)).Count);
            Assert.Contains("Line 2: \"MH-1,one,2\"", Assert.Single(m_messages));

            // With the hydrograph load selected (HasHydrographLoad is false on its row), the hydrograph panel on the right
            // shows its two points, after the import and in the center opened again on the stored load.
            Func<SanitaryLoadControlCenterForm, int> pointsShown = center =>
            {
                SanitaryLoadControlCenterTableEditorModel table = (SanitaryLoadControlCenterTableEditorModel)((FlexGridControl)typeof(SanitaryLoadControlCenterForm)
                    .GetField("flexGridControlManhole", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(center)).TableModel;
                table.Position = Enumerable.Range(0, table.Count).Single(i => !table.HasHydrographLoad(table.ElementIdAt(i)));
                return ((CollectionFieldDefinitionControl)typeof(SanitaryLoadControlCenterForm)
                    .GetField("flexGridControlHydrograph", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(center)).Count;
            };
            Assert.Equal(2, pointsShown(form));
            // Its time column shows the point imported at 1 hour as 1 hour, in the product's working time unit.
            FlexGridControl points = ((CollectionFieldDefinitionControl)typeof(SanitaryLoadControlCenterForm)
                .GetField("flexGridControlHydrograph", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).FlexGridControl;
            Assert.Equal("1.000", points.Grid[0, 1].Value);
            form.Close();
            Run<Form>(() => m_ui.ExecuteCommand(CommandType.LoadControlCenter, null), null);
            Assert.Equal(2, pointsShown(System.Windows.Forms.Application.OpenForms.OfType<SanitaryLoadControlCenterForm>().Single()));
        }

        [Fact]
        public void TheInflowControlCenterListsAnImportedHydrographsPoints()
        {
            GVFProductEngineTests.AddElement(DataSet, DomainElementType.ManholeElementManager, "MH-1", new GeometryPoint(0.0, 0.0));
            string file = Path.Combine(m_folder, "inflow.csv");
            File.WriteAllText(file, "MH-1,0,0\nMH-1,1,2.5\nMH-1,2,0\n");
            Run<Form>(() => m_ui.ExecuteCommand(CommandType.InflowControlCenter, null), null);
            Syrofen.StormSewer.Forms.InflowControlCenter.InflowControlCenterForm form = System.Windows.Forms.Application.OpenForms.OfType<Syrofen.StormSewer.Forms.InflowControlCenter.InflowControlCenterForm>().Single();
            ((Syrofen.StormSewer.Application.InflowControlCenter.ControlCenterFormModelBase)form.FormModel).ImportHydrographs(new NullProgressIndicator(), file);

            // The manhole's hydrograph load selected, the hydrograph panel on the right lists its three points (the
            // 1-hour point in hours, as the importer stored it in seconds).
            Syrofen.StormSewer.EditorModel.InflowControlCenter.ControlCenterTableEditorModelBase table = (Syrofen.StormSewer.EditorModel.InflowControlCenter.ControlCenterTableEditorModelBase)((FlexGridControl)typeof(Syrofen.StormSewer.Forms.InflowControlCenter.InflowControlCenterForm)
                .GetField("flexGridControlManhole", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).TableModel;
            table.Position = Enumerable.Range(0, table.Count).Single(i => !table.HasHydrographLoad(table.ElementIdAt(i)));
            CollectionFieldDefinitionControl points = (CollectionFieldDefinitionControl)typeof(Syrofen.StormSewer.Forms.InflowControlCenter.InflowControlCenterForm)
                .GetField("flexGridControlHydrograph", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            Assert.Equal(3, points.Count);
            Assert.Equal("1.000", points.FlexGridControl.Grid[0, 1].Value);
        }

        [Fact]
        public void TheNodeProfileOfAManholeRunsToTheOutfall()
        {
            // The window's profiles panel and its list, made at the start before a project opens (they follow the project opened after).
            string file = m_manager.CurrentProject.FullPath;
            m_manager.CloseCurrentProject(ProjectProperties.Default);
            ProfileManagerListViewControlModel panel = (ProfileManagerListViewControlModel)((StormSewerProductParentFormModel)m_ui.SyrofenParentFormModel)
                .GraphicalEditorFormModelFactory.NewProfileManagerListViewControlModel();
            Assert.NotNull(panel.ProfileElementListViewEditorModel);
            m_manager.CreateProject(Path.ChangeExtension(file, ".profile" + Path.GetExtension(file)));
            int[] conduits;
            int[] nodes = AddChain(new[] { DomainElementType.ManholeElementManager, DomainElementType.ManholeElementManager,
                DomainElementType.ManholeElementManager, DomainElementType.OutfallElementManager }, out conduits);

            // The UI model's profile command (its trace gives the outfall first, then the nodes and the links from the far end up);
            // the window's profiles panel opens the viewer on the command's request.
            ProfileManagerListViewControl profilesPanel = new ProfileManagerListViewControl();
            profilesPanel.LoadUserControl(panel);
            Run<Form>(() => m_ui.ExecuteCommand(CommandType.ProfileNode, new object[] { (int)DomainElementType.ManholeElementManager, nodes[0] }), null);
            IModelingElementManager profiles = DataSet.ProfileManager;
            HmIDCollection path = (HmIDCollection)DataSet.ProfileManager.SelectionSetField("SelectionSetElementIDs").GetValue(profiles.ElementIDs()[0]);
            Assert.Equal(new[] { nodes[0], nodes[1], nodes[2], nodes[3] }, path.Cast<int>().Where((id, i) => i % 2 == 0).ToArray());
            Assert.True(System.Windows.Forms.Application.OpenForms.OfType<ProfileElementViewerForm>().Single().Visible);
            // Its stations (as the product's engineering profile builder gives them to the viewer's stationing, in feet) lie the
            // conduits' lengths apart.
            IEngineeringProfileBuilder stations = ((StormSewerEditorFormModelFactory)((GraphicalApplicationModel)m_ui.ApplicationModel).EditorFormModelFactory)
                .NewEngineeringProfileBuilder((IDomainProject)m_manager.CurrentProject, path, profiles.ElementIDs()[0], true);
            IUnitizedField length = (IUnitizedField)DataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("HMIGeometryScaledLength", "HmiDataSetGeometry");
            length.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            for (int i = 1; i < path.Count; i += 2)
                Assert.Equal(length.GetDoubleValue(path[i]), stations.GetValue(ProfileFieldType.CenterOfStructure, path[i + 1]) - stations.GetValue(ProfileFieldType.CenterOfStructure, path[i - 1]), 2);
            // The made profile's stationing rows (139's ProfileStationDataLibrary, run as the profile is made): one for each
            // element of the path, the nodes at the builder's stations, the links at none.
            ICollectionFieldListManager rows = (ICollectionFieldListManager)DataSet.ProfileManager.SelectionSetField("StationingData").GetValue(profiles.ElementIDs()[0]);
            IUnitizedField station = (IUnitizedField)rows.Field("StationingData_Station");
            Assert.Equal(path.Cast<int>(), Enumerable.Range(0, rows.Count).Select(r => (int)rows.Field("StationingData_ElementID").GetValue(r)));
            for (int i = 0; i < path.Count; i++)
                Assert.Equal(i % 2 == 0 ? stations.GetValue(ProfileFieldType.CenterOfStructure, path[i]) : double.NaN, station.GetDoubleValue(i), 2);

            // As the drawing's profile menu runs it on the first manhole: the panel opens a second viewer on the action's
            // request, for the made profile, which its list now holds as the current one and finds valid (its stationing is read).
            Assert.True(m_ui.ApplicationModel.GetActionFactory<StormSewerActionFactory>()
                .GetCreateAndshowNodeProfileAction((int)DomainElementType.ManholeElementManager, nodes[0], true).Execute());
            path = (HmIDCollection)DataSet.ProfileManager.SelectionSetField("SelectionSetElementIDs").GetValue(profiles.ElementIDs()[1]);
            Assert.Equal(7, path.Count);
            Assert.Equal(nodes[3], path[6]);
            Assert.Equal(profiles.ElementIDs()[1], panel.ProfileElementListViewEditorModel.ElementId);
            Assert.Null(panel.IsValid());
            Assert.Equal(2, System.Windows.Forms.Application.OpenForms.OfType<ProfileElementViewerForm>().Count(f => f.Visible));
            // The viewers are disposed (closing asks whether to keep a temporary profile); the panel stays, as in the window,
            // while the project closes.
            System.Windows.Forms.Application.OpenForms.OfType<ProfileElementViewerForm>().ToList().ForEach(f => f.Dispose());
        }

        [Fact]
        public void TheSubnetworksOfAStormModelRunThroughAPump()
        {
            // A manhole drains through a pump (a point node in 137's storm set, with no downstream link field) to a
            // manhole and an outfall.
            int[] conduits;
            int[] nodes = AddChain(PumpChain, out conduits);

            // The subnetwork viewer's Run (its form model, as the product's action makes it) builds the storm network: the
            // pump's outgoing link is the link it starts.
            new SubnetworksViewerFormModel(m_ui.ApplicationModel, null).GenerateSubnetwork();
            SubnetworkElement subnetwork = (SubnetworkElement)((StormSewerProductProject)m_manager.CurrentProject).SubnetworkElementManager.Elements().Cast<object>().Single();
            Assert.Equal(nodes.OrderBy(i => i), subnetwork.NodeIds.Cast<int>().OrderBy(i => i));
            Assert.Equal(3, subnetwork.NumOfLinks);

            // The pump's property grid names the link it starts as its downstream link.
            IElementEditorModel grid = (IElementEditorModel)((DomainApplicationModel)m_ui.ApplicationModel).EditorModelFactory
                .PropertyGridEditorModelFor(DomainElementType.PumpElementManager, nodes[1], m_manager.CurrentProject);
            Assert.Equal(conduits[1], ((IDomainFieldDefinition)grid.FieldDefinitionNamed("HMITopologyDownstreamLinkID")).GetValue(nodes[1]));
        }

        [Fact]
        public void TheNodeProfileOfAManholeRunsThroughAPumpToTheOutfall()
        {
            // A manhole drains through a storm pump (137's point node, starting the link it feeds) to a manhole and an outfall.
            int[] conduits;
            int[] nodes = AddChain(PumpChain, out conduits);

            // The UI model's profile command traces the first manhole's network (076's DW network builder) through the pump,
            // warns of nothing, and profiles the pump's invert and width as a point node's.
            Run<Form>(() => m_ui.ExecuteCommand(CommandType.ProfileNode, new object[] { (int)DomainElementType.ManholeElementManager, nodes[0] }), null);
            IModelingElementManager profiles = DataSet.ProfileManager;
            Assert.Empty(m_messages);
            HmIDCollection path = (HmIDCollection)DataSet.ProfileManager.SelectionSetField("SelectionSetElementIDs").GetValue(profiles.ElementIDs()[0]);
            Assert.Equal(nodes, path.Cast<int>().Where((id, i) => i % 2 == 0).ToArray());
        }

        [Fact]
        public void TheSubnetworkViewerCommandListsTheGeneratedSubnetworks()
        {
            // Two conduits that share no node: two subnetworks of one link each.
            for (int i = 0; i < 2; i++)
            {
                int up = GVFProductEngineTests.AddElement(DataSet, DomainElementType.ManholeElementManager, "MH-" + i, new GeometryPoint(0.0, 100.0 * i));
                int down = GVFProductEngineTests.AddElement(DataSet, DomainElementType.OutfallElementManager, "O-" + i, new GeometryPoint(50.0, 100.0 * i));
                int conduit = GVFProductEngineTests.AddElement(DataSet, DomainElementType.ConduitElementManager, "CO-" + i,
                    new[] { new GeometryPoint(0.0, 100.0 * i), new GeometryPoint(50.0, 100.0 * i) });
                GVFProductEngineTests.Set(DataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", conduit, up);
                GVFProductEngineTests.Set(DataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", conduit, down);
            }

            // The ribbon's command opens the viewer (its list model took the subnetwork list as a selectable manager only
            // once it was one); its Run button generates the subnetworks and its list shows them.
            Run<Form>(() => m_ui.ExecuteCommand(CommandType.SubnetworkViewer, null), null);
            Syrofen.StormSewerProduct.Forms.Components.Network.SubnetworksViewerForm viewer = System.Windows.Forms.Application.OpenForms
                .OfType<Syrofen.StormSewerProduct.Forms.Components.Network.SubnetworksViewerForm>().Single();
            Assert.True(viewer.Visible);
            Func<string, object> field = name => viewer.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(viewer);
            // (Mono's PerformClick raises no ItemClicked, which the toolbar's buttons answer: the click is raised as a click on
            // the toolbar raises it.)
            typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(field("toolStripSubnetworks"),
                new object[] { new ToolStripItemClickedEventArgs((ToolStripButton)field("toolStripButtonRun")) });
            ListView list = ((Syrofen.Framework.Windows.Forms.Components.ListViewControlEx)field("listViewControlSubnetworks")).ListView;
            Assert.Equal(new[] { "subnetwork 1", "subnetwork 2" }, list.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray());
            Assert.All(list.Items.Cast<ListViewItem>(), item => Assert.Equal("1", item.SubItems[1].Text));
        }
    }
}
