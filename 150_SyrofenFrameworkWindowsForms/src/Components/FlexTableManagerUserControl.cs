/*
 * Shows flex table definitions in a tree with a toolbar and context menus, and opens, sets up,
 * resets, duplicates and deletes them. Toolbar clicks, tree events and menu items all go through
 * handlers that end in ShowFlexTableSetup, which runs the modal column picker, or ShowFlexTable,
 * which asks GetFlexTableForm for a window. GetFlexTableForm keeps at most one form per flex table
 * element, in a Hashtable kept per current project, and builds new forms by reflection from
 * TableEditorFormType or PipeNodeTableEditorFormType. HandleFlexTableFormClosed removes a form
 * from that cache when it closes and saves its window bounds. Changes to tree nodes mark the
 * current project dirty. InitializeBindings assigns treeViewControl.TreeModel, which
 * InitializeComponent leaves null, so it has to run before any member that reads the tree model.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Framework.Windows.Forms.Components
{
	using FlexTableManagerUserControlModel = Syrofen.Framework.Windows.Forms.Application.FlexTableManagerUserControlModel;
	/// <summary>
	/// Summary description for FlexTableManagerUserControl.
	/// </summary>
	public class FlexTableManagerUserControl : SyrofenDockingUserControl
	{
		private System.Windows.Forms.ImageList imageList1;
	    private System.ComponentModel.IContainer components;

        /// <summary>
        /// Each item on this strip carries a Tag string ("New", "Delete", "Rename", "Edit", "Open",
        /// "Reset", "Help"), and toolStripFlexTables_ItemClicked chooses its action by that string.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripFlexTables;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonRename;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
        private System.Windows.Forms.ToolStripButton toolStripButtonResetFactory;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        /// <summary>
        /// Its drop-down holds two items: open the selected table, and open it filtered to the
        /// elements currently selected.
        /// </summary>
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonOpen;
        private System.Windows.Forms.ToolStripMenuItem frameworkWinFormsOpenFlexTableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem frameworkWinFormsOpenFlexTableOnSelectionToolStripMenuItem;
        /// <summary>
        /// Many members cast TreeModel to FlexTableManagerTreeEditorModel. It stays null until
        /// InitializeBindings assigns it.
        /// </summary>
        private TreeViewControlEx treeViewControl;

        #region Protected Controls
        /// <summary>
        /// Sets the action associated with this control.
        /// </summary>
        public void SetAction( ActionBase<bool, IQueryApplicationState> action )
        {
            m_action = action;
        }
        
        /// <summary>
        /// Check if any flextables are currently open.
        /// </summary>
        public bool HasOpenFlexTables()
        {
            // Counts entries in FlexTableFormCache, which is the per-project cache most recently
            // chosen by CloseFlexTables, IsFlexTableOpen or GetFlexTableForm. It is not re-chosen
            // for CurrentProject here. If no cache was chosen yet, the getter creates an empty one
            // and the result is false.
            return (FlexTableFormCache.Count > 0);
        }

        /// <summary>
        /// Closes all open FlexTable forms.
        /// </summary>
        public void CloseFlexTables()
        {
            // Chooses the current project's form cache, creating an empty one on first use.
            // GetFlexTableForm and IsFlexTableOpen follow the same pattern.
            if ( !(ProjectFlexTableFormCache.Contains( CurrentProject )) )
            {
                FlexTableFormCache = new Hashtable();
                ProjectFlexTableFormCache[ CurrentProject ] = FlexTableFormCache;
            }
            FlexTableFormCache = (Hashtable) ProjectFlexTableFormCache[ CurrentProject ];

            // Keys and values are copied into lists before the loop, because removing entries from
            // a Hashtable while enumerating it throws. Hashtable.Keys and Hashtable.Values
            // enumerate in matching order, so index i pairs an element with its own form.
            IList flexTableElementList = new ArrayList( FlexTableFormCache.Keys );
            IList flexTableFormList = new ArrayList( FlexTableFormCache.Values );

            for( int i = 0 ; i < flexTableFormList.Count ; i++ )
            {
                Form form = (Form) flexTableFormList[ i ];
                // Every form built by GetFlexTableForm has HandleFlexTableFormClosed attached, and
                // that handler already removes the entry when Close raises Closed. The Remove that
                // follows is then a no-op, because Hashtable.Remove ignores a missing key.
                form.Close();
                FlexTableFormCache.Remove( flexTableElementList[ i ] );
            }
        }

        /// <summary>
        /// Returns a Form instance containing the display for a flextable element.
        /// </summary>
        /// <returns>Form instance representing a flextable.</returns>
        public Form GetFlexTableForm( FlexTableManagerElement flexTableElement )
        {
            // Passes no selection provider and isReadOnly false. A new form therefore shows every
            // row, and a cached form gets UpdateOnSelection(null).
            return GetFlexTableForm( flexTableElement, null, false );
        }

        /// <summary>
        /// Returns a Form instance containing the display for a flextable element.
        /// </summary>
        /// <returns>Form instance representing a flextable.</returns>
        public Form GetFlexTableForm( FlexTableManagerElement flexTableElement, ISelectedElementsProvider selectedElementsProvider )
        {
            // Same as the overload above, but the selection provider filters the rows of a new
            // form, or is passed through UpdateOnSelection to a form that is already open.
            return GetFlexTableForm( flexTableElement, selectedElementsProvider, false );
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Used by the designer. This constructor leaves m_applicationModel null, so
        /// ApplicationModel must be set before CurrentProject or anything that depends on it is
        /// used.
        /// </summary>
        public FlexTableManagerUserControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

		/// <summary>
		/// Chains to this() so that InitializeComponent creates the controls before the fields are
		/// set.
		/// </summary>
		public FlexTableManagerUserControl( ApplicationModelBase applicationModel, string flexTableFormHelpID ) : this()
        {
			m_applicationModel = applicationModel;
			m_flexTableFormHelpID = flexTableFormHelpID;
        }
        #endregion
		
		/// <summary>
		/// Builds the tree nodes on demand. It needs InitializeBindings to have assigned
		/// treeViewControl.TreeModel first.
		/// </summary>
		public void DoLazyInitialization()
		{
			treeViewControl.InitializeTree();
		}

        #region Private Members

        /// <summary>
        /// The form type for tables that are neither pipe-node nor node-connected-pipe.
        /// GetFlexTableForm invokes its (SyrofenFormModel, ZoomToElementHandler) constructor and
        /// casts the result to Form.
        /// </summary>
        public Type TableEditorFormType
        {
            set { tableEditorFormType = value; }
            get { return tableEditorFormType; }
        }

        /// <summary>
        /// The form type for pipe-node and node-connected-pipe tables. Besides the two-argument
        /// constructor, GetFlexTableForm looks up a public SetAllowGlobalEdit(bool) method and, for
        /// node-connected-pipe tables, the SupportsRelabel, SupportsPasteFromClipboard and
        /// SupportsUnrestrictiveSelectFromDrawing properties. None of these lookups is
        /// null-checked, so each of them must exist.
        /// </summary>
        public Type PipeNodeTableEditorFormType
        {
            set { pipeNodeTableEditorFormType = value; }
            get { return pipeNodeTableEditorFormType; }
        }
        
        /// <summary>
        /// Declared as object, but GetFlexTableForm casts it to ISparklineRenderer for every new
        /// form that implements IFlexTableForm. It must therefore be an ISparklineRenderer or null,
        /// or that cast throws InvalidCastException.
        /// </summary>
        public object SparklineRendererFactory
        {
        	get { return sparklineRendererFactory; }
        	set { sparklineRendererFactory = value; }
        }
        
        /// <summary>
        /// Handed to NewTreeEditorModel in InitializeBindings, so it has to be set before bindings
        /// are initialized.
        /// </summary>
        public object TableEditorModelProvider
        {
            set { tableEditorModelProvider = value; }
        	get { return tableEditorModelProvider; }
        }

		/// <summary>
		/// CurrentProject and SaveFile cast this to IDomainApplicationModel.
		/// </summary>
		public ApplicationModelBase ApplicationModel
		{
			get { return m_applicationModel; }
			set { m_applicationModel = value; }
		}

		/// <summary>
		/// Write-only. It is read only when a new flex table form model is created, so changing it
		/// does not affect forms that are already open.
		/// </summary>
		public string FlexTableFormHelpID
		{
			set { m_flexTableFormHelpID = value; }
		}

		/// <summary>
		/// Passed to the FlexTableEditorForm that ShowFlexTableSetup creates.
		/// </summary>
		public string FlexTableSetupFormHelpID
		{
			set { m_flexTableSetupFormHelpID = value; }
		}


		#region Form Private Members

		private string m_flexTableFormHelpID = String.Empty;
		private string m_flexTableSetupFormHelpID = String.Empty;
        private ActionBase<bool, IQueryApplicationState> m_action = null;

		/// <summary>
		/// A typed view of the base class's UserControlModel. The cast throws if that model is of
		/// another type.
		/// </summary>
		public FlexTableManagerUserControlModel FlexTableManagerUserControlModel
		{
			get { return (FlexTableManagerUserControlModel)UserControlModel; }
		}

        /// <summary>
        /// An enum type whose names GetFlexTableForm looks up by table type id, using Enum.GetName,
        /// to build a form title. It must be set before a table that is not a multiple-element
        /// table is opened, because Enum.GetName throws on a null enum type.
        /// </summary>
        public System.Type ElementType
        {
            set { m_elementType = value; }
        }
        #endregion

		/// <summary>
		/// Passed to each new form's constructor at the time the form is built. Replacing the
		/// handler later does not reach forms that are already cached.
		/// </summary>
		public ZoomToElementHandler ZoomToElement
		{
			get { return m_zoomToElement; }
			set { m_zoomToElement = value; }
		}

        #endregion

        #region Overridden Control Methods
        /// <summary>
        /// Performs cleanup actions when the user control is disposed.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// DisposeEvents reaches the event channel through UserControlModel, so it runs before
			// that model is disposed.
			if( disposing )
			{
                DisposeEvents();

                if (UserControlModel != null)
                {
                    UserControlModel.Dispose();
                }

                // The tree model is disposed only while the tree control itself is still alive.
                if( treeViewControl != null && treeViewControl.IsDisposed == false )
				{
					treeViewControl.TreeModel.Dispose();
				}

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlexTableManagerUserControl));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.treeViewControl = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
            this.toolStripFlexTables = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripSplitButtonNew = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitButtonOpen = new System.Windows.Forms.ToolStripSplitButton();
            this.frameworkWinFormsOpenFlexTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frameworkWinFormsOpenFlexTableOnSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonResetFactory = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripFlexTables.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // treeViewControl
            // 
            this.treeViewControl.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControl.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            resources.ApplyResources(this.treeViewControl, "treeViewControl");
            this.treeViewControl.EditAfterAdd = false;
            this.treeViewControl.Name = "treeViewControl";
            this.treeViewControl.ReflectChildOrder = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.treeViewControl, ((bool)(resources.GetObject("treeViewControl.ShowHelp"))));
            this.treeViewControl.TreeModel = null;
            this.treeViewControl.TreeViewImageList = null;
            this.treeViewControl.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.treeViewControl_TreeNodeMenuRequested);
            this.treeViewControl.TreeNodeRemoved += new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(this.treeViewControl_TreeNodeRemoved);
            this.treeViewControl.TreeNodeChanged += new Syrofen.Framework.Adapting.TreeNodeChangedEventHandler(this.treeViewControl_TreeNodeChanged);
            this.treeViewControl.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.treeViewControl_ConfirmDeleteRequested);
            this.treeViewControl.TreeNodeAdded += new Syrofen.Framework.Adapting.TreeNodeAddedEventHandler(this.treeViewControl_TreeNodeAdded);
            this.treeViewControl.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.treeViewControl_TreeNodeSelectionChanged);
            this.treeViewControl.TreeNodeSelectionEdited += new Syrofen.Framework.Adapting.TreeNodeSelectionEditedEventHandler(this.treeViewControl_TreeNodeSelectionEdited);
            // 
            // toolStripFlexTables
            // 
            this.toolStripFlexTables.GripMargin = new System.Windows.Forms.Padding(0);
            this.toolStripFlexTables.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripFlexTables.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripSeparator1,
            this.toolStripButtonEdit,
            this.toolStripSplitButtonOpen,
            this.toolStripButtonResetFactory,
            this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStripFlexTables, "toolStripFlexTables");
            this.toolStripFlexTables.Name = "toolStripFlexTables";
            this.toolStripFlexTables.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripFlexTables_ItemClicked);
            // 
            // toolStripSplitButtonNew
            // 
            this.toolStripSplitButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripSplitButtonNew, "toolStripSplitButtonNew");
            this.toolStripSplitButtonNew.Name = "toolStripSplitButtonNew";
            this.toolStripSplitButtonNew.Tag = "New";
            this.toolStripSplitButtonNew.DropDownOpening += new System.EventHandler(this.toolStripSplitButtonNew_DropDownOpening);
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
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Tag = "Edit";
            // 
            // toolStripSplitButtonOpen
            // 
            this.toolStripSplitButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonOpen.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.frameworkWinFormsOpenFlexTableToolStripMenuItem,
            this.frameworkWinFormsOpenFlexTableOnSelectionToolStripMenuItem});
            resources.ApplyResources(this.toolStripSplitButtonOpen, "toolStripSplitButtonOpen");
            this.toolStripSplitButtonOpen.Name = "toolStripSplitButtonOpen";
            this.toolStripSplitButtonOpen.Tag = "Open";
            this.toolStripSplitButtonOpen.DropDownOpening += new System.EventHandler(this.toolStripSplitButtonOpen_DropDownOpening);
            // 
            // frameworkWinFormsOpenFlexTableToolStripMenuItem
            // 
            this.frameworkWinFormsOpenFlexTableToolStripMenuItem.Name = "frameworkWinFormsOpenFlexTableToolStripMenuItem";
            resources.ApplyResources(this.frameworkWinFormsOpenFlexTableToolStripMenuItem, "frameworkWinFormsOpenFlexTableToolStripMenuItem");
            this.frameworkWinFormsOpenFlexTableToolStripMenuItem.Click += new System.EventHandler(this.HandleFlexTableOpen);
            // 
            // frameworkWinFormsOpenFlexTableOnSelectionToolStripMenuItem
            // 
            this.frameworkWinFormsOpenFlexTableOnSelectionToolStripMenuItem.Name = "frameworkWinFormsOpenFlexTableOnSelectionToolStripMenuItem";
            resources.ApplyResources(this.frameworkWinFormsOpenFlexTableOnSelectionToolStripMenuItem, "frameworkWinFormsOpenFlexTableOnSelectionToolStripMenuItem");
            this.frameworkWinFormsOpenFlexTableOnSelectionToolStripMenuItem.Click += new System.EventHandler(this.HandleFlexTableOpenOnSelection);
            // 
            // toolStripButtonResetFactory
            // 
            this.toolStripButtonResetFactory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonResetFactory, "toolStripButtonResetFactory");
            this.toolStripButtonResetFactory.Name = "toolStripButtonResetFactory";
            this.toolStripButtonResetFactory.Tag = "Reset";
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // FlexTableManagerUserControl
            // 
            this.Controls.Add(this.treeViewControl);
            this.Controls.Add(this.toolStripFlexTables);
            resources.ApplyResources(this, "$this");
            this.Name = "FlexTableManagerUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.toolStripFlexTables.ResumeLayout(false);
            this.toolStripFlexTables.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion



        /// <summary>
        /// Setting e.Cancel to true stops the deletion. The standard stored-confirmation prompt
        /// decides the value.
        /// </summary>
        private void treeViewControl_ConfirmDeleteRequested( object sender, System.ComponentModel.CancelEventArgs e )
        {
            FlexTableTreeNodeModelBase node = (FlexTableTreeNodeModelBase) treeViewControl.TreeModel.SelectedNodeModel;
            e.Cancel = treeViewControl.StandardStoredConfirmationDeletePromptHandler();
        }

        #region Private Methods
		/// <summary>
		/// Creates the tree editor model and wires two of its events. DisplayFlexTableColumnPicker
		/// opens the setup dialog for a newly added table. BeforeTreeNodeRemoved blocks deletion of
		/// predefined nodes and closes a table's open form.
		/// </summary>
		protected override void InitializeBindings()
        {
			FlexTableManagerTreeEditorModel treeEditorModel = FlexTableManagerUserControlModel.NewTreeEditorModel( TableEditorModelProvider );
			treeEditorModel.DisplayFlexTableColumnPicker += new TreeNodeAddedEventHandler( HandleDisplayFlexTableColumnPicker );
        	treeEditorModel.BeforeTreeNodeRemoved += new TreeNodeRemovedEventHandler( HandleBeforeTreeNodeRemoved );
			// From this point on, every cast of treeViewControl.TreeModel to
			// FlexTableManagerTreeEditorModel succeeds.
			treeViewControl.TreeModel = treeEditorModel;
			
            // This is the same help topic number that the toolbar Help button opens.
            InitializeHelpEx( this, "35057" );
        }
        
		/// <summary>
		/// Builds the tree and toolbar image lists at run time from GraphicResourceManager. Both
		/// lists are owned by components, so they are disposed together with it.
		/// </summary>
		protected override void InitializeVisually()
		{
			if (components == null)
			{
				components = new System.ComponentModel.Container();
			}

			ImageList imageListTreeView = new ImageList(components);
			imageListTreeView.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["flextable"] );
			imageListTreeView.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["flextables"] );
			imageListTreeView.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["flextablesshared"] );
			imageListTreeView.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["folderclosed"] );
			imageListTreeView.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["flextableprotected"] );
			imageListTreeView.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["flextabledisabled"] );
			imageListTreeView.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["unavailable"] );
			imageListTreeView.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["flextablesmytables"] );
			imageListTreeView.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["flextablesmytablesprotected"] );
			imageListTreeView.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["flextablesmytablesroot"] );
			
			treeViewControl.TreeViewImageList = imageListTreeView;
			
			// The order of these adds fixes the ImageIndex values assigned below: 0 New, 1 Delete,
			// 2 Rename, 3 Edit, 4 Open, 5 Reset, 6 Help. Inserting an image shifts every index
			// after it.
			ImageList imageListToolBar = new ImageList(components);
			imageListToolBar.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"] );
			imageListToolBar.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"] );
			imageListToolBar.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["rename"] );
			imageListToolBar.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["edit"] );
			imageListToolBar.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["flextable"] );
			imageListToolBar.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["reset"] );
			imageListToolBar.Images.Add( (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"] );
            
            toolStripFlexTables.ImageList = imageListToolBar;
            toolStripSplitButtonNew.ImageIndex = 0 ;
            toolStripButtonDelete.ImageIndex = 1;
            toolStripButtonRename.ImageIndex = 2;
            toolStripButtonEdit.ImageIndex = 3;
            toolStripSplitButtonOpen.ImageIndex = 4;
			toolStripButtonResetFactory.ImageIndex = 5;
			toolStripButtonHelp.ImageIndex = 6;
		
			// With a current project this calls RefreshControls(true), which reads
			// treeViewControl.TreeModel.SelectedNodeModel. It therefore depends on
			// InitializeBindings having assigned the tree model already.
			RefreshControls( DockingUserControlModel.HasCurrentProject() );
		}
		
		/// <summary>
		/// Initializes all components associated with displayed text (menus, labels, etc.).
		/// </summary>
		protected override void InitializeText()
		{
			toolStripSplitButtonOpen.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonOpen"];
			toolStripSplitButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonNew"];
			toolStripButtonEdit.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonEdit"];
			toolStripButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonDelete"];
			toolStripButtonRename.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonRename"];
			toolStripButtonResetFactory.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonResetToFactoryDefaults"];
			toolStripButtonHelp.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipHelp"];
		}
		
		/// <summary>
		/// First sets the strip and every item to the same state. When enabling,
		/// UpdateToolBarButtons then narrows each item by the selected node. For example, with no
		/// node selected, Open and Reset become disabled again.
		/// </summary>
		protected override void RefreshControls( bool enabled )
		{
			// Only writes Enabled when it actually changes.
			if( toolStripFlexTables.Enabled != enabled )
			{
				toolStripFlexTables.Enabled = enabled;
			}

            foreach (ToolStripItem item in toolStripFlexTables.Items)
            {
                item.Enabled = enabled;
            }

            if ( enabled )
            {
			   UpdateToolBarButtons( treeViewControl.TreeModel.SelectedNodeModel );
            }

			base.RefreshControls( enabled );
		}
		
        protected override void InitializeEvents()
        {
            base.InitializeEvents();

            // Subscribes to availability changes through the user control model. DisposeEvents
            // removes this handler again.
            FlexTableManagerUserControlModel.DomainElementAvailabilityEventChannel.ElementAvailabilityChanged += new DomainElementAvailabilityChangeHandler(HandleDomainElementAvailabilityChanged);
        }

        protected override void DisposeEvents()
        {
            base.DisposeEvents();

            // A new delegate for the same target and method compares equal, so this -= removes the
            // handler that InitializeEvents added.
            FlexTableManagerUserControlModel.DomainElementAvailabilityEventChannel.ElementAvailabilityChanged -= new DomainElementAvailabilityChangeHandler(HandleDomainElementAvailabilityChanged);
        }

        #endregion

        #region Event Handling
        /// <summary>
        /// Marks the current project dirty after a node is added. Nothing is marked during
        /// test-unit runs or when there is no project. The cast to ProjectBase throws if the
        /// project is of another type.
        /// </summary>
        private void treeViewControl_TreeNodeAdded(object aobject, Syrofen.Framework.Adapting.TreeNodeAddedEventArgs e)
        {
            if (TestUnitPermission.IsTestUnitRunning() || CurrentProject == null)
            {
                return;
            }
            ((ProjectBase)CurrentProject).MakeDirty();
        }

        /// <summary>
        /// Only label changes make the project dirty. All other change types are ignored.
        /// </summary>
        private void treeViewControl_TreeNodeChanged(object aobject, Syrofen.Framework.Adapting.TreeNodeChangedEventArgs e)
        {
            if (TestUnitPermission.IsTestUnitRunning() || CurrentProject == null)
            {
                return;
            }

            if (e.TreeNodeChangedType == Syrofen.Framework.Adapting.TreeNodeChangedType.LabelChanged)
            {
                ((ProjectBase)CurrentProject).MakeDirty();
            }
        }
		
		/// <summary>
		/// Marks the project dirty after a removal, with the same test-unit and null-project guards
		/// as the add handler.
		/// </summary>
		private void treeViewControl_TreeNodeRemoved(object aobject, Syrofen.Framework.Adapting.TreeNodeRemovedEventArgs e)
        {
			if (TestUnitPermission.IsTestUnitRunning() || CurrentProject == null)
            {
				return;
			}
			
			((ProjectBase)CurrentProject).MakeDirty();
		}
		
		/// <summary>
		/// The last entry of NodePath is the node being removed. The cast to
		/// FlexTableTreeNodeModelBase happens before the type checks, so every removed node must
		/// derive from it.
		/// </summary>
		private void HandleBeforeTreeNodeRemoved( object sender, Syrofen.Framework.Adapting.TreeNodeRemovedEventArgs e )
		{
			ITreeNodeModel lastTreeNodeModel = e.NodePath[ e.NodePath.Length - 1 ];
			IElementListManagerElement flexTableManagerElement = ( ( FlexTableTreeNodeModelBase ) lastTreeNodeModel ).FlexTableManagerElement;

			// Root and predefined nodes cannot be deleted. The exception carries a localized
			// message back to the tree editor model that raised BeforeTreeNodeRemoved, and this
			// handler stops before any form is closed.
			if( lastTreeNodeModel is FlexTableRootTreeNodeModel ||
                lastTreeNodeModel is FlexTableRootPredefinedTreeNodeModel ||
                lastTreeNodeModel is FlexTableFolderPredefinedTreeNodeModel ||
                lastTreeNodeModel is FlexTableElementPredefinedTreeNodeModel )
			{
				throw new Exception( TextManager.Current[ "hfwfc.error.CannotDeletePredefinedElements" ] );
		    }

            // The Hashtable indexer returns null for a missing key, so this is false when no form
            // is open for the element.
            if (FlexTableFormCache[flexTableManagerElement] is Form)
            {
                Form flexTableForm = (Form)FlexTableFormCache[flexTableManagerElement];
                FlexTableFormCache.Remove(lastTreeNodeModel.Identifier);
                // Close raises Closed, which runs HandleFlexTableFormClosed to save the window
                // bounds and drop the cache entry. Dispose then releases the form.
                flexTableForm.Close();
                flexTableForm.Dispose();
            }
        }

        /// <summary>
        /// Left empty. The New drop-down is filled in UpdateToolBarButtons instead.
        /// </summary>
        private void toolStripSplitButtonNew_DropDownOpening(object sender, EventArgs e)
        {
        }

        private void toolStripFlexTables_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The separator has no Tag, so it becomes null here and matches no case.
            string tag = (string) e.ClickedItem.Tag;

            switch (tag)
            {
                case "New":
                    {
                        // New runs no command itself. It only shows the drop-down that
                        // UpdateToolBarButtons filled with add commands.
                        toolStripSplitButtonNew.ShowDropDown();
                        break;
                    }
                case "Edit":
                    {
                        if (treeViewControl.TreeModel.SelectedNodeModel == null)
                            break;

                        ShowFlexTableSetup((FlexTableTreeNodeModelBase)treeViewControl.TreeModel.SelectedNodeModel);
                        break;
                    }
                case "Rename":
                    {
                        // BeginEdit belongs to the WinForms TreeNode, so both the model selection
                        // and the view's SelectedNode are required.
                        if ( ( treeViewControl.TreeModel.SelectedNodeModel == null ) ||
                             ( treeViewControl.TreeView.SelectedNode == null ) )
                        {
                            break;
                        }

                        treeViewControl.TreeView.SelectedNode.BeginEdit();
                        break;
                    }
                case "Delete":
                    {
                        if (treeViewControl.TreeModel.SelectedNodeModel == null)
                            break;

                        treeViewControl.DeleteSelectedNode();
                        break;
                    }
                case "Open":
                    {
                        // Opens the table through the same path as a tree selection edit, without
                        // a selection filter. Nothing happens while the item reports Pressed or
                        // when no node is selected.
                        if (e.ClickedItem.Pressed ||
                            treeViewControl.TreeModel.SelectedNodeModel == null)
                        {
                            break;
                        }

                        treeViewControl_TreeNodeSelectionEdited(sender, new TreeNodeSelectionEditedEventArgs(treeViewControl.TreeModel.SelectedNodeModel));
                        break;
                    }
                case "Reset":
                    {
                        if (treeViewControl.TreeModel.SelectedNodeModel == null)
                            break;

                        // HandleResetToFactoryDefaults reads the selection itself, so the sender
                        // and the empty args are placeholders here.
                        HandleResetToFactoryDefaults(this, EventArgs.Empty);
                        break;
                    }
                case "Help":
                    {
                        HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, 35057);
                        break;
                    }
            }
        }

        /// <summary>
        /// Editing a tree selection opens the selected node's table through HandleFlexTableOpen.
        /// </summary>
        private void treeViewControl_TreeNodeSelectionEdited(object aobject, TreeNodeSelectionEditedEventArgs e)
        {
            HandleFlexTableOpen(aobject, EventArgs.Empty);
        }

        #endregion

        #region Event Handling Helpers
        /// <summary>
        /// Runs the modal column picker for a node. The dialog result matters only while a table is
        /// being added: Cancel withdraws the new table, and any other result opens it right away.
        /// For an existing table nothing follows the dialog.
        /// </summary>
        private void ShowFlexTableSetup( FlexTableTreeNodeModelBase nodeModel )
		{
			if( nodeModel != null )
			{
                FlexTableManagerElement flexTableElement = ( FlexTableManagerElement )nodeModel.FlexTableManagerElement;
                // Read before the dialog is shown, so the flag reflects the state at the moment
                // setup began.
                bool isTableAdded                        = ( ( FlexTableManagerTreeEditorModel ) treeViewControl.TreeModel ).AddingFlexTable;
                FlexTableColumnPickerControlModel flexTableColumnPickerControlModel = new FlexTableColumnPickerControlModel(
                                                                                        "FlexTableColumnPickerControlModel",
                                                                                        m_applicationModel,
                                                                                        flexTableElement,
                                                                                        ( ( FlexTableManagerTreeEditorModel ) treeViewControl.TreeModel).FlexTableDefinitionEventChannel,
                                                                                        isTableAdded
                                                                                        );
                SyrofenFormModel flexTableFormModel = new SyrofenFormModel( "FlexTableFormModel", m_applicationModel );
                FlexTableEditorForm flexTableEditorForm = new FlexTableEditorForm( flexTableFormModel,
                                                                                   isTableAdded,
                                                                                   m_flexTableSetupFormHelpID );
                flexTableEditorForm.Text =
                    TextManager.Current[ "hfwfc.FlexTableEditorFormTextFlexTableFlexTableElementLabel", flexTableElement.Label ];
                flexTableEditorForm.ControlModel = flexTableColumnPickerControlModel;
                // Worked cases: adding and Cancel calls SetCancelNewFlexTable(true, node) and
                // returns. Adding and OK falls through to ShowFlexTable. Not adding ends after the
                // dialog whatever the result.
                if( flexTableEditorForm.ShowDialog( this ) == DialogResult.Cancel && isTableAdded ){
                    ( ( FlexTableManagerTreeEditorModel ) treeViewControl.TreeModel ).SetCancelNewFlexTable( true, nodeModel );
                    return;
				}
                if( isTableAdded ){
					ShowFlexTable( nodeModel );
				}
			}
		}

		private void ShowFlexTable( FlexTableTreeNodeModelBase nodeModel )
		{
			ShowFlexTable( nodeModel, null );
		}

		/// <summary>
		/// Only FlexTableElementTreeNodeModel nodes open a window. Folder and root nodes, and null,
		/// just switch the cursor to wait and back.
		/// </summary>
		private void ShowFlexTable( FlexTableTreeNodeModelBase nodeModel, ISelectedElementsProvider selectedElementsProvider )
		{
			this.Cursor = Cursors.WaitCursor;

			if ( ( nodeModel != null ) && 
				 ( nodeModel is FlexTableElementTreeNodeModel ) )
			{
				FlexTableManagerElement flexTableManagerElement = (FlexTableManagerElement) ( (FlexTableElementTreeNodeModel) nodeModel ).FlexTableManagerElement;
                // Returns the cached form for this element, updated with the selection, or builds
                // and caches a new one.
                Form flexTableForm = this.GetFlexTableForm( flexTableManagerElement, selectedElementsProvider );

                // NonPublic is included, so a non-public SupportsEdit is also found. Forms without
                // the property are skipped, so it is optional. Its value follows whether the flex
                // table manager is editable, and it is reapplied each time a form is shown.
                PropertyInfo propInfo = flexTableForm.GetType().GetProperty( "SupportsEdit", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetProperty );
                if ( propInfo != null )
                {
                    propInfo.SetValue( flexTableForm, nodeModel.FlexTableManager.IsEditable, new object[] { } );
                }

                // Table type 53 additionally turns on SupportsUnrestrictiveSelectFromDrawing when
                // the form has that property.
                if ( flexTableManagerElement.GetTableType() == 53 )
                {
                    propInfo = flexTableForm.GetType().GetProperty("SupportsUnrestrictiveSelectFromDrawing", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetProperty);
                    if ( propInfo != null )
                    {
                        propInfo.SetValue(flexTableForm, true, new object[] { });
                    }
                }

                // New and reused forms alike are shown with the panel's owner window and then
                // passed to RestoreWindow.
                FormLibrary.Show(flexTableForm, FlexTableManagerUserControlModel.OwnerWindow);
                FormLibrary.RestoreWindow(flexTableForm);
			}

			this.Cursor = Cursors.Default;
		}
		
		#endregion
		
		/// <summary>
		/// Raised by the tree editor model when a table node is added. It sends the new node
		/// straight into the setup dialog.
		/// </summary>
		private void HandleDisplayFlexTableColumnPicker( object sender, Syrofen.Framework.Adapting.TreeNodeAddedEventArgs e )
		{
			ShowFlexTableSetup( (FlexTableTreeNodeModelBase)e.NewNodeModel );
		}
		
		private void treeViewControl_TreeNodeSelectionChanged( object aobject, TreeNodeSelectionChangedEventArgs e )
		{
            // The toolbar is updated first, for every selection including null.
            UpdateToolBarButtons(e.Selection);

			if( e.Selection != null )
			{
				// The cast throws if the selection is not a FlexTableTreeNodeModelBase.
				FlexTableTreeNodeModelBase node = ( FlexTableTreeNodeModelBase )e.Selection;
				
				// A property grid editor is created only when the node has both a manager and an
				// element. Otherwise the previous active editor stays.
				if( node != null 
				 && node.FlexTableManager != null 
				 && node.FlexTableManagerElement != null )
				{
					this.FlexTableManagerUserControlModel.SetActiveSelectionEditorModel( this.FlexTableManagerUserControlModel.NewFlexTableTreeNodePropertyGridEditorModel( node ) );
				}
			}

			// Listeners are notified even when the selection is null or no new editor was set.
			NotifyActiveSelectionChanged();
		}

        /// <summary>
        /// Adds add-command menu items to the split button. A composite command contributes one
        /// item for each of its direct children, and a child that is itself composite becomes a
        /// single item that runs its own Execute. A plain command labelled "-" becomes a separator,
        /// and any other label becomes one item. Each item keeps its ICommandItem in Tag for
        /// HandleClickAddMenuItem.
        /// </summary>
        private void AppendMenuItemForAdd(ICommandItem acommandItem, ToolStripSplitButton splitButton)
        {
            if (acommandItem is ICompositeCommandItem)
            {
                ICompositeCommandItem compositeCommandItem = (ICompositeCommandItem)acommandItem;
                CommandMenuItem[] commandItemAddMenuItems = new CommandMenuItem[compositeCommandItem.CommandItems.Count];

                for (int i = 0; i < compositeCommandItem.CommandItems.Count; i++)
                {
                    ICommandItem commandItemAdd = compositeCommandItem.CommandItems[i];
                    ToolStripMenuItem commandItemAddMenuItem = new ToolStripMenuItem(commandItemAdd.Label,
                                                                                null,
																				new EventHandler(
                                                                                    this.HandleClickAddMenuItem)
                                                                                );
                    commandItemAddMenuItem.Tag = commandItemAdd;
                    splitButton.DropDownItems.Add(commandItemAddMenuItem);
                }
            }
            else
            {
                if (acommandItem.Label == "-")
                {
                    splitButton.DropDownItems.Add(new ToolStripSeparator());
                }
                else
                {
                    splitButton.DropDownItems.Add(new ToolStripMenuItem(acommandItem.Label,
                                                                                null,
                                                                                new EventHandler(
                                                                                    this.HandleClickAddMenuItem)));
                    ((ToolStripMenuItem)splitButton.DropDownItems[splitButton.DropDownItems.Count - 1]).Tag = acommandItem;
                }
                
            }
        }

		private void HandleClickAddMenuItem( object sender, EventArgs e )
		{
            // Expects a ToolStripMenuItem whose Tag holds an ICommandItem, as AppendMenuItemForAdd
            // sets it. Any other sender throws on the cast.
            ICommandItem commandItemAdd = (ICommandItem)((ToolStripMenuItem)sender).Tag;                
            commandItemAdd.Execute();
		}
		/// <summary>
		/// Accepts two sender kinds: a ToolStripMenuItem whose Tag holds the command, or a
		/// CommandMenuItem that carries it directly. Any other sender does nothing.
		/// </summary>
		private void HandleClickAddMyTablesMenuItem( object sender, EventArgs e )
		{
			if( sender is ToolStripMenuItem )
			{
                ICommandItem commandItemAdd = (ICommandItem)((ToolStripMenuItem)sender).Tag;
				commandItemAdd.Execute();
			}
			else if( sender is CommandMenuItem )
			{
				CommandMenuItem commandMenuItemAdd = ( CommandMenuItem )sender;
				commandMenuItemAdd.CommandItem.Execute();
			}
		}

		/// <summary>
		/// Sets each toolbar button from the selected node; null is allowed. Delete excludes
		/// predefined nodes. Edit needs editable fields on an element node. Open needs an element
		/// node that is neither folder nor root. Rename follows AllowLabelEdit.
		/// </summary>
		private void UpdateToolBarButtons( ITreeNodeModel treeNodeModel )
		{
			FlexTableManagerTreeEditorModel treeEditorModel = ( FlexTableManagerTreeEditorModel )treeViewControl.TreeModel;

			toolStripSplitButtonNew.Enabled				= treeViewControl.TreeModel.AllowNew( treeNodeModel );
            // The New drop-down is built only once, the first time New is enabled with no items
            // yet, from the add command of the node selected at that moment. Later selections
            // reuse those items.
            if (toolStripSplitButtonNew.DropDownItems.Count == 0 && toolStripSplitButtonNew.Enabled)
            {
                // The add command must be composite at the top level, or this cast throws.
                CommandItemCollection commandItemCollection = ((ICompositeCommandItem)treeViewControl.TreeModel.CommandItemForAdd(treeNodeModel)).CommandItems;
                for (int i = 0; i < commandItemCollection.Count; i++)
                {
                    AppendMenuItemForAdd(commandItemCollection[i], toolStripSplitButtonNew);
                }
            }

			toolStripButtonDelete.Enabled				= treeViewControl.TreeModel.AllowRemove( treeNodeModel )
				                                       && !( treeNodeModel is FlexTableElementPredefinedTreeNodeModel )
				                                       && !( treeNodeModel is FlexTableFolderPredefinedTreeNodeModel )
				                                       && !( treeNodeModel is FlexTableRootPredefinedTreeNodeModel );
			toolStripButtonEdit.Enabled					= treeEditorModel.AllowEditFields( treeNodeModel )
				                                       && treeNodeModel is FlexTableElementTreeNodeModel
				                                       && !( treeNodeModel is FlexTableFolderPredefinedTreeNodeModel )
				                                       && !( treeNodeModel is FlexTableRootPredefinedTreeNodeModel );

            toolStripSplitButtonOpen.Enabled =
					treeNodeModel is FlexTableElementTreeNodeModel
				 && !( treeNodeModel is FlexTableFolderTreeNodeModel )
				 && !( treeNodeModel is FlexTableRootTreeNodeModel );

            // With no selection Reset is off. Otherwise it is on only when the node's parent is
            // the predefined root or the attribute root.
            if (treeNodeModel == null)
            {
                toolStripButtonResetFactory.Enabled = false;
            }
            else
            {
                // This casts to FlexTableTreeNodeModelBase, so any node selected here must derive
                // from it.
                toolStripButtonResetFactory.Enabled = (((FlexTableTreeNodeModelBase)treeNodeModel).ParentTreeNodeModel is FlexTableRootPredefinedTreeNodeModel ||
                    ((FlexTableTreeNodeModelBase)treeNodeModel).ParentTreeNodeModel is FlexTableRootAttributeTreeNodeModel);
            }

			toolStripButtonRename.Enabled				= treeEditorModel.AllowLabelEdit( treeNodeModel );
		}

		/// <summary>
		/// Context-menu handler for Edit. It opens setup for the current selection, whatever node
		/// the menu was raised on.
		/// </summary>
		private void HandleFlexTableSetup( object sender, EventArgs e )
		{
			ShowFlexTableSetup( (FlexTableTreeNodeModelBase)treeViewControl.TreeModel.SelectedNodeModel );
		}
		
        private void HandleFlexTableOpen(object sender, EventArgs e)
        {
            ShowFlexTable((FlexTableTreeNodeModelBase)treeViewControl.TreeModel.SelectedNodeModel);
        }

        /// <summary>
        /// Opens the selected table filtered by the elements that the user control model's
        /// selection provider reports.
        /// </summary>
        private void HandleFlexTableOpenOnSelection(object sender, EventArgs e)
        {
            ShowFlexTable((FlexTableTreeNodeModelBase)treeViewControl.TreeModel.SelectedNodeModel, 
                FlexTableManagerUserControlModel.SelectedElementsProvider );
        }

		/// <summary>
		/// Runs once per form, because it unsubscribes itself first. Bounds are saved only in the
		/// Normal state, so a form closed while minimized or maximized keeps the size and position
		/// recorded earlier. Tag holds the element that GetFlexTableForm stored.
		/// </summary>
		private void HandleFlexTableFormClosed( object sender, EventArgs e )
		{
			Form flexTableForm = ( Form )sender;
			flexTableForm.Closed -= new EventHandler( HandleFlexTableFormClosed );
			FlexTableManagerElement flexTableManagerElement = ( FlexTableManagerElement )flexTableForm.Tag;

			if( flexTableForm.WindowState == FormWindowState.Normal )
			{
				flexTableManagerElement.FormWidth	= flexTableForm.Width;
				flexTableManagerElement.FormHeight	= flexTableForm.Height;
				flexTableManagerElement.FormTop		= flexTableForm.Top;
				flexTableManagerElement.FormLeft	= flexTableForm.Left;
			}

			// Removes the entry from FlexTableFormCache, which is the per-project cache most
			// recently chosen.
			FlexTableFormCache.Remove( flexTableManagerElement );
		}

		/// <summary>
		/// Extends the supplied context menu, for element nodes only. Worked example with incoming
		/// items [A, B]: the two open items are inserted first, giving [Open, OpenOnSel, A, B].
		/// With editable fields a separator is inserted at 2, the last item is removed and Edit is
		/// appended, giving [Open, OpenOnSel, -, A, Edit]. Without editable fields only the last
		/// item is removed, giving [Open, OpenOnSel, A]. The optional reset group and then "-" plus
		/// Duplicate follow at the end.
		/// </summary>
		private void treeViewControl_TreeNodeMenuRequested( object aobject, TreeNodeMenuEventArgs e )
		{
            FlexTableManagerTreeEditorModel treeEditorModel = ( FlexTableManagerTreeEditorModel )treeViewControl.TreeModel;

			if( e.Node is FlexTableElementTreeNodeModel )
			{
				e.ContextMenu.MenuItems.Add( 0, new MenuItem( TextManager.Current[ "frameworkWinFormsOpenFlexTable" ], new EventHandler( HandleFlexTableOpen ) ) );
                // Add(int, MenuItem) returns the position of the inserted item, which is used to
                // enable or disable it.
                int index = e.ContextMenu.MenuItems.Add( 1, new MenuItem( TextManager.Current[ "frameworkWinFormsOpenFlexTableOnSelection" ], new EventHandler( HandleFlexTableOpenOnSelection ) ) );
				FlexTableElementTreeNodeModel flexTableElementTreeNodeModel = e.Node as FlexTableElementTreeNodeModel;
                e.ContextMenu.MenuItems[index].Enabled = IsSelectionActive( ( flexTableElementTreeNodeModel.FlexTableManagerElement as FlexTableManagerElement ).GetTableType() );
				
				if( treeEditorModel.AllowEditFields( e.Node ) )
				{
					e.ContextMenu.MenuItems.Add( 2, new MenuItem( "-" ) );
					e.ContextMenu.MenuItems.RemoveAt( e.ContextMenu.MenuItems.Count - 1 );
					e.ContextMenu.MenuItems.Add( e.ContextMenu.MenuItems.Count, new MenuItem( TextManager.Current[ "frameworkWinFormsEdit" ], new EventHandler( HandleFlexTableSetup ) ) );
				}
				else
				{
					e.ContextMenu.MenuItems.RemoveAt( e.ContextMenu.MenuItems.Count - 1 );
				}

				MenuItem duplicateMenuItem = new MenuItem( TextManager.Current[ "DuplicateMenuItem" ] );

				// Duplicate as a project table is always offered. The shared variant appears only
				// when the tree editor model allows it.
				duplicateMenuItem.MenuItems.Add( TextManager.Current[ "DuplicateAsProjectFlextable" ], new EventHandler( HandleDuplicateAsProjectFlextable ) );
				if( treeEditorModel.AllowDuplicateAsSharedFlexTable( e.Node ) )
				{
					duplicateMenuItem.MenuItems.Add( TextManager.Current[ "DuplicateAsSharedFlexTable" ], new EventHandler( HandleDuplicateAsSharedFlextable ) );
				}

				if( treeEditorModel.AllowResetToFactoryDefaults( e.Node ) )
				{
					e.ContextMenu.MenuItems.Add( "-" );
					e.ContextMenu.MenuItems.Add( new MenuItem( TextManager.Current[ "menuItemResetToFactoryDefaults" ], new EventHandler( HandleResetToFactoryDefaults ) ) );
				}

				e.ContextMenu.MenuItems.Add( "-" );
				e.ContextMenu.MenuItems.Add( duplicateMenuItem );
			}

		}

		/// <summary>
		/// Recomputed each time the drop-down opens, so the on-selection item follows the drawing
		/// selection at that moment. It is disabled when no element node is selected.
		/// </summary>
		private void toolStripSplitButtonOpen_DropDownOpening( object sender, EventArgs e )
		{
			FlexTableElementTreeNodeModel flexTableElementTreeNodeModel = treeViewControl.TreeModel.SelectedNodeModel as FlexTableElementTreeNodeModel;
			if( flexTableElementTreeNodeModel != null )
			{
                frameworkWinFormsOpenFlexTableOnSelectionToolStripMenuItem.Enabled = IsSelectionActive( ( flexTableElementTreeNodeModel.FlexTableManagerElement as FlexTableManagerElement ).GetTableType() );
			}
			else
			{
				frameworkWinFormsOpenFlexTableOnSelectionToolStripMenuItem.Enabled = false;
			}
		}

		/// <summary>
		/// Resets only element nodes, only while no form is open for the element, and only after a
		/// Yes answer. The reset comes before the definition-changed notice, so listeners see the
		/// restored definition.
		/// </summary>
		private void HandleResetToFactoryDefaults( object sender, EventArgs e )
		{
			ITreeNodeModel treeNodeModel = treeViewControl.TreeModel.SelectedNodeModel;

			if( treeNodeModel != null && treeNodeModel is FlexTableElementTreeNodeModel )
			{
				FlexTableManagerElement flexTableManagerElement = ( FlexTableManagerElement )( ( FlexTableElementTreeNodeModel )treeNodeModel ).FlexTableManagerElement;
				
				// IsFlexTableOpen also chooses the current project's cache as FlexTableFormCache.
				if( !IsFlexTableOpen( flexTableManagerElement ) )
				{
					if( MessageBoxLibrary.ShowQuestion( this, TextManager.Current[ "ResetDefaults_Question" ], TextManager.Current[ "ResetDefaults_Title" ], MessageBoxDefaultButton.Button1 ) == DialogResult.Yes )
					{
						( ( FlexTableManagerTreeEditorModel )treeViewControl.TreeModel ).Reset( treeNodeModel );
						( ( FlexTableManagerTreeEditorModel )treeViewControl.TreeModel ).FlexTableDefinitionEventChannel.NotifyFlexTableDefinitionChanged( flexTableManagerElement );
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["FlexTableOpenCannotReset"]);
				}
			}
		}

        #region Selection helpers
        /// <summary>
        /// True when at least one selected element's type is the table's type, one of its subtypes,
        /// or, for multiple-element tables, any type that GetApplicableDomainElementTypeIDs
        /// collects. It is false with no domain project, a negative count, a null array or an empty
        /// selection.
        /// </summary>
        private bool IsSelectionActive(int domainElementTypeID)
        {
            IDomainProject currentProject = CurrentProject as IDomainProject;
            if ( currentProject == null )
            {
                return false;
            }

            ElementIdentifier[] selectedElementIdentifiers;
            int selectedCount = FlexTableManagerUserControlModel.SelectedElementsProvider.GetSelectedElementIdentifiers( currentProject, out selectedElementIdentifiers );

            if ( ( selectedCount < 0 ) || ( selectedElementIdentifiers == null ) )
            {
                return false;
            }

            HmIDCollection applicableElementTypeIDs = new HmIDCollection();
            GetApplicableDomainElementTypeIDs( domainElementTypeID, currentProject, ref applicableElementTypeIDs );

            for ( int i = 0; i < selectedElementIdentifiers.Length; i++ )
            {
                if ( applicableElementTypeIDs.Contains( selectedElementIdentifiers[i].ElementTypeID ) )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same filter as IsSelectionActive, but it collects the ids of the matching elements from
        /// the given provider. It returns null when there is no domain project or the provider
        /// reports failure, and an empty collection when nothing matches. Callers pass either
        /// result on unchanged.
        /// </summary>
        private HmIDCollection GetSelectedElementIds( int domainElementTypeID, ISelectedElementsProvider selectedElementsProvider )
        {
            IDomainProject currentProject = CurrentProject as IDomainProject;
            if ( currentProject == null )
            {
                return null;
            }

            ElementIdentifier[] selectedElementIdentifiers;
            int selectedCount = selectedElementsProvider.GetSelectedElementIdentifiers( currentProject, out selectedElementIdentifiers );

            if ( ( selectedCount < 0 ) || ( selectedElementIdentifiers == null ) )
            {
                return null;
            }

            HmIDCollection applicableElementTypeIDs = new HmIDCollection();
            GetApplicableDomainElementTypeIDs( domainElementTypeID, currentProject, ref applicableElementTypeIDs );

            HmIDCollection selectedIDs = new HmIDCollection(selectedElementIdentifiers.Length);
            for ( int i = 0; i < selectedElementIdentifiers.Length; i++ )
            {
                if ( applicableElementTypeIDs.Contains( selectedElementIdentifiers[i].ElementTypeID ) )
                {
                    selectedIDs.Add( selectedElementIdentifiers[i].ID );
                }
            }

            return selectedIDs;
        }

        /// <summary>
        /// Collects a type id and, recursively, all of its sub-element types. Example: T with
        /// subtypes U and V, where V has subtype W, yields T, U, V, W. A multiple-element table
        /// expands every domain element type except the gutter link and catchment element managers.
        /// A type reached along more than one path is added once per path, and callers only test
        /// Contains, so repeats do not change their results.
        /// </summary>
        private void GetApplicableDomainElementTypeIDs( int domainElementTypeID, IDomainProject domainProject, ref HmIDCollection elementTypeIDs )
        {
            if ( domainElementTypeID == FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID )
            {
                DomainElementTypeCollection domainElementTypeCollection = domainProject.DomainDataSet.DomainDataSetType().DomainElementTypes( false );

                foreach ( IDomainElementType domainElementType in domainElementTypeCollection )
                {
                    if ( ( domainElementType.Id != (int)DomainElementType.GutterLinkElementManager ) && ( domainElementType.Id != (int)DomainElementType.CatchmentElementManager ) )
                    {
                        GetApplicableDomainElementTypeIDs( domainElementType.Id, domainProject, ref elementTypeIDs );
                    }
                }
            }
            else
            {
                elementTypeIDs.Add( domainElementTypeID );

                HmIDCollection derivedTypes = domainProject.DomainDataSet.DomainDataSetType().DomainElementType( domainElementTypeID ).SubElementTypes();
                if ( ( derivedTypes != null ) && ( derivedTypes.Count > 0 ) )
                {
                    for ( int i = 0; i < derivedTypes.Count; i++ )
                    {
                        GetApplicableDomainElementTypeIDs( derivedTypes[i], domainProject, ref elementTypeIDs );
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Also chooses the current project's cache as FlexTableFormCache, creating it if needed.
        /// Unlike GetFlexTableForm, it does not evict disposed forms first, so a disposed form
        /// still in the cache counts as open.
        /// </summary>
        private bool IsFlexTableOpen( FlexTableManagerElement flexTableElement )
		{
			Object key = flexTableElement;
			if( !(ProjectFlexTableFormCache.Contains( CurrentProject ) ) )
			{
				FlexTableFormCache = new Hashtable();
				ProjectFlexTableFormCache[ CurrentProject ] = FlexTableFormCache;
			}
			FlexTableFormCache = (Hashtable) ProjectFlexTableFormCache[ CurrentProject ];

			if( FlexTableFormCache.Contains( key ) )
			{
				return true;
			}

			return false;
		}

        private Form GetFlexTableForm(FlexTableManagerElement flexTableElement, ISelectedElementsProvider selectedElementsProvider, bool isReadOnly )
        {
			Object key = flexTableElement;
			// Forms are kept per project: ProjectFlexTableFormCache maps the project to its own
			// element-to-form Hashtable, and this step points FlexTableFormCache at that table for
			// the rest of the call and for later readers.
			if( !(ProjectFlexTableFormCache.Contains( CurrentProject ) ) )
			{
				FlexTableFormCache = new Hashtable();
				ProjectFlexTableFormCache[ CurrentProject ] = FlexTableFormCache;
			}
			FlexTableFormCache = (Hashtable) ProjectFlexTableFormCache[ CurrentProject ];
			

			// A cached form that was disposed is evicted, so the branch below builds a fresh one
			// instead of returning it.
			if( FlexTableFormCache.Contains( key ) )
			{
				Form form = (Form) FlexTableFormCache[ key ];
				if( form.IsDisposed )
				{
					FlexTableFormCache.Remove( key );
				}
			}

			// A live cached form is reused. Forms implementing IFlexTableForm get the filtered
			// ids, or null when no provider was given.
			if( FlexTableFormCache.Contains( key ) )
			{
				Form form = (Form) FlexTableFormCache[ key ];
                if (form is IFlexTableForm)
                {
                    HmIDCollection selectedIDs = (selectedElementsProvider == null) ? null : GetSelectedElementIds(flexTableElement.GetTableType(), selectedElementsProvider);
                    ( form as IFlexTableForm ).UpdateOnSelection( selectedIDs );
                }
			}
			else
			{
				HmIDCollection filterValueIDs;
				ComparisonOperator[] filterComparisonOperators;
				string[] filterExpectedValues;
				string[] filteredFlexTableColumnIDs;
				bool isAndClause;
				string userDefinedFilterExpression;
				flexTableElement.GetFilterContexts(
					out filterValueIDs,
					out filterComparisonOperators,
					out filterExpectedValues,
					out filteredFlexTableColumnIDs,
					out isAndClause,
					out userDefinedFilterExpression );

				HmIDCollection sortValueIDs;
				Syrofen.Support.Support.SortOrder[] sortOrders;
				flexTableElement.GetSortContexts( 
					out sortValueIDs,
					out sortOrders );

				FlexTableManagerTreeEditorModel flexTableManagerTreeEditorModel = ( FlexTableManagerTreeEditorModel )treeViewControl.TreeModel;
				
				int flexTableType = flexTableElement.GetTableType();
				string elementTypeLabel;
				// Multiple-element tables use a fixed title key. Other types use the m_elementType
				// enum name of the table type id as the text key.
				if( flexTableType == FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID )
				{
                    elementTypeLabel = TextManager.Current[ "FlexTableManagerUserControl.FormTitle.MultipleElementsFlexTable" ];
				}
				else
				{
					elementTypeLabel = TextManager.Current[ Enum.GetName( m_elementType, flexTableType ) ];
				}

				string title;
				// Keeps the type label out of the title when the element label already contains
				// it. Example: type label "Valve" with element label "Valve Table" uses the first
				// key with the label alone, while element label "Main" uses the second key with
				// "Valve" and "Main".
				if( flexTableElement.Label.Contains( elementTypeLabel ) )
				{
					title = TextManager.Current[ "hfwfc.FlexTableEditorFormTextFlexTableFlexTableElementLabel", flexTableElement.Label ];
				}
				else
				{
					title = TextManager.Current[ "hfwfc.FlexTableManagerUserControlFormTitleElementTypeFormTitle", elementTypeLabel, flexTableElement.Label ];
				}

				ITableEditorModel tableEditorModel = flexTableManagerTreeEditorModel.GetTableEditorModel( flexTableElement, title );
				// Marks every column's field definition read-only. Both public overloads pass
				// false, so only a direct call to this private overload reaches this. Each column
				// must be a ColumnDefinition whose field is a FieldDefinitionBase.
				if( isReadOnly )
				{
					for( int i = 0 ; i < tableEditorModel.ColumnDefinitions.Count ; i++ )
					{
						( ( Syrofen.Framework.Adapting.FieldDefinitionBase ) ( ( Syrofen.Framework.Adapting.ColumnDefinition ) tableEditorModel.ColumnDefinitions[ i ] ).FieldDefinition ).ReadOnly = true;
					}
				}

                // The `as` cast gives null when the table editor model is not an
                // ISelectableDomainTableEditorModel, and setting SelectedIds on it would then
                // throw. So a provider may only be given for tables whose model supports
                // selection.
                if (selectedElementsProvider != null)
                {
                    HmIDCollection selectedIDs = GetSelectedElementIds(flexTableType, selectedElementsProvider);
                    ((tableEditorModel as ISelectableDomainTableEditorModel)).SelectedIds = selectedIDs;
                }

				// Tables that are neither pipe-node nor node-connected-pipe use
				// TableEditorFormType. Both types must provide a public constructor taking
				// (SyrofenFormModel, ZoomToElementHandler); otherwise GetConstructor returns null
				// and Invoke throws.
				if( !flexTableElement.IsPipeNodeFlexTable && !flexTableElement.IsNodeConnectedPipeFlexTable )
				{
					System.Type[] typeArray = new System.Type[] { typeof( SyrofenFormModel ), typeof( ZoomToElementHandler ) };
					System.Reflection.ConstructorInfo constructorInfo = TableEditorFormType.GetConstructor( typeArray );
					// The form model bundles the table editor model, the form help id and the
					// element. The zoom handler is taken as it is at this moment.
					object[] parameters = new object[] { FlexTableManagerUserControlModel.NewFlexTableFormModel( tableEditorModel, m_flexTableFormHelpID, flexTableElement ), m_zoomToElement };
					object descendantFlexTableForm = constructorInfo.Invoke( parameters );
					Form flexTableForm = ( Form ) descendantFlexTableForm;
                    if (flexTableForm is Forms.IFlexTableForm)
                    {
                        (flexTableForm as Forms.IFlexTableForm).SparklineRenderer = (ISparklineRenderer)this.SparklineRendererFactory;
                    }
					flexTableForm.ShowInTaskbar  = true;
					flexTableForm.StartPosition  = FormStartPosition.Manual;
					// Tag lets HandleFlexTableFormClosed find the element whose bounds it saves
					// and whose cache entry it removes.
					flexTableForm.Tag            = flexTableElement;
					flexTableForm.Closed         += new EventHandler( HandleFlexTableFormClosed );
					// The element object itself is the key, so two distinct element objects are
					// cached as two forms.
					FlexTableFormCache[ key ]    = flexTableForm;
				}
				else
				{
					System.Type[] typeArray = new System.Type[] { typeof( SyrofenFormModel ), typeof( ZoomToElementHandler ) };
					System.Reflection.ConstructorInfo constructorInfo = PipeNodeTableEditorFormType.GetConstructor( typeArray );
					object[] parameters = new object[] { FlexTableManagerUserControlModel.NewFlexTableFormModel( tableEditorModel, m_flexTableFormHelpID, flexTableElement ), m_zoomToElement };
					object descendantFlexTableForm = constructorInfo.Invoke( parameters );

					// This branch is reached only when at least one of the two flags is set.
					// Pipe-node only: !true || !false = true. Node-connected-pipe only: true. Both
					// set: false, the only case that turns global edit off.
					bool allowGlobalEdit = !flexTableElement.IsPipeNodeFlexTable || !flexTableElement.IsNodeConnectedPipeFlexTable;
					System.Reflection.MethodInfo methodInfo = PipeNodeTableEditorFormType.GetMethod( "SetAllowGlobalEdit" );
					methodInfo.Invoke( descendantFlexTableForm, new object[] { allowGlobalEdit } );

                    // Only node-connected-pipe tables that are not also pipe-node get these
                    // settings. With the flag true, relabel and paste are switched off and
                    // unrestricted select from drawing is switched on.
                    if (flexTableElement.IsPipeNodeFlexTable == false && flexTableElement.IsNodeConnectedPipeFlexTable == true)
                    {
                        PropertyInfo propertyInfo = PipeNodeTableEditorFormType.GetProperty("SupportsRelabel");
                        propertyInfo.SetValue(descendantFlexTableForm, !flexTableElement.IsNodeConnectedPipeFlexTable, null);
                        propertyInfo = PipeNodeTableEditorFormType.GetProperty("SupportsPasteFromClipboard");
                        propertyInfo.SetValue(descendantFlexTableForm, !flexTableElement.IsNodeConnectedPipeFlexTable, null);
                        propertyInfo = PipeNodeTableEditorFormType.GetProperty("SupportsUnrestrictiveSelectFromDrawing");
                        propertyInfo.SetValue(descendantFlexTableForm, flexTableElement.IsNodeConnectedPipeFlexTable, null);
                    }

					Form flexTableForm = ( Form )descendantFlexTableForm;
                    if (flexTableForm is Forms.IFlexTableForm)
                    {
                        (flexTableForm as Forms.IFlexTableForm).SparklineRenderer = (ISparklineRenderer)this.SparklineRendererFactory;
                    }
					flexTableForm.ShowInTaskbar = true;
					flexTableForm.StartPosition = FormStartPosition.Manual;
					flexTableForm.Tag = flexTableElement;
					flexTableForm.Closed		+= new EventHandler( HandleFlexTableFormClosed );
					FlexTableFormCache[ key ] = flexTableForm;
				}
            }

            // Both creation branches stored the form under key, and the reuse branch found it
            // there, so this lookup returns the form for every path.
            return ( Form ) FlexTableFormCache[ key ];
        }

        /// <summary>
        /// Enables the second drop-down menu item of the Open button only when an element node is
        /// selected and the drawing selection holds applicable elements. It assumes index 1 holds
        /// the open-on-selection item.
        /// </summary>
        private void toolBar1_ButtonDropDown( object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e )
        {
            if ( ( string )e.Button.Tag == "Open" )
            {
                bool flag = false;
                ITreeNodeModel treeNodeModel = this.treeViewControl.TreeModel.SelectedNodeModel;
                if ( treeNodeModel is FlexTableElementTreeNodeModel )
                {
                    FlexTableManagerElement flexTableManagerElement = ( FlexTableManagerElement )( ( FlexTableElementTreeNodeModel )treeNodeModel ).FlexTableManagerElement;
                    flag = IsSelectionActive( flexTableManagerElement.GetTableType() );
                }
                
				Menu menu = e.Button.DropDownMenu.GetContextMenu();
				MenuItem menuItem = menu.MenuItems[ 1 ];
				menuItem.Enabled = flag;
            }
        }
		
		/// <summary>
		/// The user control model decides which table to duplicate.
		/// </summary>
		private void HandleDuplicateAsProjectFlextable( object sender, EventArgs e )
		{
			FlexTableManagerUserControlModel.DuplicateAsProjectFlexTable();
		}

        private void HandleDuplicateAsSharedFlextable( object sender, EventArgs e )
        {
            FlexTableManagerUserControlModel.DuplicateAsSharedFlexTable();
        }

        /// <summary>
        /// Shows a save dialog filtered to *.ftfx. SaveFile is passed as the save callback and
        /// writes a blank flex table storage file to the chosen path. On OK the dialog's file proxy
        /// replaces fileLocationProxy and is made writable. On any other result the ref argument
        /// keeps its incoming value.
        /// </summary>
        private DialogResult BrowseNew( ref IFileProxy fileLocationProxy )
        {
            using ( SaveFileWrapper saveFileWrapper = new SaveFileWrapper() )
            {
                saveFileWrapper.Filter = String.Format( "{0}|*.ftfx", TextManager.Current[ "flexTablesFilesXmlFilter" ] );

                DialogResult result = saveFileWrapper.ShowPrompt( this, SaveFile, null );
                if ( result == DialogResult.OK )
                {
                    fileLocationProxy = saveFileWrapper.FileProxy;
                   
                    if ( fileLocationProxy != null )
                    {
                        fileLocationProxy.MakeWritable();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Matches the save-prompt callback signature. It leaves filename unchanged and reports
        /// success without checking the write.
        /// </summary>
        private bool SaveFile( ref String filename, object param, SaveOptions options )
        {
			SharedFlexTableManager.WriteBlankFlexTableManagerStorageElementWithFullPath( (IDomainApplicationModel)ApplicationModel, filename );
            return true;
        }

        /// <summary>
        /// Shows an open dialog for *.ftfx files. fileLocationProxy changes only on OK.
        /// </summary>
        private DialogResult BrowseExisting( ref IFileProxy fileLocationProxy )
        {
            using ( OpenFileWrapper openFileWrapper = new OpenFileWrapper() )
            {
				openFileWrapper.Filter = String.Format( "{0}|*.ftfx", TextManager.Current[ "flexTablesFilesXmlFilter" ] );

                DialogResult result = openFileWrapper.ShowPrompt( this, false );

                if ( result == DialogResult.OK )
                {
                    fileLocationProxy = openFileWrapper.FileProxy;
                }

                return result;
            }
        }

        /// <summary>
        /// Save callback for a "my tables" element passed as param. Success records the path in
        /// m_lastSaveFile and returns true. A failed save shows a warning and returns false, and a
        /// param of any other type returns false silently.
        /// </summary>
        private bool SaveAsMyTables( ref string newFilename, object param, SaveOptions options )
        {
            if ( param is FlexTableMyTablesElement )
            {
                FlexTableMyTablesElement element = ( FlexTableMyTablesElement )param;
                bool saveResult = element.SaveAsMyTablesElement( newFilename );
                if ( saveResult )
                {
                    m_lastSaveFile = newFilename;
                    return true;
                }

                MessageBox.Show( this, TextManager.Current["SaveAsMyTablesError_Message", element.Label, newFilename ],
                                        TextManager.Current["SaveAsMyTablesError_Title"], MessageBoxButtons.OK, MessageBoxIcon.Warning );
            }

            return false;
        }

        /// <summary>
        /// Brings the source file up to date before asking, so the pull that follows uses current
        /// content. A No answer, or a failed synchronize, which also shows a warning, returns
        /// false.
        /// </summary>
        private bool SynchronizeFromAndRefresh( FlexTableMyTablesElement element, bool promptToContinue )
        {
            if ( element.SourceFileLocationProxy != null )
            {
                element.SourceFileLocationProxy.EnsureFileIsUpToDate();
            }

            if ( promptToContinue )
            {
                DialogResult promptResult = MessageBox.Show( this, TextManager.Current["SynchronizeFromMyTables_Question", element.Label],
                               TextManager.Current["SynchronizeFromMyTables_Title"], MessageBoxButtons.YesNo, MessageBoxIcon.Information );

                if ( promptResult != DialogResult.Yes )
                {
                    return false;
                }
            }

            bool result = element.SynchronizeFromMyTablesElement();

            if ( !result )
            {
                MessageBox.Show( this, TextManager.Current["SynchronizeFromMyTablesError_Message", element.Label, element.SourceFileLocationDisplayString],
                        TextManager.Current["SynchronizeFromMyTablesError_Title"], MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Chooses among four prompts: remote newer or not, times sync-and-check-in or plain sync.
        /// Only the plain-sync prompt for a newer remote file uses the warning icon. Any answer
        /// other than Yes returns false before anything is written; after Yes, a failed push shows
        /// a warning and returns false.
        /// </summary>
        private bool SynchronizeTo( FlexTableMyTablesElement element, bool useSyncAndCheckInPrompts )
        {
            string overwrittenVersion;
            string overwriteUser;
            
            // Returns whether the remote file is newer and reports, through the out parameters,
            // the version and user that an overwrite would replace, for the prompt text.
            bool isRemoteFileNewer = element.WarnForOverwrite( out overwrittenVersion, out overwriteUser );
            
            if ( isRemoteFileNewer )
            {
                if ( useSyncAndCheckInPrompts )
                {  
                    DialogResult promptResult = MessageBox.Show( this, TextManager.Current["SyncToAndCheckinMyTablesWarning_Message", element.Label, overwriteUser, overwrittenVersion],
                               TextManager.Current["SyncToAndCheckinMyTablesWarning_Title"], MessageBoxButtons.YesNo, MessageBoxIcon.Information );

                    if ( promptResult != DialogResult.Yes )
                    {
                        return false;
                    }
                }
                else
                {
                    DialogResult promptResult = MessageBox.Show( this, TextManager.Current["SynchronizeToMyTablesWarning_Message", element.Label, overwriteUser, overwrittenVersion],
                               TextManager.Current["SynchronizeToMyTablesWarning_Title"], MessageBoxButtons.YesNo, MessageBoxIcon.Warning );

                    if ( promptResult != DialogResult.Yes )
                    {
                        return false;
                    }
                }              
            }
            else
            {
                if ( useSyncAndCheckInPrompts )
                {
                    DialogResult promptResult = MessageBox.Show( this, TextManager.Current["SyncToAndCheckinMyTables_Question", element.Label, element.SourceFileLocationDisplayString, element.LocalFileLocation],
                               TextManager.Current["SyncToAndCheckinMyTables_Title"], MessageBoxButtons.YesNo, MessageBoxIcon.Information );

                    if ( promptResult != DialogResult.Yes )
                    {
                        return false;
                    }
                }
                else
                {
                    DialogResult promptResult = MessageBox.Show( this, TextManager.Current["SynchronizeToMyTables_Question", element.Label, element.SourceFileLocationDisplayString, element.LocalFileLocation],
                               TextManager.Current["SynchronizeToMyTables_Title"], MessageBoxButtons.YesNo, MessageBoxIcon.Information );

                    if ( promptResult != DialogResult.Yes )
                    {
                        return false;
                    }
                }
            }

            bool result = element.SynchronizeToMyTablesElement();

            if ( !result )
            {
                MessageBox.Show( this, TextManager.Current["SynchronizeToMyTablesError_Message", element.Label, element.SourceFileLocationDisplayString],
                        TextManager.Current["SynchronizeToMyTablesError_Title"], MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return false;
            }

            return true;
        }

		/// <summary>
		/// Re-read on every access through IDomainApplicationModel, so it follows project switches.
		/// It throws if ApplicationModel is null or of another type.
		/// </summary>
		private IProject CurrentProject
		{
			get { return ((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject; }
		}

        private void HandleDomainElementAvailabilityChanged(object sender, DomainElementAvailabilityChangedEventArgs e)
        {
            // Events for projects other than the current one are ignored.
            if ( CurrentProject != e.Project )
            {
                return;
            }

            TreeViewNodeTraverser traverser = new TreeViewNodeTraverser();
            // Walks the tree control's nodes with a visitor built from the event args.
            traverser.Traverse( treeViewControl, new TreeNodeAvailabilityStatusVisitor(e) );
        }

		/// <summary>
		/// The element-to-form table of the project most recently chosen. A Hashtable is created
		/// lazily if it was never set, and callers cast it back to Hashtable.
		/// </summary>
		private IDictionary FlexTableFormCache
		{
			get 
			{
				if( flexTableFormCache == null )
				{
					flexTableFormCache = new Hashtable();
				}

				return flexTableFormCache; 
			}
			set { flexTableFormCache = value; }
		}

		/// <summary>
		/// Maps each project to its own element-to-form Hashtable, so open forms are tracked
		/// separately per project.
		/// </summary>
		private IDictionary ProjectFlexTableFormCache
		{
			get
			{
				if( projectFlexTableFormCache == null )
				{
					projectFlexTableFormCache = new Hashtable();
				}

				return projectFlexTableFormCache;
			}
		}



        private IDictionary flexTableFormCache;
        private object sparklineRendererFactory;
		private object tableEditorModelProvider = null;
        private Type tableEditorFormType = null;
        private Type pipeNodeTableEditorFormType = null;

		private ApplicationModelBase m_applicationModel = null;
		private ZoomToElementHandler m_zoomToElement = null;
		private Type m_elementType = null;

		private IDictionary projectFlexTableFormCache;
		/// <summary>
		/// Set by SaveAsMyTables to the path of the last successful save.
		/// </summary>
		private string m_lastSaveFile;


        public bool m_addingNodeAfterSaveAs { get; set; }
    }
}
