/*
 * Docking panel that lists hydrant flow curves in a bound list view, with a toolbar and context
 * menu for adding, renaming, deleting and editing them. Adding a curve raises the list's
 * ItemsChanged event, which ties the new curve to a hydrant id, selects it and opens the
 * single-curve editor form. While that editor is open the owner window and toolbar are disabled.
 * When the editor closes, a curve added through AddNew may be removed, the window and toolbar are
 * re-enabled, and the list model is committed. CreatedFromDrawing and NewNodeID carry the AddNew
 * context across this sequence.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.Forms.Components.Curves;
using Syrofen.Water.Forms.UserControls;

namespace Syrofen.Water.Forms.UserControls.Components.Curves
{
	/// <summary>
	/// Docking control that lists the hydrant flow curves.
	/// </summary>
	public class HydrantFlowCurveListViewDockingControl : Syrofen.Framework.Windows.Forms.Components.SyrofenDockingUserControl
	{
		private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlHFC;
		private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripHFC;
		private System.Windows.Forms.ToolStripButton toolStripButtonNew;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.ToolStripButton toolStripButtonRename;
		private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
		private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Editor model and form for the curve being edited; both are replaced on each edit, and
		/// the form is disposed in its Closed handler.
		/// </summary>
		private HydrantFlowCurveSingleElementEditorFormModel m_formModelHydrantFlowCurve;
		private HydrantFlowCurveSingleElementEditorForm m_formHydrantFlowCurve;
		/// <summary>
		/// Set only by AddNew; cleared in the editor's Closed handler when the dialog result is not
		/// Ignore.
		/// </summary>
		private bool m_boolCreatedFromDrawing = false;
		/// <summary>
		/// Zero means no node id was supplied, so ItemsChanged falls back to the selected hydrant.
		/// </summary>
		private int m_intNewNodeID = 0;
		//
		// Constructors

		public HydrantFlowCurveListViewDockingControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the editor form is disposed when it
			// closes.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HydrantFlowCurveListViewDockingControl));
            this.listViewControlHFC = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.toolStripHFC = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripHFC.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewControlHFC
            // 
            this.listViewControlHFC.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlHFC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewControlHFC.ListViewLargeImageList = null;
            this.listViewControlHFC.ListViewModel = null;
            this.listViewControlHFC.ListViewSmallImageList = null;
            this.listViewControlHFC.Location = new System.Drawing.Point(0, 25);
            this.listViewControlHFC.Name = "listViewControlHFC";
            this.listViewControlHFC.OverrideDoubleClick = false;
            this.listViewControlHFC.Size = new System.Drawing.Size(250, 375);
            this.listViewControlHFC.TabIndex = 2;
            this.listViewControlHFC.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.listViewControlHFC_ConfirmDeleteRequested);
            this.listViewControlHFC.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlHFC_PositionChanged);
            this.listViewControlHFC.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.listViewControlHFC_ItemsChanged);
            this.listViewControlHFC.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.listViewControlHFC_SelectionEdited);
            this.listViewControlHFC.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlHFC_MenuRequested);
            // 
            // toolStripHFC
            // 
            this.toolStripHFC.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripHFC.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripButtonEdit,
            this.toolStripButtonHelp});
            this.toolStripHFC.Location = new System.Drawing.Point(0, 0);
            this.toolStripHFC.Name = "toolStripHFC";
            this.toolStripHFC.Size = new System.Drawing.Size(250, 25);
            this.toolStripHFC.TabIndex = 3;
            this.toolStripHFC.Text = "toolStrip1";
            this.toolStripHFC.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripHFC_ItemClicked);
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
            // HydrantFlowCurveListViewDockingControl
            // 
            this.Controls.Add(this.listViewControlHFC);
            this.Controls.Add(this.toolStripHFC);
            this.Name = "HydrantFlowCurveListViewDockingControl";
            this.Size = new System.Drawing.Size(250, 400);
            this.toolStripHFC.ResumeLayout(false);
            this.toolStripHFC.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void listViewControlHFC_ConfirmDeleteRequested(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The list control's stored confirmation prompt supplies the value that decides
			// whether the delete is cancelled.
			e.Cancel = listViewControlHFC.StandardStoredConfirmationDeletePromptHandler();
		}

		public void AddNew(int nodeId)
		{
			// The flag and node id must be set before AddNew so the ItemsChanged handler can read
			// them while the item is added.
			CreatedFromDrawing = true;
			m_intNewNodeID = nodeId;
			listViewControlHFC.ListViewModel.AddNew();
			SetupToolbar(true, listViewControlHFC.ListViewModel.Count > 0);
			// Reset right after adding, so a later add from the toolbar falls back to the selected
			// hydrant unless another node id is supplied.
			m_intNewNodeID = 0;
		}

		//
		// Support Routines

		#region SyrofenUserControl Overrides

		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			base.LoadUserControl (amodelUserControl);
			// Toolbar state follows whether the docking model reports itself open.
			RefreshControls(this.HydrantFlowCurveElementDockingControlModel.IsOpen);
		}

		protected override void InitializeBindings()
		{
			// Help topic 9004 is the same topic the Help button opens.
			base.InitializeHelpEx(this, "9004");
			listViewControlHFC.ListViewModel = this.HydrantFlowCurveElementDockingControlModel.HydrantFlowCurveListViewModel;
			listViewControlHFC.BindToListViewModel();
			// Multiselect lets Delete remove several curves at once, while Rename requires exactly
			// one selected item.
			listViewControlHFC.ListView.MultiSelect = true;
		}

		protected override void InitializeEvents()
		{
			base.InitializeEvents ();
		}

		protected override void DisposeEvents()
		{
			base.DisposeEvents ();
		}

		protected override void RefreshBoundControls()
		{
		}

		protected override void InitializeText()
		{
			toolStripButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
			toolStripButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
			toolStripButtonRename.ToolTipText = TextManager.Current["toolBarButtonRename"];
			toolStripButtonEdit.ToolTipText = TextManager.Current["toolBarButtonEdit"];
			toolStripButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp"];
		}

		protected override void InitializeVisually()
		{
			// The Add order fixes the indexes 0 to 4 assigned below, so the two lists must stay in
			// step.
			ImageList toolbarImages = new ImageList();
			toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["new"]);
			toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
			toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["rename"]);
			toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["edit"]);
			toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["help"]);
			toolStripHFC.ImageList = toolbarImages;
			toolStripButtonNew.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonRename.ImageIndex = 2;
			toolStripButtonEdit.ImageIndex = 3;
			toolStripButtonHelp.ImageIndex = 4;

			ImageList listViewImages = new ImageList();
			listViewImages.Images.Add((Icon)GraphicResourceManager.Current["hydrantflowcurve"]);
			listViewControlHFC.ListViewSmallImageList = listViewImages;
		}

		protected override void RefreshControls(bool enabled)
		{
			for (int i = 0; i < toolStripHFC.Items.Count; i++)
			{
				toolStripHFC.Items[i].Enabled = enabled; 
			}

			base.RefreshControls (enabled);

			// For example, RefreshControls(true) with Position -1 gives SetupToolbar(true, false),
			// which leaves only New and Help enabled; RefreshControls(false) disables every
			// button.
			SetupToolbar(enabled, enabled && this.HydrantFlowCurveElementDockingControlModel.HydrantFlowCurveListViewModel.Position > -1);
		}

		#endregion

		private void EditHydrantFlowCurve()
		{
			EditHydrantFlowCurve(this, EventArgs.Empty);
		}

		private void EditHydrantFlowCurve(object sender, EventArgs e)
		{
			// A fresh model and form are built for each edit; the docking model decides which
			// curve the new form model covers.
			this.HydrantFlowCurveEditorFormModel = this.HydrantFlowCurveElementDockingControlModel.NewHydrantFlowCurveSingleElementEditorFormModel();
			this.HydrantFlowCurveEditorForm = new HydrantFlowCurveSingleElementEditorForm(this.HydrantFlowCurveEditorFormModel);

			// The Closed handler re-enables the owner window and toolbar that are disabled below.
			this.HydrantFlowCurveEditorForm.Closed += new EventHandler(this.HydrantFlowCurveEditorForm_Closed);

			FormLibrary.DisableOwnerWindow(this.HydrantFlowCurveElementDockingControlModel.OwnerWindow);
			RefreshControls(false);
			FormLibrary.Show(this.HydrantFlowCurveEditorForm, this.HydrantFlowCurveElementDockingControlModel.OwnerWindow, FormStartPosition.CenterScreen);
		}

		private void SetupToolbar(bool projectOpened, bool enabled)
		{
			for (int i = 0; i < toolStripHFC.Items.Count; i++)
			{
				toolStripHFC.Items[i].Enabled = enabled; 
			}

			// New and Help stay usable whenever a project is open, even with no selection.
			if (projectOpened)
			{
				toolStripButtonNew.Enabled = true;
				toolStripButtonHelp.Enabled = true;
			}
		}

		//
		// Convience Properties

		private HydrantFlowCurveElementDockingControlModel HydrantFlowCurveElementDockingControlModel
		{
			// A direct cast, so a UserControlModel of another type throws InvalidCastException.
			get { return (HydrantFlowCurveElementDockingControlModel)this.UserControlModel; }
		}
		
		private HydrantFlowCurveSingleElementEditorFormModel HydrantFlowCurveEditorFormModel
		{
			get { return m_formModelHydrantFlowCurve; }
			set { m_formModelHydrantFlowCurve = value; }
		}

		private HydrantFlowCurveSingleElementEditorForm HydrantFlowCurveEditorForm
		{
			get { return m_formHydrantFlowCurve; }
			set { m_formHydrantFlowCurve = value; }
		}

		private bool CreatedFromDrawing
		{
			get { return m_boolCreatedFromDrawing; }
			set { m_boolCreatedFromDrawing = value; }
		}

		private int NewNodeID
		{
			get { return m_intNewNodeID; }
		}

		//
		// Event Handlers

		private void listViewControlHFC_PositionChanged(object aobject, PositionEventArgs apea)
		{
			// Curve-specific buttons need both a selected position and a non-empty list.
			SetupToolbar(true, apea.Position > -1 && this.HydrantFlowCurveElementDockingControlModel.HydrantFlowCurveListViewModel.Count > 0);
			toolStripButtonNew.Enabled = true;
			toolStripButtonHelp.Enabled = true;
			base.NotifyActiveSelectionChanged();
		}

		private void toolStripHFC_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			// Buttons are told apart by the Tag strings set in InitializeComponent, so each Tag
			// must match a case label exactly.
			string message = (string)e.ClickedItem.Tag;
			switch (message)
			{
                case "New":
			        listViewControlHFC.ListViewModel.AddNew();
					break;

				case "Rename":
					// Label editing works on one item only, so Rename does nothing with zero or
					// several selected.
					if (listViewControlHFC.ListView.SelectedItems.Count == 1)
					{
						listViewControlHFC.ListView.SelectedItems[0].BeginEdit();
					}
					break;
								
				case "Edit":
					EditHydrantFlowCurve();
					break;

				case "Delete":
					// Pending model changes are committed before the selected items are deleted.
					listViewControlHFC.ListViewModel.Commit();
					listViewControlHFC.DeleteSelectedItems();
					break;

				case "Help":
					HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, 9004);
					break;				
			}
		}

		private void listViewControlHFC_SelectionEdited(object aobject, SelectionEditedEventArgs e)
		{
			EditHydrantFlowCurve();
		}

		private void ViewProperties(object aobject, EventArgs e)
		{
			NotifyActiveSelectionEdited();
		}

		private void listViewControlHFC_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
		{
			int count = e.ContextMenu.MenuItems.Count;

			if (count == 0)
			{
				return;
			}

			// Only a four-item menu is changed; menus of any other nonzero length are left as they
			// are.
			if (count == 4)
			{
				MenuItem mitemSeperator = new MenuItem("-");
				MenuItem mitemOpen = new MenuItem(TextManager.Current["Open"], new EventHandler(EditHydrantFlowCurve));

				// Worked through for items A, B, C, D: Open goes in at index 3, giving A B C Open
				// D, then the separator at index 4, giving A B C Open - D.
				e.ContextMenu.MenuItems.Add(e.ContextMenu.MenuItems.Count - 1, mitemOpen);
				e.ContextMenu.MenuItems.Add(e.ContextMenu.MenuItems.Count - 1, mitemSeperator);

				// Removing the last item drops D, and Properties is appended, so the menu ends as
				// A B C Open - Properties.
				e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
				e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["TreeViewProperties"], new EventHandler(ViewProperties)));
			}
		}

		protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
		{
			// Unbinding before binding makes the list view reload from the model once the project
			// is opened.
			listViewControlHFC.UnbindToListViewModel();
			listViewControlHFC.BindToListViewModel();
			base.HandleProjectEventChannel_ProjectOpened(sender, e);
		}

		protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
		{
			// When an open project changes, rebind the list view to its model.
			if (e.Project != null && e.Project.IsOpen)
			{
				listViewControlHFC.UnbindToListViewModel();
				listViewControlHFC.BindToListViewModel();
			}
			base.HandleProjectEventChannel_ProjectChanged(sender, e);
		}

		protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
		{
			base.HandleProjectEventChannel_ProjectClosed(sender, e);
		}

		private void HydrantFlowCurveEditorForm_Closed(object sender, EventArgs e)
		{
			// With DialogResult.Ignore, only the final commit runs.
			if (HydrantFlowCurveEditorForm.DialogResult != DialogResult.Ignore)
			{
				DialogResult choice = DialogResult.Cancel;
				if (this.CreatedFromDrawing)
				{
					choice = MessageBoxLibrary.ShowQuestion(HydrantFlowCurveEditorFormModel.OwnerWindow, TextManager.Current["SaveHydrantFlowCurveMsg"], TextManager.Current["SaveHydrantFlowCurveTitle"], MessageBoxDefaultButton.Button1);
					// Answering No removes the item at the current position, which ItemsChanged
					// set to the curve just added.
					if (choice == DialogResult.No)
					{
						IList listIndices = new ArrayList(1);
						listIndices.Add(this.listViewControlHFC.ListViewModel.Position);
						this.listViewControlHFC.ListViewModel.RemoveIndices(listIndices);
					}
				}
				this.CreatedFromDrawing = false;

				// The form is disposed here, while its reference stays in the field until the next
				// edit replaces it.
				this.HydrantFlowCurveEditorForm.Dispose();
				SetupToolbar(true, this.HydrantFlowCurveElementDockingControlModel.HydrantFlowCurveListViewModel.Count > 0);
				toolStripButtonNew.Enabled = true;
				toolStripButtonHelp.Enabled = true;

				FormLibrary.EnableOwnerWindow(this.HydrantFlowCurveElementDockingControlModel.OwnerWindow);
				RefreshControls(true);
			}
			// The commit runs whatever the dialog result was.
			listViewControlHFC.ListViewModel.Commit();
		}

		private void listViewControlHFC_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			if (e.ItemChangeType == ItemChangeType.ItemsAdded) 
			{
				int intNodeID = 0;
				// The id passed to AddNew is used only while CreatedFromDrawing is set and the id
				// is nonzero. For example, AddNew(57) gives ElementId 57, while the toolbar New
				// button asks the docking model for the selected hydrant id behind a progress
				// form.
				if (!CreatedFromDrawing || NewNodeID == 0)
				{
					intNodeID = HydrantFlowCurveElementDockingControlModel.GetSelectedHydrantId(new ProgressIndicatorForm(true, HydrantFlowCurveElementDockingControlModel.OwnerWindow));
				}
				else
				{
					intNodeID = NewNodeID;
				}

                // The first added index becomes the current position, so CurrentElement is the new
                // curve before its ElementId is set and the editor opens.
                this.HydrantFlowCurveElementDockingControlModel.HydrantFlowCurveListViewModel.Position = (int)e.ItemIndices[0];
                this.HydrantFlowCurveElementDockingControlModel.HydrantFlowCurveListViewModel.CurrentElement.ElementId = intNodeID;

				EditHydrantFlowCurve();
			}
		}
	}
}
