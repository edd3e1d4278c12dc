using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI;
using Moq;
using Moq.Protected;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.ThiessenPolygon.Application;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Idaho.Application;
using Syrofen.Idaho.ArcGIS.UI.Layout;
using Syrofen.Idaho.ArcGIS.UI.Tools;
using Syrofen.LoadBuilder.Application;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Calculations.Data.Esri;
using Syrofen.LoadBuilder.Forms;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Forms.Alternatives;
using Syrofen.Water.Forms.Forms.Components;
using Syrofen.Water.Forms.Forms.Components.Curves;
using Syrofen.Water.Forms.Forms.Components.Patterns;
using Syrofen.Water.Forms.Tests;
using Syrofen.WaterGEMS.ArcGIS.UI.Analysis;
using Syrofen.WaterProduct.Application;
using Xunit;

namespace Syrofen.Idaho.ArcGIS.UI.Tests
{
	/// <summary>
	/// The host example on the water product's own parent form UI model: the core in ArcMap (played here)
	/// hands the commands the plug-in's water UI model (WaterGEMSParentFormUIModel over its parent form
	/// model, started as the core starts it; the water product that derives from them is not in the tree,
	/// so Moq plays their abstract members) on a water project open in the graphical water application
	/// model of 217's tests. Under X (Xvfb); the test answers the windows the commands open.
	/// </summary>
	[Collection("GIS host core")] // the commands reach the core through one static manager
	public class WaterWindowCommandsTests : IDisposable
	{
		private readonly GraphicalWaterSession m_session = new GraphicalWaterSession();
		private readonly WaterProductParentFormModel m_parentForm;
		private readonly WaterCore m_core;

		// The water product's core in ArcMap, with its project open in the host (its geodatabase the test's)
		// and nothing selected in the host's map; it counts the resets of the project's undo history.
		private sealed class WaterCore : ApplicationManagerBase, IParentFormSurrogate, IArcGISProject, IArcGISUndoManager
		{
			public WaterGEMSParentFormUIModel UIModel;
			public int Resets;
			public override IParentFormSurrogate ParentFormSurrogate { get { return this; } }
			public override IArcGISProject CurrentProject { get { return this; } }
			public override ILayoutController LayoutController { get { return UIModel.LayoutController; } }
			public IntPtr Handle { get { return IntPtr.Zero; } }
			public IParentFormUIModel ParentFormUIModel { get { return UIModel; } }
			public IDomainProject Project { get { return (IDomainProject)UIModel.ApplicationModel.ProjectManager.CurrentProject; } }
			public IDomainDataSet DomainDataSet { get { return Project.DomainDataSet; } }
			public IArcGISProjectGeodatabase ArcGISProjectGeodatabase { get; set; }
			public IWorkspace Workspace { get { return null; } }
			public IArcGISSelection Selection { get; set; } = new Mock<IArcGISSelection>().Object;
			public bool IsSI { get { return false; } }
			public void Reset() { Resets++; }
		}

		public WaterWindowCommandsTests()
		{
			PatternEditorFormatters.Add(m_session.Open("Host.wtg"));
			SimulatorWaterApplicationModel model = m_session.Model;
			Mock<WaterProductParentFormModel> parentForm = new Mock<WaterProductParentFormModel>("Water", model) { CallBase = true };
			parentForm.Setup(p => p.GraphicalEditorFormModelFactory).Returns((GraphicalEditorFormModelFactory)model.EditorFormModelFactory);
			parentForm.Setup(p => p.SyrofenEditorModelFactory).Returns((SyrofenEditorModelFactory)model.EditorModelFactory);
			Mock<LayoutControllerBase> layout = new Mock<LayoutControllerBase>(model, null);
			layout.Protected().Setup<ArrayList>("NewDrawingTools").Returns(new ArrayList());
			m_parentForm = parentForm.Object;
			Mock<WaterGEMSParentFormUIModel> uiModel = new Mock<WaterGEMSParentFormUIModel>(m_parentForm, false) { CallBase = true };
			uiModel.Setup(u => u.ApplicationModel).Returns(model);
			uiModel.Setup(u => u.LayoutController).Returns(layout.Object);
			uiModel.Protected().SetupGet<HmIDCollection>("DomainElementTypeIds").Returns(new HmIDCollection());
			m_core = new WaterCore { UIModel = uiModel.Object };
			// The core starts its UI model, which makes the water action factory.
			m_core.UIModel.InitializeOnStartUp();
		}

