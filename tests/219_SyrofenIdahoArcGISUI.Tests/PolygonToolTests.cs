using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using Moq;
using Syrofen.ArcGIS;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Idaho.ArcGIS.UI.Tests
{
	/// <summary>
	/// The host example for the polygon tools: ArcMap creates the pump station tool by its class, hands it the
	/// map clicks and, on a right click, shows the shortcut menu the tool makes on the document's command
	/// bars, creating the commands it names by their ProgId. The water model's schema (138) declares the pump
	/// station (700) a point element, so the core's domain manager is played: it records the polygon asked for.
	/// </summary>
	[Collection("GIS host core")] // the tools reach the core through one static manager
	public class PolygonToolTests
	{
		private sealed class ShortcutMenu : ICommandBar
		{
			public string Name;
			public readonly List<string> Items = new List<string>();
			public bool Shown;
			public ICommandItem Add(UID uid, ref object index) { Items.Add((string)uid.Value); return Mock.Of<ICommandItem>(); }
			public void Popup(int x, int y) { Shown = true; }
		}

		// ArcMap: its map shows (0, 1000) at the window's top left, one map unit a pixel.
		private sealed class ArcMap : IMxApplication, IAppDisplay, IDocument, ICommandBars
		{
			private readonly DisplayTransformationClass m_transformation = new DisplayTransformationClass { VisibleLeft = 0, VisibleTop = 1000, Resolution = 1 };
			public readonly List<ShortcutMenu> Menus = new List<ShortcutMenu>();
			public IAppDisplay Display { get { return this; } }
			public IDisplayTransformation DisplayTransformation { get { return m_transformation; } }
			public IDocument Document { get { return this; } }
			public string Title { get { return "Water.mxd"; } }
			public ICommandBars CommandBars { get { return this; } }

			public ICommandBar Create(string name, esriCmdBarType barType)
			{
				ShortcutMenu menu = new ShortcutMenu { Name = name };
				Menus.Add(menu);
				return menu;
			}

			/// <summary>Creates the command a menu item names, as ArcMap does from its ProgId.</summary>
			public ICommand CommandOf(string progId)
			{
				return (ICommand)Activator.CreateInstance(typeof(PumpStationCommand).Assembly.GetType(progId, true));
			}
		}

		private sealed class CoreManager : ApplicationManagerBase, IParentFormSurrogate, IParentFormUIModel
		{
			public readonly Mock<IDomainManager> Domain = new Mock<IDomainManager>();
			public readonly Mock<ILabeledElementDomainProject> Project = new Mock<ILabeledElementDomainProject>();
			private readonly Mock<IDomainApplicationModel> m_model = new Mock<IDomainApplicationModel>();

			public CoreManager()
			{
				Mock<IProjectManager> projects = new Mock<IProjectManager>();
				projects.Setup(p => p.CurrentProject).Returns(Project.Object);
				m_model.Setup(m => m.ProjectManager).Returns(projects.Object);
			}

			public override IParentFormSurrogate ParentFormSurrogate { get { return this; } }
			public IntPtr Handle { get { return IntPtr.Zero; } }
			public override IDomainManager DomainManager { get { return Domain.Object; } }
			public IParentFormUIModel ParentFormUIModel { get { return this; } }
			public void InitializeOnStartUp() { }
			public void ShowWarning(string message) { }
			public object ExecuteCommand(CommandType commandType) { return null; }
			public object ExecuteCommand(CommandType commandType, object data) { return null; }
			public IProjectApplicationModel ApplicationModel { get { return m_model.Object; } }
			public SyrofenParentFormModel SyrofenParentFormModel { get { return null; } }
		}

		[Fact]
		public void PumpStationCommand_ThreeClicksThenDoneOnItsShortcutMenu_LaysOutAPumpStationWithTheSketchAsItsRing()
		{
			CoreManager core = new CoreManager();
			GeometryPoint[][] rings = null;
			core.Domain.Setup(d => d.CreatePolygonElement(700, It.IsAny<GeometryPoint[][]>(), core.Project.Object))
				.Callback<int, GeometryPoint[][], ILabeledElementDomainProject>((type, geometry, project) => rings = geometry)
				.Returns(1);
			ArcMap arcMap = new ArcMap();
			PumpStationCommand tool = new PumpStationCommand();
			tool.OnCreate(arcMap);

			tool.OnMouseDown(1, 0, 0, 1000);
			tool.OnMouseDown(1, 0, 100, 1000);
			tool.OnMouseDown(1, 0, 100, 900);
			Assert.True(tool.OnContextMenu(100, 900));

			ShortcutMenu menu = Assert.Single(arcMap.Menus);
			Assert.True(menu.Shown);
			Assert.Equal(new[] { "Syrofen.Idaho.ArcGIS.UI.DonePolygonCommand", "Syrofen.Idaho.ArcGIS.UI.DeletePolygonCommand" }, menu.Items);
			ICommand done = arcMap.CommandOf(menu.Items[0]);
			Assert.True(done.Enabled);
			done.OnClick();

			Assert.Equal(new[] { new GeometryPoint(0, 0), new GeometryPoint(100, 0), new GeometryPoint(100, 100) }, Assert.Single(rings));
			// The sketch ended: a right click no longer opens the sketch's menu.
			Assert.False(tool.OnContextMenu(0, 0));
		}

		[Fact]
		public void PumpStationSketch_DoneNeedsThreeVertices_AndDeleteDiscardsTheSketchWithoutALayout()
		{
			CoreManager core = new CoreManager();
			ArcMap arcMap = new ArcMap();
			PumpStationCommand tool = new PumpStationCommand();
			tool.OnCreate(arcMap);

			tool.OnMouseDown(1, 0, 0, 1000);
			tool.OnMouseDown(1, 0, 100, 1000);
			Assert.True(tool.OnContextMenu(100, 1000));
			Assert.False(arcMap.CommandOf("Syrofen.Idaho.ArcGIS.UI.DonePolygonCommand").Enabled);

			tool.OnMouseDown(1, 0, 100, 900);
			arcMap.CommandOf("Syrofen.Idaho.ArcGIS.UI.DeletePolygonCommand").OnClick();

			Assert.False(arcMap.CommandOf("Syrofen.Idaho.ArcGIS.UI.DonePolygonCommand").Enabled);
			Assert.False(tool.OnContextMenu(0, 0));
			core.Domain.Verify(d => d.CreatePolygonElement(It.IsAny<int>(), It.IsAny<GeometryPoint[][]>(), It.IsAny<ILabeledElementDomainProject>()), Times.Never());
		}
	}
}
