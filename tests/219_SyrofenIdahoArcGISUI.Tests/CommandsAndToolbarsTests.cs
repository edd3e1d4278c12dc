using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.SystemUI;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Moq;
using Syrofen.Drawing;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Idaho.ArcGIS.UI;
using Xunit;

namespace Syrofen.Idaho.ArcGIS.UI.Tests
{
	[Collection("GIS host core")] // the commands reach the core through one static manager
	public class CommandsAndToolbarsTests
	{
		// Plays the water model's core inside ArcMap: its parent form's UI model records the commands it is asked to run.
		private sealed class RecordingUIModel : IParentFormUIModel
		{
			public readonly List<CommandType> Executed = new List<CommandType>();
			public readonly List<object> Data = new List<object>();
			public readonly List<string> Warnings = new List<string>();
			public IProjectApplicationModel Model;
			public void InitializeOnStartUp() { }
			public void ShowWarning(string message) { Warnings.Add(message); }
			public object ExecuteCommand(CommandType commandType) { return ExecuteCommand(commandType, null); }
			public object ExecuteCommand(CommandType commandType, object data) { Executed.Add(commandType); Data.Add(data); return null; }
			public IProjectApplicationModel ApplicationModel { get { return Model; } }
			public SyrofenParentFormModel SyrofenParentFormModel { get { return null; } }
		}

		private sealed class CoreManager : ApplicationManagerBase, IParentFormSurrogate
		{
			public readonly RecordingUIModel UIModel = new RecordingUIModel();
			public IArcGISProject Project;
			public override IArcGISProject CurrentProject { get { return Project; } }
			public override IParentFormSurrogate ParentFormSurrogate { get { return this; } }
			public IntPtr Handle { get { return IntPtr.Zero; } }
			public IParentFormUIModel ParentFormUIModel { get { return UIModel; } }

			// The GIS core's own commands, as it is asked to run them.
			public readonly List<KeyValuePair<ArcGISCommandType, IntPtr>> CoreCommands = new List<KeyValuePair<ArcGISCommandType, IntPtr>>();
			public override void ExecuteArcGISCommand(int commandType, IntPtr data) { CoreCommands.Add(new KeyValuePair<ArcGISCommandType, IntPtr>((ArcGISCommandType)commandType, data)); }
		}

		internal sealed class ItemDef : IItemDef
		{
			public string ID { get; set; }
			public bool Group { get; set; }
			public int SubType { get; set; }
		}

		/// <summary>The items a toolbar or menu names, as ArcMap reads them.</summary>
		internal static List<ItemDef> Items(int count, Action<int, IItemDef> getItemInfo)
		{
			var items = new List<ItemDef>();
			for (int pos = 0; pos < count; pos++)
			{
				var item = new ItemDef();
				getItemInfo(pos, item);
				items.Add(item);
			}
			return items;
		}

		// ArcMap creates the command or submenu a menu names by its ProgId (the COM class registered under it).
		private static object CreateByProgId(string progId)
		{
			Type type = typeof(IdahoToolbar).Assembly.GetTypes()
				.Single(t => t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(a => a.Value == progId));
			return Activator.CreateInstance(type);
		}

		private static ICommand CommandByProgId(string progId)
		{
			return (ICommand)CreateByProgId(progId);
		}

		[Fact]
		public void ExportToExcelCommand_Click_ForwardsExportToExcelToTheCore()
		{
			var core = new CoreManager();

			new ExportToExcelCommand().OnClick();

			Assert.Equal(CommandType.ExportToExcel, Assert.Single(core.UIModel.Executed));
		}