		public void Dispose()
		{
			// The core's parent form goes before the project it follows closes.
			m_parentForm.Dispose();
			m_session.Dispose();
		}

		[Fact]
		public void ComponentsToolbarsPatternsCommand_Click_OpensTheWaterPatternEditor()
		{
			IdahoComponentsToolbar toolbar = new IdahoComponentsToolbar();
			string patterns = CommandsAndToolbarsTests.Items(toolbar.ItemCount, toolbar.GetItemInfo).Single(i => i.ID.EndsWith(".PatternsCommand")).ID;
			// ArcMap creates the command its toolbar names by the ProgId.
			ICommand command = (ICommand)Activator.CreateInstance(typeof(IdahoComponentsToolbar).Assembly.GetType(patterns, true));
			// The editor, or the box the core answers a command it has no window for with.
			Form shown = null;
			HostDialogs.WhenShown(f => f is PatternEditorForm || HostDialogs.IsMessageBox(f), f => shown = f);

			Assert.Null(Click(command));
			Assert.IsType<PatternEditorForm>(shown);
		}

		/// <summary>Clicks the command; a failure inside its window's own loop is kept, not left to the default handler.</summary>
		private static Exception Click(ICommand command)
		{
			Exception failure = null;
			System.Threading.ThreadExceptionEventHandler kept = (s, e) => failure = failure ?? e.Exception;
			System.Windows.Forms.Application.ThreadException += kept;
			try
			{
				command.OnClick();
			}
			finally
			{
				System.Windows.Forms.Application.ThreadException -= kept;
			}
			return failure;
		}

		// The windows that the core's base answers with its "not yet handled" box and the water UI model
		// opens from the water forms: the unit demand command's unit demand editor, and the map's totalizing
		// flow meters command's panel.
		[Fact]
		public void UnitDemandAndTotalizingFlowMeterCommands_Click_OpenTheWaterWindows()
		{
			// The editor's load and population boxes name the product's formatters (its list is not in the tree).
			NumericPresentationManager formatters = m_session.Model.ProjectManager.CurrentProject.NumericPresentationManager;
			formatters.AddFormatter(Syrofen.Framework.Support.StandardFormatters.UnitLoad());
			formatters.AddFormatter(Syrofen.Framework.Support.StandardFormatters.PopulationFormatter());
			Form shown = null;
			HostDialogs.WhenShown(f => f is UnitDemandEditorForm || HostDialogs.IsMessageBox(f), f => shown = f);
			DockingManagerType? panel = null;
			m_session.Model.ShowDockingManagerRequestedEventChannel.ShowDockingManagerRequested += (s, e) => panel = e.DockingManagerType;

			// The panel is asked for and no window opens (a box would be answered by the one watch above).
			new TotalizingFlowMetersOnContextCommand().OnClick();
			Assert.Equal(DockingManagerType.TotalizingFlowMeter, panel);
			Assert.Null(shown);

			Assert.Null(Click(new UnitDemandCommand()));
			Assert.IsType<UnitDemandEditorForm>(shown);
		}

