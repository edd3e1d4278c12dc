using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using Moq;
using Moq.Protected;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Idaho.Application;
using Syrofen.Idaho.Importer.Epanet;
using Syrofen.StormSewerProduct.Tests;
using Syrofen.Support.Support;
using Syrofen.WaterProduct.Application;
using Xunit;

namespace Syrofen.Idaho.ArcGIS.UI.Tests
{
	/// <summary>
	/// The host example for the import commands: ArcMap (its application and the document's view) and the GIS
	/// core are played, the core's water model is a new water model file (138 on SQLite), and the core's parent
	/// form UI model imports an EPANET file as the water product does (215's importer over the .inp the user picks,
	/// into a new project, between its BeforeImport and AfterImport events).
	/// </summary>
	[Collection("GIS host core")] // the commands reach the core through one static manager
	public class ImportCommandsTests : IDisposable
	{
		// Two junctions fed from a reservoir through two pipes.
		private static readonly string[] Network =
		{
			"[JUNCTIONS]", ";ID Elev Demand", "J1 700 0", "J2 710 150",
			"[RESERVOIRS]", "R1 800",
			"[PIPES]", ";ID Node1 Node2 Length Diam Rough MLoss", "P1 R1 J1 1000 12 100 0", "P2 J1 J2 800 10 110 0",
			"[COORDINATES]", "J1 100 200", "J2 300 200", "R1 0 200",
			"[END]",
		};

		private readonly string m_folder = Path.Combine(Path.GetTempPath(), "219-import-" + Guid.NewGuid().ToString("N"));
		private readonly IdahoDataSource m_source = new IdahoDataSource();