		// The analysis toolbar's flushing manager: the core opens it with the host's pictures of the map
		// (the plug-in's metafile library) for the flushing areas' maps.
		[Fact]
		public void AnalysisToolbarsFlushingManagerCommand_Click_AsksTheCoreForTheFlushingManagerWithTheMapsPictures()
		{
			var core = new CoreManager();
			var toolbar = new IdahoAnalysisToolbar();
			var item = Items(toolbar.ItemCount, toolbar.GetItemInfo).Single(i => i.ID.EndsWith(".FlushingManagerCommand"));
			var command = (ICommand)Activator.CreateInstance(typeof(IdahoAnalysisToolbar).Assembly.GetType(item.ID, true));

			command.OnClick();

			Assert.Equal(CommandType.FlushingManager, Assert.Single(core.UIModel.Executed));
			var pictures = Assert.IsType<GetMetafileFromBoundsCallback>(Assert.Single(core.UIModel.Data));
			Assert.Equal(typeof(MetafileLibrary), pictures.Method.DeclaringType);
		}

		[Fact]
		public void ProjectToolbarsNewProjectCommand_Click_AsksTheGISCoreForANewProject()
		{
			var core = new CoreManager();
			var toolbar = new IdahoProjectToolbar();
			var first = Items(toolbar.ItemCount, toolbar.GetItemInfo)[0];
			// ArcMap creates the command its toolbar names by the ProgId.
			var command = (ICommand)Activator.CreateInstance(typeof(IdahoProjectToolbar).Assembly.GetType(first.ID, true));

			command.OnClick();

			var run = Assert.Single(core.CoreCommands);
			Assert.Equal(ArcGISCommandType.NewProject, run.Key);
			Assert.Equal(IntPtr.Zero, run.Value);
			Assert.Empty(core.UIModel.Executed);
		}

		// The tools menu's application commands, as ArcMap creates them by the ProgIds the menu names and clicks them:
		// each hands the core the command of its window (SCADAConnect, unit demand control center, hyperlinks, user
		// data extensions, options); the update database cache command of the menu's database utilities submenu
		// hands it the cache update.
		[Fact]
		public void ToolsMenusApplicationCommands_Click_HandTheCoreTheCommandsOfTheirWindows()
		{
			var core = new CoreManager();
			var items = Items(new ToolsMenu().ItemCount, new ToolsMenu().GetItemInfo);
			var utilities = (IMenuDef)CreateByProgId(items[17].ID);

			foreach (int position in new[] { 5, 10, 11, 12, 20 })
				CommandByProgId(items[position].ID).OnClick();
			CommandByProgId(Items(utilities.ItemCount, utilities.GetItemInfo)[2].ID).OnClick();

			Assert.Equal(new[] { CommandType.SCADAConnect, CommandType.UnitDemandControlCenter, CommandType.ExternalReferences,
				CommandType.UserDataExtensions, CommandType.Options, CommandType.UpdateDatabaseCaches }, core.UIModel.Executed.ToArray());
		}

		// The analysis menu's pipe break command, clicked while ArcMap edits the project's workspace: the core is
		// asked for its pipe break analysis with the host's edit session, in which the changes it makes are one of
		// the host's edit operations (one step of ArcMap's undo).
		[Fact]
		public void AnalysisMenusPipeBreakCommand_Click_HandsTheCoreItsPipeBreakWithTheHostsEditSession()
		{
			var core = new CoreManager();
			var workspace = new Mock<ESRI.ArcGIS.Geodatabase.IWorkspace>();
			var edit = workspace.As<ESRI.ArcGIS.Geodatabase.IWorkspaceEdit>();
			edit.Setup(w => w.IsBeingEdited()).Returns(true);
			core.Project = Mock.Of<IArcGISProject>(p => p.Workspace == workspace.Object);
			var items = Items(new AnalysisMenu().ItemCount, new AnalysisMenu().GetItemInfo);

			CommandByProgId(items.Single(i => i.ID.EndsWith(".PipeBreakCommand")).ID).OnClick();

			Assert.Equal(CommandType.PipeBreakAnalysis, Assert.Single(core.UIModel.Executed));
			var session = Assert.IsAssignableFrom<Syrofen.Framework.Support.ISyrofenArcGisHelper>(Assert.Single(core.UIModel.Data));
			Assert.True(session.IsEditting);
			session.StartUndoableAction();
			edit.Verify(w => w.StartEditOperation(), Times.Once());
			session.StopUndoableAction("Pipe break");
			edit.Verify(w => w.StopEditOperation(), Times.Once());
		}