		// The tools toolbar's skeletonizer command marks the drawing with the version after the project's opens and
		// asks the core for its skeletonizer, a window of the water product, which is not here: the core answers
		// with its box for a command it has no window for.
		[Fact]
		public void ToolsToolbarsSkelebratorCommand_Click_MarksTheDrawingsVersionAndAsksTheCoreForTheSkeletonizer()
		{
			IdahoToolsToolbar toolbar = new IdahoToolsToolbar();
			string skelebrator = CommandsAndToolbarsTests.Items(toolbar.ItemCount, toolbar.GetItemInfo).Single(i => i.ID.EndsWith(".SkelebratorCommand")).ID;
			string[] texts = null;
			HostDialogs.WhenShown(HostDialogs.IsMessageBox, box => texts = HostDialogs.Texts(box));

			((ICommand)Activator.CreateInstance(typeof(IdahoToolsToolbar).Assembly.GetType(skelebrator, true))).OnClick();

			Assert.Equal((int)((IGraphicalProject)m_parentForm.CurrentProject).DatabaseTotalNumberOfOpens + 1, m_core.LayoutController.AutoCADDrawing.Version);
			Assert.Contains(texts, text => text != null && text.Contains(CommandType.Skelebrator.ToString()));
		}

		// The data table of the elements selected in the host's map, with none selected: the core shows the
		// command's own message rather than its general one.
		[Fact]
		public void DataElementCommand_ClickWithNothingSelectedInTheMap_ShowsTheCommandsMessage()
		{
			string[] texts = null;
			HostDialogs.WhenShown(HostDialogs.IsMessageBox, box => texts = HostDialogs.Texts(box));

			new DataElementCommand().OnClick();

			Assert.Contains(TextManager.Current["noElementSelectedInCurrentProject"], texts);
			Assert.DoesNotContain(TextManager.Current["NoElementsSelected"], texts);
		}

		// A feature class of the host's project feature dataset: object id, shape and a demand value.
		private static IFeatureClass NewFeatureClass(IFeatureDataset dataset, string name, esriGeometryType shapeType)
		{
			IFieldsEdit fields = new FieldsClass();
			fields.AddField(new FieldClass { Name = "OBJECTID", Type = esriFieldType.esriFieldTypeOID });
			fields.AddField(new FieldClass { Name = "Shape", Type = esriFieldType.esriFieldTypeGeometry, GeometryDef = new GeometryDefClass { GeometryType_2 = shapeType } });
			fields.AddField(new FieldClass { Name = "DEMAND", Type = esriFieldType.esriFieldTypeDouble });
			return dataset.CreateFeatureClass(name, fields, null, null, esriFeatureType.esriFTSimple, "Shape", "");
		}

		private static void AddFeature(IFeatureClass featureClass, IGeometry shape, double demand)
		{
			IFeature feature = featureClass.CreateFeature();
			feature.set_Value(1, shape);
			feature.set_Value(2, demand);
			feature.Store();
		}

		private static IGeometry Point(double x, double y)
		{
			return new PointClass { X = x, Y = y };
		}

		// The load builder in ArcMap: its input layers are the feature classes of the project's feature dataset,
		// read with their fields; the project's undo history is cleared after the load builder closes.
		[Fact]
		public void LoadBuilderCommand_Click_OpensTheLoadBuilderOnTheProjectsFeatureClasses()
		{
			MemoryWorkspace workspace = new MemoryWorkspace(System.IO.Path.Combine(m_session.Directory, "Host.gdb"));
			try
			{
				IFeatureDataset network = workspace.CreateFeatureDataset("Network", null);
				IFeatureClass meters = NewFeatureClass(network, "Meters", esriGeometryType.esriGeometryPoint);
				AddFeature(meters, Point(10, 5), 2);
				AddFeature(meters, Point(90, -5), 3);
				IFeatureClass areas = NewFeatureClass(network, "ServiceAreas", esriGeometryType.esriGeometryPolygon);
				IPointCollection square = new PolygonClass();
				object missing = Type.Missing;
				foreach (IGeometry corner in new[] { Point(0, 0), Point(100, 0), Point(100, 100), Point(0, 100) })
					square.AddPoint((IPoint)corner, ref missing, ref missing);
				AddFeature(areas, (IGeometry)square, 0);
				m_core.ArcGISProjectGeodatabase = Mock.Of<IArcGISProjectGeodatabase>(g => g.FeatureDataset == network);

				IDataSet layers = null;
				string[] names = null;
				double demand = 0;
				DomainElementShapeType areaShape = DomainElementShapeType.Undefined;
				HostDialogs.WhenShown(f => f is LoadBuilderParentForm, f =>
				{
					layers = ((LoadBuilderParentFormModel)((LoadBuilderParentForm)f).FormModel).LoadBuilderListViewControlModel.Context.ActiveEnumDataset;
					names = layers.DataLayerNames();
					using (IDataLayer layer = layers.DataLayer("Meters"))
						while (layer.MoveNext())
							demand += layer.GetDoubleValue("DEMAND");
					using (IDataLayer layer = layers.DataLayer("ServiceAreas"))
						areaShape = layer.ShapeType;
				});

				new LoadBuilderCommand().OnClick();

				Assert.IsType<EsriDataSet>(layers);
				Assert.Equal(new[] { "Meters", "ServiceAreas" }, names);
				Assert.Equal(5.0, demand, 6);
				Assert.Equal(DomainElementShapeType.Polygon, areaShape);
				Assert.Equal(1, m_core.Resets);
			}
			finally
			{
				workspace.Close();
			}
		}

