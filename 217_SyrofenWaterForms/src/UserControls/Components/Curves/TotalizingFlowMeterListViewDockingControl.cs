/*
 * Shows the totalizing flow meters in a docking list with a toolbar whose buttons are told apart
 * by their Tag strings. Adding a row runs listViewControlTFM_ItemsChanged, which takes ids from
 * the feature manager or starts an interactive multi-pick that finishes in
 * MultipleSelect_SelectionEnded. Both paths, and the Open and SelectionEdited paths, reach
 * EditTotalizingFlowMeter, which disables the owner window and shows a single-element editor form.
 * TotalizingFlowMeterEditor_Closed then saves or updates the result and enables the owner window
 * again. The AllowSave and IsSaved flags are set just before an edit call and read while it builds
 * the editor form model, and m_intNewPosition carries the new row's index from ItemsChanged to
 * SelectionEnded.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.Forms.Components.Curves;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.Water.Forms.UserControls.Components.Curves
{
	/// <summary>
	/// Summary description for TotalizingFlowMeterListViewDockingControl.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
	public class TotalizingFlowMeterListViewDockingControl : SyrofenDockingUserControl
	{
		#region Private members

		private Container components;
		private ToolStripEx toolStripTFM;
		private ToolStripButton toolStripButtonNew;
		private ToolStripButton toolStripButtonDelete;
		private ToolStripButton toolStripButtonRename;
		private ToolStripButton toolStripButtonEdit;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButtonRefresh;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton toolStripButtonHelp;
		private ListViewControl listViewControlTFM;
        /// <summary>
        /// Editor form that is currently or was last shown; its Closed event is wired to
        /// TotalizingFlowMeterEditor_Closed.
        /// </summary>
        private TotalizingFlowMeterSingleElementEditorForm m_TotalizingFlowMeterElementEditor;
        /// <summary>
        /// Form model of the last editor that was built; the Refresh loop and the Closed handler
        /// also read or replace it.
        /// </summary>
        private TotalizingFlowMeterSingleElementEditorFormModel m_formModelTotalizingFlowMeter;
	    /// <summary>
	    /// Passed to NewTotalizingFlowMeterSingleElementEditorFormModel when the editor model is
	    /// built; callers set it to true only around that call.
	    /// </summary>
	    private bool m_boolAllowSave;
        /// <summary>
        /// Copied into the editor form model's IsSaved when the editor is built, so the caller's
        /// setting decides the editor's starting saved state.
        /// </summary>
        private bool m_boolIsSaved;
	    /// <summary>
	    /// List index of the row added by ItemsChanged while a multi-pick selection is running;
	    /// SelectionEnded either positions on it or removes it.
	    /// </summary>
	    private int m_intNewPosition;
	    /// <summary>
	    /// Selections with more ids than this ask for confirmation first, e.g. 30 ids show the
	    /// tfmMaxWarning question and a No answer stops the operation.
	    /// </summary>
	    private const int TFM_MAXSELECTIONSIZEBEFOREWARNING = 25;

	    #endregion

        #region Constructor/Destructors
		/// <summary>
		/// Constructor
		/// </summary>
		public TotalizingFlowMeterListViewDockingControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #endregion

        #region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TotalizingFlowMeterListViewDockingControl));
			this.listViewControlTFM = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.toolStripTFM = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.toolStripTFM.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewControlTFM
			// 
			this.listViewControlTFM.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.listViewControlTFM, "listViewControlTFM");
			this.listViewControlTFM.ListViewLargeImageList = null;
			this.listViewControlTFM.ListViewModel = null;
			this.listViewControlTFM.ListViewSmallImageList = null;
			this.listViewControlTFM.Name = "listViewControlTFM";
			this.listViewControlTFM.OverrideDoubleClick = false;
			helpProviderSyrofenForm.SetShowHelp(this.listViewControlTFM, ((bool)(resources.GetObject("listViewControlTFM.ShowHelp"))));
			this.listViewControlTFM.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.listViewControlTFM_SelectionEdited);
			this.listViewControlTFM.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlTFM_PositionChanged);
			this.listViewControlTFM.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.listViewControlTFM_ItemsChanged);
			this.listViewControlTFM.ConfirmDeleteRequested += new CancelEventHandler(this.listViewControlTFM_ConfirmDeleteRequested);
			this.listViewControlTFM.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlTFM_MenuRequested);
			// 
			// toolStripTFM
			// 
			this.toolStripTFM.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripTFM.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButtonNew,
			this.toolStripButtonDelete,
			this.toolStripButtonRename,
			this.toolStripButtonEdit,
			this.toolStripSeparator1,
			this.toolStripButtonRefresh,
			this.toolStripSeparator2,
			this.toolStripButtonHelp});
			resources.ApplyResources(this.toolStripTFM, "toolStripTFM");
			this.toolStripTFM.Name = "toolStripTFM";
			this.toolStripTFM.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripTFM_ItemClicked);
			// 
			// toolStripButtonNew
			// 
			this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
			this.toolStripButtonNew.Name = "toolStripButtonNew";
			this.toolStripButtonNew.Tag = "New";
			// 
			// toolStripButtonDelete
			// 
			this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Tag = "Delete";
			// 
			// toolStripButtonRename
			// 
			this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
			this.toolStripButtonRename.Name = "toolStripButtonRename";
			this.toolStripButtonRename.Tag = "Rename";
			// 
			// toolStripButtonEdit
			// 
			this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
			this.toolStripButtonEdit.Name = "toolStripButtonEdit";
			this.toolStripButtonEdit.Tag = "Open";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonRefresh
			// 
			this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
			this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
			this.toolStripButtonRefresh.Tag = "Refresh";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Tag = "Help";
			// 
			// TotalizingFlowMeterListViewDockingControl
			// 
			this.Controls.Add(this.listViewControlTFM);
			this.Controls.Add(this.toolStripTFM);
			this.Name = "TotalizingFlowMeterListViewDockingControl";
			helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			resources.ApplyResources(this, "$this");
			this.toolStripTFM.ResumeLayout(false);
			this.toolStripTFM.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

        private void listViewControlTFM_ConfirmDeleteRequested(object sender, CancelEventArgs e)
        {
            // The standard prompt's result becomes Cancel, so a true return stops the deletion.
            e.Cancel = listViewControlTFM.StandardStoredConfirmationDeletePromptHandler();
        }

		#endregion

		#region Public Methods

		/// <summary>
		/// Loads the user control model.
		/// </summary>
		/// <param name="amodelUserControl">Controller.</param>
		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			base.LoadUserControl(amodelUserControl);
            // The toolbar is enabled according to whether a project is open when the control is
            // loaded.
            RefreshControls(TotalizingFlowMeterElementDockingControlModel.IsOpen);
		}

        /// <summary>
        /// This method is called after an update command is detected.
        /// It edits the specified Totalizing Flow Meter(s).
        /// </summary>
        public void EditTotalizingFlowMeter(HmIDCollection ids)
        {
            // A null or empty collection does nothing.
            if ((ids != null) && ids.Count > 0)
            {
                // Button2 is made the default, so pressing Enter picks the second answer instead
                // of proceeding.
                if (ids.Count > TFM_MAXSELECTIONSIZEBEFOREWARNING)
                {
                    DialogResult result = MessageBoxLibrary.ShowQuestion(TotalizingFlowMeterElementDockingControlModel.OwnerWindow,
                                                                         TextManager.Current["tfmMaxWarning", ids.Count.ToString(CultureInfo.InvariantCulture)],
                                                                         TotalizingFlowMeterElementDockingControlModel.ApplicationDescription.Label,
                                                                         MessageBoxDefaultButton.Button2);
                    if (result == DialogResult.No)
                        return;
                }
                // AllowSave is true only while EditTotalizingFlowMeter builds the form model,
                // which happens within this call; it is reset right after.
                AllowSave = true;
                IsSaved = false;
                // A temporary element receives the ids, so the editor works on a new element
                // rather than on the row at the current position.
                TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.InitializeTemporaryElement();
                TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.CurrentElement.LoadIds(ids);
                EditTotalizingFlowMeter();
                AllowSave = false;

                // New and Help stay on; the other buttons are enabled only when a row is selected.
                SetupToolbar(true, listViewControlTFM.ListViewModel.Position > -1);
            }
        }

        #endregion

		#region Initialization Methods

		/// <summary>
		/// Binds the list view to its model.
		/// </summary>
		protected override void InitializeBindings()
		{
            // The help topic matches the 9003 topic that the Help button opens.
            InitializeHelpEx(this, "9003");

            listViewControlTFM.ListViewModel = TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel;
            listViewControlTFM.BindToListViewModel();
            // Multiple selection lets Delete remove several rows at once.
            listViewControlTFM.ListView.MultiSelect = true;
        }

		protected override void InitializeEvents()
		{
			base.InitializeEvents();
		}

		protected override void DisposeEvents()
		{
			base.DisposeEvents();
		}

		protected override void InitializeText()
		{
		}

		protected override void InitializeVisually()
		{
			// Icons are added in a fixed order, and the ImageIndex values below depend on it: help
			// is 4 and refresh is 5, although Refresh comes before Help on the toolbar.
			ImageList tfmUpdatesImageList = new ImageList();
			tfmUpdatesImageList.Images.Add((System.Drawing.Icon)(GraphicResourceManager.Current["new"]));
			tfmUpdatesImageList.Images.Add((System.Drawing.Icon)(GraphicResourceManager.Current["delete"]));
			tfmUpdatesImageList.Images.Add((System.Drawing.Icon)(GraphicResourceManager.Current["rename"]));
			tfmUpdatesImageList.Images.Add((System.Drawing.Icon)(GraphicResourceManager.Current["edit"]));
			tfmUpdatesImageList.Images.Add((System.Drawing.Icon)(GraphicResourceManager.Current["help"]));
			tfmUpdatesImageList.Images.Add((System.Drawing.Icon)(GraphicResourceManager.Current["refresh"]));
            
            toolStripTFM.ImageList = tfmUpdatesImageList;
            toolStripButtonNew.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
            toolStripButtonRename.ImageIndex = 2;
            toolStripButtonEdit.ImageIndex = 3;
            toolStripButtonHelp.ImageIndex = 4;
            toolStripButtonRefresh.ImageIndex = 5;

			// The single icon at index 0 is used for every row in the list.
			ImageList tmImageList = new ImageList();
			tmImageList.Images.Add((System.Drawing.Icon)(GraphicResourceManager.Current["totalizingflowmeter"]));
			listViewControlTFM.ListViewSmallImageList = tmImageList;
		}

		#endregion

		#region Refresh methods

		/// <summary>
		/// Refreshes bound controls.
		/// </summary>
		protected override void RefreshBoundControls()
		{
		}

		/// <summary>
		/// The first loop sets every item to the flag; SetupToolbar then overwrites each item
		/// according to whether a row is selected.
		/// </summary>
		protected override void RefreshControls(bool enabled)
		{
            // Setup the UI visibility settings based on the active selection and whether or not a project is open.
            for (int i = 0; i < this.toolStripTFM.Items.Count; i++)
            {
                toolStripTFM.Items[i].Enabled = enabled;
            }

			base.RefreshControls(enabled);
            // The selection state is read from the docking model's list view model, not from the
            // ListView.
            SetupToolbar(enabled, TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.Position > -1);
		}

		#endregion

		#region Form Event Handlers
		protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
		{
            // Unbinding and binding again makes the list reload from the model for the newly
            // opened project.
            this.listViewControlTFM.UnbindToListViewModel();
            this.listViewControlTFM.BindToListViewModel();

			base.HandleProjectEventChannel_ProjectOpened(sender, e);
		}

        protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
        {
            // Rebinding happens only when the changed project exists and is open; otherwise only
            // the base handler runs.
            if ((e.Project != null) && e.Project.IsOpen)
            {
                listViewControlTFM.UnbindToListViewModel();
                listViewControlTFM.BindToListViewModel();
            }
            base.HandleProjectEventChannel_ProjectChanged(sender, e);
        }
		protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
		{
			base.HandleProjectEventChannel_ProjectClosed(sender, e);
		}

		#endregion

		#region Private Methods

        /// <summary>
        /// Every item's Enabled is set to the second argument, then New and Help are switched on
        /// when the first is true; e.g. (true, false) leaves only New and Help enabled.
        /// </summary>
        private void SetupToolbar(bool projectOpened, bool enabled)
        {
            for (int i = 0; i < this.toolStripTFM.Items.Count; i++)
            {
                toolStripTFM.Items[i].Enabled = enabled;
            }

            if (projectOpened)
            {
                toolStripButtonNew.Enabled = true;
                toolStripButtonHelp.Enabled = true;
            }
        }

        private void EditTotalizingFlowMeter()
        {
            EditTotalizingFlowMeter(this, EventArgs.Empty);
        }

        /// <summary>
        /// Used both directly and as the context menu Open handler, so it has an event-handler
        /// signature.
        /// </summary>
        private void EditTotalizingFlowMeter(object sender, EventArgs e)
        {
            // With an unsupported solver, a warning is shown and no editor is opened, so the owner
            // window stays enabled.
            if (TotalizingFlowMeterElementDockingControlModel.IsCurrentSolverSupported() == false)
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current["TFM_CurrentSolverNotSupported"], TotalizingFlowMeterElementDockingControlModel.ApplicationDescription.Label);
                return;
            }
            // AllowSave and IsSaved are read here, which is why callers set them before calling
            // and reset them after.
            TotalizingFlowMeterEditorFormModel = TotalizingFlowMeterElementDockingControlModel.NewTotalizingFlowMeterSingleElementEditorFormModel(AllowSave);
            TotalizingFlowMeterEditorFormModel.IsSaved = IsSaved;
            TotalizingFlowMeterEditor = new TotalizingFlowMeterSingleElementEditorForm(TotalizingFlowMeterEditorFormModel);
            // The Closed handler enables the owner window again; DisableOwnerWindow below relies
            // on that pairing.
            TotalizingFlowMeterEditor.Closed += TotalizingFlowMeterEditor_Closed;

            TotalizingFlowMeterElementDockingControlModel.DisableOwnerWindow();
            // The toolbar is refreshed with false while the editor is open;
            // TotalizingFlowMeterEditor_Closed refreshes it with true.
            RefreshControls(false);
            FormLibrary.Show(TotalizingFlowMeterEditor, TotalizingFlowMeterElementDockingControlModel.OwnerWindow, FormStartPosition.CenterScreen);
        }

        /// <summary>
        /// Each call creates a new progress form owned by the owner window.
        /// </summary>
        private IProgressIndicator NewProgressIndicator()
        {
            return new ProgressIndicatorForm(true, TotalizingFlowMeterElementDockingControlModel.OwnerWindow);
        }

		#endregion

        #region Private Properties

        private TotalizingFlowMeterElementDockingControlModel TotalizingFlowMeterElementDockingControlModel
        {
            get { return (TotalizingFlowMeterElementDockingControlModel)this.DockingUserControlModel; }
        }
        private TotalizingFlowMeterSingleElementEditorFormModel TotalizingFlowMeterEditorFormModel
        {
            get { return m_formModelTotalizingFlowMeter; }
            set { m_formModelTotalizingFlowMeter = value; }
        }

        private TotalizingFlowMeterSingleElementEditorForm TotalizingFlowMeterEditor
        {
            get { return m_TotalizingFlowMeterElementEditor; }
            set { m_TotalizingFlowMeterElementEditor = value; }
        }

        private bool AllowSave
        {
            get { return m_boolAllowSave; }
            set { m_boolAllowSave = value; }
        }

        private bool IsSaved
        {
            get { return m_boolIsSaved; }
            set { m_boolIsSaved = value; }
        }
        #endregion

        private void toolStripTFM_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The Tag strings are set in InitializeComponent; the Edit button's tag is "Open".
            string name = (string)e.ClickedItem.Tag;

            switch (name)
            {
                case "New":
                    // The count comes from the docking model's selected elements, not from the
                    // list's selected rows.
                    int selectionCount = TotalizingFlowMeterElementDockingControlModel.SelectedElementCount;
                    if (selectionCount > TFM_MAXSELECTIONSIZEBEFOREWARNING)
                    {
                        DialogResult result = MessageBoxLibrary.ShowQuestion(TotalizingFlowMeterElementDockingControlModel.OwnerWindow,
                                                                             TextManager.Current["tfmMaxWarning", selectionCount.ToString(CultureInfo.InvariantCulture)],
                                                                             TotalizingFlowMeterElementDockingControlModel.ApplicationDescription.Label,
                                                                             MessageBoxDefaultButton.Button2);
                        if (result == DialogResult.No)
                            return;
                    }
                    // CheckSelectionResults returns true for any count, so this check does not
                    // block the add.
                    if (selectionCount > 0)
                    {
                        if (CheckSelectionResults(selectionCount) == false)
                        {
                            return;
                        }
                    }
                    // Add an element.
                    TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.AddNew();
                    break;


                case "Delete":
                    // Pending edits are committed before the selected rows are deleted.
                    listViewControlTFM.ListViewModel.Commit();
                    listViewControlTFM.DeleteSelectedItems();
                    break;

                case "Rename":
                    // Renaming needs exactly one selected row; BeginEdit starts label editing on
                    // that ListView item.
                    if (listViewControlTFM.ListView.SelectedItems.Count == 1)
                    {
                        listViewControlTFM.ListView.SelectedItems[0].BeginEdit();
                    }
                    break;

                case "Open":
                    // IsSaved true makes the editor treat the existing element as already saved.
                    IsSaved = true;
                    EditTotalizingFlowMeter();
                    break;

                case "Refresh":
                    {
                        // For each row, a form model is built for that index and its element ids
                        // are processed with a new progress indicator, then the model is disposed;
                        // the shared field holds the last row's disposed model afterwards.
                        for (int index = 0; index < listViewControlTFM.ListViewModel.Count; index++)
                        {
                            TotalizingFlowMeterEditorFormModel = TotalizingFlowMeterElementDockingControlModel.NewTotalizingFlowMeterSingleElementEditorFormModel(index, AllowSave);
                            IProgressIndicator progress = NewProgressIndicator();
                            TotalizingFlowMeterEditorFormModel.ProcessElementIds(progress);
                            TotalizingFlowMeterEditorFormModel.Dispose();
                        }
                        break;
                    }

                case "Help":
                    HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.HelpManager, 9003);
                    break;

                default:
                    break;
            }
        }

	    /// <summary>
	    /// Returns true for every count, so callers always take the success branch.
	    /// </summary>
	    private bool CheckSelectionResults(int count)
	    {
            return true;
        }

        private void listViewControlTFM_PositionChanged(object aobject, PositionEventArgs apea)
        {
            // Tool buttons other than New and Help are enabled only when there is a valid position
            // and the model has rows.
            SetupToolbar(true, apea.Position > -1 && TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.Count > 0);

            // The docking model's position is kept in step with the list's position before the
            // selection change is announced.
            TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.Position = apea.Position;
            // Make sure New button is always enabled, even if no elements.
            toolStripButtonNew.Enabled = true;
            toolStripButtonHelp.Enabled = true;

            NotifyActiveSelectionChanged();
        }

        private void listViewControlTFM_SelectionEdited(object aobject, SelectionEditedEventArgs apea)
        {       
            // Editing a selected row opens the existing element as saved.
            IsSaved = true;
            EditTotalizingFlowMeter();
        }

        private void listViewControlTFM_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            // Only additions are handled; other change types are ignored.
            if (e.ItemChangeType == ItemChangeType.ItemsAdded)
            {
                // With an unsupported solver, the rows just added are removed again before the
                // warning is shown.
                if (TotalizingFlowMeterElementDockingControlModel.IsCurrentSolverSupported() == false)
                {
                    TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.RemoveIndices(e.ItemIndices);
                    MessageBoxLibrary.ShowWarning(TextManager.Current["TFM_CurrentSolverNotSupported"], TotalizingFlowMeterElementDockingControlModel.ApplicationDescription.Label);
                    return;
                }
                
                // The ids decide the branch: an empty collection starts a multi-pick, a non-empty
                // one opens the editor, and null removes the new rows.
                HmIDCollection ids = TotalizingFlowMeterElementDockingControlModel.InitializeFromFeatureManager(NewProgressIndicator());
                if ((ids != null) && (ids.Count == 0))
                {
                    // Only the first added index is stored, so one new row is tracked per
                    // selection.
                    m_intNewPosition = (int)e.ItemIndices[0];
                    // Any earlier subscription is removed first, so only one handler stays attached
                    // to MultipleSelect.
                    TotalizingFlowMeterElementDockingControlModel.MultipleSelect.SelectionEnded -= MultipleSelect_SelectionEnded;
                    TotalizingFlowMeterElementDockingControlModel.MultipleSelect.SelectionEnded += MultipleSelect_SelectionEnded;
                    MultiPickAssistWithQueriesFormModel formModel = TotalizingFlowMeterElementDockingControlModel.NewMultiPickAssistWithQueriesFormModel();
                    MultiPickAssistWithQueriesForm form = new MultiPickAssistWithQueriesForm(formModel);
                    FormLibrary.Show(form, TotalizingFlowMeterElementDockingControlModel.OwnerWindow);
                    IsSaved = true;
                    TotalizingFlowMeterElementDockingControlModel.BeginSelection();
                }
                else if ((ids != null) && (ids.Count > 0))
                {
                    // The editor is opened only when no editor model exists or the current one is
                    // not marked AddToManager.
                    if ((TotalizingFlowMeterEditorFormModel == null) || (TotalizingFlowMeterEditorFormModel.AddToManager == false))
                    {
                        // IsSaved is false while the editor is built, so the new element starts
                        // unsaved, and is set back to true afterward.
                        TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.Position = (int)e.ItemIndices[0];
                        TotalizingFlowMeterElementDockingControlModel.LoadIds(ids);
                        IsSaved = false;
                        EditTotalizingFlowMeter();
                        IsSaved = true;
                    }
                    SetupToolbar(true, true);
                    listViewControlTFM.Focus();
                    if (listViewControlTFM.ListViewModel.Position > -1)
                    {
                        listViewControlTFM.ListView.Items[listViewControlTFM.ListViewModel.Position].Selected = true;
                    }
                }
                else if ((ids == null) || ((ids != null) && (ids.Count == 0)))
                {
                    // The empty case was taken by the first branch, so this branch runs only for
                    // null ids; the added rows are removed and a warning is shown.
                    ArrayList index = new ArrayList(1);
                    index.AddRange(e.ItemIndices);
                    TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.RemoveIndices(index);
                    MessageBoxLibrary.ShowWarning(TextManager.Current["TFM_NoElementsSelected"], TotalizingFlowMeterElementDockingControlModel.ApplicationDescription.Label);
                }
            }
        }

        private void listViewControlTFM_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            // Add the edit functionality to the context menu.
            if (e.ContextMenu.MenuItems.Count == 4) // No items if control is empty.
            {
                // With four items [A,B,C,D], Open is inserted at 3 and the separator at 4, giving
                // [A,B,C,Open,-,D]; D is then removed and Properties appended, giving
                // [A,B,C,Open,-,Properties].
                MenuItem editMenuItem = new MenuItem(TextManager.Current["Open"], new EventHandler(EditTotalizingFlowMeter));
                MenuItem separator = new MenuItem("-");
                e.ContextMenu.MenuItems.Add(e.ContextMenu.MenuItems.Count - 1, editMenuItem);
                e.ContextMenu.MenuItems.Add(e.ContextMenu.MenuItems.Count - 1, separator);
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
                e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["TreeViewProperties"], new EventHandler(this.ViewProperties)));
            }
        }

        private void ViewProperties(object aobject, EventArgs e)
        {
            NotifyActiveSelectionEdited();
        }

        /// <summary>
        /// Handles an editor closing: saved results are written back, the list is refreshed, and
        /// the owner window is enabled again.
        /// </summary>
        private void TotalizingFlowMeterEditor_Closed(object sender, EventArgs e)
        {
            try
            {
                RefreshControls(true);

                // Nothing is written back unless the editor model reports a save.
                if (TotalizingFlowMeterEditorFormModel.IsSaved)
                {
                    if (TotalizingFlowMeterEditorFormModel.AddToManager)
                    {
                        // Position -1 means no row is current, so the meter is saved as new;
                        // otherwise the manager entry is updated.
                        if (TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.Position == -1)
                        {
                            TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.SaveTotalizingFlowMeter(TotalizingFlowMeterEditorFormModel.TotalizingFlowMeter);
                        }
                        else
                        {
                            TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.UpdateManager(TotalizingFlowMeterEditorFormModel.TotalizingFlowMeter);
                        }
                        // AddToManager is cleared so a later ItemsChanged does not skip opening
                        // the editor because of this finished edit.
                        TotalizingFlowMeterEditorFormModel.AddToManager = false;
                    }
                    else
                    {
                        // Without AddToManager, only the current row is redrawn.
                        listViewControlTFM.RefreshListView(listViewControlTFM.ListViewModel.Position, 0);
                    }
                }
                // The model is refreshed and committed whether or not the editor saved.
                TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.Refresh();
                listViewControlTFM.ListViewModel.Commit();
            }
            finally
            {
                // The owner window is enabled again even if the write-back throws, which matches
                // DisableOwnerWindow in EditTotalizingFlowMeter.
                TotalizingFlowMeterElementDockingControlModel.EnableOwnerWindow();
            }
        }

        private void MultipleSelect_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
        {
            // The selection is ended on the model before the outcome is checked; a cancelled
            // selection leaves the new row in place.
            TotalizingFlowMeterElementDockingControlModel.EndSelection(e);
            if (e.Cancelled == false)
            {
                // The ids of every selection set item are flattened into one collection.
                HmIDCollection ids = new HmIDCollection();
                for (int i = 0; i < e.Ids.Count; i++)
                {
                    SelectionSetItem item = e.Ids[i];
                    ids.AddRange(item.Ids);
                }

                if (ids.Count > 0)
                {
                    if (CheckSelectionResults(ids.Count))
                    {
                        // Positioning on the stored new row makes LoadIds and the editor act on
                        // it.
                        TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.Position = m_intNewPosition;
                        TotalizingFlowMeterElementDockingControlModel.LoadIds(ids);
                        IsSaved = false;
                        // AllowSave is true only while the editor model is built, as in
                        // EditTotalizingFlowMeter(HmIDCollection).
                        AllowSave = true;
                        EditTotalizingFlowMeter();
                        AllowSave = false;
                        IsSaved = false;
                        SetupToolbar(true, true);
                        listViewControlTFM.Focus();
                        if (listViewControlTFM.ListViewModel.Position > -1)
                        {
                            listViewControlTFM.ListView.Items[listViewControlTFM.ListViewModel.Position].Selected = true;
                        }
                    }
                    else
                    {
                        // This branch is reached only if CheckSelectionResults returns false; it
                        // removes the pending row.
                        ArrayList index = new ArrayList(1);
                        index.Add(m_intNewPosition);
                        TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.RemoveIndices(index);
                    }
                }
                else
                {
                    // An empty selection removes the pending row and warns that no elements were
                    // selected.
                    ArrayList index = new ArrayList(1);
                    index.Add(m_intNewPosition);
                    TotalizingFlowMeterElementDockingControlModel.TotalizingFlowMeterListViewModel.RemoveIndices(index);
                    MessageBoxLibrary.ShowWarning(TextManager.Current["TFM_NoElementsSelected"], TotalizingFlowMeterElementDockingControlModel.ApplicationDescription.Label);
                }
            }
        }
    }
}
