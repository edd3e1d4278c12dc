/*
 * Shows the open project's combination pump curves in a dockable list with a toolbar and context
 * menu, and opens a curve editor form for the selected or newly added entry. When the list reports
 * added items, the handler selects the first new row, stamps it with the pending pump station id
 * and opens the editor in new mode. The two fields carry state between AddNew, that handler and
 * the editor's Closed handler. The Closed handler also stops the feature tracking that
 * EditCombinationPumpCurve starts, and asks whether to keep a curve created through AddNew.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.Forms.Components.Curves;

namespace Syrofen.Water.Forms.UserControls.Components.Curves
{
	public class CombinationPumpCurvesListViewDockingControl : SyrofenDockingUserControl
	{
		private ListViewControl listViewControlPumpCombinations;
        /// <summary>
        /// Pump station id given to the next added element; 0 whenever no AddNew call is in
        /// progress, so entries added from the toolbar get ElementId 0.
        /// </summary>
        private int m_currentPumpStationId = 0;
        private bool m_boolCreatedFromDrawing;

        private ToolStripButton toolStripButtonNew;
        private ToolStripButton toolStripButtonDelete;
        private ToolStripButton toolStripButtonRename;
        private ToolStripButton toolStripButtonEdit;
        private ToolStripButton toolStripButtonHelp;
        private ToolStripEx toolStrip1;

		public CombinationPumpCurvesListViewDockingControl()
		{
			InitializeComponent();
		}

	    /// <summary>
	    /// For the id to reach the new element, the list's ItemsAdded notification must be handled
	    /// before the field is reset to 0 at the end of this method.
	    /// </summary>
	    public void AddNew(int pumpStationId)
	    {
	        m_currentPumpStationId = pumpStationId;
            // Stays true until the editor closes, where it triggers the keep-or-discard question
            // and is then cleared; it is also cleared if the editor is never shown.
            m_boolCreatedFromDrawing = true;

            CombinationPumpCurvesDockingControlModel.CombinationPumpCurvesListViewModel.AddNew();
            // Position above -1 means a row is selected, which enables the row buttons; New and
            // Help are enabled regardless.
            SetupToolbar(true, (CombinationPumpCurvesDockingControlModel.CombinationPumpCurvesListViewModel.Position > -1));

            m_currentPumpStationId = 0;
	    }

        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);
            // Runs after the base load so the toolbar reflects whether a project is open when the
            // control first appears.
            RefreshControls(CombinationPumpCurvesDockingControlModel.IsProjectOpen);
        }

        protected override void RefreshControls(bool enabled)
        {
            base.RefreshControls(enabled);
            SetupToolbar(enabled, (CombinationPumpCurvesDockingControlModel.CombinationPumpCurvesListViewModel.Position > -1));
        }

        protected override void InitializeBindings()
		{
            // Binds the list view to the docking model's list model; the project event handlers
            // below rebind it so the list follows the current project.
            listViewControlPumpCombinations.ListViewModel = CombinationPumpCurvesDockingControlModel.CombinationPumpCurvesListViewModel;
            listViewControlPumpCombinations.BindToListViewModel();
            // Multi-select lets Delete remove several rows at once, while Rename acts only when
            // exactly one row is selected.
            listViewControlPumpCombinations.ListView.MultiSelect = true;
            base.InitializeHelpEx(this, "55002");
		}

		protected override void InitializeVisually()
		{
            // One image list is shared by the toolbar and the list rows, so the order of the Add
            // calls fixes the indices: 0 is the row icon and 1 to 5 are the buttons assigned
            // below.
            ImageList imageListNavigation = new ImageList();
            imageListNavigation.Images.Add((Icon)GraphicResourceManager.Current["combinationpumpcurves"]);
            imageListNavigation.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            imageListNavigation.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
            imageListNavigation.Images.Add((Icon)GraphicResourceManager.Current["rename"]);
            imageListNavigation.Images.Add((Icon)GraphicResourceManager.Current["edit"]);
            imageListNavigation.Images.Add((Icon)GraphicResourceManager.Current["help"]);

            toolStrip1.ImageList = imageListNavigation;
            listViewControlPumpCombinations.ListViewSmallImageList = imageListNavigation;

            toolStripButtonNew.ImageIndex = 1;
            toolStripButtonDelete.ImageIndex = 2;
            toolStripButtonRename.ImageIndex = 3;
            toolStripButtonEdit.ImageIndex = 4;
            toolStripButtonHelp.ImageIndex = 5;
		}

        protected override void InitializeText()
		{
            toolStripButtonNew.ToolTipText = TextManager.Current["tooltipNew"];
            toolStripButtonDelete.ToolTipText = TextManager.Current["tooltipDelete"];
            toolStripButtonEdit.ToolTipText = TextManager.Current["tooltipEdit"];
            toolStripButtonRename.ToolTipText = TextManager.Current["tooltipRename"];
            toolStripButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];
		}

        protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
        {
            listViewControlPumpCombinations.UnbindToListViewModel();
            listViewControlPumpCombinations.BindToListViewModel();
            base.HandleProjectEventChannel_ProjectOpened(sender, e);
        }

        protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
        {
            // Rebinds only when the changed project exists and is open; otherwise just the base
            // handling runs.
            if (e.Project != null && e.Project.IsOpen)
            {
                listViewControlPumpCombinations.UnbindToListViewModel();
                listViewControlPumpCombinations.BindToListViewModel();
            }
            base.HandleProjectEventChannel_ProjectChanged(sender, e);
        }

        private CombinationPumpCurvesDockingControlModel CombinationPumpCurvesDockingControlModel
        {
            // Casts the base model on every access, so this control needs a docking model of this
            // exact type or the cast throws InvalidCastException.
            get { return (CombinationPumpCurvesDockingControlModel)DockingUserControlModel; }
        }

        private void EditCombinationPumpCurve(bool isNew)
        {
            CombinationPumpCurveFormModel aformmodel = CombinationPumpCurvesDockingControlModel.NewCombinationPumpCurveFormModel();
            CombinationPumpCurveForm aform = new CombinationPumpCurveForm(aformmodel);
            // A new entry whose graph cannot be built is removed at the current position and the
            // editor is never shown, so no tracking starts and no Closed handler is attached.
            if (isNew && !aform.UpdateGraph(true))
            {
                IList myList = new ArrayList(1);
                myList.Add(listViewControlPumpCombinations.ListViewModel.Position);
                listViewControlPumpCombinations.ListViewModel.RemoveIndices(myList);
                // Clears the AddNew flag here because the Closed handler that would normally clear
                // it will not run.
                m_boolCreatedFromDrawing = false;
                return;
            }
            aform.Closed += CombinationPumpCurveForm_Closed;
            // Tracking started here is stopped only in CombinationPumpCurveForm_Closed, so the two
            // calls stay paired.
            CombinationPumpCurvesDockingControlModel.StartFeatureTrackingCombinationPumpCurve();
            FormLibrary.Show(aform, CombinationPumpCurvesDockingControlModel.OwnerWindow, FormStartPosition.CenterScreen);
        }

        /// <summary>
        /// EventHandler-shaped overload used by the context menu's Edit item; it always opens the
        /// editor for an existing entry.
        /// </summary>
        private void EditCombinationPumpCurve(Object sender, EventArgs e)
        {
            EditCombinationPumpCurve(false);
        }

        /// <summary>
        /// Sets every button to enabled first, then forces New and Help on when a project is open;
        /// for example, project open and nothing selected leaves only New and Help usable, and
        /// project closed disables all five.
        /// </summary>
        private void SetupToolbar(bool projectOpened, bool enabled)
        {
            for (int i = 0; i < toolStrip1.Items.Count; i++)
            {
                toolStrip1.Items[i].Enabled = enabled;
            }

            if (projectOpened)
            {
                toolStripButtonNew.Enabled = true;
                toolStripButtonHelp.Enabled = true;
            }
        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Dispatches on the Tag strings set in InitializeComponent, so a renamed tag silently
            // stops its button from doing anything.
            switch (e.ClickedItem.Tag.ToString())
            {
                case "New":
                    CombinationPumpCurvesDockingControlModel.CombinationPumpCurvesListViewModel.AddNew();
                    break;
                case "Delete":
                    // Commits pending edits in the list model before deleting the selected rows.
                    listViewControlPumpCombinations.ListViewModel.Commit();
                    listViewControlPumpCombinations.DeleteSelectedItems();
                    break;
                case "Rename":
                    if (listViewControlPumpCombinations.ListView.SelectedItems.Count == 1)
                    {
                        listViewControlPumpCombinations.ListView.SelectedItems[0].BeginEdit();
                    }
                    break;
                case "Edit":
                    EditCombinationPumpCurve(false);
                    break;
                case "Help":
                    // Uses the same help topic number that InitializeBindings registers for this
                    // control.
                    HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TOC, 55002);
                    break;
            }
        }

        private void listViewControlPumpCombinations_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType == ItemChangeType.ItemsAdded)
            {
                // Moves the selection to the first added index so that CurrentElement and
                // EditCombinationPumpCurve both act on the new row.
                CombinationPumpCurvesDockingControlModel.CombinationPumpCurvesListViewModel.Position = (int)e.ItemIndices[0];
                CombinationPumpCurvesDockingControlModel.CombinationPumpCurvesListViewModel.CurrentElement.ElementId = m_currentPumpStationId;
                EditCombinationPumpCurve(true);
            }
        }

        private void listViewControlPumpCombinations_PositionChanged(object aobject, PositionEventArgs apea)
        {
            // Row buttons need both a valid position and a non-empty list; a Position of -1 or a
            // Count of 0 disables them.
            SetupToolbar(true, (apea.Position > -1 && CombinationPumpCurvesDockingControlModel.CombinationPumpCurvesListViewModel.Count > 0));
            toolStripButtonNew.Enabled = true;
            toolStripButtonHelp.Enabled = true;
            // Lets the base control tell listeners that the active selection moved.
            base.NotifyActiveSelectionChanged();
        }

        private void listViewControlPumpCombinations_SelectionEdited(object aobject, SelectionEditedEventArgs e)
        {
            EditCombinationPumpCurve(false);
        }

        private void HandleDeleteRequested(object sender, CancelEventArgs e)
        {
            // The result of the stored delete prompt becomes the cancel flag, and a true result
            // stops the deletion.
            e.Cancel = listViewControlPumpCombinations.StandardStoredConfirmationDeletePromptHandler();
        }

        private void ContextMenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            // Acts only when the default menu has exactly four items: the last one is replaced by
            // an Edit entry that opens the curve editor. Menus with any other count are left
            // unchanged.
            if (e.ContextMenu.MenuItems.Count == 4)
            {
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
                MenuItem aMenu = new MenuItem(TextManager.Current["Edit"], new EventHandler(EditCombinationPumpCurve));
                e.ContextMenu.MenuItems.Add(aMenu);
            }
        }

        private void CombinationPumpCurveForm_Closed(Object sender, EventArgs e)
        {
            // Only entries created through AddNew get the keep-or-discard question; entries opened
            // for editing or added from the toolbar just close.
            if (m_boolCreatedFromDrawing)
            {
                if (MessageBoxLibrary.ShowQuestion(this, TextManager.Current["SaveCurveElementMsg",
                    CombinationPumpCurvesDockingControlModel.CombinationPumpCurvesListViewModel.CurrentElement.Label
                    ],
                    TextManager.Current["SaveCombinationPumpCurveTitle"], MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    // Answering No removes the entry at the list's current position when the form
                    // closes.
                    IList myList = new ArrayList(1);
                    myList.Add(listViewControlPumpCombinations.ListViewModel.Position);
                    listViewControlPumpCombinations.ListViewModel.RemoveIndices(myList);
                }
                
                m_boolCreatedFromDrawing = false;
            }
            // Runs for every editor that was shown, whatever the answer, ending the tracking begun
            // before the form opened.
            CombinationPumpCurvesDockingControlModel.StopFeatureTrackingCombinationPumpCurve();
        }

		#region Windows Forms Designer generated code
		/// <summary>
		/// Creates the list view and toolbar, connects the list's selection, position, item, delete
		/// and menu events and the toolbar click event to the handlers above, and gives each button
		/// the Tag that the click switch matches on.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CombinationPumpCurvesListViewDockingControl));
            this.listViewControlPumpCombinations = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.toolStrip1 = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewControlPumpCombinations
            // 
            this.listViewControlPumpCombinations.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlPumpCombinations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewControlPumpCombinations.ListViewLargeImageList = null;
            this.listViewControlPumpCombinations.ListViewModel = null;
            this.listViewControlPumpCombinations.ListViewSmallImageList = null;
            this.listViewControlPumpCombinations.Location = new System.Drawing.Point(0, 25);
            this.listViewControlPumpCombinations.Name = "listViewControlPumpCombinations";
            this.listViewControlPumpCombinations.OverrideDoubleClick = false;
            this.listViewControlPumpCombinations.Size = new System.Drawing.Size(250, 375);
            this.listViewControlPumpCombinations.TabIndex = 5;
            this.listViewControlPumpCombinations.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.listViewControlPumpCombinations_SelectionEdited);
            this.listViewControlPumpCombinations.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlPumpCombinations_PositionChanged);
            this.listViewControlPumpCombinations.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.listViewControlPumpCombinations_ItemsChanged);
            this.listViewControlPumpCombinations.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.HandleDeleteRequested);
            this.listViewControlPumpCombinations.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.ContextMenuRequested);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripButtonEdit,
            this.toolStripButtonHelp});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(250, 25);
            this.toolStrip1.TabIndex = 6;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNew.Image")));
            this.toolStripButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonNew.Tag = "New";
            this.toolStripButtonNew.ToolTipText = "New";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDelete.Tag = "Delete";
            this.toolStripButtonDelete.ToolTipText = "Delete";
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRename.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRename.Image")));
            this.toolStripButtonRename.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonRename.Tag = "Rename";
            this.toolStripButtonRename.ToolTipText = "Rename";
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEdit.Image")));
            this.toolStripButtonEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonEdit.Tag = "Edit";
            this.toolStripButtonEdit.ToolTipText = "Edit";
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
            this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonHelp.Tag = "Help";
            this.toolStripButtonHelp.ToolTipText = "Help";
            // 
            // CombinationPumpCurvesListViewDockingControl
            // 
            this.Controls.Add(this.listViewControlPumpCombinations);
            this.Controls.Add(this.toolStrip1);
            this.Name = "CombinationPumpCurvesListViewDockingControl";
            this.Size = new System.Drawing.Size(250, 400);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
