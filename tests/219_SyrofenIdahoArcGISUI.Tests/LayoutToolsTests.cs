using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Moq;
using Moq.Protected;
using Syrofen.ArcGIS;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Drawing;
using Xunit;

namespace Syrofen.Idaho.ArcGIS.UI.Tests
{
	/// <summary>
	/// The host example: plays ArcMap (its application, map display and the water model's project in it)
	/// against the stand-in, creates the layout tools as ArcMap does (by their class, then OnCreate with the
	/// application as hook) and hands them the map clicks ArcMap would, on a new water model file.
	/// </summary>
	[Collection("GIS host core")] // the tools reach the core through one static manager
	public class LayoutToolsTests
	{
		private const int Junction = (int)DomainElementType.IdahoJunctionElementManager;
		private const int Pipe = (int)DomainElementType.IdahoPipeElementManager;
		private const int Tank = (int)DomainElementType.IdahoTankElementManager;
		private const int Scada = (int)DomainElementType.ScadaElementManager;
		private const int IsolationValve = (int)DomainElementType.PressureIsolationValveElementManager;

		// ArcMap's application: its map shows (0, 1000) at the window's top left, one map unit a pixel.
		private sealed class ArcMap : IMxApplication, IAppDisplay
		{
			private readonly DisplayTransformationClass m_transformation = new DisplayTransformationClass { VisibleLeft = 0, VisibleTop = 1000, Resolution = 1 };
			public IAppDisplay Display { get { return this; } }
			public IDisplayTransformation DisplayTransformation { get { return m_transformation; } }
			public IDocument Document { get; set; }
		}

		private sealed class UIModel : IParentFormUIModel
		{
			public IProjectApplicationModel Model;
			public void InitializeOnStartUp() { }
			public void ShowWarning(string message) { }
			public object ExecuteCommand(CommandType commandType) { return null; }
			public object ExecuteCommand(CommandType commandType, object data) { return null; }
			public IProjectApplicationModel ApplicationModel { get { return Model; } }
			public SyrofenParentFormModel SyrofenParentFormModel { get { return null; } }
		}

		// The project's geodatabase in ArcMap: a point feature class for each node type, whose features are
		// the water model's nodes (object id the element id, shape the node's point), and the pipes' feature
		// class; ArcMap's spatial search answers the nodes inside the filter's envelope, the pipes through its point.
		private sealed class Geodatabase : IArcGISProject, IArcGISProjectGeodatabase, IArcGISSelection
		{
			public WaterProject Model;
			/// <summary>The features selected in ArcMap's map, as the elements they draw.</summary>
			public readonly List<ElementIdentifier> Selected = new List<ElementIdentifier>();
			public IDomainProject Project { get { return null; } }
			public IDomainDataSet DomainDataSet { get { return Model.DataSet; } }
			public IArcGISProjectGeodatabase ArcGISProjectGeodatabase { get { return this; } }
			public IWorkspace Workspace { get { return null; } }
			public IArcGISSelection Selection { get { return this; } }
			public bool IsSI { get { return false; } }
			public int[] GetDomainIds() { return new[] { Junction, Tank, Scada, Pipe }; }
			// ArcMap's map here shows the feature classes in no layers.
			public IArcGISFeatureClass get_FeatureClass(int domainId) { return null; }
			public int SelectedElementCount() { return Selected.Count; }
			public int SelectedElementCountByType(int elementTypeId) { return Selected.Count(e => e.ElementTypeID == elementTypeId); }
			public void GetSelectedHmIDCollection(HmIDCollection ids) { Selected.ForEach(e => ids.Add(e.ID)); }
			public void GetSelectedHmIDandTypeIDHashtable(System.Collections.IDictionary elements) { Selected.ForEach(e => elements[e.ID] = e.ElementTypeID); }

			public IArcGISFeature GetSingleSelectedFeature()
			{
				ElementIdentifier element = Selected.Single();
				return Mock.Of<IArcGISFeature>(f => f.ElementTypeId == element.ElementTypeID && f.ElementId == element.ID);
			}