		// The export menu's publish commands hand the core its i-model publishing of the model and of the map.
		[Fact]
		public void ExportMenusPublishCommands_Click_HandTheCoreItsIModelPublishing()
		{
			var core = new CoreManager();
			var items = Items(new ExportMenu().ItemCount, new ExportMenu().GetItemInfo);

			CommandByProgId(items[3].ID).OnClick();
			CommandByProgId(items[4].ID).OnClick();

			Assert.Equal(new[] { CommandType.PublishIModel, CommandType.PublishMapMobileIModel }, core.UIModel.Executed.ToArray());
		}

		[Fact]
		public void ProjectToolbar_ListsNewOpenAndProjectsCommands()
		{
			var toolbar = new IdahoProjectToolbar();

			var items = Items(toolbar.ItemCount, toolbar.GetItemInfo);

			Assert.Equal(new[] {
				"Syrofen.Idaho.ArcGIS.UI.AddNewProjectCommand",
				"Syrofen.Idaho.ArcGIS.UI.AddExistingProjectCommand",
				"Syrofen.Idaho.ArcGIS.UI.ProjectsCommand" }, items.Select(i => i.ID));
			Assert.All(items, i => Assert.False(i.Group));
		}

		// The cloud commands' sign-in check: the sign-in stand-in signs nobody in, so the product's licensed
		// feature set has no cloud services. With a project open the portal command is disabled, and a click
		// only shows the product's message through the core's message handler.
		[Fact]
		public void PersonalPortal_NobodySignedIn_IsDisabledAndAClickOnlySaysSo()
		{
			var core = new CoreManager();
			var application = new Mock<IDomainApplicationModel>();
			var projects = new Mock<IProjectManager>();
			projects.Setup(p => p.CurrentProject).Returns(new Mock<IDomainProject4>().Object);
			application.Setup(a => a.ProjectManager).Returns(projects.Object);
			application.Setup(a => a.LicensedFeatureSet).Returns(new DefaultLicensedFeatureModel(0, null, false));
			application.Setup(a => a.GetActionFactory<ActionFactory>()).Returns(new ActionFactory(new Syrofen.Framework.Support.QueryApplicationState(application.Object)));
			core.UIModel.Model = application.Object;
			var command = new PersonalPortal();

			Assert.False(command.Enabled);
			command.OnClick();

			Assert.Equal("The cloud services are not available: sign in to open your personal portal.", Assert.Single(core.UIModel.Warnings));
			Assert.Empty(core.UIModel.Executed);
		}

		// ArcMap asks each command of a shown toolbar whether it is enabled, also while the core has no model
		// and no project open: the CONNECT project commands are then disabled.
		[Fact]
		public void ConnectProjectCommands_NoProjectOpen_AreDisabled()
		{
			// The core is loaded; its UI model has no application model yet, and no project is open.
			new CoreManager();

			Assert.False(new DisassociateProject().Enabled);
			Assert.False(new ProjectPortal().Enabled);
		}

		[Fact]
		public void EveryToolbarAndMenu_NamesAnItemAtEachPositionBelowItsCount()
		{
			var types = typeof(IdahoToolbar).Assembly.GetTypes()
				.Where(t => !t.IsAbstract && (typeof(IToolBarDef).IsAssignableFrom(t) || typeof(IMenuDef).IsAssignableFrom(t)))
				.ToList();
			Assert.NotEmpty(types);

			foreach (Type type in types)
			{
				object bar = Activator.CreateInstance(type);
				List<ItemDef> items = bar is IToolBarDef toolbar
					? Items(toolbar.ItemCount, toolbar.GetItemInfo)
					: Items(((IMenuDef)bar).ItemCount, ((IMenuDef)bar).GetItemInfo);
				Assert.True(items.Count > 0, type.Name);
				foreach (ItemDef item in items)
					Assert.False(string.IsNullOrEmpty(item.ID), type.Name + " has a position without an item");
			}
		}
	}
}