		public ImportCommandsTests()
		{
			Directory.CreateDirectory(m_folder);
			m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
			m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_folder, "water.sqlite"));
			m_source.Create();
			m_source.Open();
			m_source.BeginSchemaEdit();
			m_source.AddDomainDataSetType(m_source.ExpectedDomainDataSetTypeName);
			m_source.EndSchemaEdit();
		}

		public void Dispose()
		{
			m_source.Close();
			try { Directory.Delete(m_folder, true); } catch (IOException) { }
		}

		// The GIS core's project manager.
		private sealed class GisProjects : ArcGISProjectManagerBase
		{
			public GisProjects(IProjectApplicationModel applicationModel) : base(applicationModel) { }
		}

		// The water product's parent form model: its form and editor model factories are the graphical ones.
		private sealed class WaterParentForm : WaterProductParentFormModel
		{
			private readonly GraphicalEditorFormModelFactory m_formModels = new Mock<GraphicalEditorFormModelFactory>((GraphicalApplicationModel)null) { CallBase = true }.Object;
			private readonly SyrofenEditorModelFactory m_editorModels;
			public readonly IDomainApplicationModel Application;
			public WaterParentForm(IDomainApplicationModel applicationModel) : base("WaterParentFormModel", applicationModel)
			{
				Application = applicationModel;
				m_editorModels = new Mock<SyrofenEditorModelFactory>(applicationModel) { CallBase = true }.Object;
			}
			protected override LayoutControllerBase NewLayoutController() { return null; }
			protected override void InitializeApplication() { }
			protected override bool AllowCompute() { return false; }
			public override GraphicalEditorFormModelFactory GraphicalEditorFormModelFactory { get { return m_formModels; } }
			public override SyrofenEditorModelFactory SyrofenEditorModelFactory { get { return m_editorModels; } }
			protected override string NumericalEngineTypeName { get { return "EpaNetEngine"; } }
		}

		/// <summary>
		/// The water product's parent form UI model in the GIS host: it imports an EPANET file (the one the user
		/// picks) into a new project of the water model.
		/// </summary>
		private sealed class WaterCore : WaterGEMSParentFormUIModel
		{
			public string PickedFile;
			public IDomainProject NewProject;
			public WaterCore(IDomainApplicationModel application)
				: base(new WaterParentForm(application), false)
			{
			}

			// The base's constructor reads it: it is the parent form model's.
			private IDomainApplicationModel Application { get { return ((WaterParentForm)IdahoParentFormModel).Application; } }

			public override object ExecuteCommand(CommandType type, object data)
			{
				if (type != CommandType.EpanetImport || OnBeforeImport(type))
					return false;
				Application.ProjectManager.CurrentProject = NewProject;
				EpanetImporterDataSource source = new EpanetImporterDataSource();
				Syrofen.Domain.DataExchange.Importer importer = new Syrofen.Domain.DataExchange.Importer(source, NewProject.DomainDataSet, NewProject);
				source.Open(PickedFile);
				try
				{
					importer.CleanUpDataSet();
					importer.Execute();
				}
				finally
				{
					source.Close();
				}
				OnAfterImport(type);
				return true;
			}

			public override IProjectApplicationModel ApplicationModel { get { return Application; } }
			public override bool DoLazyInitialization() { return true; }
			public override void SetCOMUserInterface(IUserInterface aiui) { }
			protected override SyrofenDockingUserControlModel NewDockingUserControlModel(DockingManagerType atypeDockingManager) { return null; }
			public override ScenarioManagerUserControlModel ScenarioManagerControlModel { get { return null; } }
			protected override GraphViewerFormModelBase NewGraphViewerFormModel(GraphElement graphElement, GraphRequestedEventArgs eventargs) { return null; }
			protected override ScenarioAnimationOptionsControlModel NewScenarioAnimationOptionsControlModel() { return null; }
			protected override QuickGraphViewerFormModelBase NewQuickGraphViewerFormModel(GraphElement graphElement, GraphRequestedEventArgs eventargs) { return null; }
			protected override bool ImportPresentationSettingsFromXmlFile(string fileName) { return false; }
			public override LayoutControllerBase LayoutController
			{
				get
				{
					if (m_layout == null)
					{
						Mock<LayoutControllerBase> layout = new Mock<LayoutControllerBase>(Application, null) { CallBase = true };
						layout.Protected().Setup<ArrayList>("NewDrawingTools").Returns(new ArrayList());
						m_layout = layout.Object;
					}
					return m_layout;
				}
			}
			private LayoutControllerBase m_layout;
			protected override IContourElementType[] InitializeContourElementTypes(IDomainDataSet domainDataSet) { return null; }
			protected override FieldCollection GetFieldsAvailbleForContouring() { return null; }
			protected override HmIDCollection ValidGraphElementTypeIDs { get { return null; } }
			protected override HmIDCollection DomainElementTypeIds { get { return null; } }
			protected override SyrofenEditorModelFactory EditorModelFactory { get { return null; } }
			protected override SyrofenEditorFormModelFactory EditorFormModelFactory { get { return null; } }
			protected override int[] GetElementTypesSupportedByActiveTopology() { return null; }
		}

		// ArcMap with the GIS core loaded: its document's view counts its redraws, the core's own commands are noted.
		private sealed class Gis : ApplicationManagerBase, IParentFormSurrogate, IApplication, IMxDocument, IActiveView
		{
			public WaterCore Core;
			public int Redraws;
			public readonly List<ArcGISCommandType> CoreCommands = new List<ArcGISCommandType>();
			public override IParentFormSurrogate ParentFormSurrogate { get { return this; } }
			public IntPtr Handle { get { return IntPtr.Zero; } }
			public IParentFormUIModel ParentFormUIModel { get { return Core; } }
			public override IApplication Application { get { return this; } }
			public IDocument Document { get { return this; } }
			public new IMap FocusMap { get { return null; } }
			public IActiveView ActivatedView { get { return this; } }
			public string Title { get { return "Untitled"; } }
			public ICommandBars CommandBars { get { return null; } }
			public void Refresh() { Redraws++; }
			public void PartialRefresh(esriViewDrawPhase phase, object data, ESRI.ArcGIS.Geometry.IEnvelope envelope) { }
			public void Output(int hDC, int dpi, ref tagRECT pixelBounds, ESRI.ArcGIS.Geometry.IEnvelope visibleBounds, ESRI.ArcGIS.esriSystem.ITrackCancel trackCancel) { }
			public override void ExecuteArcGISCommand(int commandType, IntPtr data) { CoreCommands.Add((ArcGISCommandType)commandType); }
		}

		// The import EPANET command, as ArcMap runs it from the import menu: the user names the new project's file
		// (the GIS core's project manager is told to give the import's project its database, then saves it there),
		// the core reads the picked .inp into the new project, the drawing is synchronized with the model and the
		// map redrawn.
		[Fact]
		public void ImportEPANETCommand_Click_ReadsTheEpanetFileIntoANewProjectSavedAsTheFileTheUserNames()
		{
			string inp = Path.Combine(m_folder, "network.inp");
			File.WriteAllLines(inp, Network);
			string target = Path.Combine(m_folder, "imported.wtg");

			Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel> { DefaultValue = DefaultValue.Mock };
			Mock<IApplicationDescription> description = new Mock<IApplicationDescription>();
			description.Setup(d => d.ProjectFileFilter).Returns("Water projects (*.wtg)|*.wtg");
			description.Setup(d => d.Label).Returns("Water");
			description.Setup(d => d.LocalUserTemporaryDirectory).Returns(m_folder);
			application.Setup(a => a.Description).Returns(description.Object);
			application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
			GisProjects projects = new GisProjects(application.Object);
			application.Setup(a => a.ProjectManager).Returns(projects);
			Mock<IDomainProject> project = new Mock<IDomainProject>();
			project.Setup(p => p.DomainDataSet).Returns(m_source.IdahoDomainDataSet);
			project.Setup(p => p.UserNotificationManager).Returns(new UserNotificationManager(null, project.Object) { EventsEnabled = false });
			project.Setup(p => p.NumericPresentationManager).Returns(new NumericPresentationManager());
			project.Setup(p => p.UndoManager).Returns(new UndoManager(10));
			projects.AddProject(project.Object, false);
			ProjectProperties saved = null;
			bool givenItsDatabase = false;
			project.Setup(p => p.SaveAs(It.IsAny<ProjectProperties>())).Callback<ProjectProperties>(p => { saved = p; givenItsDatabase = projects.ImportDatabase; });

			Gis gis = new Gis();
			gis.Core = new WaterCore(application.Object) { PickedFile = inp, NewProject = project.Object };
			List<string> messages = new List<string>();
			FileDialogAnswers.ForgetLastDialog();
			EventHandler answer = FileDialogAnswers.Answering(target, messages);
			System.Windows.Forms.Application.Idle += answer;
			try
			{
				new ImportEPANETCommand().OnClick();
			}
			finally
			{
				System.Windows.Forms.Application.Idle -= answer;
			}

			IDomainDataSet model = m_source.IdahoDomainDataSet;
			Assert.Equal(2, model.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager).Count);
			Assert.Equal(1, model.DomainElementManager((int)DomainElementType.IdahoReservoirElementManager).Count);
			Assert.Equal(2, model.DomainElementManager((int)DomainElementType.IdahoPipeElementManager).Count);
			Assert.Equal(Path.GetFullPath(target), Path.GetFullPath(saved.NominalProjectPath));
			Assert.True(givenItsDatabase);
			Assert.False(projects.ImportDatabase);
			Assert.Equal(string.Empty, projects.ImportTargetFile);
			Assert.Equal(new[] { ArcGISCommandType.SynchronizeDrawing }, gis.CoreCommands.ToArray());
			Assert.Equal(1, gis.Redraws);
			Assert.Empty(messages);
		}
	}
}