			public int[] GetDomainIdsByGeometry(esriGeometryType geometryType)
			{
				return geometryType == esriGeometryType.esriGeometryPoint ? new[] { Junction, Tank, Scada } : new[] { Pipe };
			}

			public IFeatureClass GetFeatureClass(int domainId)
			{
				Mock<IFeatureClass> featureClass = new Mock<IFeatureClass>();
				featureClass.Setup(c => c.Search(It.IsAny<IQueryFilter>(), It.IsAny<bool>()))
					.Returns<IQueryFilter, bool>((filter, recycling) => Search(domainId, ((ISpatialFilter)filter).Geometry));
				return featureClass.Object;
			}

			// The layout tools look no map feature's element up, nor the feature dataset.
			public IArcGISFeature FindFeature(IFeature feature) { throw new NotSupportedException(); }
			public IFeatureDataset FeatureDataset { get { throw new NotSupportedException(); } }

			// Whether the pipe's line runs through the point.
			private bool Passes(int pipe, IPoint point)
			{
				IGeometryPolylineField field = (IGeometryPolylineField)Model.DataSet.DomainElementManager(Pipe).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				field.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
				GeometryPoint[] line = field.GetPoints(pipe);
				for (int i = 1; i < line.Length; i++)
				{
					double cross = (line[i].X - line[i - 1].X) * (point.Y - line[i - 1].Y) - (line[i].Y - line[i - 1].Y) * (point.X - line[i - 1].X);
					if (Math.Abs(cross) < 1e-6 && point.X >= Math.Min(line[i - 1].X, line[i].X) && point.X <= Math.Max(line[i - 1].X, line[i].X))
						return true;
				}
				return false;
			}

			private IFeatureCursor Search(int domainId, IGeometry shape)
			{
				Queue<IFeature> found = new Queue<IFeature>();
				foreach (int id in Model.DataSet.DomainElementManager(domainId).ElementIDs())
				{
					if (domainId == Pipe)
					{
						if (Passes(id, (IPoint)shape))
							found.Enqueue(Model.Feature(id, null));
						continue;
					}
					GeometryPoint point = Model.Location(domainId, id);
					IEnvelope extent = (IEnvelope)shape;
					if (point.X < extent.XMin || point.X > extent.XMax || point.Y < extent.YMin || point.Y > extent.YMax)
						continue;
					found.Enqueue(Model.Feature(id, new PointClass { X = point.X, Y = point.Y }));
				}
				Mock<IFeatureCursor> cursor = new Mock<IFeatureCursor>();
				cursor.Setup(c => c.NextFeature()).Returns(() => found.Count == 0 ? null : found.Dequeue());
				return cursor.Object;
			}
		}

		// The water model's core in ArcMap: the project's application model, the domain manager and the project's geodatabase.
		private sealed class CoreManager : ApplicationManagerBase, IParentFormSurrogate
		{
			public readonly UIModel UI = new UIModel();
			public readonly Geodatabase Project = new Geodatabase();
			public IDomainManager Domain;
			public override IArcGISProject CurrentProject { get { return Project; } }
			public override IParentFormSurrogate ParentFormSurrogate { get { return this; } }
			public IntPtr Handle { get { return IntPtr.Zero; } }
			public IParentFormUIModel ParentFormUIModel { get { return UI; } }
			public override IDomainManager DomainManager { get { return Domain; } }
			public ILayoutController Layout;
			public override ILayoutController LayoutController { get { return Layout; } }
			public IApplication Host;
			public override IApplication Application { get { return Host; } }
		}

		// The water product's domain manager.
		private sealed class WaterDomainManager : WaterDomainManagerBase
		{
			public WaterDomainManager(IDomainApplicationModel application) : base(application) { }
			protected override bool IsLinkElementType(int elementTypeID) { return elementTypeID == Pipe; }
			protected override bool IsPolygonElementType(int elementTypeID) { return false; }
			protected override IDomainElementManager GetPipeManager(ILabeledElementDomainProject project) { return project.DomainDataSet.DomainElementManager(Pipe); }
		}

