using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using Moq;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Xunit;

namespace Syrofen.Idaho.ArcGIS.UI.Tests
{
	/// <summary>
	/// The host example for the database utilities and the view menu: ArcMap creates the commands by their
	/// class, hands them its application and clicks them; the water model's core in ArcMap (played here)
	/// compacts its database when asked, and shows each of the project's feature classes in one layer of
	/// ArcMap's map.
	/// </summary>
	[Collection("GIS host core")] // the commands reach the core through one static manager
	public class ViewAndDatabaseCommandsTests
	{
		private sealed class CoreProjects : ArcGISProjectManagerBase
		{
			public CoreProjects(IProjectApplicationModel model) : base(model) { }
		}

		private sealed class Core : ApplicationManagerBase, IParentFormSurrogate, IParentFormUIModel
		{
			public readonly Mock<IDomainApplicationModel> Model = new Mock<IDomainApplicationModel> { DefaultValue = DefaultValue.Mock };
			public IArcGISProject Project;
			public Func<CommandType, object> Run;
			public override IArcGISProject CurrentProject { get { return Project; } }
			public override IParentFormSurrogate ParentFormSurrogate { get { return this; } }
			public IntPtr Handle { get { return IntPtr.Zero; } }
			public IParentFormUIModel ParentFormUIModel { get { return this; } }
			public void InitializeOnStartUp() { }
			public void ShowWarning(string message) { }
			public object ExecuteCommand(CommandType commandType) { return Run(commandType); }
			public object ExecuteCommand(CommandType commandType, object data) { return Run(commandType); }
			IProjectApplicationModel IParentFormUIModel.ApplicationModel { get { return Model.Object; } }
			public SyrofenParentFormModel SyrofenParentFormModel { get { return null; } }
		}

		// A feature class of the project shown in one layer of ArcMap's map, which draws it through its
		// renderer; the core keeps the layer's own renderer while another is set on it.
		private sealed class MapLayer : IArcGISFeatureClass, IArcGISLayer
		{
			private readonly Mock<IGeoFeatureLayer> m_layer = new Mock<IGeoFeatureLayer>();
			private IFeatureRenderer m_kept;
			public readonly IFeatureRenderer Own = Mock.Of<IFeatureRenderer>();
			public MapLayer() { m_layer.SetupProperty(l => l.Renderer, Own); }
			public IFeatureRenderer Renderer { get { return m_layer.Object.Renderer; } }
			public IFeatureLayer Layer { get { return m_layer.Object; } }
			public IArcGISLayer GetLayer(int index) { return index == 0 ? this : null; }
			public void SetRenderer(IFeatureRenderer renderer) { m_kept = Renderer; m_layer.Object.Renderer = renderer; }
			public void RestoreRenderer() { m_layer.Object.Renderer = m_kept; }
		}

		[Fact]
		public void CompactDatabaseCommand_Click_HasTheCoreCompact_WithItsProjectManagerMarkedCompactingOnlyMeanwhile()
		{
			Core core = new Core();
			CoreProjects projects = new CoreProjects(core.Model.Object);
			core.Model.Setup(m => m.ProjectManager).Returns(projects);
			List<bool> compacting = new List<bool>();
			core.Run = command =>
			{
				Assert.Equal(CommandType.CompactDatabase, command);
				compacting.Add(projects.IsCompactingDatabase);
				return true;
			};

			new CompactDatabaseCommand().OnClick();

			Assert.Equal(new[] { true }, compacting);
			Assert.False(projects.IsCompactingDatabase);

			// A compaction that fails leaves the project manager unmarked too.
			core.Run = command => { throw new IOException("The database is in use."); };
			Assert.Throws<IOException>(() => new CompactDatabaseCommand().OnClick());
			Assert.False(projects.IsCompactingDatabase);
		}

		// The project rendering command puts the project's renderer on each layer over the layer's own and
		// marks inactive elements, which lets the flow arrows be shown; clicked again, it gives each layer its
		// own renderer back. ArcMap redraws the map each time.
		[Fact]
		public void ProjectRendering_OnEachLayerOverItsOwnRenderer_ThenFlowArrows_ThenTheLayersOwnRenderersBack()
		{
			Core core = new Core();
			Dictionary<int, MapLayer> layers = new[] { DomainElementType.IdahoJunctionElementManager, DomainElementType.IdahoPipeElementManager }
				.ToDictionary(type => (int)type, type => new MapLayer());
			Mock<IArcGISProjectGeodatabase> geodatabase = new Mock<IArcGISProjectGeodatabase>();
			geodatabase.Setup(g => g.GetDomainIds()).Returns(layers.Keys.ToArray());
			geodatabase.Setup(g => g.get_FeatureClass(It.IsAny<int>())).Returns<int>(id => layers[id]);
			core.Project = Mock.Of<IArcGISProject>(p => p.ArcGISProjectGeodatabase == geodatabase.Object);
			Mock<IMap> map = new Mock<IMap>();
			Mock<IActiveView> view = map.As<IActiveView>();
			IMxApplication arcMap = Mock.Of<IMxApplication>(a => a.Document == Mock.Of<IMxDocument>(d => d.FocusMap == map.Object));
			ApplyIdahoRendererCommand rendering = new ApplyIdahoRendererCommand();
			rendering.OnCreate(arcMap);
			ShowFlowArrowsCommand flowArrows = new ShowFlowArrowsCommand();
			flowArrows.OnCreate(arcMap);
			Assert.False(flowArrows.Enabled);

			try
			{
				rendering.OnClick();

				Assert.All(layers.Values, layer => Assert.IsType<ActiveTopologyRenderer>(layer.Renderer));
				Assert.True(rendering.Checked);
				Assert.True(flowArrows.Enabled);
				flowArrows.OnClick();
				Assert.True(flowArrows.Checked);
				view.Verify(v => v.Refresh(), Times.Exactly(2));

				rendering.OnClick();

				Assert.All(layers.Values, layer => Assert.Same(layer.Own, layer.Renderer));
				Assert.False(rendering.Checked);
				Assert.False(flowArrows.Enabled);
				view.Verify(v => v.Refresh(), Times.Exactly(3));
			}
			finally
			{
				ActiveTopologyRendererBase.ShowFlowArrows = false;
			}
		}
	}
}
