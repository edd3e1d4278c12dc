/*
 * Hosts a dockable panel for managing selection sets: a list of named sets of element IDs, with a
 * toolbar and a context menu for creating, deleting, copying, editing, renaming and applying them
 * to the drawing selection. A set is either a fixed list of IDs or, when the user control model
 * holds a query set for its element ID, the result of running that query against the current
 * project. Toolbar clicks are routed by each item's Tag string, and list view events keep the
 * toolbar's enabled state current. Applying a set always goes through
 * GetCurrentSelectionSetItemCollection, which groups IDs by domain element type before
 * FeatureManager changes the selection. Events attached in InitializeEvents are detached in
 * DisposeEvents, which Dispose also calls.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Syrofen.Mapping.Forms.Components
{
	/// <summary>
	/// Summary description for SelectionSetManagerUserControl.
	/// </summary>
	public class SelectionSetManagerUserControl
		: Framework.Windows.Forms.Components.SyrofenDockingUserControl, Syrofen.Support.User.IMessageHandler
	{
		/// <summary>
		/// Bound to SelectionSetListViewModel in InitializeBindings; its position, item, edit and
		/// menu events drive the toolbar state, the drawing selection and the context menu.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlSelectionSetElementManager;
		private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripSelectionSets;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonNew;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.ToolStripButton toolStripButtonCopy;
		private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
		private System.Windows.Forms.ToolStripButton toolStripButtonRename;
		private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonSelect;
		private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
		/// <summary>
		/// Owns the image lists built in InitializeVisually, so they are disposed with this
		/// control; InitializeVisually creates it if the designer left it null.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// Shared Select In Drawing entry, created once in InitializeVisually and inserted at the
		/// top of each context menu the list view requests.
		/// </summary>
		private MenuItem m_selectInDrawingMenuItem;
		/// <summary>
		/// Records whether the ApplicationChanged handler is attached, so InitializeEvents attaches
		/// it at most once and DisposeEvents detaches it only when it was attached.
		/// </summary>
		private bool m_isSubscribedToTheApplicationChangedEvent;

		#region Windows Form Designer generated code

		//
		// Required designer constructor -- do not modify
		//
		public SelectionSetManagerUserControl()
		{
			//
			// Required for Windows Form Designer support.
			//
			InitializeComponent();
		}

		// Delayed user control initialization 
		public void DoLazyInitialization()
		{
			// Binding to the list view model happens here rather than in the constructor.
			listViewControlSelectionSetElementManager.BindToListViewModel();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Handlers are detached first, so list and application events no longer call into this
			// control once its model is disposed.
			if ( disposing )
			{
				DisposeEvents();

				if( UserControlModel != null )
				{
					UserControlModel.Dispose();
				}

				if( components != null )
				{
					// Disposes the image lists that InitializeVisually parented to this container.
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#endregion

		#region Form Designer Code Additions
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectionSetManagerUserControl));
			this.listViewControlSelectionSetElementManager = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
			this.toolStripSelectionSets = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripDropDownButtonNew = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
			this.toolStripSplitButtonSelect = new System.Windows.Forms.ToolStripSplitButton();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.toolStripSelectionSets.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewControlSelectionSetElementManager
			// 
			this.listViewControlSelectionSetElementManager.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.listViewControlSelectionSetElementManager, "listViewControlSelectionSetElementManager");
			this.listViewControlSelectionSetElementManager.ListViewLargeImageList = null;
			this.listViewControlSelectionSetElementManager.ListViewModel = null;
			this.listViewControlSelectionSetElementManager.ListViewSmallImageList = null;
			this.listViewControlSelectionSetElementManager.Name = "listViewControlSelectionSetElementManager";
			this.listViewControlSelectionSetElementManager.OverrideDoubleClick = false;
			// 
			// toolStripSelectionSets
			// 
			this.toolStripSelectionSets.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripSelectionSets.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonCopy,
            this.toolStripButtonEdit,
            this.toolStripButtonRename,
            this.toolStripSplitButtonSelect,
            this.toolStripButtonHelp});
			resources.ApplyResources(this.toolStripSelectionSets, "toolStripSelectionSets");
			this.toolStripSelectionSets.Name = "toolStripSelectionSets";
			this.toolStripSelectionSets.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripSelectionSets_ItemClicked);
			// 
			// toolStripDropDownButtonNew
			// 
			this.toolStripDropDownButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripDropDownButtonNew, "toolStripDropDownButtonNew");
			this.toolStripDropDownButtonNew.Name = "toolStripDropDownButtonNew";
			this.toolStripDropDownButtonNew.Tag = "New";
			// 
			// toolStripButtonDelete
			// 
			this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Tag = "Delete";
			// 
			// toolStripButtonCopy
			// 
			this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonCopy, "toolStripButtonCopy");
			this.toolStripButtonCopy.Name = "toolStripButtonCopy";
			this.toolStripButtonCopy.Tag = "Copy";
			// 
			// toolStripButtonEdit
			// 
			this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
			this.toolStripButtonEdit.Name = "toolStripButtonEdit";
			this.toolStripButtonEdit.Tag = "Edit";
			// 
			// toolStripButtonRename
			// 
			this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
			this.toolStripButtonRename.Name = "toolStripButtonRename";
			this.toolStripButtonRename.Tag = "Rename";
			// 
			// toolStripSplitButtonSelect
			// 
			this.toolStripSplitButtonSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripSplitButtonSelect, "toolStripSplitButtonSelect");
			this.toolStripSplitButtonSelect.Name = "toolStripSplitButtonSelect";
			this.toolStripSplitButtonSelect.Tag = "Select";
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Tag = "Help";
			// 
			// SelectionSetManagerUserControl
			// 
			this.Controls.Add(this.listViewControlSelectionSetElementManager);
			this.Controls.Add(this.toolStripSelectionSets);
			resources.ApplyResources(this, "$this");
			this.Name = "SelectionSetManagerUserControl";
			this.toolStripSelectionSets.ResumeLayout(false);
			this.toolStripSelectionSets.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Form Designer Code Additions

		#region UserControl Overrides

		/// <summary>
		/// The selection set model is refreshed before the base refresh runs.
		/// </summary>
		public override void RefreshUserControl()
		{
			SelectionSetUserControlModel.Refresh();
			base.RefreshUserControl();
		}

		public override void LoadUserControl(Syrofen.Framework.Application.SyrofenContainerControlModel usercontrolmodel)
		{
			base.LoadUserControl(usercontrolmodel);

			// Edit, Delete, Copy, Rename and Select need a current set. They are enabled only when
			// the list has rows and a position: Count 3 with Position -1 disables them, and Count
			// 3 with Position 0 enables them. New and Help are not touched here.
			toolStripButtonEdit.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
			toolStripButtonDelete.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
			toolStripButtonCopy.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
			toolStripButtonRename.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
			toolStripSplitButtonSelect.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
		}

		public override void UnloadUserControl()
		{
			base.UnloadUserControl();
			
		}
		#endregion UserControl Overrides

		#region Control Initialization

		protected override void InitializeEvents()
		{
			// Each handler added here must be removed with a matching delegate in DisposeEvents,
			// or this control stays reachable from the list view's events.
			listViewControlSelectionSetElementManager.PositionChanged += new Framework.Adapting.PositionChangeHandler(ListViewModel_PositionChanged);
			listViewControlSelectionSetElementManager.ItemsChanged += new Framework.Adapting.ItemsChangedEventHandler(ListViewModel_ItemsChanged);
			listViewControlSelectionSetElementManager.SelectionEdited += new Framework.Adapting.SelectionEditedEventHandler(listViewControlSelectionSetElementManager_SelectionEdited);
			listViewControlSelectionSetElementManager.MenuRequested += new Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(listViewControlSelectionSetElementManager_MenuRequested);

			// ApplicationModel comes from the list view model and can be null; the flag stops a
			// repeated InitializeEvents call from attaching the handler twice.
			if (ApplicationModel != null && !m_isSubscribedToTheApplicationChangedEvent)
			{
				ApplicationModel.ApplicationEventChannel.ApplicationChanged += new Framework.Application.ApplicationChangedHandler(ApplicationEventChannel_ApplicationChanged);
				m_isSubscribedToTheApplicationChangedEvent = true;
			}

			base.InitializeEvents();
		}

		protected override void InitializeBindings()
		{
			// MultiSelect lets Delete act on several rows at once through DeleteSelectedItems.
			listViewControlSelectionSetElementManager.ListViewModel = SelectionSetListViewModel;
			listViewControlSelectionSetElementManager.ListView.MultiSelect = true;

			// This is the same help topic number that the Help toolbar case opens.
			base.InitializeHelpEx(this, "35068");
		}

		protected override void InitializeVisually()
		{
			if(components == null)
			{
				components = new System.ComponentModel.Container();
			}

			// List View Images  
			ImageList setsIcon = new ImageList(components);
			// A single icon is used for every row of the list.
			setsIcon.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["selectionsets"]);
			listViewControlSelectionSetElementManager.ListViewSmallImageList = setsIcon;

			ImageList actionsIcon = new ImageList(components);
			// The order of these Adds fixes the ImageIndex values set below: new 0, delete 1, edit
			// 2, rename 3, help 4, selectindrawing 5, duplicate 6. Inserting an icon anywhere
			// shifts every later index.
			actionsIcon.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
			actionsIcon.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
			actionsIcon.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["edit"]);
			actionsIcon.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["rename"]);
			actionsIcon.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"]);
			actionsIcon.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["selectindrawing"]);
			actionsIcon.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["duplicate"]);
			toolStripSelectionSets.ImageList = actionsIcon;
			toolStripDropDownButtonNew.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonEdit.ImageIndex = 2;
			toolStripButtonRename.ImageIndex = 3;
			toolStripButtonHelp.ImageIndex = 4;
			toolStripSplitButtonSelect.ImageIndex = 5;
			// Copy shows the duplicate icon, which was added last.
			toolStripButtonCopy.ImageIndex = 6;

			// Context Menu
			m_selectInDrawingMenuItem = new MenuItem(
				Syrofen.Support.Support.TextManager.Current["menuTextSelectInDrawing"], 
				new EventHandler(SelectInDrawingMenuItem_Click));

			// Text
			RefreshControls(DockingUserControlModel.HasCurrentProject());

			// New button menu.
			ContextMenu newButtonMenu = new ContextMenu();

			// Add From Selection
			ToolStripMenuItem menuitem = new ToolStripMenuItem(Syrofen.Support.Support.TextManager.Current["AddFromSelection"], null, new EventHandler(HandleAddFromSelection));
			// Drop-down entries of the New button; the button itself only opens this list, through
			// the New case in the ItemClicked handler.
			toolStripDropDownButtonNew.DropDownItems.Add(menuitem);
			// Add From Query
			menuitem = new ToolStripMenuItem(Syrofen.Support.Support.TextManager.Current["AddFromQuery"], null, new EventHandler(HandleAddFromQuery));
			toolStripDropDownButtonNew.DropDownItems.Add(menuitem);

			// Select button menu.
			toolStripSplitButtonSelect.DropDownItems.Add(
				Syrofen.Support.Support.TextManager.Current["menuTextSelectInDrawing"], 
				null, 
				new EventHandler(SelectElementsInDrawing));
			// The split button's own click selects in drawing; these entries add to, remove from
			// or filter within the current drawing selection.
			toolStripSplitButtonSelect.DropDownItems.Add(
                Syrofen.Support.Support.TextManager.Current["AddToSelection"], 
				null, 
				new EventHandler(HandleAddToSelection));
			toolStripSplitButtonSelect.DropDownItems.Add(
                Syrofen.Support.Support.TextManager.Current["RemoveFromSelection"], 
				null, 
				new EventHandler(HandleRemoveFromSelection));

			toolStripSplitButtonSelect.DropDownItems.Add(
				Syrofen.Support.Support.TextManager.Current["selectionMenuSelectInCurrentSelection"], 
				null, 
				new EventHandler(HandleSelectInCurrentSelection));
		}

		private void HandleAddFromSelection(object aobject, EventArgs e)
		{
			// The context menu's Add From Selection entries share this handler.
			AddNewFromSelectedElements();
		}

		private void HandleAddFromQuery(object aobject, EventArgs e)
		{
			// Get the next selectionset element.
			SelectionSetListViewModel.AddNew();
			SelectionSetListViewModel.MakeDirty();						// To refresh tree.

			// AddNew has just put a new row into edit, so ElementId is that new row's ID, and the
			// query set below is keyed to it.
			int elementId = SelectionSetListViewModel.ElementId;

			// Creates the query set for the new element; from now on QuerySetElementFor returns
			// it, so edits and selections run the query instead of using stored IDs.
			QuerySetElement querySet         = SelectionSetUserControlModel.NewQuerySet( elementId );

			QuerySetEditorFormModel formModel = SelectionSetUserControlModel.NewQuerySetEditorFormModel( querySet );
			Syrofen.Framework.Windows.Forms.Forms.AddRemoveEditorForm editorForm = new Syrofen.Framework.Windows.Forms.Forms.AddRemoveEditorForm( formModel );
			editorForm.StartPosition             = FormStartPosition.CenterScreen;

			// The dialog is modal; only OK runs the query and stores its result.
			if( Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog( editorForm, 
				  SelectionSetUserControlModel.OwnerWindow, true ) == DialogResult.OK )
			{
				Framework.Adapting.IBindingFieldDefinition ifld =
					( SelectionSetListViewModel.FieldDefinitionNamed("SelectionSetElementIDs")  );

				// Runs the query against the current project, passing this control, an
				// IMessageHandler, along with the numeric presentation manager.
				Syrofen.Support.Support.HmIDCollection elements = querySet.Execute( 
					(Framework.Application.IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, 
					DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, this );

				// The IDs are sorted before they are stored in the SelectionSetElementIDs field,
				// as in every path here that writes that field.
				elements.Sort();
				ifld.Value = elements;

				// EndEdit commits the new row, and BeginEdit opens a fresh edit so the model stays
				// in edit mode for later changes.
				SelectionSetListViewModel.EndEdit();	// Commit this../
				SelectionSetListViewModel.BeginEdit();	// Open up a new one.
				// Need to update the drawing navigator folder.
				SelectionSetUserControlModel.NotifyDrawingNavigator( new int[] { elementId } );
			}
			else
			{
				// On cancel the new row is discarded through the list's selection, so it is
				// removed only while it is the selected row.
				listViewControlSelectionSetElementManager.DeleteSelectedItems();
			}
		}

		protected override void InitializeText()
		{
			toolStripButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipDelete"];
			toolStripButtonEdit.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipEdit"];
			toolStripDropDownButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipNew"];
			// Copy's tooltip uses the duplicate text, matching its icon.
			toolStripButtonCopy.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipDuplicate"];
			toolStripButtonRename.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipRename"];
			toolStripButtonHelp.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipHelp"];
			toolStripSplitButtonSelect.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipSelectInDrawing"];
		}

		protected override void DisposeEvents()
		{
			// Removing with new delegate instances works because delegates compare equal when
			// their target and method match.
			listViewControlSelectionSetElementManager.PositionChanged -= new Framework.Adapting.PositionChangeHandler(ListViewModel_PositionChanged);
			listViewControlSelectionSetElementManager.ItemsChanged -= new Framework.Adapting.ItemsChangedEventHandler(ListViewModel_ItemsChanged);
			listViewControlSelectionSetElementManager.SelectionEdited -= new Framework.Adapting.SelectionEditedEventHandler(listViewControlSelectionSetElementManager_SelectionEdited);
			listViewControlSelectionSetElementManager.MenuRequested -= new Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(listViewControlSelectionSetElementManager_MenuRequested);

			// Detaches only when attached, then clears the flag so a later InitializeEvents can
			// attach the handler again.
			if (ApplicationModel != null && m_isSubscribedToTheApplicationChangedEvent)
			{
				ApplicationModel.ApplicationEventChannel.ApplicationChanged -= new Framework.Application.ApplicationChangedHandler(ApplicationEventChannel_ApplicationChanged);
				m_isSubscribedToTheApplicationChangedEvent = false;
			}

			base.DisposeEvents();
		}
		#endregion

		protected override void RefreshControls(bool enabled)
		{
			if(toolStripSelectionSets.Enabled != enabled) toolStripSelectionSets.Enabled = enabled;
			if(listViewControlSelectionSetElementManager.Enabled != enabled) listViewControlSelectionSetElementManager.Enabled = enabled;
			// Every item first follows the argument. The five set-dependent buttons are then
			// recomputed from the list state alone, so after this call only New and Help reflect
			// the argument directly.
			foreach(ToolStripItem item in toolStripSelectionSets.Items) item.Enabled = enabled;

			toolStripButtonEdit.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
			toolStripButtonDelete.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
			toolStripButtonCopy.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
			toolStripButtonRename.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
			toolStripSplitButtonSelect.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);

			base.RefreshControls(enabled);
		}

		/// <summary>
		/// Parameterless form used by the Edit toolbar case.
		/// </summary>
		private void HandleEditSelectedItem()
		{
			HandleEditSelectedItem(this, EventArgs.Empty);
		}

		private void HandleEditSelectedItem(object aobject, EventArgs e)
		{
			// Commits pending row edits before the element ID is read and a dialog opens.
			SelectionSetListViewModel.Commit();

			int elementId = SelectionSetListViewModel.ElementId;

			// A null query set means a fixed ID list, which is edited directly in
			// SelectionSetEditorForm; otherwise the query editor is shown and the query is rerun.
			QuerySetElement querySet = SelectionSetUserControlModel.QuerySetElementFor(elementId);
			if(querySet == null)
			{
				Framework.Adapting.HmIDCollectionDomainFieldDefinition        fieldDefinition = (Framework.Adapting.HmIDCollectionDomainFieldDefinition)
					SelectionSetListViewModel.FieldDefinitionNamed("SelectionSetElementIDs");

				// The editor receives the ID field definition, the current row's label and the
				// control model's help file.
				SelectionSetEditorForm selectionsetEditor = new SelectionSetEditorForm(fieldDefinition,
					SelectionSetListViewModel.GetRowLabelAt(SelectionSetListViewModel.Position),
					base.UserControlModel.HelpFile);

				if(Framework.Windows.Forms.Library.FormLibrary.ShowDialog(selectionsetEditor, this, true)
					== DialogResult.OK)
				{
					SelectionSetListViewModel.Commit(); // Commit the element collection changes.

					// Reset the position to force the list to refresh with the edited item.
					int position = SelectionSetListViewModel.Position;
					// Setting Position to -1 and then back to its old value (for example 2, then
					// -1, then 2) forces a position change, so the list refreshes the edited row.
					SelectionSetListViewModel.Position = -1;
					SelectionSetListViewModel.Position = position;
				}
				else
				{
					// Rollback any changes made.
					SelectionSetListViewModel.CancelEdit();
				}

				// Both outcomes of the fixed-list dialog end by refreshing the toolbar and the
				// bound controls.
				RefreshControls(true);
				RefreshBoundControls();
			}
			else
			{
				QuerySetEditorFormModel formModel = SelectionSetUserControlModel.NewQuerySetEditorFormModel(querySet);
				Syrofen.Framework.Windows.Forms.Forms.AddRemoveEditorForm editorForm = new Syrofen.Framework.Windows.Forms.Forms.AddRemoveEditorForm(formModel);
				editorForm.StartPosition = FormStartPosition.CenterScreen;

				if(Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(editorForm,
					SelectionSetUserControlModel.OwnerWindow, true) == DialogResult.OK)
				{
					// Reruns the edited query and replaces the stored IDs with its sorted result,
					// committing and reopening the edit as when a set is added.
					Syrofen.Framework.Adapting.IBindingFieldDefinition ifld =
						(SelectionSetListViewModel.FieldDefinitionNamed("SelectionSetElementIDs"));

					Syrofen.Support.Support.HmIDCollection elements = querySet.Execute(
						(Framework.Application.IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject,
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, this);

					elements.Sort();
					ifld.Value = elements;

					SelectionSetListViewModel.EndEdit(); // Commit this
					SelectionSetListViewModel.BeginEdit(); // Open up a new one.
				}
			}
		}

		/// <summary>
		/// Runs on each position or item change and after adding from selection; it applies the
		/// same Count and Position test as RefreshControls.
		/// </summary>
		private void	UpdateToolbarStatus()
		{
			toolStripButtonEdit.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
			toolStripButtonDelete.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
			toolStripButtonCopy.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
			toolStripButtonRename.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
			toolStripSplitButtonSelect.Enabled = (SelectionSetListViewModel.Count > 0 && SelectionSetListViewModel.Position > -1);
		}

		/// <summary>
		/// This is a hard cast, so a user control model of another type throws InvalidCastException
		/// on first use.
		/// </summary>
		private SelectionSetUserControlModel SelectionSetUserControlModel
		{
			get { return (SelectionSetUserControlModel)UserControlModel; }
		}

		private SelectionSetListViewEditorModel SelectionSetListViewModel
		{
			get { return SelectionSetUserControlModel.SelectionSetListViewModel; }
		}

		private Support.IFeatureManager	FeatureManager
		{
			get {return SelectionSetListViewModel.FeatureManager;}
		}

		/// <summary>
		/// Taken from the list view model, not the user control model; InitializeEvents and
		/// DisposeEvents test it for null.
		/// </summary>
		private Framework.Application.IApplicationModel   ApplicationModel
		{
			get {return SelectionSetListViewModel.ApplicationModel;}
		}

		private IDomainApplicationModel		DomainApplicationModel
		{
			// This is a cast, so an application model that is not an IDomainApplicationModel
			// throws, while a null model passes through as null.
			get {return (IDomainApplicationModel)ApplicationModel;}
		}

		private MenuItem SelectFromDrawingMenuItem
		{
			get { return m_selectInDrawingMenuItem; }
		}

		/// <summary>
		/// Notifies the active selection first, then updates the button state for the new position.
		/// </summary>
		private void ListViewModel_PositionChanged(object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea)
		{
			NotifyActiveSelectionChanged();

			UpdateToolbarStatus();
		}

		/// <summary>
		/// Used to manage toolbar button enabled state.
		/// </summary>
		private void ListViewModel_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
		{
			UpdateToolbarStatus();
		}

		private void toolStripSelectionSets_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Dispatch is by the Tag string set in InitializeComponent; an item whose Tag is null
			// or unmatched does nothing.
			switch ( ( string )e.ClickedItem.Tag )
			{
				case "New":
					( ( ToolStripDropDownButton )e.ClickedItem ).ShowDropDown();
					break;
                case "Delete":
                    {
                        // The current element's ID is read before deletion, because afterwards it
                        // no longer identifies the deleted set; the query set under that ID is
                        // then removed.
                        int elementId = SelectionSetListViewModel.ElementId;

                        listViewControlSelectionSetElementManager.DeleteSelectedItems();
                        SelectionSetListViewModel.MakeDirty();						// To refresh tree.

                        SelectionSetUserControlModel.RemoveQuerySetFor( elementId );
                    }
					break;

				case "Copy":
					// Copies only the current element, even when several rows are selected.
					SelectionSetListViewModel.Copy( SelectionSetListViewModel.ElementId );
					break;

				case "Edit":							// Edit current item.
					HandleEditSelectedItem();
					break;

				case "Rename":							// Rename current item(?).
					// Starts an in-place label edit, and MakeDirty marks the model changed so the
					// tree repaints.
					listViewControlSelectionSetElementManager.RenameFocusedItem();
					SelectionSetListViewModel.MakeDirty();		// repaint tree
					break;

				case "Help":
					base.HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, 35068);
					break;

				case "Select":							// Use default, in this case select in drawing.
					// The default select-in-drawing action runs only when the item does not report
					// Pressed; the drop-down entries handle their own clicks.
					if(!e.ClickedItem.Pressed)
						SelectElementsInDrawing();
					break;
			}
		}

		/// <summary>
		/// Any selection edit from the list applies the current set to the drawing again.
		/// </summary>
		private void listViewControlSelectionSetElementManager_SelectionEdited( object aobject, Syrofen.Framework.Adapting.SelectionEditedEventArgs e )
		{
			// Selection Sets are based on the grid selection...
			SelectElementsInDrawing();
		}

		/// <summary>
		/// Attached to the last item of the list's own context menu when rows are selected.
		/// </summary>
		private void SelectionSetEdited(object sender, EventArgs e)
		{
			this.NotifyActiveSelectionEdited();
		}

		private void listViewControlSelectionSetElementManager_MenuRequested( object aobject, Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuEventArgs e )
		{
			// A supplied menu with exactly one item is taken to mean no row is selected. In that
			// case it is cleared and replaced by a single Add From Selection entry.
			bool selected = ( e.ContextMenu.MenuItems.Count != 1 );
			if ( selected )
			{
				// Find the last menuitem and hook the edited event to it.
				e.ContextMenu.MenuItems[ e.ContextMenu.MenuItems.Count - 1 ].Click += new EventHandler( SelectionSetEdited );
			}
			else
			{
				e.ContextMenu.MenuItems.Clear();
				e.ContextMenu.MenuItems.Add( new MenuItem(
					Syrofen.Support.Support.TextManager.Current["AddFromSelection"],
					new EventHandler( HandleAddFromSelection ) ) );
			}

			MenuItem menuitemSelectInCurrentSelection = new MenuItem(
				Syrofen.Support.Support.TextManager.Current["selectionMenuSelectInCurrentSelection"],
				new EventHandler( HandleSelectInCurrentSelection ) );
			MenuItem menuitemAddToSelection = new MenuItem(
				Syrofen.Support.Support.TextManager.Current["AddToSelection"], 
				new EventHandler( HandleAddToSelection ) );
			MenuItem menuitemRemoveFromSelection = new MenuItem(
				Syrofen.Support.Support.TextManager.Current["RemoveFromSelection"],
				new EventHandler( HandleRemoveFromSelection ) );

			// Five items are inserted at indexes 0 to 4, ahead of whatever is already there. With
			// no row selected the final order is: those five, Add From Query at 5, the earlier Add
			// From Selection pushed to 6, then a separator and Edit.
			int index = 0;
			e.ContextMenu.MenuItems.Add( index++, SelectFromDrawingMenuItem );
			e.ContextMenu.MenuItems.Add( index++, menuitemAddToSelection );
			e.ContextMenu.MenuItems.Add( index++, menuitemRemoveFromSelection);
			e.ContextMenu.MenuItems.Add( index++, menuitemSelectInCurrentSelection );
			e.ContextMenu.MenuItems.Add( index++, new MenuItem( "-" ) );

			if ( selected )
			{
				MenuItem newQueryMenuItem = new MenuItem(
					Syrofen.Support.Support.TextManager.Current["AddFromQuery"],
					new EventHandler( HandleAddFromQuery ) );

				// With rows selected, Add From Query and Add From Selection take indexes 5 and 6,
				// and a separator at 7 precedes the list's own items.
				e.ContextMenu.MenuItems.Add( index++, newQueryMenuItem );


				MenuItem newSelectionMenuItem = new MenuItem(
					Syrofen.Support.Support.TextManager.Current["AddFromSelection"],
					new EventHandler( HandleAddFromSelection ) );

				e.ContextMenu.MenuItems.Add( index++, newSelectionMenuItem );
			}
			else
			{
				MenuItem newMenuItem = new MenuItem(
					Syrofen.Support.Support.TextManager.Current["AddFromQuery"],
					new EventHandler( HandleAddFromQuery ) );

				e.ContextMenu.MenuItems.Add( index++, newMenuItem );
			}

			if ( selected )
			{
				MenuItem addfromselectionmenuEditItem = new MenuItem( "-" );
				e.ContextMenu.MenuItems.Add( index++, addfromselectionmenuEditItem );
			}

			// This separator and the Edit entry are appended after the list view's own items.
			e.ContextMenu.MenuItems.Add( "-" );
			e.ContextMenu.MenuItems.Add( new MenuItem(
				Syrofen.Support.Support.TextManager.Current["hmfc.SelectionSetManagerUserControlEditMenuWithEllipsis"],
				new EventHandler( HandleEditSelectedItem ) ) );
		}

		private void SelectInDrawingMenuItem_Click(object aobject, EventArgs e)
		{
			SelectElementsInDrawing();
		}

		private void AddNewFromSelectedElements()
		{
			Syrofen.Support.Support.ElementIdentifier[] selectedelements = null;
			// Nothing is added when the feature manager reports zero or fewer selected elements or
			// returns a null array.
			if(FeatureManager.GetSelectedElementIdentifiers(DomainApplicationModel.ProjectManager.CurrentProject as Framework.Application.IDomainProject, out selectedelements) <= 0 || selectedelements == null)
			{
				// Nothing is selected: tell the user to select elements first.
				Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(
					String.Format( CultureInfo.InvariantCulture, 
					Syrofen.Support.Support.TextManager.Current["selectBeforeCreate"], 
					Syrofen.Support.Support.TextManager.Current["selectionSet"] ),
					ApplicationModel.Description.Label );
				return;
			}		

			// Get the next selectionset element.
			SelectionSetListViewModel.AddNew();
			// AddNew opens a new row in edit, and MakeDirty refreshes the tree.
			SelectionSetListViewModel.MakeDirty();						// To refresh tree.

			Framework.Adapting.IBindingFieldDefinition ifld =
				(SelectionSetListViewModel.FieldDefinitionNamed("SelectionSetElementIDs"));

			// Each selected element contributes its ID; identifiers with IDs 42, 7 and 19 are
			// stored as 7, 19, 42 after the sort.
			Syrofen.Support.Support.HmIDCollection elements = new Syrofen.Support.Support.HmIDCollection( selectedelements.Length );
			foreach(Syrofen.Support.Support.ElementIdentifier elementid in selectedelements)
				elements.Add( elementid.ID );

			elements.Sort();
			ifld.Value = elements;

			SelectionSetListViewModel.EndEdit();	// Commit this../
			SelectionSetListViewModel.BeginEdit();	// Open up a new one.

			// The list now has a current row, so the set-dependent buttons are re-evaluated before
			// the rename starts on the focused item.
			UpdateToolbarStatus();

			// Start renaming the focused item.
			if ( listViewControlSelectionSetElementManager.ListView.FocusedItem != null )
				listViewControlSelectionSetElementManager.ListView.FocusedItem.BeginEdit();
		}

		/// <summary>
		/// Builds the collection that FeatureManager applies, with one item per domain element
		/// type. It sets the wait cursor and leaves it set; SelectElementsInDrawing,
		/// HandleAddToSelection and HandleRemoveFromSelection reset it to Default after using the
		/// result.
		/// </summary>
		private Syrofen.Framework.Support.SelectionSetItemCollection GetCurrentSelectionSetItemCollection()
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			// Commits first so the field value read below includes pending edits.
			SelectionSetListViewModel.Commit();

			Syrofen.Framework.Support.SelectionSetItemCollection selectionSet = new Syrofen.Framework.Support.SelectionSetItemCollection();
			Syrofen.Domain.IDomainDataSet domainDataSet = ( (Framework.Application.IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject ).DomainDataSet;
			Syrofen.Framework.Manager.NumericPresentationManager numericPresentationManager = DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager;

			Syrofen.Framework.Manager.QuerySetElement qset = SelectionSetUserControlModel.QuerySetElementFor(
				SelectionSetListViewModel.ElementId );
			// For a fixed set, the IDs come from the field's value, which is cast to the element
			// collection editor model.
			if(qset == null)
			{
				// Get the new selection set.

				Framework.Adapting.IBindingFieldDefinition ifld =
					(SelectionSetListViewModel.FieldDefinitionNamed("SelectionSetElementIDs"));

				Syrofen.Mapping.Adapting.SelectionSetElementCollectionEditorModel selectedElements = 
					(Syrofen.Mapping.Adapting.SelectionSetElementCollectionEditorModel)ifld.Value;

				Syrofen.Support.Support.HmIDCollection idcollection = selectedElements.HmIDCollection;

				// Organize Elements by Existing Element Types
				IDictionary elementTypeRangeMap = new System.Collections.Hashtable();
				// Groups IDs by element type. For IDs 5, 9 and 12, where 5 and 12 are type 3 and 9
				// is type 7, the result is the items (3: 5, 12) and (7: 9), in the hashtable's
				// enumeration order rather than the input order.
				for ( int index = 0; index < idcollection.Count; index++ )
				{
					int id = idcollection[ index ];
					int elementType;
					// A failed type lookup is rethrown for an element that still exists; an ID
					// whose element no longer exists is skipped.
					try
					{
						elementType = domainDataSet.DomainElementTypeID(id);
					}
					catch ( Exception )
					{
						if(domainDataSet.Exists(id))
							throw;
						else // If it no longer exists anyway, it's okay for it to not be able to return its element type
							continue;
					}
					if ( !elementTypeRangeMap.Contains( elementType ) )
						elementTypeRangeMap.Add( elementType, new Syrofen.Support.Support.HmIDCollection() );

					Syrofen.Support.Support.HmIDCollection ids = ( Syrofen.Support.Support.HmIDCollection )elementTypeRangeMap[ elementType ];
					ids.Add( id );
				}

				// Put it in a selection set for later
				foreach ( System.Collections.DictionaryEntry de in elementTypeRangeMap )
					selectionSet.Add( new Syrofen.Framework.Support.SelectionSetItem( ( int )de.Key, ( Syrofen.Support.Support.HmIDCollection )de.Value ) );
			}
			else
			{
				// Get the current set.
				Syrofen.Support.Support.HmIDCollection ids = qset.Execute(
					(Framework.Application.IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, 
					numericPresentationManager, 
					this );

				// Organize Elements by Existing Element Types
				Syrofen.Support.Support.IHmIDToObjectDictionary elementTypeRangeMap = new Syrofen.Support.Support.HmIDToObjectHashtable(ids.Count);
				// For a query set, the IDs come from running the query now, so the result follows
				// the current project data. Each per-type list is sized for the whole result, and
				// stale IDs are skipped by the same rule as above.
				for ( int index = 0; index < ids.Count; index++ )
				{
					int id = ids[ index ];

					int elementType;
					try
					{
						elementType = domainDataSet.DomainElementTypeID(id);
					}
					catch ( Exception )
					{
						if(domainDataSet.Exists(id))
							throw;
						else // If it no longer exists anyway, it's okay for it to not be able to return its element type
							continue;
					}
					if ( !elementTypeRangeMap.Contains( elementType ) )
						elementTypeRangeMap[ elementType ] = new Syrofen.Support.Support.HmIDCollection(ids.Count);

					( ( Syrofen.Support.Support.HmIDCollection )elementTypeRangeMap[ elementType ] ).Add( id );
				}

				// Put it in a selection set for later
				foreach ( DictionaryEntry de in elementTypeRangeMap )
					selectionSet.Add( new Syrofen.Framework.Support.SelectionSetItem( ( int )de.Key, ( Syrofen.Support.Support.HmIDCollection )de.Value ) );
			}

			// The collection is empty when the set has no IDs or every ID is stale.
			return selectionSet;
		}

		private void SelectElementsInDrawing(object sender, EventArgs e)
		{
			SelectElementsInDrawing();
		}

		/// <summary>
		/// Replaces the drawing selection with the set, raises the domain selection change with the
		/// same collection, and restores the cursor that GetCurrentSelectionSetItemCollection set.
		/// </summary>
		private void SelectElementsInDrawing()
		{
			Syrofen.Framework.Support.SelectionSetItemCollection selectionSetElementcollection = GetCurrentSelectionSetItemCollection();

			// First send the selection thing.
			FeatureManager.SelectElements(
				DomainApplicationModel.ProjectManager.CurrentProject as Framework.Application.IDomainProject, 
				selectionSetElementcollection, 
				true);

			DomainApplicationModel.DomainSelectionEventChannel.NotifySelectionChanged( selectionSetElementcollection );
			
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Adds the set to the current drawing selection; the notification and cursor reset follow
		/// the same pattern as SelectElementsInDrawing.
		/// </summary>
		private void HandleAddToSelection(object sender, EventArgs e)
		{
			Syrofen.Framework.Support.SelectionSetItemCollection selectionSetElementcollection = GetCurrentSelectionSetItemCollection();

			FeatureManager.AddToSelection( selectionSetElementcollection, 
                DomainApplicationModel.ProjectManager.CurrentProject as Framework.Application.IDomainProject );

			DomainApplicationModel.DomainSelectionEventChannel.NotifySelectionChanged( selectionSetElementcollection );

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Removes the set's elements from the drawing selection, then notifies and resets the
		/// cursor.
		/// </summary>
		private void HandleRemoveFromSelection(object sender, EventArgs e)
		{
			Syrofen.Framework.Support.SelectionSetItemCollection selectionSetElementcollection = GetCurrentSelectionSetItemCollection();

            FeatureManager.RemoveFromSelection(selectionSetElementcollection, 
                DomainApplicationModel.ProjectManager.CurrentProject as Framework.Application.IDomainProject);

			DomainApplicationModel.DomainSelectionEventChannel.NotifySelectionChanged( selectionSetElementcollection );

			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Passes the set by ref to SelectInCurrentSelection, which can replace it. Unlike the
		/// other three apply handlers, this one raises no selection change notification.
		/// </summary>
		private void HandleSelectInCurrentSelection(object sender, EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			Syrofen.Framework.Support.SelectionSetItemCollection selectionSetElementcollection = GetCurrentSelectionSetItemCollection();

            FeatureManager.SelectInCurrentSelection(ref selectionSetElementcollection, 
                DomainApplicationModel.ProjectManager.CurrentProject as Framework.Application.IDomainProject);
		
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Only project data changes refresh the list, and only while a current project exists and
		/// is open.
		/// </summary>
		private void ApplicationEventChannel_ApplicationChanged( object aobject, Framework.Application.ApplicationChangedArgs aaea )
		{
			if ( aaea.ChangeType == Framework.Application.ApplicationChangeType.ProjectDataChanged && DomainApplicationModel != null )
			{
				Framework.Application.IProject current_project;
                current_project = DomainApplicationModel.ProjectManager.CurrentProject;
                if (current_project != null && current_project.IsOpen && SelectionSetListViewModel != null)
                {
                    SelectionSetListViewModel.Refresh();
                }
			}
		}

		/// <summary>
		/// IMessageHandler member; the query paths pass this control to querySet.Execute, and each
		/// warning is shown together with the application description's label.
		/// </summary>
		public void ShowWarning(string astringMessage)
		{
			Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(
				astringMessage,
				UserControlModel.ApplicationDescription.Label);
		}
	}
}