		/// <summary>A new water model file open as the core's current project.</summary>
		private sealed class WaterProject : IDisposable
		{
			private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "water219-" + Guid.NewGuid().ToString("N") + ".sqlite");
			public readonly IdahoDataSource Source = new IdahoDataSource();
			public readonly IdahoDomainDataSet DataSet;
			public readonly CoreManager Core = new CoreManager();

			public WaterProject()
			{
				Source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
				Source.SetConnectionProperty(ConnectionProperty.FileName, m_fileName);
				Source.Create();
				Source.Open();
				Source.BeginSchemaEdit();
				Source.AddDomainDataSetType(Source.ExpectedDomainDataSetTypeName);
				Source.EndSchemaEdit();
				DataSet = Source.IdahoDomainDataSet;

				ElementLabelGeneratorManager labels = new ElementLabelGeneratorManager();
				labels.ResetDefaults(new[] { new ElementLabelGenerator(Junction, "Junction", "J-"), new ElementLabelGenerator(Pipe, "Pipe", "P-"), new ElementLabelGenerator(Tank, "Tank", "T-"), new ElementLabelGenerator(Scada, "SCADA Element", "SE-") });
				Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel>();
				application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
				Mock<IGlobalUserOptions> options = new Mock<IGlobalUserOptions> { DefaultValue = DefaultValue.Mock };
				options.As<IDomainGlobalUserOptions>();
				application.Setup(a => a.UserOptions).Returns(options.Object);
				application.Setup(a => a.Description).Returns(Mock.Of<IApplicationDescription>());
				application.Setup(a => a.UserInterface).Returns(Mock.Of<IUserInterface>());
				application.Setup(a => a.ModelingElementEventChannel).Returns(new ModelingElementEventChannel());
				// The core's projects are file projects with their settings file (its query sets and the dirty mark
				// that the selection set dialogs use).
				Mock<MultiFileDomainProjectBase> fileProject = new Mock<MultiFileDomainProjectBase>(ProjectMode.File, UnitSystem.UsCustomary, new ProjectManagerBase(application.Object)) { CallBase = true, DefaultValue = DefaultValue.Mock };
				fileProject.Protected().Setup("UpdateScenarioStatus", ItExpr.IsAny<bool>());
				Mock<ILabeledElementDomainProject> project = fileProject.As<ILabeledElementDomainProject>();
				project.As<IGraphicalProject>().Setup(p => p.Drawing).Returns(new Syrofen.Drawing.Drawing());
				Mock<IProjectManager> projects = new Mock<IProjectManager>();
				projects.Setup(p => p.CurrentProject).Returns(project.Object);
				projects.Setup(p => p.ApplicationModel).Returns(application.Object);
				application.Setup(a => a.ProjectManager).Returns(projects.Object);
				application.Setup(a => a.DomainElementEventChannel).Returns(new DomainElementEventChannel());
				project.Setup(p => p.DomainDataSet).Returns(DataSet);
				project.Setup(p => p.ScenarioManager).Returns(DataSet.ScenarioManager);
				project.Setup(p => p.SelectionSetManager).Returns(DataSet.SelectionSetManager);
				project.Setup(p => p.UndoManager).Returns(new GraphicalUndoManager(50));
				project.Setup(p => p.ElementLabelGeneratorManager).Returns(labels);
				project.Setup(p => p.ProjectManager).Returns(projects.Object);

				Core.UI.Model = application.Object;
				Core.Project.Model = this;
				Core.Domain = new WaterDomainManager(application.Object);
			}

			public GeometryPoint Location(int junction)
			{
				return Location(Junction, junction);
			}

