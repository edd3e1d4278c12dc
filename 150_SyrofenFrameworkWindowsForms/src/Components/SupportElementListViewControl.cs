using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Composite control; most commands act on the list model's current Position, where -1 means no
	/// current item.
	/// </summary>
	public class SupportElementListViewControl : SyrofenUserControl
	{
		/// <summary>
		/// The designer layout is built first. IncludeEditContextMenuItem then defaults to true, so
		/// an Edit entry can appear in the item context menu when CanEditDelegate and IsEditable
		/// also allow it.
		/// </summary>
		public SupportElementListViewControl()
		{
			InitializeComponent();
			IncludeEditContextMenuItem = true;
		}

		/// <summary>
		/// Disposes the control model and the designer container only on an explicit dispose, not
		/// from the finalizer, and then lets the base class finish.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ((UserControlModel != null)) UserControlModel.Dispose();
				if (components != null) components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Visual Items
		private ListViewControl listViewControlSupportElementManager;
		private System.Windows.Forms.ContextMenu contextMenuCompute;
		private System.Windows.Forms.MenuItem menuItemComputeCompute;
		private System.Windows.Forms.MenuItem menuItemComputeBatchCompute;
		private System.Windows.Forms.MenuItem menuItemComputeValidate;
		private System.Windows.Forms.ToolStrip toolStripSupportElementManager;
		private System.Windows.Forms.ToolStripButton toolStripButtonAdd;
		private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.ToolStripButton toolStripButtonRename;
		private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonCompute;
		private System.Windows.Forms.ToolStripButton toolStripButtonReport;
		private System.Windows.Forms.ToolStripButton toolStripButtonGraph;
		private System.Windows.Forms.ToolStripButton toolStripButtonImport;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonSynchronize;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonAdd;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemValidate;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCompute;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemComputeAll;
		private System.Windows.Forms.ToolStripButton toolStripButtonSelectInDrawing;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		/// <summary>
		/// Created by whichever of InitializeBindings or InitializeVisually runs first. It owns the
		/// image lists built there, so they are disposed together with the control.
		/// </summary>
		private System.ComponentModel.Container components;
		#endregion

		#region Fields
		private bool m_boolIsSynchronizableObject;
		private bool m_boolIsReportable;
		private bool m_boolIsGraphable;
		/// <summary>
		/// Drop-down whose items are moved onto the Add drop-down button in InitializeBindings. It
		/// is null unless the two-argument LoadUserControl was used.
		/// </summary>
		private System.Windows.Forms.ToolStripDropDown m_insertcontextmenu;
		private bool m_boolIsEditable;
		/// <summary>
		/// Asked with a list position whether that element may be edited. While it is null, editing
		/// is never offered or forwarded.
		/// </summary>
		private CanEditDelegate m_delegateCanEdit;
		private bool m_boolIsDuplicable;
		private bool m_boolClearContextMenu = true;
		private bool m_boolSupportsBatchLibraryImport;
		private bool m_boolSupportsSelectInDrawing;
		/// <summary>
		/// Passed through to the list model when elements are selected in the drawing. It is set
		/// only by EnableSelectionInteraction.
		/// </summary>
		private ISelectionInteraction m_selectionInteraction;
		#endregion //Fields

		#region Events
		public event PositionChangeHandler PositionChanged;
		public event ItemsChangedEventHandler ItemsChanged;
		public event Framework.Support.FormatChangeHandler FormatChanged;
		public event EventHandler ReportClicked;
		public event EventHandler ToolbarClicked;
		/// <summary>
		/// Raised with the new item's list position as the sender and empty event args.
		/// </summary>
		public event EventHandler NewClicked;
		/// <summary>
		/// Handlers return an argument array that the Graph command passes on to the model's
		/// ShowGraph.
		/// </summary>
		public event GraphClickedHandler GraphClicked;
		public event EventHandler SynchronizationStarted;
		public event EventHandler SynchronizationExecuted;
		[Category("Syrofen")]
		public event SelectionEditedEventHandler SelectionEdited;
		public event EventHandler DuplicateClicked;
		public event EventHandler DuplicateCompleted;
		public event EventHandler HelpClicked;
		public event ListViewControlMenuRequestedHandler ComputeMenuRequested;
		public event EventHandler ComputeClicked;
		public event EventHandler ComputeCompleted;
		public event EventHandler ImportClicked;
        public event ElementSelectedDelegate ElementsSelected;
		#endregion //Events

		#region Properties
		public CanEditDelegate CanEditDelegate
		{
			get { return m_delegateCanEdit; }
			set { m_delegateCanEdit = value; }
		}

        public bool IncludeEditContextMenuItem { get; set; }


		public ListViewControl ListViewControl
		{
			get { return listViewControlSupportElementManager; }
		}

		public bool IsSynchronizableObject
		{
			get { return m_boolIsSynchronizableObject; }
			set { m_boolIsSynchronizableObject = value; }
		}

		public bool IsReportable
		{
			get { return m_boolIsReportable; }
			set { m_boolIsReportable = value; }
		}

		/// <summary>
		/// The setter also enables or disables the button right away. SetupToolbar later overwrites
		/// Enabled with the item count ANDed with this flag.
		/// </summary>
		public bool IsGraphable
		{
			get { return m_boolIsGraphable; }
			set
			{
				toolStripButtonGraph.Enabled = value;
				m_boolIsGraphable = value;
			}
		}

		public bool IsDuplicable
		{
			get { return m_boolIsDuplicable; }
			set
			{
				toolStripButtonDuplicate.Enabled = value;
				m_boolIsDuplicable = value;
			}
		}

		public bool IsEditable
		{
			get { return m_boolIsEditable; }
			set { m_boolIsEditable = value; }
		}

		public bool ClearContextMenu
		{
			get { return m_boolClearContextMenu; }
			set { m_boolClearContextMenu = value; }
		}

		public bool SupportsBatchLibraryImport
		{
			get { return m_boolSupportsBatchLibraryImport; }
			set { m_boolSupportsBatchLibraryImport = value; }
		}

		/// <summary>
		/// Stored directly as the compute split button's visibility rather than in a field.
		/// SetupToolbar reads it back when deciding whether the button is enabled.
		/// </summary>
		public bool SupportsComputations
		{
			get { return toolStripSplitButtonCompute.Visible; }
			set { toolStripSplitButtonCompute.Visible = value; }
		}

		/// <summary>
		/// Keeps the help button and the separator before it shown or hidden together.
		/// </summary>
		public bool SupportsHelpButton
		{
			get { return toolStripButtonHelp.Visible; }
			set
			{
				toolStripSeparator2.Visible = value;
				toolStripButtonHelp.Visible = value;
			}
		}

		public bool SupportsImport
		{
			get { return toolStripButtonImport.Visible; }
			set { toolStripButtonImport.Visible = value; }
		}

	    /// <summary>
	    /// There is no setter. The value becomes true only through EnableSelectionInteraction,
	    /// which must run before InitializeVisually for the button and its separator to be shown.
	    /// </summary>
	    public bool SupportsSelectInDrawing
	    {
            get { return m_boolSupportsSelectInDrawing; }
	    }
		#endregion //Properties

		#region Methods

		/// <summary>
		/// Turns on the select-in-drawing feature and keeps the interaction object that
		/// SelectElementsInDrawing hands to the list model.
		/// </summary>
		public void EnableSelectionInteraction(ISelectionInteraction selectionInteraction)
		{
		    m_boolSupportsSelectInDrawing = true;
            m_selectionInteraction = selectionInteraction;
		}

		#region Report Methods
		/// <summary>
		/// The toolbar is disabled and a wait cursor shown while the report is built. The finally
		/// block restores both even if a ReportClicked handler or the model throws.
		/// </summary>
		public void ShowDetailedReport()
		{
			DisableToolbar(true);

			try 
			{
				OnReportClicked();

				// A temporary Graphics from this control gives the model a text-measuring
				// function. It is disposed when the using block ends, so the model should measure
				// only inside ShowDetailedReport.
				using (Graphics g = CreateGraphics())
				{
					ListViewControlModel.MeasureStringDelegate = g.MeasureString;
					ListViewControlModel.ShowDetailedReport(ListViewControlModel.ListViewEditorModel.Position);
				}
			}
			finally
			{
				EnableToolbar(true);
			}
		}

        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);
        }
        #endregion //Report Methods

        /// <summary>
        /// Stores the insert menu before loading so that InsertContextMenu already returns it when
        /// the bindings are initialized.
        /// </summary>
        public void LoadUserControl(SyrofenContainerControlModel acontrolmodelContainerControl, ToolStripDropDown ainsertcontextmenu)
        {
            m_insertcontextmenu = ainsertcontextmenu;
            LoadUserControl(acontrolmodelContainerControl);
        }

        #region Disable Toolbar Methods
        /// <summary>
        /// Disabling the whole ToolStrip blocks every toolbar command at once. Cursor.Current sets
        /// the wait cursor only when asked.
        /// </summary>
        public void DisableToolbar(bool updateCurrentCursor)
        {
            toolStripSupportElementManager.Enabled = false;
            if (updateCurrentCursor)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
        }

        public void EnableToolbar(bool updateCurrentCursor)
        {
            toolStripSupportElementManager.Enabled = true;
            if (updateCurrentCursor)
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Sends the indices of the selected list rows to the model and returns how many elements
        /// it reports selected. The result is 0 when the list model does not implement
        /// ISelectableInDrawingListViewEditorModel. The control's own cursor is reset in finally.
        /// </summary>
        public int SelectElementsInDrawing()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                int count = 0;

                if (this.ListViewControl.ListViewModel is ISelectableInDrawingListViewEditorModel)
                {
                    count = (this.ListViewControl.ListViewModel as ISelectableInDrawingListViewEditorModel)
                        .SelectInDrawing(GetIndices(this.ListViewControl.ListView.SelectedItems), m_selectionInteraction);
                }

                return count;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        #endregion //Disable Toolbar Methods
        #endregion //Methods

        #region Initialization
        #region Bindings
        /// <summary>
        /// The same call builds two separate image lists, one for small icons and one for large
        /// ones, and both are owned by components.
        /// </summary>
        protected override void InitializeBindings()
		{
			if (components == null)
				components = new System.ComponentModel.Container();

			listViewControlSupportElementManager.ListViewSmallImageList = SynchronizableListViewUserControlModel.GetSynchronizationImageList(components);
			listViewControlSupportElementManager.ListViewLargeImageList = SynchronizableListViewUserControlModel.GetSynchronizationImageList(components);

			listViewControlSupportElementManager.ListViewModel = SynchronizableListViewUserControlModel.ListViewEditorModel;
			// The inner list is bound after its model is assigned, and multi-selection is turned
			// on afterwards.
			listViewControlSupportElementManager.BindToListViewModel();
			listViewControlSupportElementManager.ListView.MultiSelect = true;

			// Adding a ToolStripItem to another collection takes it out of its old owner. The
			// items are therefore copied to a list before they are moved. Looping over
			// InsertContextMenu.Items while adding would skip entries: with three items, moving
			// item 0 shifts the others down, so index 1 would then hold the original third item.
			if (null != InsertContextMenu)
			{
				IList<ToolStripItem> items = new List<ToolStripItem>(InsertContextMenu.Items.Count);

				for (int i = 0; i < InsertContextMenu.Items.Count; i++)
					items.Add(InsertContextMenu.Items[i]);

				for (int i = 0; i < items.Count; i++)
					toolStripDropDownButtonAdd.DropDownItems.Add(items[i]);

				// With an insert menu present, the drop-down Add button replaces the plain one.
				// DisplayContextMenu and the item context menu both depend on which of the two is
				// visible.
				toolStripDropDownButtonAdd.Visible = true;
				toolStripButtonAdd.Visible = false;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// The DropDownOpened subscription depends on the Add-button swap made in
		/// InitializeBindings, and DisposeEvents checks the same condition before removing it.
		/// </summary>
		protected override void InitializeEvents()
		{
            if (!toolStripButtonAdd.Visible && toolStripDropDownButtonAdd.Visible && toolStripDropDownButtonAdd.DropDown != null)
            {
			    toolStripDropDownButtonAdd.DropDownOpened += toolStripDropDownButtonAdd_DropDownOpened;
            }

            if (toolStripSplitButtonCompute.DropDown != null)
            {
                toolStripSplitButtonCompute.DropDownItemClicked += toolStripSplitButtonCompute_DropDownItemClicked;
            }

			listViewControlSupportElementManager.MenuRequested += listViewControlSupportElementManager_MenuRequested;
			listViewControlSupportElementManager.PositionChanged += supportElementListViewControl_PositionChanged;
			listViewControlSupportElementManager.FormatChanged += listViewControlSupportElementManager_FormatChanged;
			listViewControlSupportElementManager.ItemsChanged += listViewControlSupportElementManager_ItemsChanged;
		}
		#endregion

		#region Text
		/// <summary>
		/// Tooltips and compute menu captions come from TextManager keys, so they follow the
		/// current language resources.
		/// </summary>
		protected override void InitializeText()
		{
			toolStripButtonAdd.ToolTipText = TextManager.Current["tooltipNew"];
			toolStripButtonDelete.ToolTipText = TextManager.Current["tooltipDelete"];
			toolStripButtonRename.ToolTipText = TextManager.Current["tooltipRename"];
			toolStripButtonReport.ToolTipText = TextManager.Current["tooltipReport"];
			toolStripButtonGraph.ToolTipText = TextManager.Current["tooltipGraph"];
			toolStripButtonImport.ToolTipText = TextManager.Current["tooltipImport"];
			toolStripDropDownButtonSynchronize.ToolTipText = TextManager.Current["tooltipSynchronize"];
			toolStripButtonDuplicate.ToolTipText = TextManager.Current["tooltipDuplicate"];
			toolStripButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];

			toolStripMenuItemValidate.Text = TextManager.Current["ValidateMenuItem"];
			toolStripMenuItemCompute.Text = TextManager.Current["ComputeMenuItem"];
			toolStripMenuItemComputeAll.Text = TextManager.Current["ComputeAllMenuItem"];
            toolStripButtonSelectInDrawing.ToolTipText = TextManager.Current["Selection_SelectInDrawing"];
		}
		#endregion

		#region Visual
		/// <summary>
		/// Images are added in a fixed order and the buttons refer to them by position: new 0,
		/// delete 1, rename 2, report 3, graph 4, engineeringlibrary 5, copy 6, compute 7, help 8,
		/// import 9, selectindrawing 10. Adding or moving an icon means updating the ImageIndex
		/// values below.
		/// </summary>
		protected override void InitializeVisually()
		{
			if (components == null)
			{
				components = new System.ComponentModel.Container();
			}

			ImageList imageList = new ImageList(components);
			Icon icon = null;

			icon = (Icon)GraphicResourceManager.Current["new"];
			imageList.Images.Add(icon);
			icon = (Icon)GraphicResourceManager.Current["delete"];
			imageList.Images.Add(icon);
			icon = (Icon)GraphicResourceManager.Current["rename"];
			imageList.Images.Add(icon);
			icon = (Icon)GraphicResourceManager.Current["report"];
			imageList.Images.Add(icon);
			icon = (Icon)GraphicResourceManager.Current["graph"];
			imageList.Images.Add(icon);
			icon = (Icon)GraphicResourceManager.Current["engineeringlibrary"];
			imageList.Images.Add(icon);
			icon = (Icon)GraphicResourceManager.Current["copy"];
			imageList.Images.Add(icon);
			icon = (Icon)GraphicResourceManager.Current["compute"];
			imageList.Images.Add(icon);
			icon = (Icon)GraphicResourceManager.Current["help"];
			imageList.Images.Add(icon);
			icon = (Icon)GraphicResourceManager.Current["import"];
			imageList.Images.Add(icon);
            icon = (Icon)GraphicResourceManager.Current["selectindrawing"];
            imageList.Images.Add(icon);

			this.toolStripSupportElementManager.ImageList = imageList;

			toolStripButtonAdd.ImageIndex = 0;
			toolStripDropDownButtonAdd.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonRename.ImageIndex = 2;
			toolStripButtonReport.ImageIndex = 3;
			toolStripButtonGraph.ImageIndex = 4;
			toolStripSplitButtonCompute.ImageIndex = 7;
			toolStripDropDownButtonSynchronize.ImageIndex = 5;
			toolStripButtonDuplicate.ImageIndex = 6;
			toolStripButtonHelp.ImageIndex = 8;
			toolStripButtonImport.ImageIndex = 9;
            toolStripButtonSelectInDrawing.ImageIndex = 10;

			// Visibility is decided once from the flags as they stand at this point. Later changes
			// to IsReportable or IsSynchronizableObject do not show or hide these buttons.
			toolStripButtonReport.Visible = IsReportable;
			toolStripButtonGraph.Visible = IsGraphable;
			toolStripSeparator1.Visible = IsSynchronizableObject;
			toolStripDropDownButtonSynchronize.Visible = IsSynchronizableObject;
			toolStripButtonDuplicate.Visible = IsDuplicable;
			toolStripSeparator2.Visible = SupportsHelpButton;
			toolStripButtonHelp.Visible = SupportsHelpButton;
		    toolStripButtonSelectInDrawing.Visible = SupportsSelectInDrawing;
		    toolStripSeparator3.Visible = SupportsSelectInDrawing;

			// The synchronize menu must exist before SetupToolbar, which indexes into its items.
			toolStripDropDownButtonSynchronize.DropDown = CreateSynchronizeMenu();

			SetupToolbar();
		}
		#endregion
		#endregion //Initialization

		#region Disposal
		/// <summary>
		/// Removes the subscriptions that InitializeEvents added to the inner list. The Add
		/// drop-down handler is removed under the same visibility condition used when it was
		/// attached.
		/// </summary>
		protected override void DisposeEvents()
		{
			listViewControlSupportElementManager.PositionChanged -= supportElementListViewControl_PositionChanged;
			listViewControlSupportElementManager.FormatChanged -= listViewControlSupportElementManager_FormatChanged;
			listViewControlSupportElementManager.ItemsChanged -= listViewControlSupportElementManager_ItemsChanged;

            if (!toolStripButtonAdd.Visible && toolStripDropDownButtonAdd.Visible && toolStripDropDownButtonAdd.DropDown != null)
            {
			    toolStripDropDownButtonAdd.DropDownOpened -= toolStripDropDownButtonAdd_DropDownOpened;
            }

			base.DisposeEvents();
		}
		#endregion //Disposal

		protected override void RefreshBoundControls()
		{
			base.RefreshBoundControls();
		}

		#region Component Designer

		/// <summary>
		/// Designer-generated layout. The Tag strings given to the toolbar buttons are the keys
		/// toolStripSupportElementManager_ItemClicked switches on, and the three compute drop-down
		/// items share the Click handlers of the older context-menu items.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupportElementListViewControl));
            this.listViewControlSupportElementManager = new ListViewControl();
            this.contextMenuCompute = new System.Windows.Forms.ContextMenu();
            this.menuItemComputeValidate = new System.Windows.Forms.MenuItem();
            this.menuItemComputeCompute = new System.Windows.Forms.MenuItem();
            this.menuItemComputeBatchCompute = new System.Windows.Forms.MenuItem();
            this.toolStripSupportElementManager = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButtonAdd = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitButtonCompute = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripMenuItemValidate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCompute = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemComputeAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonGraph = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButtonSynchronize = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSelectInDrawing = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSupportElementManager.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewControlSupportElementManager
            // 
            this.listViewControlSupportElementManager.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlSupportElementManager.CanEditDelegate = null;
            resources.ApplyResources(this.listViewControlSupportElementManager, "listViewControlSupportElementManager");
            this.listViewControlSupportElementManager.IncludeEditContextMenuItem = true;
            this.listViewControlSupportElementManager.ListViewLargeImageList = null;
            this.listViewControlSupportElementManager.ListViewModel = null;
            this.listViewControlSupportElementManager.ListViewSmallImageList = null;
            this.listViewControlSupportElementManager.Name = "listViewControlSupportElementManager";
            this.listViewControlSupportElementManager.OverrideDoubleClick = false;
            this.listViewControlSupportElementManager.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlSupportElementManager, ((bool)(resources.GetObject("listViewControlSupportElementManager.ShowHelp"))));
            this.listViewControlSupportElementManager.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.listViewControlSupportElementManager_SelectionEdited);
            this.listViewControlSupportElementManager.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.listViewControlSupportElementManager_ConfirmDeleteRequested);
            // 
            // contextMenuCompute
            // 
            this.contextMenuCompute.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemComputeValidate,
            this.menuItemComputeCompute,
            this.menuItemComputeBatchCompute});
            // 
            // menuItemComputeValidate
            // 
            this.menuItemComputeValidate.Index = 0;
            resources.ApplyResources(this.menuItemComputeValidate, "menuItemComputeValidate");
            this.menuItemComputeValidate.Click += new System.EventHandler(this.menuItemComputeValidate_Click);
            // 
            // menuItemComputeCompute
            // 
            this.menuItemComputeCompute.Index = 1;
            resources.ApplyResources(this.menuItemComputeCompute, "menuItemComputeCompute");
            this.menuItemComputeCompute.Click += new System.EventHandler(this.menuItemComputeCompute_Click);
            // 
            // menuItemComputeBatchCompute
            // 
            this.menuItemComputeBatchCompute.Index = 2;
            resources.ApplyResources(this.menuItemComputeBatchCompute, "menuItemComputeBatchCompute");
            this.menuItemComputeBatchCompute.Click += new System.EventHandler(this.menuItemComputeBatchCompute_Click);
            // 
            // toolStripSupportElementManager
            // 
            this.toolStripSupportElementManager.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSupportElementManager.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAdd,
            this.toolStripDropDownButtonAdd,
            this.toolStripButtonDelete,
            this.toolStripButtonDuplicate,
            this.toolStripButtonRename,
            this.toolStripSplitButtonCompute,
            this.toolStripButtonReport,
            this.toolStripButtonGraph,
            this.toolStripButtonImport,
            this.toolStripSeparator1,
            this.toolStripDropDownButtonSynchronize,
            this.toolStripSeparator3,
            this.toolStripButtonSelectInDrawing,
            this.toolStripSeparator2,
            this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStripSupportElementManager, "toolStripSupportElementManager");
            this.toolStripSupportElementManager.Name = "toolStripSupportElementManager";
            this.toolStripSupportElementManager.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripSupportElementManager_ItemClicked);
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonAdd, "toolStripButtonAdd");
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Tag = "Add";
            // 
            // toolStripDropDownButtonAdd
            // 
            this.toolStripDropDownButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripDropDownButtonAdd, "toolStripDropDownButtonAdd");
            this.toolStripDropDownButtonAdd.Name = "toolStripDropDownButtonAdd";
            this.toolStripDropDownButtonAdd.Tag = "Add";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Tag = "Delete";
            // 
            // toolStripButtonDuplicate
            // 
            this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Tag = "Duplicate";
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Tag = "Rename";
            // 
            // toolStripSplitButtonCompute
            // 
            this.toolStripSplitButtonCompute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonCompute.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemValidate,
            this.toolStripMenuItemCompute,
            this.toolStripMenuItemComputeAll});
            resources.ApplyResources(this.toolStripSplitButtonCompute, "toolStripSplitButtonCompute");
            this.toolStripSplitButtonCompute.Name = "toolStripSplitButtonCompute";
            this.toolStripSplitButtonCompute.Tag = "Compute";
            // 
            // toolStripMenuItemValidate
            // 
            this.toolStripMenuItemValidate.Name = "toolStripMenuItemValidate";
            resources.ApplyResources(this.toolStripMenuItemValidate, "toolStripMenuItemValidate");
            this.toolStripMenuItemValidate.Click += new System.EventHandler(this.menuItemComputeValidate_Click);
            // 
            // toolStripMenuItemCompute
            // 
            this.toolStripMenuItemCompute.Name = "toolStripMenuItemCompute";
            resources.ApplyResources(this.toolStripMenuItemCompute, "toolStripMenuItemCompute");
            this.toolStripMenuItemCompute.Click += new System.EventHandler(this.menuItemComputeCompute_Click);
            // 
            // toolStripMenuItemComputeAll
            // 
            this.toolStripMenuItemComputeAll.Name = "toolStripMenuItemComputeAll";
            resources.ApplyResources(this.toolStripMenuItemComputeAll, "toolStripMenuItemComputeAll");
            this.toolStripMenuItemComputeAll.Click += new System.EventHandler(this.menuItemComputeBatchCompute_Click);
            // 
            // toolStripButtonReport
            // 
            this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
            this.toolStripButtonReport.Name = "toolStripButtonReport";
            this.toolStripButtonReport.Tag = "Report";
            // 
            // toolStripButtonGraph
            // 
            this.toolStripButtonGraph.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonGraph, "toolStripButtonGraph");
            this.toolStripButtonGraph.Name = "toolStripButtonGraph";
            this.toolStripButtonGraph.Tag = "Graph";
            // 
            // toolStripButtonImport
            // 
            this.toolStripButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonImport, "toolStripButtonImport");
            this.toolStripButtonImport.Name = "toolStripButtonImport";
            this.toolStripButtonImport.Tag = "Import";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripDropDownButtonSynchronize
            // 
            this.toolStripDropDownButtonSynchronize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripDropDownButtonSynchronize, "toolStripDropDownButtonSynchronize");
            this.toolStripDropDownButtonSynchronize.Name = "toolStripDropDownButtonSynchronize";
            this.toolStripDropDownButtonSynchronize.Tag = "Synchronize";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonSelectInDrawing
            // 
            this.toolStripButtonSelectInDrawing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSelectInDrawing, "toolStripButtonSelectInDrawing");
            this.toolStripButtonSelectInDrawing.Name = "toolStripButtonSelectInDrawing";
            this.toolStripButtonSelectInDrawing.Tag = "SelectInDrawing";
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // SupportElementListViewControl
            // 
            this.Controls.Add(this.listViewControlSupportElementManager);
            this.Controls.Add(this.toolStripSupportElementManager);
            this.Name = "SupportElementListViewControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.toolStripSupportElementManager.ResumeLayout(false);
            this.toolStripSupportElementManager.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region Event Handling Methods
		#region Helper Methods
		/// <summary>
		/// Walks up the Parent chain to the topmost control and returns it as the owner for compute
		/// and validate dialogs. For this control inside a panel on a form the result is the form.
		/// With no parent the control itself is returned.
		/// </summary>
		protected object GetOwnerWindow()
		{
			System.Windows.Forms.Control owner = this;

			while (owner != null)
			{
				if ((owner.Parent == null)) break;
				owner = owner.Parent;
			}

			return owner;
		}

        /// <summary>
        /// Turns the selected-items collection into a list of row indices, in the order the
        /// collection gives them. An empty selection yields an empty list.
        /// </summary>
        private IList<int> GetIndices(ListView.SelectedListViewItemCollection selectedListViewItemCollection)
        {
            IList<int> indices = new List<int>(selectedListViewItemCollection.Count);

            for(int i = 0; i < selectedListViewItemCollection.Count; i++)
            {
                if (selectedListViewItemCollection[i].Selected)
                {
                    indices.Add(selectedListViewItemCollection[i].Index);
                }
            }

            return indices;
        }
		#endregion //Helper Methods

		#region Context menu click event handlers
		/// <summary>
		/// Adds an item through the model, reports its position through NewClicked and puts the
		/// focused item into rename mode straight away.
		/// </summary>
		private void HandleClickMenuNew(object sender, EventArgs e)
		{
			int position = SynchronizableListViewUserControlModel.ListViewEditorModel.AddNew();
			OnNewClicked(position);
			listViewControlSupportElementManager.RenameFocusedItem();
		}

		/// <summary>
		/// Unlike the double-click path in listViewControlSupportElementManager_SelectionEdited,
		/// this handler does not check CanEditDelegate itself. It relies on the menu entry being
		/// added only when editing is allowed, and it passes the menu item as the sender.
		/// </summary>
		private void HandleClickMenuEdit(object aobject, EventArgs e)
		{
			if (SelectionEdited != null)
				SelectionEdited(aobject, new SelectionEditedEventArgs(listViewControlSupportElementManager.ListViewModel.Position));
		}

		private void HandleClickMenuDelete(object sender, EventArgs e)
		{
			listViewControlSupportElementManager.DeleteSelectedItems();
		}

		private void HandleClickMenuRename(object sender, EventArgs e)
		{
			listViewControlSupportElementManager.RenameFocusedItem();
		}

		/// <summary>
		/// A Position of -1 means no current item, and then nothing is reported.
		/// </summary>
		private void HandleClickMenuReport(object sender, EventArgs e)
		{
			if (ListViewControl.ListViewModel.Position > -1)
			{
				ShowDetailedReport();
			}
		}

		/// <summary>
		/// The list model is cast through object to the element editor base type so that the
		/// current element can be copied by its id. The copy then goes into rename mode.
		/// </summary>
		private void HandleClickMenuDuplicate(object sender, EventArgs e)
		{
			if (ListViewControl.ListViewModel.Position > -1)
			{
				OnDuplicateClicked();
				DomainElementEditorModelBase editorModel = (DomainElementEditorModelBase)(object)ListViewControl.ListViewModel;
				editorModel.Copy(editorModel.ElementId);
				listViewControlSupportElementManager.RenameFocusedItem();
				OnDuplicateCompleted();
			}
		}
		#endregion //Context Menu Click Event Handlers

		#region Event Invocation
		private void OnReportClicked()
		{
			if (ReportClicked != null) ReportClicked(this, EventArgs.Empty);
		}

		private void OnSynchronizationStarted()
		{
			if (SynchronizationStarted != null) SynchronizationStarted(this, EventArgs.Empty);
		}

		private void OnSynchronizationExecuted()
		{
			if (SynchronizationExecuted != null) SynchronizationExecuted(this, EventArgs.Empty);
		}

		private void OnToolbarClicked()
		{
			if (ToolbarClicked != null) ToolbarClicked(this, EventArgs.Empty);
		}


		private void OnNewClicked(int position)
		{
			if (NewClicked != null) NewClicked(position, EventArgs.Empty);
		}

		/// <summary>
		/// Returns the handler's argument array, or null when nobody is subscribed. ShowGraph
		/// receives whichever of the two it gets.
		/// </summary>
		private object[] OnGraphClicked()
		{
			if (GraphClicked != null) return GraphClicked(this, EventArgs.Empty);
			return null;
		}

		private void OnDuplicateClicked()
		{
			if (DuplicateClicked != null) DuplicateClicked(this, EventArgs.Empty);
		}

		private void OnDuplicateCompleted()
		{
			if (DuplicateCompleted != null) DuplicateCompleted(this, EventArgs.Empty);
		}

		private void OnHelpClicked()
		{
			if (HelpClicked != null) HelpClicked(this, EventArgs.Empty);
		}

		private void OnPositionChanged(PositionEventArgs e)
		{
			if (PositionChanged != null) PositionChanged(this, e);
		}

		private void OnItemsChanged(ItemsChangedEventArgs e)
		{
			if (ItemsChanged != null) ItemsChanged(this, e);
		}

		private void OnFormatChanged(Framework.Support.FormatChangeEventArgs e)
		{
			if (FormatChanged != null) FormatChanged(this, e);
		}

		private void OnImportClicked()
		{
			if (ImportClicked != null) ImportClicked(this, EventArgs.Empty);
		}

	    private void OnElementsSelected(int count)
	    {
            if (ElementsSelected != null) 
            {
                ElementsSelected(count);
            }
	    }

		#endregion //Event Invocation

		#region Toolbar Methods
		/// <summary>
		/// Delete, Rename and the optional commands need at least one item. Synchronize menu
		/// indices follow CreateSynchronizeMenu: 0 browse, 1 separator, 2 synchronize from, 3
		/// synchronize to, 4 import, 5 export, 6 connect. Browse is always enabled, 2 and 3 also
		/// need a connected support element, 5 and 6 need a current position, and 4 is never
		/// changed here.
		/// </summary>
		private void SetupToolbar()
		{
			toolStripButtonDelete.Enabled = SynchronizableListViewUserControlModel.ListViewEditorModel.Count > 0;
			toolStripButtonRename.Enabled = SynchronizableListViewUserControlModel.ListViewEditorModel.Count > 0;
			toolStripButtonReport.Enabled = SynchronizableListViewUserControlModel.ListViewEditorModel.Count > 0 && IsReportable;
			toolStripButtonGraph.Enabled = SynchronizableListViewUserControlModel.ListViewEditorModel.Count > 0 && IsGraphable;
			toolStripButtonDuplicate.Enabled = SynchronizableListViewUserControlModel.ListViewEditorModel.Count > 0 && IsDuplicable;
			toolStripSplitButtonCompute.Enabled = SynchronizableListViewUserControlModel.ListViewEditorModel.Count > 0 && SupportsComputations;
			toolStripButtonSelectInDrawing.Enabled = SynchronizableListViewUserControlModel.ListViewEditorModel.Count > 0 && SupportsSelectInDrawing;
			toolStripDropDownButtonSynchronize.DropDown.Items[0].Enabled = true;
			toolStripDropDownButtonSynchronize.DropDown.Items[2].Enabled = SynchronizableListViewUserControlModel.ListViewEditorModel.Count > 0 &&
				SynchronizableListViewUserControlModel.IsSupportElementConnected;
			toolStripDropDownButtonSynchronize.DropDown.Items[3].Enabled = SynchronizableListViewUserControlModel.ListViewEditorModel.Count > 0 &&
				SynchronizableListViewUserControlModel.IsSupportElementConnected;
			toolStripDropDownButtonSynchronize.DropDown.Items[5].Enabled = SynchronizableListViewUserControlModel.ListViewEditorModel.Count > 0 &&
				SynchronizableListViewUserControlModel.ListViewEditorModel.Position > -1;
			toolStripDropDownButtonSynchronize.DropDown.Items[6].Enabled = SynchronizableListViewUserControlModel.ListViewEditorModel.Count > 0 &&
				SynchronizableListViewUserControlModel.ListViewEditorModel.Position > -1;
		}

		/// <summary>
		/// The sender arrives through an "as" cast, so the plain Add button comes in as null. A
		/// drop-down button with a menu opens that menu, and anything else adds a new item
		/// immediately and starts renaming it.
		/// </summary>
		private void DisplayContextMenu(ToolStripDropDownButton atoolbarbutton)
		{
			OnToolbarClicked();

			if (atoolbarbutton != null && atoolbarbutton.DropDown != null)
			{
				atoolbarbutton.ShowDropDown();
			}
			else
			{
				int position = SynchronizableListViewUserControlModel.ListViewEditorModel.AddNew();
				OnNewClicked(position);
				listViewControlSupportElementManager.RenameFocusedItem();
			}
		}

		/// <summary>
		/// The order of items added here fixes the indices that SetupToolbar enables by number.
		/// Inserting or moving an entry means updating those indices.
		/// </summary>
		private ToolStripDropDown CreateSynchronizeMenu()
		{
			ToolStripMenuItem menuitemBrowseEngineeringLibrary = new ToolStripMenuItem(TextManager.Current["supportelementBrowseEngineeringLibrary"], null, HandleBrowseEngineeringLibrary);
			ToolStripSeparator toolStripSeparator = new ToolStripSeparator();
			ToolStripMenuItem menuitemSynchronizeFromLibrary = new ToolStripMenuItem(TextManager.Current["supportelementSynchronizeFrom"], null, HandleSynchronizeFromLibrary);
			ToolStripMenuItem menuitemSynchronizeToLibrary = new ToolStripMenuItem(TextManager.Current["supportelementSynchronizeTo"], null, HandleSynchronizeToLibrary);
			ToolStripMenuItem menuitemImportFromLibrary = new ToolStripMenuItem(TextManager.Current["supportelementImportFrom"], null, HandleImportFromLibrary);
			ToolStripMenuItem menuitemExportToLibrary = new ToolStripMenuItem(TextManager.Current["supportelementExportTo"], null, HandleExportToLibrary);
			ToolStripMenuItem menuitemConnectToLibrary = new ToolStripMenuItem(TextManager.Current["supportelementConnectTo"], null, HandleConnectToLibrary);

			ToolStripDropDownMenu toolstripDropDownMenu = new ToolStripDropDownMenu();
			toolstripDropDownMenu.Items.Add(menuitemBrowseEngineeringLibrary);
			toolstripDropDownMenu.Items.Add(toolStripSeparator);
			toolstripDropDownMenu.Items.Add(menuitemSynchronizeFromLibrary);
			toolstripDropDownMenu.Items.Add(menuitemSynchronizeToLibrary);
			toolstripDropDownMenu.Items.Add(menuitemImportFromLibrary);
			toolstripDropDownMenu.Items.Add(menuitemExportToLibrary);
			toolstripDropDownMenu.Items.Add(menuitemConnectToLibrary);

			return toolstripDropDownMenu;
		}
		#endregion //Toolbar Methods

		#region User control specific event handlers
		private void OnComputeMenuRequested(ListViewControlMenuEventArgs e)
		{
			if (ComputeMenuRequested != null)
				ComputeMenuRequested(this, e);
		}

		/// <summary>
		/// Raises ComputeCompleted with this control as the sender and empty args.
		/// </summary>
		private void OnComputeCompleted()
		{
			OnComputeCompleted(this, EventArgs.Empty);
		}

		private void OnComputeCompleted(object sender, EventArgs e)
		{
			if (ComputeCompleted != null)
				ComputeCompleted(sender, e);
		}

		private void OnComputeClicked()
		{
			if (ComputeClicked != null)
				ComputeClicked(this, EventArgs.Empty);
		}
		#endregion //User control specific event handlers

		#region Accessors
		/// <summary>
		/// The cast throws InvalidCastException if the loaded model is not a
		/// SupportElementListViewControlModelBase.
		/// </summary>
		private SupportElementListViewControlModelBase ListViewControlModel
		{
			get { return (SupportElementListViewControlModelBase)UserControlModel; }
		}

		private Framework.Windows.Forms.Application.ISynchronizableListViewUserControlModel SynchronizableListViewUserControlModel
		{
			get { return ListViewControlModel; }
		}

		private ToolStripDropDown InsertContextMenu
		{
			get { return m_insertcontextmenu; }
		}
		#endregion //Accessors

		#region Event Handlers
		#region toolstrip item clicked event handler
		/// <summary>
		/// ToolbarClicked is raised before every command. Items are told apart by the Tag strings
		/// set in InitializeComponent, and separators without a Tag match no case.
		/// </summary>
		private void toolStripSupportElementManager_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			OnToolbarClicked();

			switch ((string)e.ClickedItem.Tag)
			{
                case "Add":
                    DisplayContextMenu(e.ClickedItem as ToolStripDropDownButton);
					break;
				case "Delete":
					listViewControlSupportElementManager.DeleteSelectedItems();
					break;
				case "Rename":
					listViewControlSupportElementManager.RenameFocusedItem();
					break;
				// Computes the element at the list's current position, with ComputeClicked raised
				// before the call and ComputeCompleted after it.
				case "Compute":
					OnComputeClicked();
					ListViewControlModel.Compute(listViewControlSupportElementManager.ListViewModel.Position, GetOwnerWindow());
					OnComputeCompleted();
					break;
				case "Report":
					ShowDetailedReport();
					break;
				case "Graph":
					object[] args =  OnGraphClicked();
					ListViewControlModel.ShowGraph(ListViewControlModel.ListViewEditorModel.Position, args);
					break;
				case "Synchronize":
					((ToolStripDropDownButton)e.ClickedItem).ShowDropDown();
                    break;
				// The try/finally raises DuplicateCompleted even when the copy or the rename
				// throws, so listeners that reacted to DuplicateClicked always get the matching
				// event.
				case "Duplicate":
					OnDuplicateClicked();
					try
					{
						DomainElementEditorModelBase editorModel = (DomainElementEditorModelBase)(object)this.ListViewControl.ListViewModel;
						editorModel.Copy(editorModel.ElementId);
						this.ListViewControl.RenameFocusedItem();
					}
					finally
					{
						OnDuplicateCompleted();
					}
					break;
				case "Import":
					OnImportClicked();
					break;
                // The number of elements selected in the drawing is passed on to ElementsSelected
                // listeners.
                case "SelectInDrawing":
			        OnElementsSelected(SelectElementsInDrawing());
			        break;
				case "Help":
					OnHelpClicked();
					break;
			}
		}
		#endregion //toolstrip item clicked event handler

		/// <summary>
		/// Button enabling depends on the current position, so the toolbar is re-evaluated before
		/// the change is passed on to listeners.
		/// </summary>
		private void supportElementListViewControl_PositionChanged(object aobject, PositionEventArgs apea)
		{
			SetupToolbar();
			OnPositionChanged(apea);
		}

		private void listViewControlSupportElementManager_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			OnItemsChanged(e);
		}

		private void listViewControlSupportElementManager_FormatChanged(object aobject, global::Syrofen.Framework.Support.FormatChangeEventArgs afea)
		{
			OnFormatChanged(afea);
		}

		private void SupportElementListViewControl_Popup(object sender, EventArgs e)
		{
			OnToolbarClicked();
		}

		private void toolStripDropDownButtonAdd_DropDownOpened(object sender, EventArgs e)
		{
			OnToolbarClicked();
		}

		#region Synchronize Menu item selected event handlers
		/// <summary>
		/// After browsing, the list model is cast to the synchronizable editor model and refreshed,
		/// so it picks up changes made in the library. SetupToolbar then re-evaluates the menu
		/// entries.
		/// </summary>
		private void HandleBrowseEngineeringLibrary(object aobject, EventArgs e)
		{
			OnToolbarClicked();

			SynchronizableListViewUserControlModel.BrowseEngineeringLibrary();
			OnSynchronizationExecuted();

			((ISynchronizableElementEditorModel)(object)listViewControlSupportElementManager.ListViewModel).Refresh();
			SetupToolbar();
		}

		private void HandleSynchronizeFromLibrary(object aobject, EventArgs e)
		{
			OnToolbarClicked();

			SynchronizableListViewUserControlModel.SynchronizeFromLibrary();
			OnSynchronizationExecuted();
			SetupToolbar();
		}

		private void HandleSynchronizeToLibrary(object aobject, EventArgs e)
		{
			OnToolbarClicked();

			SynchronizableListViewUserControlModel.SynchronizeToLibrary();
			OnSynchronizationExecuted();
			SetupToolbar();
		}

		/// <summary>
		/// The batch flag is copied onto the extended model before a reference is chosen. In single
		/// mode only a non-null reference is imported. In batch mode the checked items the model
		/// collected are imported instead.
		/// </summary>
		private void HandleImportFromLibrary(object aobject, EventArgs e)
		{
			OnToolbarClicked();
			OnSynchronizationStarted();
            if (SynchronizableListViewUserControlModel is ISynchronizableListViewUserControlModelEx)
            {
                ((ISynchronizableListViewUserControlModelEx)SynchronizableListViewUserControlModel).SupportsBatchLibraryImport = SupportsBatchLibraryImport;
            }

            IEngineeringReference engineeringReference = SynchronizableListViewUserControlModel.SelectEngineeringReference();

            if (!SupportsBatchLibraryImport)
		    {
		        if (engineeringReference != null)
		        {
		            SynchronizableListViewUserControlModel.ImportFromLibrary(engineeringReference);
		            OnSynchronizationExecuted();
		            SetupToolbar();
		        }
		    }
		    else
		    {
		        if (SynchronizableListViewUserControlModel is ISynchronizableListViewUserControlModelEx)
		        {
		            try
		            {
		                // The list is unbound while the batch import changes the model and rebound
		                // in finally. Position becomes 0 when the list has items and -1 when it is
		                // empty, and the checked items are cleared so the next batch starts empty.
		                listViewControlSupportElementManager.UnbindToListViewModel();
		                IDictionary<object, ICheckedEngineeringLibraryItem> libraryReferenceItems = ((ISynchronizableListViewUserControlModelEx) SynchronizableListViewUserControlModel).CheckedEngineeringReferenceItems;
                        ((ISynchronizableListViewUserControlModelEx)SynchronizableListViewUserControlModel).ImportFromLibrary(libraryReferenceItems);
		            }
		            finally
		            {
		                listViewControlSupportElementManager.BindToListViewModel();
                        listViewControlSupportElementManager.ListViewModel.Position = listViewControlSupportElementManager.ListViewModel.Count > 0 ? 0 : -1;
		                OnSynchronizationExecuted();

                        if (((ISynchronizableListViewUserControlModelEx)SynchronizableListViewUserControlModel).CheckedEngineeringReferenceItems != null)
                        {
                            ((ISynchronizableListViewUserControlModelEx)SynchronizableListViewUserControlModel).CheckedEngineeringReferenceItems.Clear();
                        }
		                // When exactly one row is still selected after rebinding, the model's
		                // Position is moved to that row's index so the list and the model agree.
		                if (this.ListViewControl.ListView.SelectedItems.Count == 1)
		                {
		                    this.ListViewControl.ListView.SelectedItems[0].Selected = true;
		                    this.ListViewControl.ListViewModel.Position = this.ListViewControl.ListView.SelectedItems[0].Index;
		                }
		            }
		        }
		    }
		}

		/// <summary>
		/// args[0] is the chosen library. With two entries args[1] is the export string and no tree
		/// element is given. With three entries args[1] is the tree element and args[2] the string.
		/// Any other length leaves without exporting.
		/// </summary>
		private void HandleExportToLibrary(object aobject, EventArgs e)
		{
			OnToolbarClicked();

			object[] args = SynchronizableListViewUserControlModel.SelectEngineeringLibrary();
			if (args != null && args.Length > 0 && args[0] != null)
			{
				IEngineeringLibrary ael = (IEngineeringLibrary)args[0];

				if (ael.IsSourceAvailable())
				{
					try
					{
						// A library whose flag says it needs check-out is cast to the interface
						// that supports it and checked out before writing, unless it is already
						// checked out.
						if (ael.IsInProjectWise)
						{
							global::Syrofen.Domain.LibraryObjects.IProjectWiseEngineeringLibrary apwel =
								(global::Syrofen.Domain.LibraryObjects.IProjectWiseEngineeringLibrary)ael;

							if (!apwel.IsCheckedOut()) apwel.CheckOut();
						}

						try
						{
							if (args.Length == 2)
								SynchronizableListViewUserControlModel.ExportToLibrary(ael, null, (string)args[1]);
							else if (args.Length == 3)
								SynchronizableListViewUserControlModel.ExportToLibrary(ael, (ITreeElement)args[1], (string)args[2]);
							else return;
						}
						catch (NotSupportedException)
						{
							// A library that refuses the export with NotSupportedException gives a
							// warning instead of an error. The method then returns before the
							// executed event and the toolbar refresh.
							MessageBoxLibrary.ShowWarning(
								TextManager.Current["hfwfc.libraryNotEditable"], SyrofenContainerControlModel.ApplicationDescription.Label);
							return;
						}

						OnSynchronizationExecuted();
						SetupToolbar();
                        
                        if (ael != null)
                        {
                            ael.Dispose();
                        }
					}
					catch (global::Syrofen.ProjectWiseFacade.ProjectWiseException aex)
					{
						// The facade's exception carries a FriendlyMessage, which is shown as a
						// warning instead of being passed on.
						MessageBoxLibrary.ShowWarning(aex.FriendlyMessage, SyrofenContainerControlModel.ApplicationDescription.Label);
					}
				}
			}
		}

		/// <summary>
		/// The user picks a reference, using the current element as a template. Connecting and
		/// refreshing the toolbar happen only if a reference was chosen.
		/// </summary>
		private void HandleConnectToLibrary(object aobject, EventArgs e)
		{
			OnToolbarClicked();

			IEngineeringReference ser = SynchronizableListViewUserControlModel.SelectEngineeringReferenceFromCurrentAsTemplate();

			if (ser != null)
			{
				SynchronizableListViewUserControlModel.ConnectToLibrary(ser);
				SetupToolbar();
			}
		}
		#endregion //Synchronize Menu item selected event handlers

		/// <summary>
		/// An edit request from the inner list is forwarded, with this control as the sender, only
		/// when CanEditDelegate is set, approves the position and IsEditable is true.
		/// </summary>
		private void listViewControlSupportElementManager_SelectionEdited(object aobject, SelectionEditedEventArgs e)
		{
			if (CanEditDelegate != null && CanEditDelegate(e.Position) && IsEditable)
				if (SelectionEdited != null)
					SelectionEdited(this, new SelectionEditedEventArgs(e.Position));
		}

		/// <summary>
		/// With a selection and a focused item, the menu is rebuilt as New (only when the plain Add
		/// button shows), then Edit (when allowed), Delete, Duplicate (when duplicable), Rename and
		/// Report (when reportable). A "-" entry adds a separator. Without a selection, only New is
		/// offered, and only if the plain Add button shows. Otherwise the menu the list supplied is
		/// left as it is.
		/// </summary>
		private void listViewControlSupportElementManager_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
		{
			int selectedItemCount = listViewControlSupportElementManager.ListView.SelectedIndices.Count;

			if (selectedItemCount > 0 && listViewControlSupportElementManager.ListView.FocusedItem != null)
			{
				e.ContextMenu.MenuItems.Clear();

				if (toolStripButtonAdd.Visible)
				{
					e.ContextMenu.MenuItems.Add(TextManager.Current["hfwfc.menu.New"], HandleClickMenuNew);
					e.ContextMenu.MenuItems.Add("-");
				}

                if (IncludeEditContextMenuItem && CanEditDelegate != null && CanEditDelegate(listViewControlSupportElementManager.ListViewModel.Position) && IsEditable)
				{
					e.ContextMenu.MenuItems.Add(TextManager.Current["hfwfc.menu.Edit"], HandleClickMenuEdit);
					e.ContextMenu.MenuItems.Add("-");
				}

				e.ContextMenu.MenuItems.Add(TextManager.Current["hfwfc.menu.Delete"], HandleClickMenuDelete);

				if (IsDuplicable)
					e.ContextMenu.MenuItems.Add(TextManager.Current["hfwfc.menu.Duplicate"], HandleClickMenuDuplicate);

				e.ContextMenu.MenuItems.Add(TextManager.Current["hfwfc.menu.Rename"], HandleClickMenuRename);

				if (IsReportable)
				{
					e.ContextMenu.MenuItems.Add("-");
					e.ContextMenu.MenuItems.Add(TextManager.Current["hfwfc.menu.Report"], HandleClickMenuReport);
				}
			}
			else if (toolStripButtonAdd.Visible)
			{
				e.ContextMenu.MenuItems.Clear();
				e.ContextMenu.MenuItems.Add(TextManager.Current["hfwfc.menu.New"], HandleClickMenuNew);
			}
		}

		/// <summary>
		/// Validation uses the current position and owner window and raises no completion event.
		/// </summary>
		private void menuItemComputeValidate_Click(object sender, EventArgs e)
		{
			ListViewControlModel.Validate(listViewControlSupportElementManager.ListViewModel.Position, GetOwnerWindow());
		}

		private void menuItemComputeCompute_Click(object sender, EventArgs e)
		{
			ListViewControlModel.Compute(listViewControlSupportElementManager.ListViewModel.Position, GetOwnerWindow());
			OnComputeCompleted();
		}

		private void toolStripSplitButtonCompute_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			OnToolbarClicked();
		}

		/// <summary>
		/// BatchCompute works on the whole list, so no position is passed. The completion event is
		/// raised with null args.
		/// </summary>
		private void menuItemComputeBatchCompute_Click(object sender, EventArgs e)
		{
			ListViewControlModel.BatchCompute(GetOwnerWindow());
			OnComputeCompleted(this, null);
		}

		/// <summary>
		/// The sender is expected to be a ContextMenu. It is wrapped in event args so
		/// ComputeMenuRequested handlers can change it before it is shown.
		/// </summary>
		private void SupportElementListViewControl_ComputePopup(object sender, EventArgs e)
		{
			OnToolbarClicked();
			ContextMenu menu = (ContextMenu)sender;
			ListViewControlMenuEventArgs args = new ListViewControlMenuEventArgs(menu);
			OnComputeMenuRequested(args);
		}

		/// <summary>
		/// The deletion is cancelled whenever the list's stored confirmation prompt returns true.
		/// </summary>
		private void listViewControlSupportElementManager_ConfirmDeleteRequested(object sender, CancelEventArgs e)
		{
			e.Cancel = listViewControlSupportElementManager.StandardStoredConfirmationUndoDeletePromptHandler();
		}
		#endregion //Event Handlers
		#endregion
	}
}
