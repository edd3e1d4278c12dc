using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;
using Moq;
using Moq.Protected;
using Syrofen.ArcGIS;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Idaho.Application;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Forms.Components;
using Syrofen.Water.Forms.Forms.Components.Patterns;
using Syrofen.Water.Forms.Tests;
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

		// The water product's core in ArcMap, with its project open in the host and nothing selected in the host's map.
		private sealed class WaterCore : ApplicationManagerBase, IParentFormSurrogate, IArcGISProject
		{
			public WaterGEMSParentFormUIModel UIModel;
			public override IParentFormSurrogate ParentFormSurrogate { get { return this; } }
			public override IArcGISProject CurrentProject { get { return this; } }
			public override ILayoutController LayoutController { get { return UIModel.LayoutController; } }
			public IntPtr Handle { get { return IntPtr.Zero; } }
			public IParentFormUIModel ParentFormUIModel { get { return UIModel; } }
			public IDomainProject Project { get { return (IDomainProject)UIModel.ApplicationModel.ProjectManager.CurrentProject; } }
			public IDomainDataSet DomainDataSet { get { return Project.DomainDataSet; } }
			public IArcGISProjectGeodatabase ArcGISProjectGeodatabase { get { return null; } }
			public IWorkspace Workspace { get { return null; } }
			public IArcGISSelection Selection { get; } = new Mock<IArcGISSelection>().Object;
			public bool IsSI { get { return false; } }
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

		// The windows the core's base answered with its "not yet handled" box, which the water UI model now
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
	}
}