			public GeometryPoint Location(int elementTypeId, int node)
			{
				IGeometryPointField field = (IGeometryPointField)DataSet.DomainElementManager(elementTypeId).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				field.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
				return field.GetPoint(node);
			}

			/// <summary>The geodatabase's feature of an element: its object id the element's id.</summary>
			public IFeature Feature(int id, IGeometry shape)
			{
				Mock<IFeature> feature = new Mock<IFeature>();
				feature.Setup(f => f.OID).Returns(id);
				feature.Setup(f => f.Shape).Returns(shape);
				return feature.Object;
			}

			public int Topology(int pipe, string field)
			{
				return (int)DataSet.DomainElementManager(Pipe).DomainElementField(field, "HMIDataSetTopology").GetValue(pipe);
			}

			public void Dispose()
			{
				Source.Close();
				if (File.Exists(m_fileName))
					File.Delete(m_fileName);
			}
		}

		[Fact]
		public void JunctionCommand_LeftClickOnTheMap_LaysOutAJunctionAtTheClickedMapPoint()
		{
			using (WaterProject model = new WaterProject())
			{
				JunctionCommand tool = new JunctionCommand();
				tool.OnCreate(new ArcMap());

				tool.OnMouseDown(1, 0, 100, 900);

				int junction = (int)Assert.Single(model.DataSet.DomainElementManager(Junction).ElementIDs());
				Assert.Equal(new GeometryPoint(100, 100), model.Location(junction));
			}
		}

		[Fact]
		public void PipeCommand_TwoClicksThenEscape_LaysOutAPipeBetweenTwoNewJunctions()
		{
			using (WaterProject model = new WaterProject())
			{
				PipeCommand tool = new PipeCommand();
				tool.OnCreate(new ArcMap());

				tool.OnMouseDown(1, 0, 0, 1000);
				tool.OnMouseDown(1, 0, 300, 1000);
				tool.OnKeyDown((int)System.Windows.Forms.Keys.Escape, 0);
				// After Escape the next click starts a new sketch: a lone junction, no second pipe.
				tool.OnMouseDown(1, 0, 0, 500);

				int pipe = (int)Assert.Single(model.DataSet.DomainElementManager(Pipe).ElementIDs());
				Assert.Equal(3, model.DataSet.DomainElementManager(Junction).Count);
				Assert.Equal(new GeometryPoint(0, 0), model.Location(model.Topology(pipe, "HMITopologyStartNodeID")));
				Assert.Equal(new GeometryPoint(300, 0), model.Location(model.Topology(pipe, "HMITopologyStopNodeID")));
			}
		}
	
		// Two junctions laid out with the junction tool, then a pipe sketched on them: each click within the
		// selection tolerance (3 pixels) of a junction picks it, and the second press of the closing double
		// click, on the last junction again, adds no link from it to itself.
		[Fact]
		public void PipeCommand_ClicksOnTwoLaidOutJunctions_LaysOutAPipeBetweenThem()
		{
			using (WaterProject model = new WaterProject())
			{
				ArcMap arcMap = new ArcMap();
				JunctionCommand junctionTool = new JunctionCommand();
				junctionTool.OnCreate(arcMap);
				junctionTool.OnMouseDown(1, 0, 100, 900);
				junctionTool.OnMouseDown(1, 0, 400, 900);
				int[] junctions = model.DataSet.DomainElementManager(Junction).ElementIDs().Cast<int>().OrderBy(id => model.Location(id).X).ToArray();

				PipeCommand tool = new PipeCommand();
				tool.OnCreate(arcMap);
				tool.OnClick();
				tool.OnMouseDown(1, 0, 102, 901);
				tool.OnMouseDown(1, 0, 399, 898);
				tool.OnMouseDown(1, 0, 399, 898);
				tool.OnDblClick();

				int pipe = (int)Assert.Single(model.DataSet.DomainElementManager(Pipe).ElementIDs());
				Assert.Equal(2, model.DataSet.DomainElementManager(Junction).Count);
				Assert.Equal(junctions[0], model.Topology(pipe, "HMITopologyStartNodeID"));
				Assert.Equal(junctions[1], model.Topology(pipe, "HMITopologyStopNodeID"));
			}
		}

