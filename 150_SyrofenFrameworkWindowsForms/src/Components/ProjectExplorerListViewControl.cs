/*
 * Shows the project manager's projects in a list view with a toolbar to add, open, save, close,
 * remove, make current and show help, and keeps all of it in step with the selection. The selected
 * position of the list view model drives SetupToolbarState, which enables each button. The enabled
 * buttons then decide which items the list view's context menu gets. Toolbar clicks are dispatched
 * by each item's string Tag. Project manager events and some application change events refresh the
 * list view model, and application lock and unlock disable or enable the whole control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
    ////////////////////////////////////////////////////////////////////////////////////////////////////

    public class ProjectExplorerListViewControl : SyrofenDockingUserControl
    {
        private ListViewControl listViewControlProjectExplorer;
        /// <summary>
        /// The legacy ContextMenu items, the contextMenuStripAdd items and the Add drop-down items
        /// all share the same two Click handlers, menuItemAddNewProject_Click and
        /// menuItemAddExistingProject_Click.
        /// </summary>
        private ContextMenu contextMenuProjectAdd;
        private MenuItem menuItemAddNewProject;
        private MenuItem menuItemAddExistingProject;
        private ToolStripEx toolStripProjectExplorer;
        private ContextMenuStrip contextMenuStripAdd;
        private ToolStripMenuItem contextMenuStripItemAddNewProject;
        private ToolStripMenuItem contextMenuStripItemAddExistingProject;
        private ToolStripDropDownButton toolStripButtonAdd;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonOpen;
        private ToolStripButton toolStripButtonSave;
        private ToolStripButton toolStripButtonClose;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonRemove;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonMakeCurrent;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripButtonHelp;
        private ToolStripMenuItem toolStripMenuItemAddNewProject;
        private ToolStripMenuItem toolStripMenuItemAddExistingProject;
        private IContainer components;

        /// <summary>
        /// Backing field for IsLockedDown; set only by HandleApplicationLock and
        /// HandleApplicationUnlock.
        /// </summary>
        private bool m_boolIsLockedDown;

        /// <summary>
        /// Re-raised by listViewControlProjectExplorer_MenuRequested after this control has put its
        /// own project items at the top of the list view's context menu.
        /// </summary>
        public event ListViewControlMenuRequestedHandler MenuRequested;
        /// <summary>
        /// Raised by OnProjectAdding after the user confirms a file dialog; a subscriber that sets
        /// Cancel on the CancelEventArgs stops the new or existing project from being added.
        /// </summary>
        public event ProjectExplorerEventHandler ProjectAdding;

        public ProjectExplorerListViewControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The components container owns contextMenuStripAdd and the toolbar ImageList built in
        /// SetupToolbarIcons, so disposing it releases both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectExplorerListViewControl));
            this.listViewControlProjectExplorer = new ListViewControl();
            this.contextMenuProjectAdd = new System.Windows.Forms.ContextMenu();
            this.menuItemAddNewProject = new System.Windows.Forms.MenuItem();
            this.menuItemAddExistingProject = new System.Windows.Forms.MenuItem();
            this.toolStripProjectExplorer = new ToolStripEx();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonClose = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonMakeCurrent = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStripAdd = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStripItemAddNewProject = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripItemAddExistingProject = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddNewProject = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddExistingProject = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripProjectExplorer.SuspendLayout();
            this.contextMenuStripAdd.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewControlProjectExplorer
            // 
            resources.ApplyResources(this.listViewControlProjectExplorer, "listViewControlProjectExplorer");
            this.listViewControlProjectExplorer.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlProjectExplorer.ListViewLargeImageList = null;
            this.listViewControlProjectExplorer.ListViewModel = null;
            this.listViewControlProjectExplorer.ListViewSmallImageList = null;
            this.listViewControlProjectExplorer.Name = "listViewControlProjectExplorer";
            this.listViewControlProjectExplorer.OverrideDoubleClick = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlProjectExplorer, ((bool)(resources.GetObject("listViewControlProjectExplorer.ShowHelp"))));
            // 
            // contextMenuProjectAdd
            // 
            this.contextMenuProjectAdd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddNewProject,
            this.menuItemAddExistingProject});
            // 
            // menuItemAddNewProject
            // 
            this.menuItemAddNewProject.Index = 0;
            resources.ApplyResources(this.menuItemAddNewProject, "menuItemAddNewProject");
            this.menuItemAddNewProject.Click += new System.EventHandler(this.menuItemAddNewProject_Click);
            // 
            // menuItemAddExistingProject
            // 
            this.menuItemAddExistingProject.Index = 1;
            resources.ApplyResources(this.menuItemAddExistingProject, "menuItemAddExistingProject");
            this.menuItemAddExistingProject.Click += new System.EventHandler(this.menuItemAddExistingProject_Click);
            // 
            // toolStripProjectExplorer
            // 
            this.toolStripProjectExplorer.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripProjectExplorer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAdd,
            this.toolStripSeparator1,
            this.toolStripButtonOpen,
            this.toolStripButtonSave,
            this.toolStripButtonClose,
            this.toolStripSeparator2,
            this.toolStripButtonRemove,
            this.toolStripSeparator3,
            this.toolStripButtonMakeCurrent,
            this.toolStripSeparator4,
            this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStripProjectExplorer, "toolStripProjectExplorer");
            this.toolStripProjectExplorer.Name = "toolStripProjectExplorer";
            this.toolStripProjectExplorer.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripProjectExplorer_ItemClicked);
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAddNewProject,
            this.toolStripMenuItemAddExistingProject});
            resources.ApplyResources(this.toolStripButtonAdd, "toolStripButtonAdd");
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Tag = "Add";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonOpen
            // 
            this.toolStripButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonOpen, "toolStripButtonOpen");
            this.toolStripButtonOpen.Name = "toolStripButtonOpen";
            this.toolStripButtonOpen.Tag = "Open";
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Tag = "Save";
            // 
            // toolStripButtonClose
            // 
            this.toolStripButtonClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonClose, "toolStripButtonClose");
            this.toolStripButtonClose.Name = "toolStripButtonClose";
            this.toolStripButtonClose.Tag = "Close";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRemove, "toolStripButtonRemove");
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Tag = "Remove";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonMakeCurrent
            // 
            this.toolStripButtonMakeCurrent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonMakeCurrent, "toolStripButtonMakeCurrent");
            this.toolStripButtonMakeCurrent.Name = "toolStripButtonMakeCurrent";
            this.toolStripButtonMakeCurrent.Tag = "MakeCurrent";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // contextMenuStripAdd
            // 
            this.contextMenuStripAdd.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuStripItemAddNewProject,
            this.contextMenuStripItemAddExistingProject});
            this.contextMenuStripAdd.Name = "contextMenuStripAdd";
            resources.ApplyResources(this.contextMenuStripAdd, "contextMenuStripAdd");
            // 
            // contextMenuStripItemAddNewProject
            // 
            this.contextMenuStripItemAddNewProject.Name = "contextMenuStripItemAddNewProject";
            resources.ApplyResources(this.contextMenuStripItemAddNewProject, "contextMenuStripItemAddNewProject");
            this.contextMenuStripItemAddNewProject.Click += new System.EventHandler(this.menuItemAddNewProject_Click);
            // 
            // contextMenuStripItemAddExistingProject
            // 
            this.contextMenuStripItemAddExistingProject.Name = "contextMenuStripItemAddExistingProject";
            resources.ApplyResources(this.contextMenuStripItemAddExistingProject, "contextMenuStripItemAddExistingProject");
            this.contextMenuStripItemAddExistingProject.Click += new System.EventHandler(this.menuItemAddExistingProject_Click);
            // 
            // toolStripMenuItemAddNewProject
            // 
            this.toolStripMenuItemAddNewProject.Name = "toolStripMenuItemAddNewProject";
            resources.ApplyResources(this.toolStripMenuItemAddNewProject, "toolStripMenuItemAddNewProject");
            this.toolStripMenuItemAddNewProject.Click += new System.EventHandler(this.menuItemAddNewProject_Click);
            // 
            // toolStripMenuItemAddExistingProject
            // 
            this.toolStripMenuItemAddExistingProject.Name = "toolStripMenuItemAddExistingProject";
            resources.ApplyResources(this.toolStripMenuItemAddExistingProject, "toolStripMenuItemAddExistingProject");
            this.toolStripMenuItemAddExistingProject.Click += new System.EventHandler(this.menuItemAddExistingProject_Click);
            // 
            // ProjectExplorerListViewControl
            // 
            this.Controls.Add(this.listViewControlProjectExplorer);
            this.Controls.Add(this.toolStripProjectExplorer);
            this.Name = "ProjectExplorerListViewControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.toolStripProjectExplorer.ResumeLayout(false);
            this.toolStripProjectExplorer.PerformLayout();
            this.contextMenuStripAdd.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Public Method overrides (SyrofenUserControl)
        /// <summary>
        /// Refreshes the list view model before the base refresh runs.
        /// </summary>
        public override void RefreshUserControl()
        {
            ProjectExplorerListViewControlModel.ProjectExplorerListViewModel.Refresh();

            base.RefreshUserControl();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Casts the base UserControlModel, so the control only works when it is given a
        /// ProjectExplorerListViewControlModel; any other model type throws InvalidCastException
        /// here.
        /// </summary>
        public ProjectExplorerListViewControlModel ProjectExplorerListViewControlModel
        {
            get
            {
                return (ProjectExplorerListViewControlModel)UserControlModel;
            }
        }
        #endregion

        #region Protected Method overrides (SyrofenUserControl)
        //
        // Methods: Helpers
        //
        protected override void InitializeBindings()
        {

            // The model must be assigned before BindToListViewModel, and SetupToolbarState then
            // reads that model's Position to set the initial button states.
            listViewControlProjectExplorer.ListViewModel = ProjectExplorerListViewControlModel.ProjectExplorerListViewModel;
            listViewControlProjectExplorer.BindToListViewModel();

            SetupToolbarState();

            // Uses the same help topic id, 40026, that the toolbar Help button opens.
            InitializeHelpEx(this, "40026");

        }

        protected override void InitializeEvents()
        {
            // Each subscription below has a matching removal in DisposeEvents; a handler left
            // attached to the project manager or event channel would keep this control referenced.
            base.InitializeEvents();

            this.listViewControlProjectExplorer.PositionChanged += listViewControlProjectExplorer_PositionChanged;
            this.listViewControlProjectExplorer.SelectionEdited += listViewControlProjectExplorer_SelectionEdited;
            this.listViewControlProjectExplorer.MenuRequested += listViewControlProjectExplorer_MenuRequested;

            this.ProjectExplorerListViewControlModel.ProjectManager.ProjectAdded += ProjectManager_ProjectAdded;
            this.ProjectExplorerListViewControlModel.ProjectManager.ProjectRemoved += ProjectManager_ProjectRemoved;
            this.ProjectExplorerListViewControlModel.ProjectManager.ProjectOpened += ProjectManager_ProjectOpened;
            this.ProjectExplorerListViewControlModel.ProjectManager.ProjectClosed += ProjectManager_ProjectClosed;
            this.ProjectExplorerListViewControlModel.ProjectManager.ProjectDirtyChanged += ProjectManager_ProjectDirtyChanged;
            ((ProjectManagerBase)(object)this.ProjectExplorerListViewControlModel.ProjectManager).ProjectOpenCanceled += ProjectManager_ProjectOpenCanceled;
            // Only some change types are acted on; see ApplicationEventChannel_ApplicationChanged.
            this.ProjectExplorerListViewControlModel.ApplicationEventChannel.ApplicationChanged += ApplicationEventChannel_ApplicationChanged;
        }

        protected override void DisposeEvents()
        {
            // Detaches exactly the handlers InitializeEvents attached, in the same order.
            base.DisposeEvents();

            this.listViewControlProjectExplorer.PositionChanged -= listViewControlProjectExplorer_PositionChanged;
            this.listViewControlProjectExplorer.SelectionEdited -= listViewControlProjectExplorer_SelectionEdited;
            this.listViewControlProjectExplorer.MenuRequested -= listViewControlProjectExplorer_MenuRequested;

            this.ProjectExplorerListViewControlModel.ProjectManager.ProjectAdded -= ProjectManager_ProjectAdded;
            this.ProjectExplorerListViewControlModel.ProjectManager.ProjectRemoved -= ProjectManager_ProjectRemoved;
            this.ProjectExplorerListViewControlModel.ProjectManager.ProjectOpened -= ProjectManager_ProjectOpened;
            this.ProjectExplorerListViewControlModel.ProjectManager.ProjectClosed -= ProjectManager_ProjectClosed;
            this.ProjectExplorerListViewControlModel.ProjectManager.ProjectDirtyChanged -= ProjectManager_ProjectDirtyChanged;
            ((ProjectManagerBase)(object)this.ProjectExplorerListViewControlModel.ProjectManager).ProjectOpenCanceled -= ProjectManager_ProjectOpenCanceled;
            this.ProjectExplorerListViewControlModel.ApplicationEventChannel.ApplicationChanged -= ApplicationEventChannel_ApplicationChanged;
        }

        protected override void InitializeVisually()
        {

            // The model's image list is applied to both small and large views only when it is a
            // WinForms ImageList; otherwise the list view keeps the null lists set in
            // InitializeComponent.
            if (ProjectExplorerListViewControlModel.ImageList != null
              && ProjectExplorerListViewControlModel.ImageList is ImageList)
            {

                this.listViewControlProjectExplorer.ListViewSmallImageList = (ImageList)ProjectExplorerListViewControlModel.ImageList;
                this.listViewControlProjectExplorer.ListViewLargeImageList = (ImageList)ProjectExplorerListViewControlModel.ImageList;
            }

            this.SetupToolbarIcons();

            // The Remove button and the separator before it are hidden together, so the toolbar
            // shows no doubled separator.
            if (!ProjectExplorerListViewControlModel.HasRemoveProjectButton)
            {
                toolStripButtonRemove.Visible = false;
                toolStripSeparator3.Visible = false;
            }
        }

        protected override void InitializeText()
        {
            // Tooltips are read from TextManager by key; the Save tooltip uses the same
            // "saveProject" text as the context menu's Save item.
            this.toolStripButtonAdd.ToolTipText = TextManager.Current["tooltipAddProject"];
            this.toolStripButtonOpen.ToolTipText = TextManager.Current["tooltipOpenExistingProject"];
            this.toolStripButtonClose.ToolTipText = TextManager.Current["tooltipCloseProject"];
            this.toolStripButtonRemove.ToolTipText = TextManager.Current["toolTipRemoveProject"];
            this.toolStripButtonMakeCurrent.ToolTipText = TextManager.Current["tooltipCurrentProject"];
            this.toolStripButtonSave.ToolTipText = TextManager.Current["saveProject"];
            this.toolStripButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];
        }
        #region Project Event Channel Handlers
        protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
        {
            base.HandleProjectEventChannel_ProjectOpened(sender, e);
            // Every project channel event recomputes the buttons for the current selection and
            // then enables the toolbar and the control.
            SetupToolbarState();
            RefreshControls(true);
        }

        protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
        {
            base.HandleProjectEventChannel_ProjectChanged(sender, e);
            SetupToolbarState();
            RefreshControls(true);
        }

        protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
        {
            base.HandleProjectEventChannel_ProjectClosed(sender, e);
            SetupToolbarState();
            RefreshControls(true);
        }
        #endregion
        #endregion

        #region Private UI Methods
        /// <summary>
        /// Toggles both the toolbar and the whole user control, so while disabled neither the list
        /// nor the buttons take input.
        /// </summary>
        protected override void RefreshControls(bool enabled)
        {
            toolStripProjectExplorer.Enabled = enabled;
            this.Enabled = enabled;
        }


        private void SetupToolbarState()
        {
            int position = ProjectExplorerListViewControlModel.ProjectExplorerListViewModel.Position;

            // Position -1 means nothing is selected, and any position past the last project is
            // treated the same way. For example, with 3 projects, positions 0 to 2 are valid and
            // position 3 disables Open, Close, Remove, Make Current and Save. Add and Help are
            // never changed here.
            if (ProjectExplorerListViewControlModel.ProjectExplorerListViewModel.Position == -1
              || position > ProjectExplorerListViewControlModel.ProjectManager.Count - 1)
            {
                toolStripButtonOpen.Enabled = false;
                toolStripButtonClose.Enabled = false;
                toolStripButtonRemove.Enabled = false;
                toolStripButtonMakeCurrent.Enabled = false;
                toolStripButtonSave.Enabled = false;
                return;
            }

            // The list position indexes ProjectManager.Projects directly, so row n of the list
            // must be project n of the manager.
            IProject selectedProject = (IProject)ProjectExplorerListViewControlModel.ProjectManager.Projects[position];
            IProject currentProject = ProjectExplorerListViewControlModel.ProjectManager.CurrentProject;

            // Open and Close are mutually exclusive. Save follows the dirty flag, and Make Current
            // needs an open project that is not already the current one (compared by reference).
            toolStripButtonOpen.Enabled = !selectedProject.IsOpen;
            toolStripButtonClose.Enabled = selectedProject.IsOpen;
            toolStripButtonSave.Enabled = selectedProject.IsDirty;
            toolStripButtonRemove.Enabled = true;
            toolStripButtonMakeCurrent.Enabled = selectedProject.IsOpen && selectedProject != currentProject;
        }

        /// <summary>
        /// Builds the toolbar image list from named icon resources. A lookup that returns null is
        /// skipped, which moves every later image one slot down. The fixed indexes below hold only
        /// when all eight lookups return an icon.
        /// </summary>
        private void SetupToolbarIcons()
        {
            // Ensures the new ImageList has an owning container so that Dispose releases it.
            if (components == null)
            {
                components = new Container(); ;
            }
            ImageList imageList = new ImageList(components);
            object resource = null;

            resource = GraphicResourceManager.Current["projectadd"];
            if (resource != null)
                imageList.Images.Add((System.Drawing.Icon)resource);

            resource = GraphicResourceManager.Current["projectopen"];
            if (resource != null)
                imageList.Images.Add((System.Drawing.Icon)resource);

            resource = GraphicResourceManager.Current["projectclose"];
            if (resource != null)
                imageList.Images.Add((System.Drawing.Icon)resource);

            resource = GraphicResourceManager.Current["projectsave"];
            if (resource != null)
                imageList.Images.Add((System.Drawing.Icon)resource);

            resource = GraphicResourceManager.Current["projectcurrent"];
            if (resource != null)
                imageList.Images.Add((System.Drawing.Icon)resource);

            resource = GraphicResourceManager.Current["help"];
            if (resource != null)
                imageList.Images.Add((System.Drawing.Icon)resource);

            resource = GraphicResourceManager.Current["remove"];
            if (resource != null)
                imageList.Images.Add((System.Drawing.Icon)resource);

            // "projectsave" is added twice, at slots 3 and 7; Save uses slot 7, and no button uses
            // slot 3.
            resource = GraphicResourceManager.Current["projectsave"];
            if (resource != null)
                imageList.Images.Add((System.Drawing.Icon)resource);

            this.toolStripProjectExplorer.ImageList = imageList;

            // Mapping when all icons load: 0 add, 1 open, 2 close, 4 current, 5 help, 6 remove, 7
            // save.
            this.toolStripButtonAdd.ImageIndex = 0;
            this.toolStripButtonOpen.ImageIndex = 1;
            this.toolStripButtonClose.ImageIndex = 2;
            this.toolStripButtonMakeCurrent.ImageIndex = 4;
            this.toolStripButtonHelp.ImageIndex = 5;
            this.toolStripButtonRemove.ImageIndex = 6;
            this.toolStripButtonSave.ImageIndex = 7;
        }

        /// <summary>
        /// Returns true when the add must be cancelled. With no subscribers Cancel stays false, so
        /// the add proceeds. Subscribers receive a new object as sender, not this control.
        /// </summary>
        private bool OnProjectAdding()
        {
            CancelEventArgs cea = new CancelEventArgs();

            if (ProjectAdding != null)
            {
                ProjectAdding(new object(), cea);
            }

            return cea.Cancel;
        }

        private void StartAnimation(string currentTask)
        {
            // The wait animation is attached to whatever form is active at the moment of the call.
            AnimationFormManager.Current.StartAnimation(currentTask, System.Windows.Forms.Form.ActiveForm);
        }

        private void StopAnimation()
        {
            AnimationFormManager.Current.StopAnimation();
        }

        private bool IsLockedDown
        {
            // Tracks whether an application lock is in force, so that lock and unlock pass the
            // opposite value to RefreshControls.
            get
            {
                return m_boolIsLockedDown;
            }
            set
            {
                m_boolIsLockedDown = value;
            }
        }
        #endregion


        #region Private Event Handlers
        //
        // ListView
        //
        private void listViewControlProjectExplorer_SelectionEdited(object aobject, SelectionEditedEventArgs e)
        {
            // Edits inside the list are only forwarded as an active-selection notification; button
            // states are not recomputed here.
            NotifyActiveSelectionEdited();
        }

        private void listViewControlProjectExplorer_PositionChanged(object aobject, PositionEventArgs apea)
        {
            // A new selection is announced first, and then the buttons are recomputed for the
            // newly selected project.
            this.NotifyActiveSelectionChanged();
            SetupToolbarState();
        }
        //
        // Toolbar
        //

        private void toolStripProjectExplorer_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Every toolbar button has a string Tag set in InitializeComponent. An item without a
            // Tag yields null, which matches no case and does nothing.
            string toolClicked = (string)e.ClickedItem.Tag;

            switch (toolClicked)
            {
                // The Add button is a drop-down, so its work happens in the Click handlers of its
                // drop-down items, not here.
                case "Add":
                    break;

                case "Open":
                    this.HandleOpenProject(sender, System.EventArgs.Empty);
                    break;

                case "Close":
                    this.HandleCloseProject(sender, System.EventArgs.Empty);
                    break;

                case "Save":
                    // The finally block stops the wait animation even when saving throws.
                    StartAnimation(TextManager.Current["PleaseWait"]);
                    try
                    {
                        this.HandleSaveProject(sender, System.EventArgs.Empty);
                    }
                    finally
                    {
                        StopAnimation();
                    }
                    break;

                case "MakeCurrent":
                    this.HandleMakeCurrent(sender, System.EventArgs.Empty);
                    break;

                case "Help":
                    // Opens help topic 40026, the same id registered in InitializeBindings.
                    HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, 40026);
                    break;

                case "Remove":
                    this.HandleRemoveProject(sender, System.EventArgs.Empty);
                    break;
            }
        }

        //
        // Item Menus
        //
        private void HandleOpenProject(object aobject, EventArgs e)
        {
            // The wait cursor is shown only for the duration of the model call.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            this.ProjectExplorerListViewControlModel.OpenProjectAtPosition(this.listViewControlProjectExplorer.ListViewModel.Position);
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        private void HandleCloseProject(object aobject, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            this.ProjectExplorerListViewControlModel.CloseProjectAtPosition(this.listViewControlProjectExplorer.ListViewModel.Position);
            Cursor.Current = Cursors.Default;
        }

        private void HandleRemoveProject(object aobject, EventArgs e)
        {
            // Removal happens only after the user answers Yes. The model call takes no position,
            // so the model itself picks the project to remove.
            if (DialogResult.Yes == MessageBoxLibrary.ShowQuestion(this, TextManager.Current["projectManagerRemoveConfirmationMessage"], this.ProjectExplorerListViewControlModel.ApplicationDescription.Label, MessageBoxDefaultButton.Button1))
            {
                this.ProjectExplorerListViewControlModel.RemoveProjectAtPosition();
            }
        }

        private void HandleSaveProject(object aobject, EventArgs e)
        {
            // SaveProject takes no position; the model decides which project is saved.
            ProjectExplorerListViewControlModel.SaveProject();
        }

        private void HandleMakeCurrent(object aobject, EventArgs e)
        {
            this.ProjectExplorerListViewControlModel.MakeProjectCurrentAtPosition(this.listViewControlProjectExplorer.ListViewModel.Position);
        }

        private void menuItemAddNewProject_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = this.ProjectExplorerListViewControlModel.NewSaveFileDialog();

            // Because of short-circuit evaluation, ProjectAdding is raised only after the dialog
            // returns OK; a cancelled dialog raises nothing.
            if ((saveFileDialog.ShowDialog(this) == DialogResult.OK) && !OnProjectAdding())
            {
                this.ProjectExplorerListViewControlModel.NewProject(saveFileDialog.FileName);
            }
        }

        private void menuItemAddExistingProject_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = this.ProjectExplorerListViewControlModel.NewOpenFileDialog();

            if ((openFileDialog.ShowDialog(this) == DialogResult.OK) && !OnProjectAdding())
            {
                // Adds the chosen file and then selects, opens and makes current the last row. For
                // example, with 2 projects the new one is expected at index 2: Position becomes 2,
                // project 2 is opened and then made current. This relies on the added project
                // appearing last in the list view model, which is the same object as the list view
                // control's ListViewModel.
                this.ProjectExplorerListViewControlModel.AddProject(openFileDialog.FileName);
                this.ProjectExplorerListViewControlModel.ProjectExplorerListViewModel.Position = this.ProjectExplorerListViewControlModel.ProjectExplorerListViewModel.Count - 1;
                this.ProjectExplorerListViewControlModel.OpenProjectAtPosition(this.listViewControlProjectExplorer.ListViewModel.Count - 1);
                this.ProjectExplorerListViewControlModel.MakeProjectCurrentAtPosition(this.listViewControlProjectExplorer.ListViewModel.Position);
            }
        }
        #endregion
        #region Event Handlers

        /// <summary>
        /// Each item is inserted at index 0, so the last one inserted ends up on top. For example,
        /// with Open and Save enabled and existing items present, the final order from the top is
        /// Make Current, separator, Save, Open, separator, then the original items. Make Current is
        /// always added but mirrors its button's enabled state. Outside subscribers see the
        /// completed menu.
        /// </summary>
        private void listViewControlProjectExplorer_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            MenuItem menuItem = null;

            if (this.toolStripButtonClose.Enabled || this.toolStripButtonOpen.Enabled)
            {
                if (e.ContextMenu.MenuItems.Count > 0)
                {
                    e.ContextMenu.MenuItems.Add(0, new MenuItem("-"));
                }
            }

            if (this.toolStripButtonOpen.Enabled)
            {
                menuItem = new MenuItem(TextManager.Current["tooltipOpenExistingProject"], new System.EventHandler(this.HandleOpenProject));
                e.ContextMenu.MenuItems.Add(0, menuItem);
            }

            if (this.toolStripButtonClose.Enabled)
            {
                menuItem = new MenuItem(TextManager.Current["tooltipCloseProject"], new System.EventHandler(this.HandleCloseProject));
                e.ContextMenu.MenuItems.Add(0, menuItem);
            }

            if (this.toolStripButtonSave.Enabled)
            {
                menuItem = new MenuItem(TextManager.Current["saveProject"], new System.EventHandler(this.HandleSaveProject));
                e.ContextMenu.MenuItems.Add(0, menuItem);
            }

            e.ContextMenu.MenuItems.Add(0, new MenuItem("-"));

            menuItem = new MenuItem(TextManager.Current["tooltipCurrentProject"], new System.EventHandler(this.HandleMakeCurrent));
            menuItem.Enabled = this.toolStripButtonMakeCurrent.Enabled;
            e.ContextMenu.MenuItems.Add(0, menuItem);

            if (MenuRequested != null)
            {
                MenuRequested(aobject, e);
            }
        }

        /// <summary>
        /// The change type string is not used; any qualifying change simply refreshes the list.
        /// </summary>
        private void HandleConnectClientApplicationChangedEvent(string changeType)
        {
            ProjectExplorerListViewControlModel.ProjectExplorerListViewModel.Refresh();
        }

        //Project Manager
        private void ProjectManager_ProjectAdded(object aobject, ProjectEventArgs apea)
        {
            // Adding, removing, opening or closing a project changes the rows or their state, so
            // the whole list view model is refreshed.
            ProjectExplorerListViewControlModel.ProjectExplorerListViewModel.Refresh();
        }

        private void ProjectManager_ProjectRemoved(object aobject, ProjectEventArgs apea)
        {
            ProjectExplorerListViewControlModel.ProjectExplorerListViewModel.Refresh();
        }

        private void ProjectManager_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            ProjectExplorerListViewControlModel.ProjectExplorerListViewModel.Refresh();
        }

        private void ProjectManager_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            ProjectExplorerListViewControlModel.ProjectExplorerListViewModel.Refresh();
        }

        private void ProjectManager_ProjectDirtyChanged(object aobject, ProjectEventArgs apea)
        {
            // A dirty change only alters a row's image, so only images are refreshed, and the
            // buttons are recomputed so that Save tracks the dirty flag.
            ProjectExplorerListViewControlModel.ProjectExplorerListViewModel.RefreshImage();
            SetupToolbarState();
        }

        private void ProjectManager_ProjectOpenCanceled(object aobject, ProjectEventArgs apea)
        {
            // The model handles the cancelled project before the list is refreshed, so the refresh
            // shows the state after the model has handled it.
            ProjectExplorerListViewControlModel.HandleOpenCanceled(apea.Project);
            ProjectExplorerListViewControlModel.ProjectExplorerListViewModel.Refresh();
        }

        protected override void HandleApplicationLock(object sender, ApplicationLockEventArgs e)
        {
            // Lock and unlock record the state and pass its opposite to RefreshControls, disabling
            // or enabling the toolbar and the control.
            IsLockedDown = true;
            RefreshControls(!IsLockedDown);
        }

        protected override void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e)
        {
            IsLockedDown = false;
            RefreshControls(!IsLockedDown);
        }
        //Application
        private void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea)
        {
            // Only report generation and connect-client sub-project or scenario changes refresh
            // the list; all other change types are ignored.
            switch (aaea.ChangeType)
            {
                case ApplicationChangeType.BeginReportGeneration:
                case ApplicationChangeType.EndReportGeneration:
                case ApplicationChangeType.ConnectClientSubProjectAdded:
                case ApplicationChangeType.ConnectClientSubProjectRemoved:
                case ApplicationChangeType.ConnectClientScenarioAdded:
                case ApplicationChangeType.ConnectClientScenarioRemoved:
                    // When the event arrives off the UI thread, BeginInvoke queues the refresh on
                    // the control's thread without waiting for it; on the UI thread it runs at
                    // once.
                    if (InvokeRequired)
                    {
                        BeginInvoke(new Action<string>(this.HandleConnectClientApplicationChangedEvent), new object[] { aaea.ChangeType.ToString() });
                    }
                    else
                    {
                        HandleConnectClientApplicationChangedEvent(aaea.ChangeType.ToString());
                    }
                    break;
            }
        }

        #endregion

    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
}
