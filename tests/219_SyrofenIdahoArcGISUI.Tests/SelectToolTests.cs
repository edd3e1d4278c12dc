using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using Moq;
using Syrofen.ArcGIS;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Xunit;

namespace Syrofen.Idaho.ArcGIS.UI.Tests
{
	/// <summary>
	/// The host example for the select tool: the GIS core runs a pick for the product and ArcMap makes the
	/// select tool current (its click on the tool); a right click on the map shows the tool's shortcut menu on
	/// the document's command bars, and ArcMap runs the item the user chooses, created by its ProgId.
	/// </summary>
	[Collection("GIS host core")] // the tools reach the core through one static manager
	public class SelectToolTests
	{
		internal sealed class ShortcutMenu : ICommandBar
		{
			public readonly List<string> Items = new List<string>();
			public string Chosen;
			public ICommandItem Add(UID uid, ref object index) { Items.Add((string)uid.Value); return Mock.Of<ICommandItem>(); }

			/// <summary>The user chooses an item; ArcMap creates its command by the ProgId and runs it.</summary>
			public void Popup(int x, int y)
			{
				if (Chosen != null && Items.Contains(Chosen))
					((ICommand)Activator.CreateInstance(typeof(SelectToolCommand).Assembly.GetType(Chosen, true))).OnClick();
			}
		}

		private sealed class ArcMap : IApplication, IDocument, ICommandBars
		{
			public readonly List<ShortcutMenu> Menus = new List<ShortcutMenu>();
			public string Choice;
			public IDocument Document { get { return this; } }
			public string Title { get { return "Water.mxd"; } }
			public ICommandBars CommandBars { get { return this; } }

			public ICommandBar Create(string name, esriCmdBarType barType)
			{
				ShortcutMenu menu = new ShortcutMenu { Chosen = Choice };
				Menus.Add(menu);
				return menu;
			}
		}

		private sealed class CoreManager : ApplicationManagerBase
		{
			public readonly ArcMap Host = new ArcMap();
			public readonly Mock<ILayoutController> Layout = new Mock<ILayoutController>();
			public override IApplication Application { get { return Host; } }
			public override ILayoutController LayoutController { get { return Layout.Object; } }
		}

		[Fact]
		public void ASinglePickIsCancelledFromTheSelectToolsShortcutMenu_ButOnlyWhileTheToolIsCurrent()
		{
			CoreManager core = new CoreManager();
			Mock<IArcGISPicker> pick = new Mock<IArcGISPicker>();
			pick.Setup(p => p.IsMultiPick).Returns(false);
			Mock<ArcGISFeatureManager> features = new Mock<ArcGISFeatureManager>();
			features.Setup(f => f.CurrentPicker).Returns(pick.Object);
			core.Layout.Setup(l => l.FeatureManager).Returns(features.Object);
			core.Host.Choice = "Syrofen.Idaho.ArcGIS.UI.CancelSelectionCommand";

			SelectToolCommand tool = new SelectToolCommand();
			tool.OnCreate(core.Host);
			// Not current yet: the host shows its own menu.
			Assert.False(tool.OnContextMenu(10, 10));
			Assert.Empty(core.Host.Menus);

			tool.OnClick();
			Assert.True(tool.OnContextMenu(10, 10));

			Assert.Equal(new[] { "Syrofen.Idaho.ArcGIS.UI.CancelSelectionCommand" }, core.Host.Menus[0].Items);
			pick.Verify(p => p.CancelSelection(), Times.Once());
			Assert.False(Syrofen.ArcGIS.UI.PickToolBase.Cancel);

			// Once deactivated, a right click is the host's again.
			tool.Deactivate();
			Assert.False(tool.OnContextMenu(10, 10));
			Assert.Single(core.Host.Menus);
		}

		[Fact]
		public void AMultiplePickOffersDoneAddAndRemove_RemoveSwitchesItsModeAndDoneEndsIt()
		{
			CoreManager core = new CoreManager();
			Mock<IArcGISMultiplePick> pick = new Mock<IArcGISMultiplePick>();
			pick.SetupProperty(p => p.SelectionMode, Syrofen.Mapping.Support.MultiPickSelectionMode.AddSelection);
			pick.Setup(p => p.IsMultiPick).Returns(true);
			Mock<ArcGISFeatureManager> features = new Mock<ArcGISFeatureManager>();
			features.Setup(f => f.CurrentPicker).Returns(pick.Object);
			core.Layout.Setup(l => l.FeatureManager).Returns(features.Object);
			SelectToolCommand tool = new SelectToolCommand();
			tool.OnCreate(core.Host);
			tool.OnClick();

			core.Host.Choice = "Syrofen.Idaho.ArcGIS.UI.RemoveNodeCommand";
			Assert.True(tool.OnContextMenu(10, 10));
			Assert.Equal(new[] { "Syrofen.Idaho.ArcGIS.UI.DoneSelectionCommand", "Syrofen.Idaho.ArcGIS.UI.AddNodeCommand",
				"Syrofen.Idaho.ArcGIS.UI.RemoveNodeCommand" }, core.Host.Menus[0].Items);
			Assert.Equal(Syrofen.Mapping.Support.MultiPickSelectionMode.RemoveSelection, pick.Object.SelectionMode);
			pick.Verify(p => p.DoneSelection(), Times.Never());

			core.Host.Choice = "Syrofen.Idaho.ArcGIS.UI.DoneSelectionCommand";
			Assert.True(tool.OnContextMenu(10, 10));
			pick.Verify(p => p.DoneSelection(), Times.Once());
			pick.Verify(p => p.CancelSelection(), Times.Never());
			Assert.False(Syrofen.ArcGIS.UI.PickToolBase.Done);
		}
	}
}