		// A pipe may not connect to a SCADA element: a click on one lays out a new junction there.
		[Fact]
		public void PipeCommand_ClickOnASCADAElement_LaysOutANewJunctionThereInsteadOfConnectingToIt()
		{
			using (WaterProject model = new WaterProject())
			{
				ArcMap arcMap = new ArcMap();
				SCADAElementCommand scadaTool = new SCADAElementCommand();
				scadaTool.OnCreate(arcMap);
				scadaTool.OnMouseDown(1, 0, 100, 900);

				PipeCommand tool = new PipeCommand();
				tool.OnCreate(arcMap);
				tool.OnClick();
				tool.OnMouseDown(1, 0, 100, 900);
				tool.OnMouseDown(1, 0, 400, 900);

				int pipe = (int)Assert.Single(model.DataSet.DomainElementManager(Pipe).ElementIDs());
				Assert.Single(model.DataSet.DomainElementManager(Scada).ElementIDs());
				Assert.Equal(2, model.DataSet.DomainElementManager(Junction).Count);
				Assert.Equal(new GeometryPoint(100, 100), model.Location(model.Topology(pipe, "HMITopologyStartNodeID")));
			}
		}

		// The link sketch's node type commands, as ArcMap runs them from the sketch's menu: the node after the
		// Tank command is a tank, and Done ends the sketch and gives the tool its own node type back.
		[Fact]
		public void PipeCommand_TankCommandThenAClickThenDone_LaysOutAPipeFromAJunctionToATank()
		{
			using (WaterProject model = new WaterProject())
			{
				PipeCommand tool = new PipeCommand();
				tool.OnCreate(new ArcMap());
				tool.OnClick();

				tool.OnMouseDown(1, 0, 0, 1000);
				new ChangeTankCommand().OnClick();
				tool.OnMouseDown(1, 0, 300, 1000);
				DoneLinkCommand done = new DoneLinkCommand();
				Assert.True(done.Enabled);
				done.OnClick();
				tool.OnMouseDown(1, 0, 0, 500);

				int pipe = (int)Assert.Single(model.DataSet.DomainElementManager(Pipe).ElementIDs());
				int tank = (int)Assert.Single(model.DataSet.DomainElementManager(Tank).ElementIDs());
				Assert.Equal(2, model.DataSet.DomainElementManager(Junction).Count);
				Assert.Equal(new GeometryPoint(0, 0), model.Location(model.Topology(pipe, "HMITopologyStartNodeID")));
				Assert.Equal(tank, model.Topology(pipe, "HMITopologyStopNodeID"));
			}
		}

		// ArcMap runs the edit tool's shortcut menu command on the pipe selected in its map: the core's domain
		// manager swaps the pipe's start and stop nodes.
		[Fact]
		public void ReverseLinkCommand_OnThePipeSelectedInTheMap_SwapsItsStartAndStopNodes()
		{
			using (WaterProject model = new WaterProject())
			{
				PipeCommand tool = new PipeCommand();
				tool.OnCreate(new ArcMap());
				tool.OnMouseDown(1, 0, 0, 1000);
				tool.OnMouseDown(1, 0, 300, 1000);
				int pipe = (int)Assert.Single(model.DataSet.DomainElementManager(Pipe).ElementIDs());
				int start = model.Topology(pipe, "HMITopologyStartNodeID");
				int stop = model.Topology(pipe, "HMITopologyStopNodeID");
				model.Core.Project.Selected.Add(new ElementIdentifier(Pipe, pipe));

				new ReverseLinkCommand().OnClick();

				Assert.Equal(stop, model.Topology(pipe, "HMITopologyStartNodeID"));
				Assert.Equal(start, model.Topology(pipe, "HMITopologyStopNodeID"));
				Assert.Equal(new GeometryPoint(300, 0), model.Location(model.Topology(pipe, "HMITopologyStartNodeID")));
			}
		}

