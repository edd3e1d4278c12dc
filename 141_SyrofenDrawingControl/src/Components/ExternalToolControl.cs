/*
 * Shows a list of external tool elements bound to the editor model of an
 * ExternalToolListViewUserControlModel, with a toolbar of New, Delete and Rename buttons. Each
 * button's Tag string selects the operation in the click handler. That handler raises
 * ToolbarClicked, hands the operation to the editor model or list view control, then recomputes
 * which buttons are enabled from the model's count and permissions. A context menu with four items
 * loses its last two when requested.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Drawing.Control.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Application;

#endregion  // End using directives

namespace Syrofen.Drawing.Control.Components
  {
  public class ExternalToolControl : SyrofenUserControl
    {
    public ExternalToolControl()
      {
      InitializeComponent();
      }

    #region Component Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
      {
      if( disposing )
        {
        if (components != null)
          {
          components.Dispose();
          }
        }
      base.Dispose( disposing );
      }

    #region Windows Form Designer generated code
    private void InitializeComponent()
      {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalToolControl));
        this.listViewExternalToolElements = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
        this.toolBarListView = new System.Windows.Forms.ToolBar();
        this.toolBarButtonListViewNew = new System.Windows.Forms.ToolBarButton();
        this.toolBarButtonListViewDelete = new System.Windows.Forms.ToolBarButton();
        this.toolBarButtonListViewRename = new System.Windows.Forms.ToolBarButton();
        this.SuspendLayout();
        // 
        // listViewExternalToolElements
        // 
        this.listViewExternalToolElements.BackColor = System.Drawing.SystemColors.Window;
        resources.ApplyResources(this.listViewExternalToolElements, "listViewExternalToolElements");
        this.listViewExternalToolElements.ListViewLargeImageList = null;
        this.listViewExternalToolElements.ListViewModel = null;
        this.listViewExternalToolElements.ListViewSmallImageList = null;
        this.listViewExternalToolElements.Name = "listViewExternalToolElements";
        this.listViewExternalToolElements.OverrideDoubleClick = false;
        // 
        // toolBarListView
        // 
        resources.ApplyResources(this.toolBarListView, "toolBarListView");
        this.toolBarListView.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonListViewNew,
            this.toolBarButtonListViewDelete,
            this.toolBarButtonListViewRename});
        this.toolBarListView.Divider = false;
        this.toolBarListView.Name = "toolBarListView";
        // 
        // toolBarButtonListViewNew
        // 
        this.toolBarButtonListViewNew.Name = "toolBarButtonListViewNew";
        this.toolBarButtonListViewNew.Tag = "New";
        // 
        // toolBarButtonListViewDelete
        // 
        this.toolBarButtonListViewDelete.Name = "toolBarButtonListViewDelete";
        this.toolBarButtonListViewDelete.Tag = "Delete";
        // 
        // toolBarButtonListViewRename
        // 
        this.toolBarButtonListViewRename.Name = "toolBarButtonListViewRename";
        this.toolBarButtonListViewRename.Tag = "Rename";
        // 
        // ExternalToolControl
        // 
        this.Controls.Add(this.listViewExternalToolElements);
        this.Controls.Add(this.toolBarListView);
        this.Name = "ExternalToolControl";
        resources.ApplyResources(this, "$this");
        this.ResumeLayout(false);
        this.PerformLayout();
      }
    #endregion
    #endregion

    public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
      {
      base.LoadUserControl(amodelUserControl);
      // Button states are recomputed after the base load so they reflect the loaded model; if no
      // list view model is bound at that point, all three buttons are disabled.
      RefreshListViewToolbarButtonStates();
      }

    /// <summary>
    /// Raised at the start of every toolbar button click, before the chosen operation runs.
    /// </summary>
    public event EventHandler ToolbarClicked;

    #region Properties

    public int CurrentSelectedElementIndex
      {
      // Reads the list view model's Position, so it is usable only after InitializeBindings has
      // assigned the model.
      get { return listViewExternalToolElements.ListViewModel.Position; }
      }

    #endregion

    #region SyrofenContainerControlBase member overriden methods

    protected override void InitializeText()
      {
      toolBarButtonListViewRename.ToolTipText = TextManager.Current["rename"];
      toolBarButtonListViewDelete.ToolTipText = TextManager.Current["delete"];
      toolBarButtonListViewNew.ToolTipText = TextManager.Current["new"];
      }

    protected override void InitializeVisually()
      {
      // Assign image list to 'New', 'Delete' and 'Rename' toolbar buttons
      ImageList toolbarImageList = new ImageList();
      // Images are added in New, Delete, Rename order, which the ImageIndex values 0, 1 and 2
      // below depend on; reordering one requires reordering the other.
      toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
      toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
      toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["rename"]);
      this.toolBarListView.ImageList = toolbarImageList;

      this.toolBarButtonListViewNew.ImageIndex = 0;
      this.toolBarButtonListViewDelete.ImageIndex = 1;
      this.toolBarButtonListViewRename.ImageIndex = 2;

      ImageList listViewImageList = new ImageList();
      // Every list element shares this single icon.
      listViewImageList.Images.Add((Icon)GraphicResourceManager.Current["externaltool"]);
      this.listViewExternalToolElements.ListView.SmallImageList = listViewImageList;
      }

    #endregion

    protected override void InitializeEvents()
      {
      // Handlers are attached here and detached in DisposeEvents with equal delegates, which
      // compare by target and method.
      toolBarListView.ButtonClick += new ToolBarButtonClickEventHandler(toolBarListView_ButtonClick);
      listViewExternalToolElements.MenuRequested += new ListViewControlMenuRequestedHandler(listViewExternalToolElements_MenuRequested);
      base.InitializeEvents();
      }

    protected override void DisposeEvents()
      {
      toolBarListView.ButtonClick -= new ToolBarButtonClickEventHandler(toolBarListView_ButtonClick);
      listViewExternalToolElements.MenuRequested -= new ListViewControlMenuRequestedHandler(listViewExternalToolElements_MenuRequested);
      base.DisposeEvents();
      }

    protected override void InitializeBindings()
      {
      // The cast throws InvalidCastException if the user control model is of any other type.
      listViewExternalToolElements.ListViewModel = ((ExternalToolListViewUserControlModel)UserControlModel).ExternalToolListViewEditorModel;
      listViewExternalToolElements.BindToListViewModel();

      // Multi-select attribute gets overriden by BindToListViewModel
      listViewExternalToolElements.ListView.MultiSelect = true;
      }

    private void OnToolbarClicked()
      {
      if (ToolbarClicked != null)
        ToolbarClicked(this, EventArgs.Empty);
      }

    private void RefreshListViewToolbarButtonStates()
      {
      // Delete and Rename need a bound model with at least one element that allows editing, and
      // New needs only a bound model that allows adding. For example, an empty model with AllowNew
      // true leaves only New enabled.
      bool blnEnableListViewElementCommands = listViewExternalToolElements.ListViewModel != null &&
                                              listViewExternalToolElements.ListViewModel.Count > 0 &&
                                              listViewExternalToolElements.ListViewModel.AllowEdit;
      toolBarButtonListViewDelete.Enabled = blnEnableListViewElementCommands;
      toolBarButtonListViewRename.Enabled = blnEnableListViewElementCommands;

      toolBarButtonListViewNew.Enabled = listViewExternalToolElements.ListViewModel != null &&
                                         listViewExternalToolElements.ListViewModel.AllowNew;
      }


    #region Event Handlers


    private void toolBarListView_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
      {
      OnToolbarClicked();

      // The tags "New", "Delete" and "Rename" come from InitializeComponent. A button with any
      // other tag performs no operation but still raises ToolbarClicked and refreshes the states.
      string strOperation = (string)e.Button.Tag;
      switch(strOperation)
        {
        case "New":
          ((ExternalToolListViewUserControlModel)UserControlModel).ExternalToolListViewEditorModel.AddNew();
          break;

        case "Rename":
          listViewExternalToolElements.RenameFocusedItem();
          break;

        case "Delete":
          listViewExternalToolElements.DeleteSelectedItems();
          break;
        }

      // Runs after every operation because adding or deleting changes the element count that the
      // Delete and Rename states depend on.
      RefreshListViewToolbarButtonStates();
      }

    private void listViewExternalToolElements_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
      {
			int count = e.ContextMenu.MenuItems.Count;
			// Only a menu of exactly four items is changed. Each RemoveAt recomputes the last
			// index, so the last two items go and the first two remain, and any other count leaves
			// the menu untouched.
			if (count != 4)
				return;
      e.ContextMenu.MenuItems.RemoveAt( e.ContextMenu.MenuItems.Count - 1 );
      e.ContextMenu.MenuItems.RemoveAt( e.ContextMenu.MenuItems.Count - 1 );
      }


    #endregion

    private System.ComponentModel.Container components = null;
    private ListViewControl listViewExternalToolElements;
    private System.Windows.Forms.ToolBar toolBarListView;
    private System.Windows.Forms.ToolBarButton toolBarButtonListViewNew;
    private System.Windows.Forms.ToolBarButton toolBarButtonListViewDelete;
    private System.Windows.Forms.ToolBarButton toolBarButtonListViewRename;
  }
}
