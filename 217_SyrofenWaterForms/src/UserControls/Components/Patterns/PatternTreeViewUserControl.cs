/*
 * Shows a pattern tree under a toolbar and turns toolbar, menu and tree events into calls on a
 * PatternTreeViewUserControlModel and its editor model. InitializeBindings attaches the tree to
 * the editor model and builds the synchronize drop-down. InitializeVisually then loads the icons
 * and sets the first toolbar state. Each selection change recomputes which buttons are enabled,
 * moves the editor model to the selected element and re-raises the event to the host. Toolbar
 * clicks are dispatched on each item's Tag string, and drop-down items run engineering library
 * operations, lowering the ShouldRefresh flag while they run and raising events so the host can
 * track reports and synchronizations.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Adapting;

namespace Syrofen.Water.Forms.UserControls.Components.Patterns {
	public class PatternTreeViewUserControl : Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl {
		/// <summary>
		/// Re-raised by the tree selection handler with the tree's original sender and arguments,
		/// after the toolbar and the editor position have been updated.
		/// </summary>
		public event TreeNodeSelectionChangedEventHandler TreeNodeSelectionChanged;
		public event EventHandler ToolbarClicked;
		public event EventHandler ReportStarted;
		public event EventHandler ReportEnded;
		public event EventHandler SynchronizationStarted;
		public event EventHandler SynchronizationCompleted;

		/// <summary>
		/// Starts true. The import, export and connect handlers set it to false while a library
		/// operation runs and set it back to true in their finally blocks.
		/// </summary>
		bool m_boolShouldRefresh = true;

		#region Constructors (1) 

		public PatternTreeViewUserControl() {
			InitializeComponent();
		}

		#endregion Constructors 

		#region Methods (11) 

		protected override void Dispose( bool disposing ) {
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout. The Tag strings set here are the keys that
		/// toolStripPatterns_ItemClicked switches on, so renaming one silently disables its button.
		/// TreeModel stays null and the drag effect stays Move until InitializeBindings replaces
		/// both.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( PatternTreeViewUserControl ) );
			this.treeViewControlPatterns = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
			this.imageListPatterns = new System.Windows.Forms.ImageList( this.components );
			this.toolStripPatterns = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripDropDownButtonSynchronize = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripPatterns.SuspendLayout();
			this.SuspendLayout();

			this.treeViewControlPatterns.BackColor = System.Drawing.SystemColors.Window;
			this.treeViewControlPatterns.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
			this.treeViewControlPatterns.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewControlPatterns.EditAfterAdd = true;
			this.treeViewControlPatterns.Location = new System.Drawing.Point( 0, 25 );
			this.treeViewControlPatterns.Name = "treeViewControlPatterns";
			this.treeViewControlPatterns.ReflectChildOrder = false;
			this.treeViewControlPatterns.Size = new System.Drawing.Size( 250, 325 );
			this.treeViewControlPatterns.TabIndex = 1;
			this.treeViewControlPatterns.TreeModel = null;
			this.treeViewControlPatterns.TreeViewImageList = null;
			this.treeViewControlPatterns.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler( this.treeViewControlPatterns_ConfirmDeleteRequested );
			this.treeViewControlPatterns.TreeNodeMoved += new TreeNodeMovedEventHandler( this.treeViewControlPatterns_TreeNodeMoved );
			this.treeViewControlPatterns.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler( this.treeViewControlPatterns_TreeNodeSelectionChanged );

			this.imageListPatterns.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageListPatterns.ImageSize = new System.Drawing.Size( 16, 16 );
			this.imageListPatterns.TransparentColor = System.Drawing.Color.Transparent;

			this.toolStripPatterns.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripPatterns.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
				this.toolStripButtonNew,
				this.toolStripButtonDelete,
				this.toolStripButtonCopy,
				this.toolStripButtonRename,
				this.toolStripButtonReport,
				this.toolStripSeparator1,
				this.toolStripDropDownButtonSynchronize} );
			this.toolStripPatterns.Location = new System.Drawing.Point( 0, 0 );
			this.toolStripPatterns.Name = "toolStripPatterns";
			this.toolStripPatterns.Size = new System.Drawing.Size( 250, 25 );
			this.toolStripPatterns.TabIndex = 2;
			this.toolStripPatterns.Text = "toolStrip1";
			this.toolStripPatterns.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler( this.toolStripPatterns_ItemClicked );

			this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonNew.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripButtonNew.Image" ) ) );
			this.toolStripButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonNew.Name = "toolStripButtonNew";
			this.toolStripButtonNew.Size = new System.Drawing.Size( 23, 22 );
			this.toolStripButtonNew.Tag = "New";

			this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDelete.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripButtonDelete.Image" ) ) );
			this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Size = new System.Drawing.Size( 23, 22 );
			this.toolStripButtonDelete.Tag = "Delete";

			this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonCopy.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripButtonCopy.Image" ) ) );
			this.toolStripButtonCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonCopy.Name = "toolStripButtonCopy";
			this.toolStripButtonCopy.Size = new System.Drawing.Size( 23, 22 );
			this.toolStripButtonCopy.Tag = "Duplicate";

			this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRename.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripButtonRename.Image" ) ) );
			this.toolStripButtonRename.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonRename.Name = "toolStripButtonRename";
			this.toolStripButtonRename.Size = new System.Drawing.Size( 23, 22 );
			this.toolStripButtonRename.Tag = "Rename";

			this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonReport.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripButtonReport.Image" ) ) );
			this.toolStripButtonReport.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonReport.Name = "toolStripButtonReport";
			this.toolStripButtonReport.Size = new System.Drawing.Size( 23, 22 );
			this.toolStripButtonReport.Tag = "Report";

			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size( 6, 25 );

			this.toolStripDropDownButtonSynchronize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripDropDownButtonSynchronize.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripDropDownButtonSynchronize.Image" ) ) );
			this.toolStripDropDownButtonSynchronize.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButtonSynchronize.Name = "toolStripDropDownButtonSynchronize";
			this.toolStripDropDownButtonSynchronize.Size = new System.Drawing.Size( 29, 22 );
			this.toolStripDropDownButtonSynchronize.Tag = "Synchronize";

			this.Controls.Add( this.treeViewControlPatterns );
			this.Controls.Add( this.toolStripPatterns );
			this.Name = "PatternTreeViewUserControl";
			this.Size = new System.Drawing.Size( 250, 350 );
			this.toolStripPatterns.ResumeLayout( false );
			this.toolStripPatterns.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		/// <summary>
		/// Enables each toolbar button and each synchronize menu entry from the editor model's
		/// rules and the current selection. Menu entries are addressed by position, so this needs
		/// the menu built by CreateSynchronizeMenu: 0 browse, 1 separator, 2 synchronize from, 3
		/// synchronize to, 4 import, 5 export, 6 connect. Index 1 and index 4 are not touched here.
		/// </summary>
		public void SetupToolbar( ITreeNodeModel selection ) {
			toolStripButtonNew.Enabled = PatternTreeViewUserControlModel.PatternTreeViewEditorModel.AllowNew( selection );
			toolStripButtonDelete.Enabled = PatternTreeViewUserControlModel.PatternTreeViewEditorModel.AllowRemove( selection );
			// Copy, rename and report follow the delete button, so they are enabled exactly when
			// AllowRemove accepts the selection.
			toolStripButtonCopy.Enabled = this.toolStripButtonDelete.Enabled;
			toolStripButtonRename.Enabled = this.toolStripButtonDelete.Enabled;
			toolStripButtonReport.Enabled = this.toolStripButtonDelete.Enabled;

			toolStripDropDownButtonSynchronize.DropDown.Items[ 0 ].Enabled = true; //browse engineering library

			toolStripDropDownButtonSynchronize.DropDown.Items[ 2 ].Enabled = PatternTreeViewUserControlModel.IsSupportElementConnected; //synchronize from engineering library
			toolStripDropDownButtonSynchronize.DropDown.Items[ 3 ].Enabled = PatternTreeViewUserControlModel.IsSupportElementConnected; //synchronize to engineering library

			// Reads the selection from TreeEditorModel, not from the selection parameter, so the
			// export and connect entries follow the model's current node.
			bool boolIsNodeSelected = PatternTreeViewUserControlModel.TreeEditorModel.SelectedNodeModel != null;
			// The short-circuit skips the cast when nothing is selected. A selected node that is
			// not a PatternTreeNodeModelBase throws InvalidCastException here.
			bool boolIsRootNodeSelected = boolIsNodeSelected && ((EditorModel.Components.Patterns.PatternTreeNodeModelBase)PatternTreeViewUserControlModel.TreeEditorModel.SelectedNodeModel).IsRootNode;

			//can't export or connect from a root node
			toolStripDropDownButtonSynchronize.DropDown.Items[ 5 ].Enabled = boolIsNodeSelected && !boolIsRootNodeSelected; //export to library 
			toolStripDropDownButtonSynchronize.DropDown.Items[ 6 ].Enabled = boolIsNodeSelected && !boolIsRootNodeSelected; //connect to library 
		}

		#endregion Methods 

		#region Properties (2) 

		/// <summary>
		/// Exposes the inner TreeView of the tree control so a host can work with the nodes
		/// directly.
		/// </summary>
		public TreeView TreeView {
			get {
				return treeViewControlPatterns.TreeView;
			}
		}

		public bool SupportsTransientPatterns {
			get { return m_boolSupportsTransientPatterns; }
		}

		#endregion Properties 

		#region Controls 

		Syrofen.Framework.Windows.Forms.Components.TreeViewControl treeViewControlPatterns;
		ImageList imageListPatterns;
		Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripPatterns;
		ToolStripButton toolStripButtonNew;
		ToolStripButton toolStripButtonDelete;
		ToolStripButton toolStripButtonCopy;
		ToolStripButton toolStripButtonRename;
		ToolStripButton toolStripButtonReport;
		ToolStripSeparator toolStripSeparator1;
		ToolStripDropDownButton toolStripDropDownButtonSynchronize;
		System.ComponentModel.IContainer components;

		#endregion Controls 

		#region Implementation of IEditorComponent (3) 

		/// <summary>
		/// The order matters. The drop-down must exist before SetupToolbar indexes its items, and
		/// TreeModel must be set before InitializeTree builds the nodes. This also switches the
		/// drag effect from the designer's Move to Copy.
		/// </summary>
		protected override void InitializeBindings() {
			toolStripDropDownButtonSynchronize.DropDown = CreateSynchronizeMenu();
			treeViewControlPatterns.TreeModel = PatternTreeViewUserControlModel.PatternTreeViewEditorModel;
			treeViewControlPatterns.CustomDrageEffects = DragDropEffects.Copy;
			treeViewControlPatterns.InitializeTree();

			// The field defaults to false, so assigning it only inside this branch still leaves it
			// equal to the model's value.
			if( PatternTreeViewUserControlModel.PatternTreeViewEditorModel.SupportsTransientPatterns ) {
				m_boolSupportsTransientPatterns = PatternTreeViewUserControlModel.PatternTreeViewEditorModel.SupportsTransientPatterns;
			}
		}

		/// <summary>
		/// Paired with DisposeEvents. Removing a newly built delegate works because delegates with
		/// the same target and method compare equal.
		/// </summary>
		protected override void InitializeEvents() {
			this.treeViewControlPatterns.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler( this.treeViewControlPatterns_TreeNodeMenuRequested );
		}

		protected override void DisposeEvents() {
			this.treeViewControlPatterns.TreeNodeMenuRequested -= new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler( this.treeViewControlPatterns_TreeNodeMenuRequested );
		}

		protected override void InitializeText() {
			//InitializeText is called during design mode for Windows Forms so don't access our view model or we'll crash the designer
			toolStripButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "toolBarButtonNew" ];
			toolStripButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "toolBarButtonDelete" ];
			toolStripButtonCopy.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "toolBarButtonDuplicate" ];
			toolStripButtonRename.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "toolBarButtonRename" ];
			toolStripButtonReport.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "toolBarButtonReport" ];
			toolStripDropDownButtonSynchronize.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "tooltipSynchronize" ];
		}

		/// <summary>
		/// The six toolbar icons are added in the same order as the ImageIndex values 0 to 5
		/// assigned below. SetupToolbar reads TreeModel.SelectedNodeModel, so InitializeBindings
		/// must already have set TreeModel.
		/// </summary>
		protected override void InitializeVisually() {
			ImageList imageListToolbar = new ImageList();
			imageListToolbar.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "new" ] ) );
			imageListToolbar.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "delete" ] ) );
			imageListToolbar.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "copy" ] ) );
			imageListToolbar.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "rename" ] ) );
			imageListToolbar.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "report" ] ) );
			imageListToolbar.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "engineeringlibrary" ] ) );
			toolStripPatterns.ImageList = imageListToolbar;
			toolStripButtonNew.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonCopy.ImageIndex = 2;
			toolStripButtonRename.ImageIndex = 3;
			toolStripButtonReport.ImageIndex = 4;
			toolStripDropDownButtonSynchronize.ImageIndex = 5;
			SetupToolbar( treeViewControlPatterns.TreeModel.SelectedNodeModel );

			// Replaces the list created in InitializeComponent. It holds seven pattern icons, then
			// folder-closed at index 7 and folder-open at index 8, then two more pattern icons,
			// eleven entries in all.
			imageListPatterns = new ImageList();
			imageListPatterns.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "pattern" ] ) );
			imageListPatterns.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "pattern" ] ) );
			imageListPatterns.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "pattern" ] ) );
			imageListPatterns.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "pattern" ] ) );
			imageListPatterns.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "pattern" ] ) );
			imageListPatterns.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "pattern" ] ) );
			imageListPatterns.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "pattern" ] ) );
			imageListPatterns.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "folderclosed" ] ) );
			imageListPatterns.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "folderopen" ] ) );
			imageListPatterns.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "pattern" ] ) );
			imageListPatterns.Images.Add( ( System.Drawing.Icon )( Syrofen.Support.Support.GraphicResourceManager.Current[ "pattern" ] ) );
			treeViewControlPatterns.TreeViewImageList = imageListPatterns;
		}

		/// <summary>
		/// Does nothing, so a base-class refresh leaves these controls as they are.
		/// </summary>
		protected override void RefreshBoundControls() {
			return;
		}

		#endregion

		#region Private Properties (2) 

		void OnSynchronizationStarted() {
			if( SynchronizationStarted != null ) {
				SynchronizationStarted( this, EventArgs.Empty );
			}
		}

		void OnSynchronizationCompleted() {
			if( SynchronizationCompleted != null ) {
				SynchronizationCompleted( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Builds the synchronize drop-down. SetupToolbar addresses entries by index, so adding or
		/// reordering items here means updating the indices there as well. Each entry has no image
		/// and calls its handler directly when clicked.
		/// </summary>
		ToolStripDropDown CreateSynchronizeMenu() {
			ToolStripMenuItem browseLibraryMenuItem = new ToolStripMenuItem( Syrofen.Support.Support.TextManager.Current[ "supportelementBrowseEngineeringLibrary" ],
			                                                                 null, new EventHandler( HandleBrowseEngineeringLibrary ) );
			ToolStripSeparator separatorMenuItem = new ToolStripSeparator();
			ToolStripMenuItem synchronizeFromLibraryMenuItem = new ToolStripMenuItem( Syrofen.Support.Support.TextManager.Current[ "supportelementSynchronizeFrom" ],
			                                                                          null, new EventHandler( HandleSynchronizeFromLibrary ) );
			ToolStripMenuItem synchronizeToLibraryMenuItem = new ToolStripMenuItem( Syrofen.Support.Support.TextManager.Current[ "supportelementSynchronizeTo" ],
			                                                                        null, new EventHandler( HandleSynchronizeToLibrary ) );
			ToolStripMenuItem importFromLibraryMenuItem = new ToolStripMenuItem( Syrofen.Support.Support.TextManager.Current[ "supportelementImportFrom" ],
			                                                                     null, new EventHandler( HandleImportFromLibrary ) );
			ToolStripMenuItem exportToLibraryMenuItem = new ToolStripMenuItem( Syrofen.Support.Support.TextManager.Current[ "supportelementExportTo" ],
			                                                                   null, new EventHandler( HandleExportToLibrary ) );
			ToolStripMenuItem connectToLibraryMenuItem = new ToolStripMenuItem( Syrofen.Support.Support.TextManager.Current[ "supportelementConnectTo" ],
			                                                                    null, new EventHandler( HandleConnectToLibrary ) );

			ToolStripDropDownMenu menu = new ToolStripDropDownMenu();
			menu.Items.Add( browseLibraryMenuItem );
			menu.Items.Add( separatorMenuItem );
			menu.Items.Add( synchronizeFromLibraryMenuItem );
			menu.Items.Add( synchronizeToLibraryMenuItem );
			menu.Items.Add( importFromLibraryMenuItem );
			menu.Items.Add( exportToLibraryMenuItem );
			menu.Items.Add( connectToLibraryMenuItem );

			return menu;
		}

		void OnToolbarClicked() {
			if( ToolbarClicked != null ) {
				ToolbarClicked( this, EventArgs.Empty );
			}
		}

		void OnReportStarted() {
			if( this.ReportStarted != null ) {
				ReportStarted( this, EventArgs.Empty );
			}
		}

		void OnReportEnded() {
			if( this.ReportEnded != null ) {
				ReportEnded( this, EventArgs.Empty );
			}
		}

		void OnSynchronizationExecuted() {
			return;
			//should we need to do something after the sync action
			//executes, we can do it here
		}

		/// <summary>
		/// The user control model as a PatternTreeViewUserControlModel
		/// </summary>
		Syrofen.Water.Forms.Application.Components.Patterns.PatternTreeViewUserControlModel
		PatternTreeViewUserControlModel {
			get {
				// A direct cast, so if UserControlModel is any other type, every member that uses
				// this property throws InvalidCastException.
				return ( Syrofen.Water.Forms.Application.Components.
				         Patterns.PatternTreeViewUserControlModel )UserControlModel;
			}
		}

		bool ShouldRefresh {
			get {
				return m_boolShouldRefresh;
			}
			set {
				m_boolShouldRefresh = value;
			}
		}

		#endregion Private Properties 

		#region Private Eventhandlers (2) 

		/// <summary>
		/// Updates the buttons first, then positions the editor model on the selected element's
		/// ElementID. The selection must be non-null and must implement
		/// ISynchronizableTreeNodeModel, or the cast and the ElementID read fail.
		/// </summary>
		void treeViewControlPatterns_TreeNodeSelectionChanged( object aobject, TreeNodeSelectionChangedEventArgs e ) {
			SetupToolbar( e.Selection );
			PatternTreeViewUserControlModel.PatternTreeViewEditorModel.SetPositionById( ( ( ISynchronizableTreeNodeModel )e.Selection ).ElementID );

			if( this.TreeNodeSelectionChanged != null ) {
				TreeNodeSelectionChanged( aobject, e );
			}
		}

		/// <summary>
		/// An item with no Tag, such as the separator, casts to null and matches no case. Each case
		/// except Report raises ToolbarClicked before acting.
		/// </summary>
		void toolStripPatterns_ItemClicked( object sender, ToolStripItemClickedEventArgs e ) {
			switch( ( string )e.ClickedItem.Tag ) {
				case "New":
					OnToolbarClicked();
					this.PatternTreeViewUserControlModel.PatternTreeViewEditorModel.AddPattern();
					// Starts label editing on whichever node the tree has selected after
					// AddPattern returns, but only if the model allows label edits for that node.
					if( this.treeViewControlPatterns.TreeModel.AllowLabelEdit( this.treeViewControlPatterns.TreeModel.SelectedNodeModel ) ) {
						if( treeViewControlPatterns.TreeView.SelectedNode != null ) {
							treeViewControlPatterns.TreeView.SelectedNode.BeginEdit();
						}
					}
					break;
				case "Delete":
					OnToolbarClicked();
					treeViewControlPatterns.DeleteSelectedNode();
					break;
				case "Duplicate":
					OnToolbarClicked();
					// Duplicates only when the editor model has a selection, so clicking with
					// nothing selected does nothing.
					if( PatternTreeViewUserControlModel.
					   PatternTreeViewEditorModel.SelectedNodeModel != null ) {
						PatternTreeViewUserControlModel.PatternTreeViewEditorModel.DuplicatePattern();
					}
					break;
				case "Rename":
					OnToolbarClicked();
					if( treeViewControlPatterns.TreeView.SelectedNode != null ) {
						treeViewControlPatterns.TreeView.SelectedNode.BeginEdit();
					}
					break;
				case "Report":
					// Raises ReportStarted instead of ToolbarClicked. The finally block clears the
					// delegate, disposes the Graphics and raises ReportEnded even if ShowReport
					// throws.
					OnReportStarted();
					Graphics g = CreateGraphics();
					try {
						// Lends this control's text measuring to the model only while ShowReport
						// runs, so the model does not keep a delegate bound to a Graphics that is
						// disposed just after.
						PatternTreeViewUserControlModel.MeasureStringDelegate = g.MeasureString;
						this.PatternTreeViewUserControlModel.ShowReport( this );
					} finally {
						PatternTreeViewUserControlModel.MeasureStringDelegate = null;
						g.Dispose();
						OnReportEnded();
					}
					break;
				case "Synchronize":
					//we had an issue where it was either showing the arrow or not...without
					//this line, for example, the first time you hit the toolbar it might show the arrow...
					//the second time it just executed the first action item.
					OnToolbarClicked();
					( ( ToolStripDropDownButton )e.ClickedItem ).ShowDropDown();
					break;
			}
		}

		/// <summary>
		/// Adds menu entries only for nodes whose Identifier, cast to int, is above zero. The
		/// inserts assume the menu already holds at least two items. Example: A, B, C becomes A, B,
		/// Duplicate, C, then A, B, Duplicate, C, -, Report, and finally A, -, B, Duplicate, C, -,
		/// Report.
		/// </summary>
		void treeViewControlPatterns_TreeNodeMenuRequested( object aobject, Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuEventArgs e ) {
			if( (int)e.Node.Identifier > 0 ) {
				e.ContextMenu.MenuItems.Add( 2, new MenuItem( Syrofen.Support.Support.TextManager.Current[ "menuItemDuplicate" ], new EventHandler( HandleDuplicate ) ) );
				e.ContextMenu.MenuItems.Add( "-" );
				e.ContextMenu.MenuItems.Add( new MenuItem( Syrofen.Support.Support.TextManager.Current[ "menuItemReport" ], new EventHandler( HandleReport ) ) );
				e.ContextMenu.MenuItems.Add( 1, new MenuItem( "-" ) );
			}
		}

		/// <summary>
		/// Same report flow as the toolbar, but it raises neither ReportStarted nor ReportEnded,
		/// and the using block disposes the Graphics.
		/// </summary>
		void HandleReport( object aobject, EventArgs e ) {
			using( Graphics g = CreateGraphics() ) {
				PatternTreeViewUserControlModel.MeasureStringDelegate = g.MeasureString;
				this.PatternTreeViewUserControlModel.ShowReport( this );
				PatternTreeViewUserControlModel.MeasureStringDelegate = null;
			}
		}

		void HandleDuplicate( object aobject, EventArgs e ) {
			if( PatternTreeViewUserControlModel.
			   PatternTreeViewEditorModel.SelectedNodeModel != null ) {
				PatternTreeViewUserControlModel.PatternTreeViewEditorModel.DuplicatePattern();
			}
		}

		/// <summary>
		/// Any drag move makes the editor model rebuild the whole tree.
		/// </summary>
		void treeViewControlPatterns_TreeNodeMoved( object sender, TreeNodeMovedEventArgs e ) {
			PatternTreeViewUserControlModel.PatternTreeViewEditorModel.FullRefresh();
		}

		/// <summary>
		/// Refreshes the tree and then recomputes the toolbar, so entries 2 and 3 reflect
		/// IsSupportElementConnected after browsing.
		/// </summary>
		void HandleBrowseEngineeringLibrary( object aobject, EventArgs e ) {
			OnToolbarClicked();
			this.PatternTreeViewUserControlModel.BrowseEngineeringLibrary();
			OnSynchronizationExecuted();
			PatternTreeViewUserControlModel.TreeEditorModel.Refresh();
			SetupToolbar( this.PatternTreeViewUserControlModel.TreeEditorModel.SelectedNodeModel );
		}

		/// <summary>
		/// Recomputes the toolbar afterwards but does not refresh the tree, unlike browsing.
		/// </summary>
		void HandleSynchronizeFromLibrary( object aobject, EventArgs e ) {
			OnToolbarClicked();
			this.PatternTreeViewUserControlModel.SynchronizeFromLibrary();
			OnSynchronizationExecuted();
			SetupToolbar( this.PatternTreeViewUserControlModel.TreeEditorModel.SelectedNodeModel );
		}

		void HandleSynchronizeToLibrary( object aobject, EventArgs e ) {
			OnToolbarClicked();
			this.PatternTreeViewUserControlModel.SynchronizeToLibrary();
			OnSynchronizationExecuted();
			SetupToolbar( this.PatternTreeViewUserControlModel.TreeEditorModel.SelectedNodeModel );
		}

		/// <summary>
		/// The finally block recomputes the toolbar, raises SynchronizationCompleted and restores
		/// ShouldRefresh even when selection or import throws, so every Started event is matched by
		/// a Completed event. The import uses the model's checked-item dictionary, read after
		/// SelectEngineeringReference returns.
		/// </summary>
		void HandleImportFromLibrary( object aobject, EventArgs e ) {
			ShouldRefresh = false;

			try {
				OnToolbarClicked();
				OnSynchronizationStarted();
				Syrofen.Domain.IEngineeringReference engineeringReference = PatternTreeViewUserControlModel.SelectEngineeringReference();
				IDictionary<object, ICheckedEngineeringLibraryItem> checkedItems = PatternTreeViewUserControlModel.CheckedEngineeringRefrenceItems;
				PatternTreeViewUserControlModel.ImportFromLibrary( checkedItems );
				PatternTreeViewUserControlModel.PatternTreeViewEditorModel.FullRefresh();
			}
			finally {
				SetupToolbar( this.treeViewControlPatterns.TreeModel.SelectedNodeModel );
				OnSynchronizationCompleted();
				ShouldRefresh = true;
			}
		}

		/// <summary>
		/// SelectEngineeringLibrary returns an array whose first element must be an
		/// IEngineeringLibrary, since the direct cast throws otherwise. An empty array shows a
		/// warning. A library whose source is unavailable leads to no export.
		/// </summary>
		void HandleExportToLibrary( object aobject, EventArgs e ) {
			
			OnToolbarClicked();
			ShouldRefresh = false;
			object[] items = PatternTreeViewUserControlModel.SelectEngineeringLibrary();

			if( items.Length > 0 ) {
				Syrofen.Domain.IEngineeringLibrary engineeringLibrary = ( Syrofen.Domain.IEngineeringLibrary )items[ 0 ];
				if( engineeringLibrary.IsSourceAvailable() ) {
					try {
						// A library stored in ProjectWise is checked out before writing, unless it
						// is already checked out. A ProjectWiseException from this step or from
						// the export is caught by the outer catch.
						if( engineeringLibrary.IsInProjectWise ) {
							Syrofen.Domain.LibraryObjects.IProjectWiseEngineeringLibrary projectWiseEngineeringLibrary = engineeringLibrary as Syrofen.Domain.LibraryObjects.IProjectWiseEngineeringLibrary;
							if( !projectWiseEngineeringLibrary.IsCheckedOut() ) {
								projectWiseEngineeringLibrary.CheckOut();
							}
						}

						try {
							try {

								// The array length chooses the export form. Two items means
								// library and name, with no parent element. Three items means
								// library, an ITreeElement parent (or null if item 1 is something
								// else) and name. Any other length exports nothing but still
								// updates the toolbar.
								if( items != null && items.Length == 2
								   && items[ 0 ] != null ) {
									PatternTreeViewUserControlModel.
									ExportToLibrary( items[ 0 ] as
									                     Syrofen.Domain.IEngineeringLibrary, null, items[ 1 ] as string );
								}
								if( items != null && items.Length == 3 && items[ 0 ] != null ) {
									PatternTreeViewUserControlModel.
									ExportToLibrary( items[ 0 ] as
									                     Syrofen.Domain.IEngineeringLibrary,
									                 ( items[ 1 ] is Syrofen.Domain.ITreeElement ) ?
									                 items[ 1 ] as Syrofen.Domain.ITreeElement : null,
									                 items[ 2 ] as string );
								}

								OnSynchronizationExecuted();
								SetupToolbar( PatternTreeViewUserControlModel.
								             TreeEditorModel.SelectedNodeModel );

							} catch( System.NotSupportedException ) {

								// A NotSupportedException from the export shows a warning that the
								// library can't be edited. The return still runs the finally block
								// below.
								Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.
									ShowWarning( Syrofen.Support.Support.TextManager.Current[
										"hfwfc.libraryNotEditable" ],
												 SyrofenContainerControlModel.ApplicationDescription.Label );

								return;
							}
						}
						finally {
							// Runs on success, after the NotSupportedException return, and on a
							// ProjectWiseException, so the flag is reset and the library is
							// disposed in each of these paths.
							ShouldRefresh = true;
							if( engineeringLibrary != null ) {
								engineeringLibrary.Dispose();
							}
						}
					} catch( Syrofen.ProjectWiseFacade.ProjectWiseException projectWiseException ) {
						// Shows the exception's FriendlyMessage as a warning instead of letting it
						// propagate.
						Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.
							ShowWarning( projectWiseException.FriendlyMessage,
										 SyrofenContainerControlModel.ApplicationDescription.Label );
					}
				}
			} else {
				Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.
					ShowWarning( Syrofen.Support.Support.TextManager.Current[
						"PatternExportToLibraryError" ],
								 UserControlModel.ApplicationDescription.Label );
			}
		}

		/// <summary>
		/// A null reference, such as from a cancelled selection, leaves the library connection and
		/// the toolbar unchanged. The finally block restores ShouldRefresh whether or not
		/// ConnectToLibrary throws.
		/// </summary>
		void HandleConnectToLibrary( object aobject, EventArgs e ) {
			OnToolbarClicked();
			ShouldRefresh = false;
			try {
				Syrofen.Domain.IEngineeringReference engineeringReference = PatternTreeViewUserControlModel.SelectEngineeringReferenceFromCurrentAsTemplate();
				if( engineeringReference != null ) {
					PatternTreeViewUserControlModel.ConnectToLibrary( engineeringReference );
					SetupToolbar( PatternTreeViewUserControlModel.TreeEditorModel.SelectedNodeModel );
				}
			}
			finally {
				ShouldRefresh = true;
			}

		}

		/// <summary>
		/// Answering No sets Cancel to true, which tells the tree control to keep the node.
		/// </summary>
		void treeViewControlPatterns_ConfirmDeleteRequested( object sender, System.ComponentModel.CancelEventArgs e ) {
			e.Cancel = Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.
				ShowDeleteUndoConfirmationResponseMessageBox( this ) == DialogResult.No;
		}

		#endregion

		/// <summary>
		/// False until InitializeBindings finds that the editor model supports transient patterns.
		/// It is read through SupportsTransientPatterns.
		/// </summary>
		bool m_boolSupportsTransientPatterns;
	}
}