		// The edit tool's shortcut menu on the pipe selected in ArcMap's map offers reverse and reconnect but no
		// split; after reconnect, a click on a third junction becomes the pipe's end nearer where the menu was
		// opened (its start).
		[Fact]
		public void EditTool_ReconnectFromItsShortcutMenuThenAClickOnAJunction_MovesThePipesNearerEndThere()
		{
			using (WaterProject model = new WaterProject())
			{
				ArcMap arcMap = new ArcMap();
				JunctionCommand junctionTool = new JunctionCommand();
				junctionTool.OnCreate(arcMap);
				junctionTool.OnMouseDown(1, 0, 100, 600);
				PipeCommand pipeTool = new PipeCommand();
				pipeTool.OnCreate(arcMap);
				pipeTool.OnMouseDown(1, 0, 100, 900);
				pipeTool.OnMouseDown(1, 0, 400, 900);
				int pipe = (int)Assert.Single(model.DataSet.DomainElementManager(Pipe).ElementIDs());
				int stop = model.Topology(pipe, "HMITopologyStopNodeID");
				model.Core.Project.Selected.Add(new ElementIdentifier(Pipe, pipe));
				SelectToolTests.ShortcutMenu menu = new SelectToolTests.ShortcutMenu { Chosen = "Syrofen.Idaho.ArcGIS.UI.ReconnectCommand" };
				arcMap.Document = Mock.Of<IMxDocument>(d => d.FocusMap == Mock.Of<ESRI.ArcGIS.Carto.IMap>(m => m.SelectionCount == 1)
					&& d.CommandBars == Mock.Of<ICommandBars>(b => b.Create(It.IsAny<string>(), It.IsAny<ESRI.ArcGIS.SystemUI.esriCmdBarType>()) == menu));
				EditToolCommand tool = new EditToolCommand();
				tool.OnCreate(arcMap);

				Assert.True(tool.OnContextMenu(150, 900));
				tool.OnMouseDown(1, 0, 101, 601);

				Assert.Contains("Syrofen.Idaho.ArcGIS.UI.ReverseLinkCommand", menu.Items);
				Assert.DoesNotContain("Syrofen.Idaho.ArcGIS.UI.SplitCommand", menu.Items);
				Assert.Equal(new GeometryPoint(100, 400), model.Location(model.Topology(pipe, "HMITopologyStartNodeID")));
				Assert.Equal(stop, model.Topology(pipe, "HMITopologyStopNodeID"));
			}
		}

		// The edit tool's selection set commands on the junctions selected in ArcMap's map: the first makes a
		// selection set of the first two under the name the core's dialog offers, the second adds the third to the
		// set chosen in the core's dialog, the third takes the first out of the set chosen there.
		[Fact]
		public void SelectionSetCommands_OnTheJunctionsSelectedInTheMap_MakeASetOfThemAddOneThenTakeOneOut()
		{
			using (WaterProject model = new WaterProject())
			{
				JunctionCommand tool = new JunctionCommand();
				tool.OnCreate(new ArcMap());
				tool.OnMouseDown(1, 0, 100, 900);
				tool.OnMouseDown(1, 0, 400, 900);
				tool.OnMouseDown(1, 0, 700, 900);
				int[] junctions = model.DataSet.DomainElementManager(Junction).ElementIDs().Cast<int>().OrderBy(id => id).ToArray();
				List<ElementIdentifier> selected = model.Core.Project.Selected;
				selected.AddRange(junctions.Take(2).Select(id => new ElementIdentifier(Junction, id)));
				HostDialogs.WhenShown(f => f is Syrofen.Framework.Windows.Forms.Forms.InputBoxForm, f => f.DialogResult = System.Windows.Forms.DialogResult.OK);

				new CreateSelectionSetCommand().OnClick();

				int set = (int)Assert.Single(model.DataSet.SelectionSetManager.ElementIDs());
				Assert.Equal(junctions.Take(2), SetElements(model, set));

				selected.Clear();
				selected.Add(new ElementIdentifier(Junction, junctions[2]));
				HostDialogs.WhenShown(f => f is Syrofen.Framework.Windows.Forms.Forms.AddToSelectionSetForm, f => f.DialogResult = System.Windows.Forms.DialogResult.OK);
				new AddSelectionSetCommand().OnClick();

				Assert.Equal(junctions, SetElements(model, set));

				selected[0] = new ElementIdentifier(Junction, junctions[0]);
				HostDialogs.WhenShown(f => f is Syrofen.Framework.Windows.Forms.Forms.AddToSelectionSetForm, f => f.DialogResult = System.Windows.Forms.DialogResult.OK);
				new RemoveSelectionSetCommand().OnClick();

				Assert.Equal(junctions.Skip(1), SetElements(model, set));
			}
		}