		// The Thiessen polygons in ArcMap: the generator's dialog confirmed, the junctions selected in the map get
		// their cells in a polygon feature class of the project's feature dataset; the undo history is cleared.
		[Fact]
		public void ThiessenPolygonCommand_Click_MakesTheSelectedJunctionsCellsInTheProjectsFeatureDataset()
		{
			IDomainElementManager junctions = m_core.DomainDataSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager);
			Hashtable selected = new Hashtable();
			double[][] sites = { new[] { 0.0, 0.0 }, new[] { 200.0, 0.0 }, new[] { 0.0, 200.0 }, new[] { 200.0, 200.0 }, new[] { 90.0, 110.0 } };
			foreach (double[] site in sites)
			{
				int id = junctions.Add();
				((IEditField)junctions.DomainElementField("HMIGeometry", "HmiDataSetGeometry")).SetValue(id, new GeometryPoint(site[0], site[1]));
				selected[id] = (int)DomainElementType.IdahoJunctionElementManager;
			}
			Mock<IArcGISSelection> selection = new Mock<IArcGISSelection>();
			selection.Setup(m => m.GetSelectedHmIDandTypeIDHashtable(It.IsAny<System.Collections.IDictionary>()))
				.Callback<System.Collections.IDictionary>(d => { foreach (DictionaryEntry e in selected) d[e.Key] = e.Value; });
			m_core.Selection = selection.Object;
			MemoryWorkspace workspace = new MemoryWorkspace(System.IO.Path.Combine(m_session.Directory, "Host.gdb"));
			try
			{
				IFeatureDataset network = workspace.CreateFeatureDataset("Network", null);
				m_core.ArcGISProjectGeodatabase = Mock.Of<IArcGISProjectGeodatabase>(g => g.FeatureDataset == network);
				HostDialogs.WhenShown(f => f is TPForm, f => ((Button)f.AcceptButton).PerformClick());

				new ThiessenPolygonCommand().OnClick();

				IFeatureClass cells = workspace.OpenFeatureClass("ThiessenPolygons");
				int idField = cells.Fields.FindField("NodeID");
				IFeatureCursor cursor = cells.Search(null, false);
				int count = 0;
				for (IFeature cell = cursor.NextFeature(); cell != null; cell = cursor.NextFeature(), count++)
				{
					int node = Convert.ToInt32(cell.get_Value(idField));
					double[] site = sites[Array.IndexOf(selected.Keys.Cast<int>().OrderBy(k => k).ToArray(), node)];
					Assert.True(((IRelationalOperator)cell.Shape).Contains(Point(site[0], site[1])));
				}
				Assert.Equal(sites.Length, count);
				Assert.Equal(1, m_core.Resets);
			}
			finally
			{
				workspace.Close();
			}
		}

