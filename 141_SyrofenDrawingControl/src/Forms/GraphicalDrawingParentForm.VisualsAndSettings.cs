using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Divil.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;
using TD.SandDock;
using DockControl = TD.SandDock.DockControl;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using ConnectClientInteraction.UI;

namespace Syrofen.Drawing.Control.Forms
{
	#region GraphicalParentForm

	public partial class GraphicalDrawingParentForm : SyrofenParentForm, IDragDropTarget
	{
		#region Windows Form Designer generated code

		protected virtual void InitializeVisuallyImpl()
		{
			//Image list is NOT disposed, the images in the toolstrip are using references of these images.  When you dispose the references, the
			//images map to something else thus causing the weird icon display, see TFS #12858.
			var images = new System.Windows.Forms.ImageList();
			images.Images.Add((Icon) GraphicResourceManager.Current["scenarios16"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["alternatives"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["calculationoptions"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["elementsymbology"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["backgroundlayers"] );
			// The profile panel icon depends on the product. The shared notes, SCADA and shared
			// sewers products use "profilepressure", and all other products use "profile".
			string profileIconName = "profile";
			HmiProductBeta hmiProduct = (HmiProductBeta)ParentFormModel.ApplicationDescription.HmiProduct;
			if (hmiProduct == HmiProductBeta.NotesShared	|| 
			hmiProduct == HmiProductBeta.Scada			    ||
			hmiProduct == HmiProductBeta.SewersShared)
				profileIconName = "profilepressure";
			images.Images.Add((Icon) GraphicResourceManager.Current[ profileIconName ] );
			images.Images.Add((Icon) GraphicResourceManager.Current["selectionsets"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["flextable"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["animationcontrol"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["drawingnavigator"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["usernotifications"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["properties"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["graphmanager16"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["quickgraph"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["query"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["prototypes"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["aerialview"] );
			images.Images.Add((Icon) GraphicResourceManager.Current["stats"]);
			images.Images.Add((Icon) GraphicResourceManager.Current["dtm"]);
			images.Images.Add((Icon) GraphicResourceManager.Current["line"]);
			images.Images.Add((Icon) GraphicResourceManager.Current["computecenter"]);
			
			// The index walks the image list in the order the images were added, and it advances
			// even for panels whose feature is off. That keeps the images that follow on their own
			// panels.
			int imageIndex = 0;

			// Each panel takes the image at the same position it was added above, so the Add calls
			// and these assignments must stay in the same order.
			dockControlScenarios.TabImage			= images.Images[imageIndex++];
			dockControlAlternatives.TabImage		= images.Images[imageIndex++];
			dockControlCalculationOptions.TabImage	= images.Images[imageIndex++];
			dockControlElementSymbology.TabImage	= images.Images[imageIndex++];
			dockControlBackgroundLayers.TabImage	= images.Images[imageIndex++];
			dockControlProfiles.TabImage			= images.Images[imageIndex++];
			dockControlSelectionSets.TabImage		= images.Images[imageIndex++];
			dockControlFlexTables.TabImage			= images.Images[imageIndex++];
			dockControlAnimationControl.TabImage	= images.Images[imageIndex++];
			dockControlDrawingNavigator.TabImage	= images.Images[imageIndex++];
			dockControlUserNotifications.TabImage	= images.Images[imageIndex++];
			dockControlProperties.TabImage			= images.Images[imageIndex++];
			dockControlGraphs.TabImage				= images.Images[imageIndex++];
			dockControlQuickGraph.TabImage			= images.Images[imageIndex++];
			dockControlQuery.TabImage				= images.Images[imageIndex++];
			dockControlPrototypes.TabImage			= images.Images[imageIndex++];
			dockControlAerialView.TabImage			= images.Images[imageIndex++];

			if (GraphicalParentFormUIModel.SupportsStatistics)
			{
				dockControlStatistics.TabImage = images.Images[imageIndex++];
			}
			else
			{
				// The statistics image is always added, so its slot is skipped here to keep the
				// DTM and compute center images aligned.
				imageIndex++;
			}

			if (GraphicalParentFormUIModel.SupportDTM )
			{
				dockControlDTM.TabImage = images.Images[imageIndex++];
				// The second slot holds the "line" image. No panel here takes it, but the index
				// still has to step over it.
				imageIndex++;
			}
			else
			{
				// Both DTM slots are skipped together so the compute center image stays at the
				// last index.
				imageIndex += 2; //the dtm and line images
			}

			// Nothing comes after this image, so the index does not need to move when compute
			// center is unsupported.
			if ( GraphicalParentFormUIModel.SupportsComputeCenter)
				dockControlComputeCenter.TabImage = images.Images[imageIndex++];

			connectClientDropDownButton = new CONNECTClientDropDownButton(ParentFormModel.CONNECTClientControlModel);
			connectClientDropDown = new CONNECTClientDropDown(ParentFormModel.CONNECTClientControlModel);
			// The button is given no drop-down here, so a click only raises the Click handler
			// attached below. A new button has none yet (Mono's setter does not take null).
			if (connectClientDropDownButton.HasDropDownItems)
				connectClientDropDownButton.DropDown = null;
			var connectIcon=(Icon) GraphicResourceManager.Current["connectsignedin"];
			connectClientDropDownButton.Image = connectIcon.ToBitmap();

			statusBarGraphical.Items.Add(connectClientDropDownButton);
			connectClientDropDownButton.Click += CONNECTClientDropDownButton_Clicked;
		}

		/// <summary>
		/// Update the menu and toolbar based on the availability of EPS results.
		/// </summary>
		protected virtual void UpdateMenuToolbarDockingForEPSResults()
		{
			//Quick Graph
			if ( !GraphicalParentFormUIModel.SupportsQuickGraph)
			{
				// A panel is closed only if it is open, so running this again, for example from
				// ResetDocking, leaves panels that are already closed alone.
				if (dockControlQuickGraph.IsOpen)
					dockControlQuickGraph.Close();
			}
			// Simulation Dependent
			if (!GraphicalParentFormUIModel.SupportExtendedPeriodSimulation)
			{
				if (dockControlGraphs.IsOpen)
					dockControlGraphs.Close();
				if (dockControlAnimationControl.IsOpen)
					dockControlAnimationControl.Close();

			}

		}

		protected virtual string GenerateScenarioTooltip(int scenarioID)
		{
			return "GenerateScenarioTooltip";
		}

		protected void SetRefreshNeeded(bool refreshNeeded)
		{
		}

		/// <summary>
		/// This does nothing when there is no active document or no drawing control to refresh.
		/// </summary>
		protected void RefreshBackgroundLayers()
		{
			if (ActiveDocument == null) return;
			if (DrawingControl == null) return;

			DrawingControl.RefreshBackgroundLayers();
		}

		/// <summary>
		/// Returns false without loading anything when there is no active document or no drawing
		/// control. Otherwise it returns the drawing control's own result.
		/// </summary>
		protected bool LoadBackgroundLayer(IBackgroundLayerDefinitionData backgroundLayer)
		{
			bool result = true;

			if (ActiveDocument == null) result = false;
			if (DrawingControl == null) result = false;

			if (result)
			{
				result = DrawingControl.LoadBackgroundLayer(backgroundLayer);
			}

			return result;
		}

		/// <summary>
		/// Returns false without removing anything when there is no active document or no drawing
		/// control. Otherwise it returns the drawing control's own result.
		/// </summary>
		protected bool RemoveBackgroundLayer(IBackgroundLayerDefinitionData backgroundLayer)
		{
			bool result = true;

			if (ActiveDocument == null) result = false;
			if (DrawingControl == null) result = false;

			if (result) result = DrawingControl.RemoveBackgroundLayer(backgroundLayer);

			return result;
		}

		/// <summary>
		/// The default layout is applied first so that the following step can close the panels for
		/// unsupported EPS features again. The Z order is reset last, once the final set of dock
		/// containers is known.
		/// </summary>
		protected void ResetDocking()
		{
			SetDefaultLayout();
			SetDefaultToolbarLayout();
			ParentFormModel.ResetDefaultWindowLocations();
			// The default layout may reopen the Quick Graph, Graphs and Animation panels, so this
			// closes them again when their features are unsupported.
			UpdateMenuToolbarDockingForEPSResults();
			ResetZOrder();
		}

		/// <summary>
		/// Save Parent form settings - window location, size and docking layout.
		/// </summary>
		protected override void SaveSettings()
		{			
			base.SaveSettings();
			base.SaveFormSettings();
			
			// The docking layout file sits in the local user settings directory and is read back
			// from the same path in LoadSettings.
			var dockingPath = Path.Combine(FormModel.ApplicationDescription.LocalUserSettingsDirectory, DockingSettingsFilename);
			SandDockLibrary.SaveLayoutToFile(sandDockManager, dockingPath);
		}

		/// <summary>
		/// Load Parent form settings - window location, size.
		/// </summary>
		protected override void LoadSettings()
		{
			// The designer has no user settings to load, so the form skips loading in design mode.
			if (DesignMode) return;

			var dockingPath = Path.Combine(FormModel.ApplicationDescription.LocalUserSettingsDirectory, DockingSettingsFilename);
			var toolbarPath = Path.Combine(FormModel.ApplicationDescription.LocalUserSettingsDirectory, ToolbarSettingsFilename);
			
			// The docking layout is restored before the base settings are loaded.
			LoadLayoutFromFile(dockingPath);

			base.LoadSettings();
		}

		private void LoadLayoutFromFile(string astringDockLayoutFilename)
		{
			// If the layout file cannot be loaded, the default layout is used instead, so the form
			// always ends up with a docking layout.
			if (!SandDockLibrary.LoadLayoutFromFile(sandDockManager, astringDockLayoutFilename))
				SetDefaultLayout();
		}
		
		/// <summary>
		/// The Z order of the bottom controls are dynamic due to possibility of the status bar
		/// being hidden when quick graph is docked.  When quick graph is shown the status bar
		/// is hidden and when quick graph is closed the status bar is shown again.  When the 
		/// status bar is hidden from view by the quickgraph control, it needs to be moved to the
		/// back.  The above controls (DrawingControl, QuickGraph, etc.) are dynamic as well.
		/// </summary>
		protected virtual void ResetZOrder()
		{
			// Skipped while test units run.
			if (TestUnitPermission.IsTestUnitRunning()) return;

			// The status bar goes to the back first. Bottom dock containers are then brought in
			// front of it, and the document container last, so it fills the space that is left.
			this.statusBarGraphical.SendToBack();
			var containers = sandDockManager.GetDockContainers();

			foreach (var container in containers)
			{
				if (container.Dock == DockStyle.Bottom)
				{
					container.BringToFront();
				}
			}

			if (DocumentContainer != null)
				DocumentContainer.BringToFront();
		}

		#endregion Windows Form Designer generated code
	}

	#endregion GraphicalParentForm
}