		// The rectangle select tool, current while the core runs the product's multiple select in ArcMap (as report
		// by selection runs it): a rectangle dragged on the map round two of three junctions ends the product's
		// selection with those two.
		[Fact]
		public void RectangleSelectTool_DragRoundTwoOfThreeJunctions_EndsTheProductsSelectionWithThem()
		{
			using (WaterProject model = new WaterProject())
			{
				ArcMap arcMap = new ArcMap();
				JunctionCommand junctionTool = new JunctionCommand();
				junctionTool.OnCreate(arcMap);
				foreach (int x in new[] { 100, 200, 600 })
					junctionTool.OnMouseDown(1, 0, x, 900);
				int[] junctions = model.DataSet.DomainElementManager(Junction).ElementIDs().Cast<int>().OrderBy(id => id).ToArray();
				StandardMultiSelectEx select = new StandardMultiSelectEx(model.DataSet, new HmIDCollection(), new HmIDCollection(new[] { Junction, Pipe }));
				MultiSelectExSelectionEndedEventArgs ended = null;
				select.SelectionEnded += (sender, e) => ended = e;
				Mock<ArcGISFeatureManager> features = new Mock<ArcGISFeatureManager>();
				features.Setup(f => f.CurrentPicker).Returns(new ArcGISRectangularBoundSelect((IDomainProject)model.Core.UI.Model.ProjectManager.CurrentProject, select));
				model.Core.Layout = Mock.Of<ILayoutController>(l => l.FeatureManager == features.Object);
				Mock<IMap> map = new Mock<IMap>();
				map.As<IActiveView>();
				arcMap.Document = Mock.Of<IMxDocument>(d => d.FocusMap == map.Object);
				model.Core.Host = arcMap;
				RetangularBoundSelectionToolCommand tool = new RetangularBoundSelectionToolCommand();
				tool.OnCreate(arcMap);
				tool.OnClick();

				tool.OnMouseDown(1, 0, 50, 850);
				tool.OnMouseMove(1, 0, 150, 920);
				tool.OnMouseMove(1, 0, 250, 950);
				tool.OnMouseUp(1, 0, 250, 950);

				Assert.False(ended.Cancelled);
				SelectionSetItem item = Assert.Single(ended.Ids.Cast<SelectionSetItem>());
				Assert.Equal(Junction, item.ElementTypeId);
				Assert.Equal(junctions.Take(2), item.Ids.Cast<int>().OrderBy(id => id));
				map.Verify(m => m.SelectByShape(It.IsAny<IGeometry>(), It.IsAny<ISelectionEnvironment>(), It.IsAny<bool>()), Times.Never());
			}
		}