		// The analysis menu's fire flow constraints command opens the constraints editor on the active scenario's fire
		// flow alternative: its table lists the fire flow nodes (a junction and a hydrant here), and a global constraint
		// typed in its grid (a residual pressure of 20, in psi, the project's display unit) is stored in the alternative.
		[Fact]
		public void FireFlowConstraintsCommand_Click_OpensTheEditorThatStoresTheGlobalConstraints()
		{
			IDomainDataSet dataSet = m_core.DomainDataSet;
			dataSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager).Add();
			dataSet.DomainElementManager((int)DomainElementType.IdahoHydrantElementManager).Add();
			int nodes = -1;
			HostDialogs.WhenShown(f => f is FireFlowConstraintsEditorForm || HostDialogs.IsMessageBox(f), f =>
			{
				nodes = ((FlexGridControl)f.Controls.Find("flexGridControlFireFlowNodes", true)[0]).TableModel.Count;
				object constraints = ((PropertyGridControl)f.Controls.Find("propertyGridControlGlobalConstraints", true)[0]).PropertyGrid.SelectedObject;
				TypeDescriptor.GetProperties(constraints).Cast<ElementEditorModelPropertyDescriptor>()
					.Single(p => p.FieldDefinition.Name == "SystemResidualPressure").SetValue(constraints, "20");
			});

			Assert.Null(Click(new FireFlowConstraintsCommand()));

			Assert.Equal(2, nodes);
			IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
			Syrofen.Support.Support.IField residual = dataSet.AlternativeManager((int)AlternativeType.FireFlowAlternative).SystemRecordField("SystemResidualPressure");
			Assert.Equal(20 * 6894.757, (double)residual.GetValue(scenario.AlternativeID((int)AlternativeType.FireFlowAlternative)), 1);
		}

		// A hydropneumatic tank's shortcut command in ArcMap: the curve window shows the water engine's gas-law curve
		// of the tank's data, up to 90% full: (pressure head + atmospheric head) x gas volume stays the tank's constant.
		[Fact]
		public void PressureVsLiquidVolumeCurveOnContextCommand_Click_ShowsTheTanksGasLawCurve()
		{
			IDomainElementManager tanks = m_core.DomainDataSet.DomainElementManager((int)DomainElementType.HydropneumaticTankElementManager);
			int tank = tanks.Add();
			// Stored in metres and cubic metres: 10 m3, 4 m3 of it liquid at a hydraulic grade of 130 m over a base at 100 m.
			foreach (object[] value in new[] { new object[] { "Physical_HydroTankVolume", 10.0 }, new object[] { "Physical_HydroTankInitialLiquidVolume", 4.0 },
				new object[] { "Physical_NodeElevation", 100.0 }, new object[] { "Physical_HydroTankInitialHydraulicGrade", 130.0 },
				new object[] { "GasLawModelType_AtmosphericPressureHead", 10.33 } })
				((IEditField)tanks.DomainElementField((string)value[0], "Physical")).SetValue(tank, value[1]);
			m_core.Selection = Mock.Of<IArcGISSelection>(m => m.GetSingleSelectedFeature().ElementId == tank);

			new PressureVsLiquidVolumeCurveOnContextCommand().OnClick();

			HydropneumaticTankCurveForm window = System.Windows.Forms.Application.OpenForms.OfType<HydropneumaticTankCurveForm>().Single();
			Steema.TeeChart.Styles.Series curve = window.Chart.Series[0];
			window.Close();
			double feet = 3.280839895, cubicFeet = feet * feet * feet, psiPerFoot = 62.42796057 / 144.0;
			double total = 10 * cubicFeet, atmosphere = 10.33 * feet, constant = (30 * feet + atmosphere) * (6 * cubicFeet);
			Assert.True(curve.Count > 1);
			for (int i = 0; i < curve.Count; i++)
			{
				Assert.True(curve.XValues[i] <= 0.9 * total);
				Assert.Equal(1.0, (curve.YValues[i] / psiPerFoot + atmosphere) * (total - curve.XValues[i]) / constant, 3);
			}
		}
	}
}
