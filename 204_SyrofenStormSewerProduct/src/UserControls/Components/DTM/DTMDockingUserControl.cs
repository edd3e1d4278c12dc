/*
 * Runs a docked panel that lists terrain models in a bound list view with a toolbar and a context
 * menu, and passes each command on to DTMDockingUserControlModel. Toolbar clicks are routed by
 * each item's Tag string through one switch, and the toolbar's enabled state is then worked out
 * again from the list position and whether a project is open. Editing, catchment settings and
 * gutter cross-section runs each open a modal dialog built on a fresh form model from the control
 * model. After a terrain model is edited, the display and the list icons are refreshed. The
 * set-active button and the context menu check the current element's active state each time, so
 * they follow the selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Application.DockingManagers;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Forms.Components.DTM;
using Syrofen.StormSewerProduct.Application.Components.DTM;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.DTM;
using Syrofen.Domain;
using SM = Syrofen.Support.Support;
using TM = Syrofen.Support.Support.TextManager;


namespace Syrofen.StormSewerProduct.UserControls.Components.DTM {
	public partial class DTMDockingUserControl : SyrofenDockingUserControl {
        #region Instance members ###############################################################
        private DTMSettingSingleElementEditorFormModel m_formModelDTMElement;
        private DTMSettingSingleElementEditorForm m_formDTMElement;
        #endregion


        #region Constructors ###################################################################
        public DTMDockingUserControl() {
			InitializeComponent();
		}
        #endregion


		#region Properties #####################################################################
		/// <summary>
		/// Casts the model held by the base class; the cast throws InvalidCastException if the base
		/// model is of any other type, and the result is null if none is set.
		/// </summary>
		private DTMDockingUserControlModel DTMDockingUserControlModel {
			get { return (DTMDockingUserControlModel)base.DockingUserControlModel; }
		}
		#endregion


        #region Initialization #################################################################

        /// <summary>
        /// Binds the list view to the model's DTM list and turns off multi-select, so at most one
        /// row is selected at a time. Rename depends on that by checking for exactly one selected
        /// item.
        /// </summary>
        protected override void InitializeBindings() {
			base.InitializeHelpEx(this, "80024");

			listViewControlDTM.ListViewModel = DTMDockingUserControlModel.DTMListViewModel;
			// The model has to be assigned before binding, because BindToListViewModel works on
			// whatever ListViewModel is set when it is called.
			listViewControlDTM.BindToListViewModel();

			listViewControlDTM.ListView.MultiSelect = false;
		}


		protected override void InitializeVisually() {
			// The order of these Add calls sets the image indices used below. For example,
			// "activedtm" is index 4 and "dtm" is index 5, and the set-active button switches
			// between those two when the position changes. Index 5 is not given to any button
			// here.
			ImageList imageList = new ImageList();
			imageList.Images.Add((Icon)SM.GraphicResourceManager.Current["new"]);
			imageList.Images.Add((Icon)SM.GraphicResourceManager.Current["delete"]);
			imageList.Images.Add((Icon)SM.GraphicResourceManager.Current["rename"]);
			imageList.Images.Add((Icon)SM.GraphicResourceManager.Current["edit"]);
			imageList.Images.Add((Icon)SM.GraphicResourceManager.Current["activedtm"]);
			imageList.Images.Add((Icon)SM.GraphicResourceManager.Current["dtm"]);
			imageList.Images.Add((Icon)SM.GraphicResourceManager.Current["zoomin"]);
			imageList.Images.Add((Icon)SM.GraphicResourceManager.Current["help"]);
            imageList.Images.Add((Icon)SM.GraphicResourceManager.Current["dtmtraceflowdownstream"]);
            imageList.Images.Add((Icon)SM.GraphicResourceManager.Current["catchment"]);
            imageList.Images.Add((Icon)SM.GraphicResourceManager.Current["properties"]);
            imageList.Images.Add((Icon)SM.GraphicResourceManager.Current["batchgutterx"]);

			toolStripDTM.ImageList = imageList;

			toolStripButtonNew.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonRename.ImageIndex = 2;
			toolStripButtonEdit.ImageIndex = 3;
			toolStripButtonSetActive.ImageIndex = 4;
			toolStripButtonZoomTo.ImageIndex = 6;
			toolStripButtonHelp.ImageIndex = 7;
			toolStripSplitButtonTraceDown.ImageIndex = 8;
            toolStripButtonCatchmentDelineation.ImageIndex = 9;
            toolStripButtonCatchmentDelineationSetting.ImageIndex = 10;
            toolStripButtonGutterCrossSection.ImageIndex = 11;

			// Small images for list rows: "dtm" at 0, "activedtm" at 1 and "error" at 2. Changing
			// this order changes which icon each index shows in the list view.
			ImageList smallImageList = new ImageList();			
			smallImageList.Images.Add((Icon)SM.GraphicResourceManager.Current["dtm"]);
			smallImageList.Images.Add((Icon)SM.GraphicResourceManager.Current["activedtm"]);
			smallImageList.Images.Add((Icon)SM.GraphicResourceManager.Current["error"]);

			listViewControlDTM.ListView.SmallImageList = smallImageList;
		}


		protected override void InitializeText() {
			toolStripButtonNew.ToolTipText = TM.Current["toolTipNew"];
			toolStripButtonDelete.ToolTipText = TM.Current["toolTipDelete"];
			toolStripButtonRename.ToolTipText = TM.Current["toolTipRename"];
			toolStripButtonEdit.ToolTipText = TM.Current["tooltipEdit"];
			toolStripButtonSetActive.ToolTipText = TM.Current["toolTipSetActive"];
			toolStripButtonZoomTo.ToolTipText = TM.Current["ZoomTo"];
			toolStripSplitButtonTraceDown.ToolTipText = TM.Current["TraceDownstream"];
			toolStripMenuItemTraceDown.Text = TM.Current["TraceDownstream"];
			toolStripMenuItemClear.Text = TM.Current["ClearTraceResults"];
			toolStripButtonHelp.ToolTipText = TM.Current["toolTipHelp"];
            toolStripButtonCatchmentDelineation.ToolTipText = TM.Current["RunCatchmentDelineation"];
            toolStripButtonCatchmentDelineationSetting.ToolTipText = TM.Current["SetCatchmentDelineationParameters"];
            toolStripButtonGutterCrossSection.ToolTipText = TM.Current["DeriveGutterCrossSectionsFromTerrainModel"];
		}

		/// <summary>
		/// The two drop-down menu items of the split button are wired here instead of in the
		/// designer, and DisposeEvents removes the same handlers.
		/// </summary>
		protected override void InitializeEvents() {
			toolStripMenuItemTraceDown.Click += new EventHandler(toolStripMenuItemTraceDown_Click);
			toolStripMenuItemClear.Click += new EventHandler(toolStripMenuItemClear_Click);

			base.InitializeEvents();
		}

		protected override void DisposeEvents() {
			toolStripMenuItemTraceDown.Click -= new EventHandler(toolStripMenuItemTraceDown_Click);
			toolStripMenuItemClear.Click -= new EventHandler(toolStripMenuItemClear_Click);

			base.DisposeEvents();
		}

		/// <summary>
		/// New and Help are enabled whenever this runs. The buttons that act on a row follow the
		/// list position: -1 means no current row and disables them, and any index of 0 or more
		/// enables them. The catchment toggle is also disabled without a current project. While it
		/// stays enabled, its Checked state is copied from the manager's RunCatchmentDelineation
		/// flag.
		/// </summary>
		private void UpdateToolbarState() {

			toolStripButtonNew.Enabled = true;
			toolStripButtonHelp.Enabled = true;

			if (listViewControlDTM.ListViewModel.Position > -1) {
				toolStripButtonDelete.Enabled = true;
				toolStripButtonRename.Enabled = true;
				toolStripButtonEdit.Enabled = true;
				toolStripButtonSetActive.Enabled = true;
				toolStripSplitButtonTraceDown.Enabled = true;
				toolStripButtonZoomTo.Enabled = true;
				toolStripSplitButtonTraceDown.Enabled = true;
                toolStripButtonCatchmentDelineation.Enabled = true;
                toolStripButtonCatchmentDelineationSetting.Enabled = true;
                toolStripButtonGutterCrossSection.Enabled = true;
            }
			else {
				toolStripButtonDelete.Enabled = false;
                toolStripButtonRename.Enabled = false;
				toolStripButtonEdit.Enabled = false;
				toolStripButtonSetActive.Enabled = false;
				toolStripSplitButtonTraceDown.Enabled = false;
				toolStripButtonZoomTo.Enabled = false;
				toolStripSplitButtonTraceDown.Enabled = false;
                toolStripButtonCatchmentDelineation.Enabled = false;
                toolStripButtonCatchmentDelineationSetting.Enabled = false;
                toolStripButtonGutterCrossSection.Enabled = false;
            }

            if (DTMDockingUserControlModel.HasCurrentProject())
            {
                if (this.toolStripButtonCatchmentDelineation.Enabled)
                {
                    this.toolStripButtonCatchmentDelineation.Checked = this.DTMDockingUserControlModel.DTMSettingElementManager.RunCatchmentDelineation;
                }
            }
            else
            {
                this.toolStripButtonCatchmentDelineation.Enabled = false; 
            }
		}
		
        #endregion


        #region Event handling #################################################################
		/// <summary>
		/// Editing a row from the list opens the same dialog as the Edit button, in
		/// existing-element mode.
		/// </summary>
		private void listViewControlDTM_SelectionEdited(object aobject, SelectionEditedEventArgs e) {
			EditDTM(aobject, e, false);
		}

		/// <summary>
		/// Items are inserted at index 0 and then 1 on purpose. The resulting top of the menu is
		/// the active toggle, Zoom To, a separator, and then the items the list control already
		/// supplied.
		/// </summary>
		private void listViewControlDTM_MenuRequested(object aobject, ListViewControlMenuEventArgs e) {
			e.ContextMenu.MenuItems.Add(0, new MenuItem("-"));

			// An active element gets a checked item wired to SetInactiveDTM, and an inactive one
			// gets an unchecked item wired to SetActiveDTM, so clicking the item always flips the
			// current state.
			if (DTMDockingUserControlModel.CheckIfCurrentElementIsActive()) {
				MenuItem activeItem = new MenuItem(TM.Current["menuSetActiveDTM"], new EventHandler(SetInactiveDTM));
				activeItem.Checked = true;				
				e.ContextMenu.MenuItems.Add(0, activeItem);
			}
			else {
				MenuItem inactiveItem = new MenuItem(TM.Current["menuSetActiveDTM"], new EventHandler(SetActiveDTM));
				inactiveItem.Checked = false;
				e.ContextMenu.MenuItems.Add(0, inactiveItem);
			}

			MenuItem zoomToItem = new MenuItem(TM.Current["ZoomTo"], new EventHandler(ZoomToTerrainModel));
			e.ContextMenu.MenuItems.Add(1, zoomToItem);

			// Relabels the item that is last at this point, which is the last of the menu items
			// present before this handler added any. This has to happen before the apply-to-nodes
			// items are appended below, or they would be relabelled instead.
			e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Text = TM.Current["frameworkWinFormsEdit"];

            // Applying the terrain model to selected nodes is only offered for the active element.
            if (DTMDockingUserControlModel.CheckIfCurrentElementIsActive()) {
                e.ContextMenu.MenuItems.Add("-");
                e.ContextMenu.MenuItems.Add(TM.Current["dtmApplyToSelectedNodes"], new EventHandler(HandleApplyDTMTOSelectedNodes));
            }
		}

		/// <summary>
		/// Switches only the set-active button's icon (4 for active, 5 for inactive), tooltip and
		/// checked state. Enabled states are not recomputed here.
		/// </summary>
		private void listViewControlDTM_PositionChanged(object aobject, PositionEventArgs apea) {
			if (DTMDockingUserControlModel.CheckIfCurrentElementIsActive()) {
				toolStripButtonSetActive.ImageIndex = 4;
				toolStripButtonSetActive.ToolTipText = TM.Current["toolTipSetInactive"];
				toolStripButtonSetActive.Checked = true;
			}
			else {
				toolStripButtonSetActive.ImageIndex = 5;
				toolStripButtonSetActive.ToolTipText = TM.Current["toolTipSetActive"];
				toolStripButtonSetActive.Checked = false;
			}
		}

		/// <summary>
		/// Unbinding and then rebinding makes the list pick up the data of the newly opened
		/// project. The toolbar is then refreshed, because all items start disabled in the
		/// designer.
		/// </summary>
		protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e) {
			
			listViewControlDTM.UnbindToListViewModel();
			listViewControlDTM.BindToListViewModel();


			base.HandleProjectEventChannel_ProjectOpened(sender, e);
			UpdateToolbarState();
		}

		protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e) {
			// Rebinds only for a non-null project that is open; the toolbar state is refreshed
			// either way.
			if (e.Project != null && e.Project.IsOpen) {
				listViewControlDTM.UnbindToListViewModel();
				listViewControlDTM.BindToListViewModel();
			}

			base.HandleProjectEventChannel_ProjectChanged(sender, e);
			UpdateToolbarState();
		}

		protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e) {
			base.HandleProjectEventChannel_ProjectClosed(sender, e);			
		}

		protected override void RefreshBoundControls() {
			base.RefreshBoundControls();
			listViewControlDTM.Refresh();
		}

		 /// <summary>
		 /// Items with a null Tag, such as separators, return early and skip the toolbar refresh. A
		 /// Tag that matches no case, such as the split button's empty string, falls through the
		 /// switch, and the toolbar state is still refreshed.
		 /// </summary>
		 private void toolStripDTM_ItemClicked( object sender, ToolStripItemClickedEventArgs e )
		 {
             if (e.ClickedItem.Tag == null) {
                 return;
             }

			 switch((String)e.ClickedItem.Tag)
			 {
			 case "New":
				 // The new row is added first, so the editor dialog opened with isNew true works
				 // on it, and the DTM lines are shown after the dialog closes.
				 DTMDockingUserControlModel.DTMListViewModel.AddNew();
				 EditDTM(true);
                 DTMDockingUserControlModel.ShowDTMLines();//Show DTM lines after adding new one
				 break;
			 case "Delete":
				 // Commits pending edits in the list model before the selected rows are deleted.
				 listViewControlDTM.ListViewModel.Commit();
				 listViewControlDTM.DeleteSelectedItems();                 
				 break;
			 case "Rename":
				 if(listViewControlDTM.ListView.SelectedItems.Count == 1)
					 listViewControlDTM.ListView.SelectedItems[0].BeginEdit();
				break;
			 case "Edit":
				 EditDTM(false);
				 break;
			 case "SetActive":
 				 if(DTMDockingUserControlModel.CheckIfCurrentElementIsActive())
					 SetInactiveDTM();
				 else
					 SetActiveDTM();
				 break;
			 case "ZoomTo":
				 DTMDockingUserControlModel.ZoomToCurrentTerrainModel();
				 break;
			 case "TraceDown":
				 DTMDockingUserControlModel.TraceDownstreamOnTerrainModel();
				 break;
			 case "Clear":
				 DTMDockingUserControlModel.ClearTraceDownstreamPath();
				 break;
			 case "Help":
				 HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "80024");
				 break;				
             case "Catchment":
                 // Flips the button and the manager's RunCatchmentDelineation flag together so
                 // they stay in step. UpdateToolbarState at the end reads the flag back into
                 // Checked.
                 if (this.toolStripButtonCatchmentDelineation.Checked)
                 {
                     this.toolStripButtonCatchmentDelineation.Checked = false;
                     this.DTMDockingUserControlModel.DTMSettingElementManager.RunCatchmentDelineation = false;
                 }
                 else
                 {
                     this.toolStripButtonCatchmentDelineation.Checked = true;
                     this.DTMDockingUserControlModel.DTMSettingElementManager.RunCatchmentDelineation = true;
                 }
				 break;
             case "CatchmentDelineationSetting":
                 EditCatchmentDelineationSetting(this,  EventArgs.Empty);
                 break;
             case "DeriveGutterCrossSection":
                 RunDeriveGuttereCrossSections();
                 break;
			 }

			 UpdateToolbarState();
         }

		private void ViewDTM_clicked(object sender, EventArgs args) {
		}

		private void EditDTM(bool isNew) {			
			EditDTM(this,EventArgs.Empty, isNew);
		}

		/// <summary>
		/// Each call asks the control model for a new form model. The owner window is disabled
		/// before the modal dialog is shown. After the dialog closes, the terrain display is
		/// redrawn under a wait cursor, and the finally block puts the default cursor back even if
		/// the redraw throws. List icons are refreshed last so active or error states show up. The
		/// ob and e arguments are not used.
		/// </summary>
		private void EditDTM(object ob, EventArgs e, bool isNew) 
		{
			DTMSettingSingleElementEditorFormModel formModel = DTMDockingUserControlModel.NewDTMSettingSingleElementEditorFormModel();
			DTMSettingSingleElementEditorForm dialog = new DTMSettingSingleElementEditorForm(formModel,isNew);

			FormLibrary.DisableOwnerWindow(DTMDockingUserControlModel.OwnerWindow);
			FormLibrary.ShowDialog(dialog,DTMDockingUserControlModel.OwnerWindow,true);
			
			try {
				Cursor = Cursors.WaitCursor;
				DTMDockingUserControlModel.RefreshDTMDisplaying();
			} finally {
				Cursor = Cursors.Default;
			}
      
			DTMDockingUserControlModel.DTMListViewModel.RefreshImageIcons();
		}

        /// <summary>
        /// Unlike EditDTM, this does not call DisableOwnerWindow before showing the dialog, and
        /// nothing is refreshed after it closes.
        /// </summary>
        private void EditCatchmentDelineationSetting(object ob, EventArgs e)
        {
            CatchmentDelineationSettingEditorFormModel formModel = DTMDockingUserControlModel.NewCatchmentDelineationSettingEditorFormModel();
            CatchmentDelineationSettingEditorForm dialog = new CatchmentDelineationSettingEditorForm(formModel);
            FormLibrary.ShowDialog(dialog, DTMDockingUserControlModel.OwnerWindow, true);
        }

        private void RunDeriveGuttereCrossSections()
        {
            // Records a feature-tracking mark for the batch gutter cross-section feature before
            // the dialog opens.
            UserControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.GutterCrossSection_Batch);

            DTMDeriveGutterCrossSectionBatchRunFormModel formModel = DTMDockingUserControlModel.NewDTMDeriveGutterCrossSectionBatchRunFormModel();
            DTMDeriveGutterCrossSectionsBatchRunForm dialog = new DTMDeriveGutterCrossSectionsBatchRunForm(formModel);
            FormLibrary.ShowDialog(dialog, DTMDockingUserControlModel.OwnerWindow, true);
            
        }

		private void RunContour(){
		}

		private void SetActiveDTM() {
			DTMDockingUserControlModel.SetActiveDTM();
		}

		private void SetInactiveDTM() {
			DTMDockingUserControlModel.SetInactiveDTM();
		}

		/// <summary>
		/// These overloads match the EventHandler signature so the context menu items can call the
		/// parameterless versions used by the toolbar.
		/// </summary>
		private void SetActiveDTM(object sender, EventArgs e) {
			SetActiveDTM();
		}

		private void SetInactiveDTM(object sender, EventArgs e) {
			SetInactiveDTM();
		}

		private void ZoomToTerrainModel(object sender, EventArgs e) {
			DTMDockingUserControlModel.ZoomToCurrentTerrainModel();
		}

		private void DTMResultForm_Load( object sender, EventArgs e )
		{
			//Stop the animation.

			AnimationFormManager.Current.StopAnimation();
		}

		/// <summary>
		/// Sets every toolbar item, separators and the split button included, to the given state.
		/// When a project is open, New and Help are then forced on. For example, SetToolbar(true,
		/// false) leaves only New and Help enabled.
		/// </summary>
		private void SetToolbar(bool projectOpened, bool enabled) {			
			for(int i=0; i < toolStripDTM.Items.Count; i++) {
				toolStripDTM.Items[i].Enabled = enabled;
			}

			if(projectOpened) {
				toolStripButtonNew.Enabled = true;
				toolStripButtonHelp.Enabled = true;
			}
		}

		private void toolStripMenuItemTraceDown_Click(object ob, EventArgs e) {
			DTMDockingUserControlModel.TraceDownstreamOnTerrainModel();
		}

		/// <summary>
		/// Besides clearing the trace path, this empties the static InletList and
		/// InletElevationList on DTMCatchmentFinder. Those lists are shared, so anything else
		/// reading them sees them empty afterwards.
		/// </summary>
		private void toolStripMenuItemClear_Click(object ob, EventArgs e) {
			DTMDockingUserControlModel.ClearTraceDownstreamPath();
			DTMCatchmentFinder.InletList.Clear();
			DTMCatchmentFinder.InletElevationList.Clear();
		}

		DTMSettingSingleElementEditorFormModel DTMSingleElementEditorFormModel
		{
			get { return m_formModelDTMElement; }
			set { m_formModelDTMElement = value; }
		}

		DTMSettingSingleElementEditorForm DTMSingleElementEditorForm
		{
			get { return m_formDTMElement; }
			set { m_formDTMElement = value; }
		}
		/// <summary>
		/// Clicking the main part of the split button traces downstream directly, the same as the
		/// Trace Downstream menu item.
		/// </summary>
		private void toolStripSplitButtonTraceDown_ButtonClick( object sender, EventArgs e )
		{
			DTMDockingUserControlModel.TraceDownstreamOnTerrainModel();
		}

        private void HandleApplyDTMTOSelectedNodes(object sender, EventArgs e)
        {
            DTMDockingUserControlModel.ApplyDTMToSelectedNodes();
        }
        #endregion
    }
}