		// The mouse move tool, current while the core follows the mouse in ArcMap for the product (the contour tip
		// window's mouse move): each move over the map hands the product the point under the pointer.
		[Fact]
		public void MouseMoveTool_MovesOverTheMap_HandTheProductsMouseMoveThePointsUnderThePointer()
		{
			CoreManager core = new CoreManager();
			ContourMouseMove contour = new ContourMouseMove();
			List<GeometryPoint> points = new List<GeometryPoint>();
			contour.MouseMoved += (sender, e) => points.Add(new GeometryPoint(e.X, e.Y));
			Mock<ArcGISFeatureManager> features = new Mock<ArcGISFeatureManager>();
			features.Setup(f => f.CurrentMouseMove).Returns(contour);
			core.Layout = Mock.Of<ILayoutController>(l => l.FeatureManager == features.Object);
			ESRI.ArcGIS.SystemUI.ITool tool = new MouseMoveCommand();
			((ESRI.ArcGIS.SystemUI.ICommand)tool).OnCreate(new ArcMap());

			tool.OnMouseMove(0, 0, 10, 20);
			tool.OnMouseMove(0, 0, 30, 40);

			Assert.Equal(new[] { new GeometryPoint(10, 980), new GeometryPoint(30, 960) }, points);
		}

		private static int[] SetElements(WaterProject model, int set)
		{
			HmIDCollection ids = (HmIDCollection)model.DataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs").GetValue(set);
			return ids.Cast<int>().ToArray();
		}

		// The attach command of the map's shortcut menu, on an isolation valve laid out where a pipe runs and
		// selected in the map: the valve is attached to that pipe (a vertex of the pipe at the valve, the valve
		// referencing the pipe), through the water product's domain manager.
		[Fact]
		public void AttachCommand_ClickOnASelectedIsolationValve_AttachesItToThePipeItLiesOn()
		{
			using (WaterProject model = new WaterProject())
			{
				ArcMap arcMap = new ArcMap();
				PipeCommand tool = new PipeCommand();
				tool.OnCreate(arcMap);
				tool.OnMouseDown(1, 0, 0, 900);
				tool.OnMouseDown(1, 0, 300, 900);
				tool.OnKeyDown((int)System.Windows.Forms.Keys.Escape, 0);
				int pipe = (int)Assert.Single(model.DataSet.DomainElementManager(Pipe).ElementIDs());
				IDomainElementManager valves = model.DataSet.DomainElementManager(IsolationValve);
				int valve = valves.Add();
				IGeometryPointField valveLocation = (IGeometryPointField)valves.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				valveLocation.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
				valveLocation.SetPoint(valve, new GeometryPoint(100, 100));

				model.Core.Project.Selected.Add(new ElementIdentifier(IsolationValve, valve));
				Mock<ISelection> mapSelection = new Mock<ISelection>();
				mapSelection.As<IEnumFeatureSetup>().SetupProperty(e => e.AllFields);
				mapSelection.As<IEnumFeature>().SetupSequence(e => e.Next()).Returns(model.Feature(valve, new PointClass { X = 100, Y = 100 })).Returns((IFeature)null);
				Mock<IMap> map = new Mock<IMap>();
				map.Setup(m => m.FeatureSelection).Returns(mapSelection.Object);
				Mock<IMxDocument> document = new Mock<IMxDocument>();
				document.Setup(d => d.FocusMap).Returns(map.Object);
				arcMap.Document = document.Object;
				Mock<ILayoutController> layout = new Mock<ILayoutController>();
				layout.Setup(l => l.DomainManager).Returns(model.Core.Domain);
				model.Core.Layout = layout.Object;

				AttachCommand attach = new AttachCommand();
				attach.OnCreate(arcMap);
				attach.OnClick();

				IGeometryPolylineField pipeLine = (IGeometryPolylineField)model.DataSet.DomainElementManager(Pipe).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				pipeLine.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
				Assert.Equal(new[] { new GeometryPoint(0, 100), new GeometryPoint(100, 100), new GeometryPoint(300, 100) }, pipeLine.GetPoints(pipe));
				Assert.Equal(pipe, valves.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology").GetValue(valve));
			}
		}
	}
}
