using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Support.Wizard;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Win32Api;
using Syrofen.Support.User;
using Syrofen.Domain;

using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;


namespace Syrofen.ModelBuilder.Forms {
	#region DataExchange

	/// <summary>
	/// Form that manages the connections to external data sources and
	/// synchronizes the model with them.
	/// </summary>
	[Guid("D189257C-DC15-4ac7-B843-838256F387F1")]
	public class DataExchangeForm : SyrofenForm, IDataExchange, IModelBuilderUICallback {
        /// <summary>Handle to the win32 window used as the parent for this form.</summary>
		private IntPtr m_handle = new IntPtr(0);
		/// <summary>
		/// <code>true</code>if the application supports the creation and manipulation of scenarios.
		/// </summary>
		private bool m_SupportsScenarios = true;


        #region DataExchange members

        /// <summary>AppContext to host the form. Set before calling ShowWindow.</summary>
		private IApplicationContext m_ihappcontext;

        /// <summary>Current IProjectManager.</summary>
		IProjectManager m_projectmgr;

        #endregion

		#region Private Members

        /// <summary>Model for the form.</summary>
        private ModelBuilderFormModel m_modelBuilderFormModel;

        /// <summary>Temporary file path that is deleted when the form is disposed.</summary>
		private string m_temppath;
		/// <summary>
		/// <code>true</code> if drawing elements may have been changed by a synchronization.
		/// </summary>
		private bool m_mustSyncDrawing;
		/// <summary><code>true</code> if something has changed in a control on the parent tab page.</summary>
		private bool m_mustRefreshControls;

        /// <summary>Number of clicks on the status bar, used to reveal the version button.</summary>
        private int m_versionClicks;

        /// <summary>Project manager of the current project.</summary>
        private IProjectManager m_ProjectManager;

        /// <summary><code>true</code> if running without an ArcGIS helper.</summary>
        private bool m_IsStandaloneClient;

        /// <summary>ArcGIS helper, or null in the standalone client.</summary>
        private ISyrofenArcGisHelper m_ArcGisHelper;

		#endregion
     
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
		public DataExchangeForm() {

            // Registers this instance with HmModelBuilderUICallbackManager before any control
            // exists, which makes the IModelBuilderUICallback members at the end of the class
            // reachable through that manager for the life of the registration.
            HmModelBuilderUICallbackManager.SetUICallback(this);

			// InitializeComponent must come before the next two calls, because both use
			// m_listViewConnections and the tool strip items it creates.
			InitializeComponent();

            ListViewLibrary.SetLabelTipStyle(m_listViewConnections);

			// InitializeVisually assigns the tool strip image list and button image indices, so it
			// depends on every tool strip button already existing.
			InitializeVisually();
		}

        /// <summary>Show the ModelBuilder form</summary>
        /// <param name="parentFormOwner">IWin32Window of the parent</param>
        /// <param name="currentProject">Current project</param>
        /// <param name="arcGisHelper">ArcGisHelper</param>
        /// <param name="hasPolygonElementTypes">Whether to reveal polygon element as data target.</param>
        public void ShowWindow(Form parentFormOwner, IProject currentProject, ISyrofenArcGisHelper arcGisHelper, bool hasPolygonElementTypes) {
            // Forwards with null feature definition arrays; EditLink adds its extra feature
            // definition mapping page only when the model reports all three arrays as non-null.
            ShowWindow(parentFormOwner, currentProject, arcGisHelper, hasPolygonElementTypes, null, null, null);
        }

        /// <summary>Show the ModelBuilder form</summary>
        /// <param name="parentFormOwner">IWin32Window of the parent</param>
        /// <param name="currentProject">Current project</param>
        /// <param name="arcGisHelper">ArcGisHelper</param>
        /// <param name="hasPolygonElementTypes">Whether to reveal polygon element as data target.</param>
		public void ShowWindow(Form parentFormOwner, IProject currentProject, ISyrofenArcGisHelper arcGisHelper,
		                       bool hasPolygonElementTypes, string[] nodeFeatureDefinitions,
                               string[] linkFeatureDefnitions, string[] polygonFeatureDefinitions) {

			// A null helper puts the form in standalone mode; in that mode EditLink and
			// ValidateConnection refuse any link whose IsConnectionSupportedInStandalone returns
			// false.
			m_IsStandaloneClient = arcGisHelper == null;
			m_ArcGisHelper = arcGisHelper;
			// Assigning through the property also copies the value into the static
			// HmExternalDatabaseType.ApplicationSupportsPolygonElementTypes, so it affects every
			// later use of that type, not only this form.
			HasPolygonElementTypes = hasPolygonElementTypes;
			
			// With a null project nothing is shown and no save is attempted.
			if (currentProject != null) {
			    // The model must exist before the dialog is shown, because the Load handler and
			    // every list and toolbar handler read it.
			    this.ModelBuilderFormModel = new ModelBuilderFormModel(arcGisHelper == null, arcGisHelper, (IDomainProject)currentProject, nodeFeatureDefinitions, linkFeatureDefnitions, polygonFeatureDefinitions);
                base.SetFormModel(this.ModelBuilderFormModel);
				// The Load handler reads this through GetProjectManager and closes the form if it
				// is null, so it has to be set before showing.
				m_ProjectManager = currentProject.ProjectManager;
				
				if ( parentFormOwner != null ) {
					// Blocks until the form closes; all edits and syncs happen during this call.
					ShowDialog(parentFormOwner);
				} else {
					ShowDialog();
				}
                // Checked once after the dialog closes, so the connection file is written at most
                // once per session rather than after each edit.
                if (ModelBuilderFormModel.ConnectionsChanged) {
                    ExternalDBConnectionManager.SaveToFile(null);
                }
			}
		}

        /// <summary>
        /// Shows the dialog modally.
        /// </summary>
        /// <param name="parentFormOwner"></param>
        /// <param name="currentProject"></param>
        /// <param name="arcGisHelper"></param>
        /// <param name="hasPolygonElementTypes"></param>
        /// <param name="shouldManuallyLoadDlls"></param>
        /// <returns>true if the drawing must be synchronized.</returns>
        public bool ShowDialog(object parentFormOwner, IProject currentProject, ISyrofenArcGisHelper arcGisHelper,
                               bool hasPolygonElementTypes, bool shouldManuallyLoadDlls) {
            // Forwards with null feature definition arrays, so the feature definition mapping page
            // can only appear if the model supplies the arrays itself.
            return this.ShowDialog(parentFormOwner, currentProject, arcGisHelper, hasPolygonElementTypes,
                                   shouldManuallyLoadDlls, null, null, null);
        }

        /// <summary>
        /// Shows the dialog modally, using the feature definitions given in the arrays.
        /// </summary>
        /// <param name="parentFormOwner"></param>
        /// <param name="currentProject"></param>
        /// <param name="arcGisHelper"></param>
        /// <param name="hasPolygonElementTypes"></param>
        /// <param name="shouldManuallyLoadDlls"></param>
        /// <param name="nodeFeatureDefinitions"></param>
        /// <param name="linkFeatureDefnitions"></param>
        /// <param name="polygonFeatureDefinitions"></param>
        /// <returns>true if the drawing must be synchronized.</returns>
        public bool ShowDialog(object parentFormOwner, IProject currentProject, ISyrofenArcGisHelper arcGisHelper,
                               bool hasPolygonElementTypes, bool shouldManuallyLoadDlls,
                               string[] nodeFeatureDefinitions, string[] linkFeatureDefnitions,
                               string[] polygonFeatureDefinitions) {

			// Same standalone rule as in ShowWindow; unlike that method, this overload also stores
			// the DLL loading flag and sets up help.
			m_IsStandaloneClient = arcGisHelper == null;

			m_ArcGisHelper = arcGisHelper;
			// Read back through ShouldManuallyLoadDlls when the Oracle connection forms are
			// created in ShowOracleConnectionForm and RequestOraclePassword.
			m_shouldManuallyLoadDlls = shouldManuallyLoadDlls;
			HasPolygonElementTypes = hasPolygonElementTypes;

			if (currentProject != null) {
				// Static assignment, done before the model is built so the description is in place
				// for anything created after this point.
				HmAutoCADExternalDatabaseType.ApplicationDescription = currentProject.ProjectManager.ApplicationModel.Description;

                this.ModelBuilderFormModel = new ModelBuilderFormModel(m_IsStandaloneClient, arcGisHelper, (IDomainProject)currentProject, nodeFeatureDefinitions, linkFeatureDefnitions,polygonFeatureDefinitions);

                // The help file path is stored statically on the connection manager, and form help
                // is wired to topic "40009", the same topic ClickedHelp opens by number.
                HmExternalDBConnectionManager.HelpFilePath = currentProject.ProjectManager.ApplicationModel.Description.HelpFile;
				InitializeHelpEx(this, currentProject.ProjectManager.ApplicationModel.Description.HelpFile, "40009");

				// GetProjectManager returns this during Load; a null value there closes the form.
				m_ProjectManager = currentProject.ProjectManager;
				
                base.SetFormModel(this.ModelBuilderFormModel);

				// Blocks until the form closes; m_mustSyncDrawing and m_mustRefreshControls are
				// set during this call by ClickedForgeModel.
				FormLibrary.ShowDialog(this, parentFormOwner, false);
			}

            // This check sits outside the project test, so the model can be null here when a fresh
            // form was given no project; the guard avoids reading ConnectionsChanged on null.
            if (ModelBuilderFormModel != null && ModelBuilderFormModel.ConnectionsChanged) {
                ExternalDBConnectionManager.SaveToFile(null);
            }

			// True once any sync in this session reported that the drawing must be synchronized;
			// nothing in this class sets it back to false.
			return m_mustSyncDrawing;
		
		}

        #region DataExchange property members
        /// <summary>
        /// Property 
        /// </summary>
		public IApplicationContext AppContext {
			get { return m_ihappcontext; }
			set { m_ihappcontext = value; }
		}

        /// <summary>
        /// Property for the main window handle
        /// </summary>
		public IntPtr Handle {
			// Declared without override, this property hides Control.Handle whenever the form is
			// accessed through a DataExchangeForm reference and returns the stored m_handle
			// instead of the form's own window handle; the list view handle used in ClickedRename
			// is unaffected.
			get { return m_handle; }
			set { m_handle = value; }
		}

        /// <summary>
        /// Property for SupportsScenarios
        /// </summary>
		public bool SupportsScenarios 
		{
			// EditLink passes this value to the scenario options page, HmExternalDatabasePage2b.
			get { return m_SupportsScenarios; }
			set { m_SupportsScenarios = value;}
		}

        /// <summary>
        /// Property for ControlsModified
        /// </summary>
		public bool ControlsModified {
			// Becomes true after any sync for which the model reported ControlsModified, and stays
			// true for the rest of the form's life.
			get { return m_mustRefreshControls; }
		}

        #endregion

        #endregion

        #region Form & Control Initialization code

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; 
        /// otherwise, false.
        /// </param>
		protected override void Dispose( bool disposing ) {
			// Managed components are released only on the explicit dispose path; the cleanup below
			// runs on both paths.
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}

			// A failed delete is swallowed so that disposal always goes on to release the model
			// reference and call base.Dispose.
			if( m_temppath != null ) {
				try {
					File.Delete(m_temppath);
				} catch {
                    // Do nothing.
				}
				// Cleared so a second Dispose call does not try the delete again.
				m_temppath = null;
			}

			// Drops the model reference; any list or toolbar handler that runs after this would
			// find no model.
			this.ModelBuilderFormModel = null;
			if (m_projectmgr != null) {
				m_projectmgr = null;
			}

			base.Dispose(disposing);
		}


		/// <summary>This member overrides Control.ScaleCore().</summary>
		protected override void ScaleCore( float adx, float ady ) {
			// The base call scales the controls, but column headers are not controls, so each
			// column width is multiplied by the horizontal factor here.
			base.ScaleCore (adx, ady);

			// Now "manually" scale ListView columns
			foreach(ColumnHeader ch in m_listViewConnections.Columns) {
				// The cast truncates: a 101 pixel column at adx 1.5 gives 151.5 and becomes 151.
				ch.Width = (int)(ch.Width * adx);
			}
		}

        /// <summary>Initialize control placement and visual styles.</summary>
		protected override void InitializeVisually() {
			base.InitializeVisually ();

			this.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["modelbuilder"];

			// The order of the Add calls fixes each icon's index: new 0, edit 1, rename 2,
			// duplicate 3, delete 4, mbsyncin 5, help 6, blankicon 7, mbsyncout 8, save 9, then
			// two more at 10 and 11; inserting an icon shifts every later index and breaks the
			// assignments below.
			ImageList il = new ImageList();
			il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
			il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["edit"]);
			il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["rename"]);
			il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["duplicate"]);
			il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
			il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["mbsyncin"]);
			il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"]);
			il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["blankicon"]);
			il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["mbsyncout"]);
			il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["save"]);
            il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["be"]);
			il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["bentley16"]);

			m_toolStrip.ImageList = il;
			// The import/export drop-down shows the save icon at index 9.
			toolStripDropDownButtonConnectionPersistence.ImageIndex = 9;
			this.toolStripButtonNew.ImageIndex = 0;
			this.toolStripButtonEdit.ImageIndex = 1;
			this.toolStripButtonRename.ImageIndex = 2;
			this.toolStripButtonDuplicate.ImageIndex = 3;
			this.toolStripButtonDelete.ImageIndex = 4;
			// Sync in shows mbsyncin at 5 and sync out shows mbsyncout at 8; they are not adjacent
			// because help was added between them.
			this.toolStripButtonBuildModel.ImageIndex = 5;
			this.toolStripButtonSyncModelOut.ImageIndex = 8;
			this.toolStripButtonHelp.ImageIndex = 6;
            // The BeSearch button takes index 11, the last icon added.
            this.toolStripButtonBeSearch.ImageIndex = 11;
			// The version button shows blankicon at 7; it stays hidden until
			// m_statusBar_PanelClick counts three clicks.
			this.toolStripButtonVersionInfo.ImageIndex = 7;
		}

        /// <summary>Initialize control text.</summary>
		protected override void InitializeText() {
			// Every visible string comes from TextManager keys, so changing a key name here also
			// requires a matching resource entry.
			Text = TextManager.Current["hmf.DataExchangeFormModelBuilder"];
			toolStripButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew.ToolTipText"];
			toolStripButtonEdit.ToolTipText = TextManager.Current["toolBarButtonEdit.ToolTipText"];
			toolStripButtonRename.ToolTipText = TextManager.Current["toolBarButtonRename.ToolTipText"];
			toolStripButtonDuplicate.ToolTipText = TextManager.Current["toolBarDuplicate.ToolTipText"];
			toolStripButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete.ToolTipText"];
			toolStripButtonBuildModel.ToolTipText = TextManager.Current["toolBarBuildModel.ToolTipText"];
			toolStripButtonSyncModelOut.ToolTipText = TextManager.Current["toolBarSyncModelOut.ToolTipText"];
			toolStripButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp.ToolTipText"];

			// Now the more esoteric menu items.
			toolStripButtonBuildModel.Text = TextManager.Current["hmf.syncin"];
			// The sync in split button and its first drop-down item share the key "hmf.syncin", so
			// both show the same caption.
			menuSyncInToolStripMenuItem.Text = TextManager.Current["hmf.syncin"];
			menuSyncInSelectionSetToolStripMenuItem.Text = TextManager.Current["hmf.syncinbyselection"];
			menuSyncOutToolStripMenuItem.Text = TextManager.Current["hmf.syncout"];
			menuSyncOutSelectionSetToolStripMenuItem.Text = TextManager.Current["hmf.syncoutbyselection"];

            toolStripButtonBeSearch.ToolTipText = TextManager.Current["toolBarButtonBeHelp.ToolTipText"];
            toolStripButtonBeSearch.Text = TextManager.Current["toolBarButtonBeHelp"];

			importConnection.Text = TextManager.Current["menuImportConnection"];
			exportConnection.Text = TextManager.Current["menuExportConnection"];

			// now status bar and list view column headers
			m_columnLabel.Text = TextManager.Current["columnLabel"];
			m_columnType.Text = TextManager.Current["columnType"];
			m_columnDataSource.Text = TextManager.Current["columnDataSource"];
            m_columnTarget.Text = TextManager.Current["columnTarget"];

			// "MBReady" is also restored by ClickedForgeModel after each sync.
			m_statusBarPanel1.Text = TextManager.Current["MBReady"];

			toolStripDropDownButtonConnectionPersistence.ToolTipText = TextManager.Current["tooltipImportExport"];

		}

		/// <summary>Initialize bindings to any control text / enumeration values.</summary>
		protected override void InitializeBindings() {
		
		}

		/// <summary>Initialize event handlers for any controls on the form.</summary>
		protected override void InitializeEvents() {
		
		}

		/// <summary>Lock down the form.</summary>
		protected override void LockDownForm( bool aenabled ) {
		
		}

        /// <summary>Update list view.</summary>
		private void m_listViewConnections_Update(){
			
			// Rebuilds every row from scratch; the selection is restored from the model, not from
			// the previous list state.
			m_listViewConnections.Items.Clear();
			// When the model has no current link but connections exist, the first one becomes
			// current; after a delete or an import this gives the list a selected row again if
			// anything remains.
			if (ModelBuilderFormModel.CurrentConnectionLink == null && ExternalDBConnectionManager.Connections.Count >0 ) {
                ModelBuilderFormModel.CurrentConnectionLinkIndex = 0;
			}

			// Read after the default above so that the comparison in the loop sees the newly
			// chosen link.
			IExternalDatabaseLink edblink = ModelBuilderFormModel.CurrentConnectionLink;

			foreach (IExternalDatabaseLink connection in ExternalDBConnectionManager.Connections) {
				// Four cells in column order: label, database type label, friendly source path,
				// and the target scenario text, which is "MBCurrentScenario" for CurrentScenario
				// and "MBNewChildScenario" for any other value.
				string[] cols = new string[] {connection.Label, connection.ExternalDatabaseType.Label, connection.FriendlyExternalDataSourcePath(),
				    connection.SyncOptions.TargetScenarioOnSyncIn == TargetScenarioOnSyncIn.CurrentScenario ? TextManager.Current["MBCurrentScenario"] : TextManager.Current["MBNewChildScenario"]};

				ListViewItem lvi = new ListViewItem(cols);
				// Interface references are compared by reference, so only the very link object the
				// model holds as current gets selected.
				if (edblink == connection) {
					lvi.Selected = true;
				}
				m_listViewConnections.Items.Add(lvi);
			}

            // A negative index, as with an empty list, skips the scroll.
            int linkIndex = ModelBuilderFormModel.CurrentConnectionLinkIndex;
            if (linkIndex >= 0) {
                m_listViewConnections.EnsureVisible(linkIndex);
            }

		    // All per-connection commands follow whether the list has rows.
		    EnableToolbar(m_listViewConnections.Items.Count != 0);
		}

	    /// <summary>
	    /// Toggles only the commands that need a connection; New, Help, BeSearch and the import
	    /// item are not touched, so they stay usable with an empty list.
	    /// </summary>
	    private void EnableToolbar(bool enable) {
            this.toolStripButtonBuildModel.Enabled = enable;
            this.toolStripButtonDelete.Enabled = enable;
            this.toolStripButtonEdit.Enabled = enable;
            this.toolStripButtonRename.Enabled = enable;
            this.toolStripButtonDuplicate.Enabled = enable;

            // Sync out additionally requires that the model report the current link's type as
            // writable.
            this.toolStripButtonSyncModelOut.Enabled = enable && ShouldEnableSyncOutButton();

            // Export needs a connection, while import in the same drop-down stays enabled.
            this.exportConnection.Enabled = enable;
        }

		#endregion

        #region Event handlers, private methods, properties, etc

		/// <summary>Get the project manager.</summary>
		private IProjectManager GetProjectManager() {
			// Returns the value stored by ShowWindow or ShowDialog; it is null if neither received
			// a project.
			return m_ProjectManager;
		}
		
		/// <summary>
		/// Load the form and read Project Settings
		/// </summary>
		private void ModelBuilderForm_Load(object sender, System.EventArgs e) {
			// Settings are loaded before anything else; SyrofenForm_Closed saves them again.
			LoadFormSettings();
			// m_projectmgr is what EditLink and PromptUserForSelectionSet use for the current
			// project and application model.
			m_projectmgr = GetProjectManager();
	
			// The list is filled before the null check below, so it is populated even when the
			// form is about to close.
			m_listViewConnections_Update();

			// If we can't find the project manager, do no displaying.
			if ( m_projectmgr == null ) {
				// A null project manager, for example from a project whose ProjectManager was
				// null, closes the form right after loading.
				Close();
			}

            // Static flag; HasOracleSupport always returns true.
            HmExternalDatabaseType.ApplicationSupportsOracle = HasOracleSupport;
		}

		/// <summary>Form Closed.</summary>
		protected override void SyrofenForm_Closed(object sender, System.EventArgs e) {
			// Saves the settings loaded in ModelBuilderForm_Load before the base close handling
			// runs.
			SaveFormSettings();

			base.SyrofenForm_Closed (sender, e);
		}

        /// <summary>Respond to click of the version panel in the status bar.</summary>
		private void m_statusBar_PanelClick(object sender, StatusBarPanelClickEventArgs e) {
			// Every click on the status bar counts, and the status bar has only the one panel;
			// from the third click on the version button is shown.
			m_versionClicks++;
			if ( m_versionClicks >= 3 ) {
				toolStripButtonVersionInfo.Visible = true;
			}	
		}

        /// <summary>Handle double click event on a connection set.</summary>
		private void m_listViewConnections_DoubleClick(object sender, EventArgs e) {
			// A double click behaves exactly like the Edit command.
			ClickedEdit(sender, e);
		}

        /// <summary>Handle change in selected connection.</summary>
        private void m_listViewConnections_SelectedIndexChanged(object sender, EventArgs e) {
            // With MultiSelect off, at most one index is selected; when the event fires for a
            // deselection, the count is zero and the model keeps its previous index.
            if (m_listViewConnections.SelectedItems.Count > 0) {
                int linkIndex = m_listViewConnections.SelectedIndices[0];
                ModelBuilderFormModel.CurrentConnectionLinkIndex = linkIndex;
				// Only sync out is re-evaluated here, because it depends on the selected link's
				// type; the other buttons depend only on the row count.
				toolStripButtonSyncModelOut.Enabled = ShouldEnableSyncOutButton();
            }
        }

		/// <summary>
		/// Show the context menu of the list view on a right click.
		/// </summary>
		private void m_listViewConnections_MenuRequested(object sender, MouseEventArgs e) {

			// Wired to MouseUp, so any button other than the right one is ignored.
			if ( e.Button != MouseButtons.Right) {
				return;
			}

			// With no focused item or not exactly one selected row, any menu left from an earlier
			// right click is removed and nothing is shown.
			if ( m_listViewConnections.FocusedItem == null || m_listViewConnections.SelectedItems.Count != 1) {
				m_listViewConnections.ContextMenu = null;
				return;
			}

			// A new menu is built on every right click: export at 0, a separator at 1, edit,
			// rename, duplicate and delete at 2 to 5, a separator at 6, then sync in, sync in by
			// selection, sync out and sync out by selection at 7 to 10.
			ContextMenu cmenu = new ContextMenu();
			
			cmenu.MenuItems.Add(0,new MenuItem(TextManager.Current["hmf.export"], new EventHandler(ExportConnectionDefinition)));
			cmenu.MenuItems.Add(1,new MenuItem("-"));
			cmenu.MenuItems.Add(2,new MenuItem(TextManager.Current["hmf.editlink"], new EventHandler(ClickedEdit)));
			cmenu.MenuItems.Add(3,new MenuItem(TextManager.Current["hmf.rename"], new EventHandler(ClickedRename)));
			cmenu.MenuItems.Add(4,new MenuItem(TextManager.Current["hmf.duplicate"], new EventHandler(ClickedDuplicate)));
			cmenu.MenuItems.Add(5,new MenuItem(TextManager.Current["hmf.delete"], new EventHandler(ClickedDelete)));
			cmenu.MenuItems.Add(6,new MenuItem("-"));
			cmenu.MenuItems.Add(7,new MenuItem(TextManager.Current["hmf.syncin"], new EventHandler(HandleSyncIn)));
			cmenu.MenuItems.Add(8,new MenuItem(TextManager.Current["hmf.syncinbyselection"], new EventHandler(HandleSyncInBySelection)));
			cmenu.MenuItems.Add(9,new MenuItem(TextManager.Current["hmf.syncout"], new EventHandler(HandleSyncOut)));
			cmenu.MenuItems.Add(10,new MenuItem(TextManager.Current["hmf.syncoutbyselection"], new EventHandler(HandleSyncOutBySelection)));
			m_listViewConnections.ContextMenu = cmenu;
		}

		private void HandleSyncOutBySelection(object sender, EventArgs e) {
			// Adapts the menu item's EventHandler signature to the parameterless version below.
			HandleSyncOutBySelection();
		}

		private void HandleSyncOutBySelection(){
			// A null result means the user cancelled, picked nothing, or no selection was
			// available, and in each case nothing is synced.
			SelectionSet selection = PromptUserForSelectionSet();
			if(selection != null)
				HandleSyncOut(selection);
		}

		private void HandleSyncInBySelection(object sender, EventArgs e) {
			// Adapts the menu item's EventHandler signature to the parameterless version further
			// down.
			HandleSyncInBySelection();
		}

        /// <summary>
        /// Determine if the sync out button should be enabled based on the state of the currently 
        /// selected connection link and the application support for the connection type.
        /// </summary>
        /// <returns>Whether or not the sync out button should be enabled</returns>
        private bool ShouldEnableSyncOutButton() {
            // Starts false, so with no current link, indicated by a negative index, sync out stays
            // disabled.
            bool isWritable = false;

            int linkIndex = ModelBuilderFormModel.CurrentConnectionLinkIndex;
            
            if (linkIndex >= 0) {
                
                // Writability is decided by the model from the link's position in the list.
                isWritable = ModelBuilderFormModel.IsTypeWritable(linkIndex);
            }

            return isWritable;
        }		

		/// <summary>
        /// Edit the link.
        /// </summary>
        private bool EditLink(IExternalDatabaseLink aexdblink, bool isNew, ref HmEnumForgeOperation aforgeOperation) {

            // The wait cursor is set first, and every early return below resets it to the default.
            this.Cursor = Cursors.WaitCursor;
			
            // Same standalone rule as ValidateConnection: links that need the helper cannot even
            // be edited without it.
            if (m_IsStandaloneClient && !aexdblink.IsConnectionSupportedInStandalone()) {
                this.Cursor = Cursors.Default;
                MessageBoxLibrary.ShowWarning(TextManager.Current["MBArcMapRequired"], TextManager.Current["MBName"]);
                return false;
            }

            // Only existing links are tested; a new default link skips the integrity check. If the
            // test fails, the user is offered a fix-up, and declining or cancelling it aborts the
            // edit.
            if (!isNew && !TestDatasourceIntegrity(aexdblink)) {
                if (!FixUpBrokenDatasource(aexdblink)) {
                    this.Cursor = Cursors.Default;
                    return false;
                } 
            }

            // create a duplicate built of the original in case edit operation is cancelled
            HmSerializingMemento memento = null;

            if (!isNew) {
                // An existing link is cloned from the project's data set, settings directory,
                // project path, helper and preview options, and the clone is wrapped in a memento
                // so that wizard changes can be rolled back.
                var duplicateLink = HmExternalDBConnectionManager.CloneOf(((IDomainProject)m_projectmgr.CurrentProject).DomainDataSet, this.ModelBuilderFormModel.LocalUserSettingsDirectory, m_projectmgr.CurrentProject.FullPath, aexdblink, m_ArcGisHelper, this.ModelBuilderFormModel.SnapshotDiffPreviewOptions);
                memento = new HmSerializingMemento(duplicateLink);
            }

            // The wait cursor is applied again after any dialogs shown above.
            this.Cursor = Cursors.WaitCursor;
            // Make sure the table links of the data source are functional
            SingleStatusManager sm = new SingleStatusManager();
            // The table links are repaired for the Edit operation before the wizard opens; the
            // status manager collects any message.
            FixupResult fuRes = aexdblink.FixUpTableLinks(sm, ConnectionOperation.Edit);
            // A cancelled repair restores the snapshot, which exists only for existing links, and
            // aborts without showing the wizard.
            if (fuRes == FixupResult.Cancelled) {
                if( memento != null ) {
                    memento.RestoreTo(aexdblink);
                }
                this.Cursor = Cursors.Default;
                return false;
            }

            // Any other non-OK result is shown as a warning, but the wizard still opens.
            if (fuRes != FixupResult.OK) {
                MessageBoxLibrary.ShowWarning(sm.Message, TextManager.Current["MBName"]);
            }

            // Define the wizard
            aexdblink.ForgeOperation = aforgeOperation;
            SyrofenWizardForm wizard = new ModelBuilderWizardForm((new SyrofenWizardFormModel("SyrofenWizardFormModel", m_projectmgr.ApplicationModel)), 1 + 4);

            wizard.FormBorderStyle = FormBorderStyle.Sizable;
            wizard.MinimizeBox = false;
            wizard.MaximizeBox = true;
            wizard.HelpManager = new Syrofen.Framework.Windows.Forms.Support.HtmlHelp(m_projectmgr.ApplicationModel.Description.HelpFile);
            wizard.Icon = this.Icon;
            wizard.WizardImage = (Image)Syrofen.Support.Support.GraphicResourceManager.Current["ModelBuilderWizardImage"];
            wizard.ControlBox = true;
            // Fixed starting size of 608 by 440 pixels; the wizard can still be resized and
            // maximized.
            wizard.Size = new Size(608, 440);
            wizard.Text = TextManager.Current["MBWizard", m_projectmgr.CurrentProject.Label];

            // Pages are added in order: data source, spatial options, create/remove options,
            // scenario and GIS ID options, field mapping, the optional feature definition mapping,
            // snapshot options, and the final create-now page.
            IWizardPage pageFirst = new GenericWizardPage(new HmExternalDatabasePage1(m_projectmgr, aexdblink, m_ArcGisHelper, HasPolygonElementTypes),
                TextManager.Current["MBName"], TextManager.Current["MBDataSourceTitle"]);
            wizard.AddPage(pageFirst);

            IWizardPage pageTwo = new GenericWizardPage(new HmExternalDatabasePage2(m_projectmgr, aexdblink),
                TextManager.Current["MBName"], TextManager.Current["MBSpatialOptionsTitle"]);
            wizard.AddPage(pageTwo);

            IWizardPage pageTwoA = new GenericWizardPage(new HmExternalDatabasePage2a(m_projectmgr, aexdblink),
                TextManager.Current["MBName"], TextManager.Current["MBCreateRemoveOptionsTitle"]);
            wizard.AddPage(pageTwoA);

            // The scenario page receives m_SupportsScenarios, so hosts that clear
            // SupportsScenarios see that page configured accordingly.
            IWizardPage pageTwoB = new GenericWizardPage(new HmExternalDatabasePage2b(m_projectmgr, aexdblink, this.m_SupportsScenarios),
                TextManager.Current["MBName"], TextManager.Current["MBScenarioGISIDOptionsTitle"]);
            wizard.AddPage(pageTwoB);

            IWizardPage pageThree = new GenericWizardPage(new HmExternalDatabasePage3(m_projectmgr, aexdblink),
                TextManager.Current["MBName"], TextManager.Current["MBFieldMappingTitle"]);
            wizard.AddPage(pageThree);

            // Generic User Defined Elements.
            if (this.ModelBuilderFormModel.NodeFeatureDefinitions != null && this.ModelBuilderFormModel.LinkFeatureDefinitions != null &&
                this.ModelBuilderFormModel.PolygonFeatureDefinitions != null) {
                // The extra mapping page needs all three definition arrays, an IDomainProject, and
                // approval from HmModelBuilderDomainLibrary.SupportsFeatureDefinition, which
                // receives ArrayList copies of the arrays.
                IDomainProject testProject = m_projectmgr.CurrentProject as IDomainProject;
                if (testProject != null && HmModelBuilderDomainLibrary.SupportsFeatureDefinition(testProject,
                        new ArrayList(this.ModelBuilderFormModel.NodeFeatureDefinitions),
                        new ArrayList(this.ModelBuilderFormModel.LinkFeatureDefinitions),
                        new ArrayList(this.ModelBuilderFormModel.PolygonFeatureDefinitions))) {
                    IWizardPage pageThree2 = new GenericWizardPage(
                        new HmExternalDatabasePage3a(m_projectmgr, aexdblink, this.ModelBuilderFormModel.NodeFeatureDefinitions,
                            this.ModelBuilderFormModel.LinkFeatureDefinitions, this.ModelBuilderFormModel.PolygonFeatureDefinitions),
                        TextManager.Current["MBName"], TextManager.Current["MBFieldMappingTitle"]);
                    wizard.AddPage(pageThree2);
                }
            }


            // The snapshot page gets the shared preview options and the form model itself.
            IWizardPage pageFour = new GenericWizardPage(new HmExternalDatabasePage3b(m_projectmgr, aexdblink, this.ModelBuilderFormModel.SnapshotDiffPreviewOptions, this.ModelBuilderFormModel),
                TextManager.Current["MBName"], TextManager.Current["MBSnapshotOptionsTitle"]);
            wizard.AddPage(pageFour);

            // Determine whether there's an option to use the selection set to build diffs
            bool thereIsASelectionOption = IsThereASelectionOption();

            // The last page receives the incoming forge operation, the link and whether a
            // selection option exists; its ForgeOperation and ModelImportScope are read once the
            // wizard closes.
            var pageFive = new HmExternalDatabasePage4(aforgeOperation, aexdblink, thereIsASelectionOption);
            IWizardPage wizardPageFive = new GenericWizardPage(pageFive, TextManager.Current["MBName"],
                                                                     TextManager.Current["MBCreateNowPrompt"]);

            wizard.AddPage(wizardPageFive);
            // Blocks until the wizard closes; every page edits the same link object directly.
            DialogResult dr = wizard.ShowDialog(this);

            this.Cursor = Cursors.Default;

            // Dispose the database type after closing the wizard to release access to
            // the database file.
            try {
                // Disposing the database type after the wizard releases the database file; an
                // exception is traced at Release level and swallowed, so the restore below still
                // runs.
                aexdblink.ExternalDatabaseType.Dispose();
            }
            catch (Exception exp) {
                TraceLibrary.WriteLine(HmTraceLevel.Release,typeof(DataExchangeForm), "EditLink",exp);
            }
            // Only a cancelled edit of an existing link is rolled back; a cancelled new link has
            // no snapshot and is simply not added by ClickedNew, which gets false.
            if (memento != null && dr == DialogResult.Cancel) {
                memento.RestoreTo(aexdblink);
            }

            // The caller's operation is overwritten with the wizard's choice, including on cancel.
            aforgeOperation = pageFive.ForgeOperation;

            // Selection scope turns the two plain operations into their selection variants:
            // ForgeNewModel becomes ForgeNewModelFromSelection and ForgeExistingModel becomes
            // ForgeExistingModelFromSelection; any other operation is left as it is.
            if (pageFive.ModelImportScope == ModelImportScope.Selection) {
                if (aforgeOperation == HmEnumForgeOperation.ForgeNewModel) {
                    aforgeOperation = HmEnumForgeOperation.ForgeNewModelFromSelection;
                } else if (aforgeOperation == HmEnumForgeOperation.ForgeExistingModel) {
                    aforgeOperation = HmEnumForgeOperation.ForgeExistingModelFromSelection;
                }
            }

            // Set whenever the wizard ran, cancelled or not, so the connection file is rewritten
            // when the dialog closes.
            ModelBuilderFormModel.ConnectionsChanged = true;

            // Only an OK result counts as a successful edit.
            return dr == DialogResult.OK;
        }

        /// <summary>
        /// Determine whether the program should offer the option to use a selection set.
        /// The option is available if the selection set manager holds any elements, or
        /// if there are any drawing elements currently selected.
        /// </summary>
        /// <returns></returns>
        private bool IsThereASelectionOption() {
            // Without a project manager there can be no selection, so the option is reported as
            // unavailable.
            if (m_ProjectManager == null) {
                return false;
            }

            // The current project is cast directly to IDomainProject to reach its selection set
            // manager.
            IDomainProject projectManager = (IDomainProject) m_ProjectManager.CurrentProject;
            ISelectionSetManager selectionSetManager = projectManager.DomainDataSet.SelectionSetManager;

// ReSharper disable UseIndexedProperty
            bool containsElements = selectionSetManager.Elements().Count > 0;
// ReSharper restore UseIndexedProperty

            // if there are no modeler elements, and the list is empty, consider the option unavailable
            var selectedElementIds = m_ProjectManager.ApplicationModel.GetActionFactory<Syrofen.Framework.Support.Actions.ActionFactory>().GetFindSelectedDrawingElementsAction(new object[] { m_ProjectManager.ApplicationModel, projectManager }).Execute();
            // Runs an action that returns the ids of the selected drawing elements; a null or
            // empty result counts as no drawing selection.
            bool haveDrawingSelection = selectedElementIds != null && selectedElementIds.Length > 0;

            // Either a non-empty selection set manager or a drawing selection is enough to offer
            // the option.
            return containsElements || haveDrawingSelection;
        }

        /// <summary>
        /// Synchronize the current connection into the model.
        /// </summary>
        /// <param name="selectionSet">
        /// The selection set to limit the synchronization to, or null.
        /// </param>
        private void HandleSyncIn(SelectionSet selectionSet = null) {
            // Always requests ForgeNewModel, so ClickedForgeModel shows the "build new" status
            // text for menu and toolbar sync in.
            ClickedForgeModel(HmEnumForgeOperation.ForgeNewModel, SyncDirection.SyncIn, selectionSet);
        }

        /// <summary>
        /// Called when the user selects Sync Out from the menu or the toolbar.
        /// Prompt the user if they _really_ want to sync the link out.  If so call ClickedForgeModel
        /// with the sync direction out.
        /// </summary>
        /// <param name="selectionSet">
        /// The selection set to limit the synchronization to, or null.
        /// </param>
        private void HandleSyncOut(SelectionSet selectionSet = null) {
            // Links that use a spatial join are refused for sync out before any confirmation is
            // asked; the index check keeps CurrentConnectionLink from being read when there is no
            // current link.
            if (ModelBuilderFormModel.CurrentConnectionLinkIndex >= 0 && ModelBuilderFormModel.CurrentConnectionLink.SyncOptions.SpatialJoin) {
                MessageBoxLibrary.ShowWarning(TextManager.Current["MBSyncOutSpatialJoinUnsupported"], TextManager.Current["MBName"]);
                return;
            }
            // Sync out needs an explicit Yes; ClickedForgeModel then skips its undo prompt because
            // that prompt is only for sync in.
            if (ShouldAllowSyncOutPrompt()) {
                ClickedForgeModel(HmEnumForgeOperation.ForgeNewModel, SyncDirection.SyncOut, selectionSet);
            }
        }

        /// <summary>
        /// These two adapters give the context menu items an EventHandler signature; both sync
        /// without a selection set.
        /// </summary>
        private void HandleSyncIn(object sender, EventArgs e) { HandleSyncIn(null); }
        private void HandleSyncOut(object sender, EventArgs e) { HandleSyncOut(null); }

        /// <summary>
        /// Event handler called when the user clicks the Sync In button.
        /// </summary>
        /// <param name="sender">
        /// The sender of this event.
        /// </param>
        /// <param name="e">
        /// The EventArgs for this event.
        /// </param>
        private void toolStripButtonBuildModel_ButtonClick(object sender, System.EventArgs e) {
            // The main part of the split button syncs in without a selection; its drop-down items
            // are handled separately.
            HandleSyncIn(null);
        }

        /// <summary>
        /// Event handler called when the user clicks the Sync Out button.
        /// </summary>
        /// <param name="sender">
        /// The sender of this event.
        /// </param>
        /// <param name="e">
        /// The EventArgs for this event.
        /// </param>
        private void toolStripButtonSyncModelOut_ButtonClick(object sender, System.EventArgs e) {
            // The main part of the sync out split button goes through the same spatial join check
            // and confirmation as the menu items.
            HandleSyncOut(null);
        }

        /// <summary>
        /// Sync in from the menu item.
        /// </summary>
        private void menuSyncInToolStripMenuItem_Click(object sender, System.EventArgs e) {
            // Same effect as clicking the split button itself.
            HandleSyncIn(null);
        }
        
        /// <summary>
        /// Sync out from the menu item.
        /// </summary>
        private void menuSyncOutToolStripMenuItem_Click(object sender, System.EventArgs e) {
            // Same effect as clicking the sync out split button itself.
            HandleSyncOut(null);
        }

        /// <summary>
        /// Sync in by selection set from the menu item.
        /// </summary>
        private void menuSyncInSelectionSetToolStripMenuItem_Click(object sender, System.EventArgs e) {
            // Asks for a selection set first; a cancelled prompt syncs nothing.
            HandleSyncInBySelection();
        }

        private void HandleSyncInBySelection() {
            var selectionSet = PromptUserForSelectionSet();
            // Only a non-null set leads to a sync in.
            if (selectionSet != null) HandleSyncIn(selectionSet);
        }

        private SelectionSet PromptUserForSelectionSet() {
            // When there is neither a selection set nor a drawing selection, the user is told so
            // and no picker is shown.
            if (!IsThereASelectionOption()) {
                MessageBoxLibrary.ShowInfo(this, TextManager.Current["MBNoSelectionOption"], TextManager.Current["MBName"]);
                return null;
            }
            // The picker needs m_projectmgr, which is set in ModelBuilderForm_Load.
            SelectionSetPickerFormModel pickerModel = new SelectionSetPickerFormModel("SelectionSetPickerFormModel", m_projectmgr.ApplicationModel);
            SelectionSetPickerForm form = new SelectionSetPickerForm(pickerModel);

            try {
                // A Cancel result returns null; any other result goes on to read the chosen set.
                DialogResult result = FormLibrary.ShowDialog(form, this, false);
                if (result == DialogResult.Cancel) {
                    return null;
                }
                

                HmIDCollection idList = pickerModel.GetCurrentSelectionSet();
                var setName = pickerModel.GetCurrentSelectionSetName();
                var retVal = new SelectionSet(idList, setName);
                // A null id list means no elements were picked or no specific set was chosen; the
                // user is told and null is returned.
                if (idList == null) {
                    // No elements selected, or didn't select a specific set.
                    MessageBoxLibrary.ShowInfo(this, TextManager.Current["MBNoElementsSelected"], TextManager.Current["MBName"]);
                    return null;
                }
                return retVal;
            } finally {
                // The picker form is disposed on every path, including the early returns above.
                form.Dispose();
            }
        }

        private void menuSyncOutSelectionSetToolStripMenuItem_Click(object sender, EventArgs e) {
            HandleSyncOutBySelection();
        }

        /// <summary>
        /// A user has requested Duplicate from the menu or the button
        /// </summary>
        private void ClickedDuplicate(object sender, EventArgs e) {
            // Without a current connection nothing happens.
            if (ModelBuilderFormModel.CurrentConnectionLink != null) {
                ModelBuilderFormModel.DuplicateCurrentConnection();
                // The list is rebuilt so the copy made by the model appears.
                m_listViewConnections_Update();
            }
        }

        /// <summary>
        /// A user has requested a New data link object.
        /// </summary>
        private void ClickedNew() {
            // The new default link is not yet in the manager; it is added only if the wizard ends
            // with OK.
            IExternalDatabaseLink connectionLink = ModelBuilderFormModel.CreateDefaultDatabaseLink();

            HmEnumForgeOperation forgeOperation = HmEnumForgeOperation.ForgeNewModel;
            if (EditLink(connectionLink, true, ref forgeOperation)) {
                
                // Added before the list refresh so that the new row is part of the rebuilt list.
                ModelBuilderFormModel.AddNewConnection(connectionLink);
				
				// The project's full path becomes the link's model-side file name, which
				// ClickedForgeModel shows as the source or destination in its status text.
				connectionLink.GEMSDatabaseFilename = m_ProjectManager.CurrentProject.FullPath;
				
				m_listViewConnections_Update();

                SelectionSet selectionSet = null;
                // For the two selection operations the user picks a set first; cancelling skips
                // the sync, but the new link stays in the list.
                if (forgeOperation == HmEnumForgeOperation.ForgeExistingModelFromSelection || forgeOperation == HmEnumForgeOperation.ForgeNewModelFromSelection) {
                    selectionSet = PromptUserForSelectionSet();
                    if (selectionSet != null) ClickedForgeModel(forgeOperation, SyncDirection.SyncIn, selectionSet);
                }
                else {
                    // Otherwise the sync runs at once with the wizard's operation; if that is
                    // None, ClickedForgeModel returns without doing anything.
                    ClickedForgeModel(forgeOperation, SyncDirection.SyncIn, null);
                }
            }
        }

        /// <summary>
        /// A user has requested Edit from the menu or the button.
        /// </summary>
        private void ClickedEdit(object sender, EventArgs e) {

            // Starts at None; the final wizard page may change it to an operation that triggers a
            // sync.
            HmEnumForgeOperation forgeOperation = HmEnumForgeOperation.None;

            IExternalDatabaseLink oldConnectionLink = ModelBuilderFormModel.CurrentConnectionLink;

            // Edit the currently selected datalink
			if (oldConnectionLink != null && EditLink(oldConnectionLink, false, ref forgeOperation)) {
				// Runs only after a successful edit; the list is rebuilt to show the new label,
				// type, path or target.
				m_listViewConnections_Update();
				ModelBuilderFormModel.ConnectionsChanged = true;

                // Same selection handling as in ClickedNew: the selection variants prompt for a
                // set, and a cancelled prompt skips the sync.
                if (forgeOperation == HmEnumForgeOperation.ForgeExistingModelFromSelection || forgeOperation == HmEnumForgeOperation.ForgeNewModelFromSelection) {
                    SelectionSet selectionSet = PromptUserForSelectionSet();
                    if (selectionSet != null) ClickedForgeModel(forgeOperation, SyncDirection.SyncIn, selectionSet);
                } else {
                    ClickedForgeModel(forgeOperation, SyncDirection.SyncIn, null);
                }
			}

            CloseProject();
        }

        /// <summary>
        /// A user has requested Rename from the menu or the button
        /// </summary>
        private void ClickedRename(object sender, EventArgs e) {
            if (ModelBuilderFormModel.CurrentConnectionLink == null) {
                return;
            }
            // The message code sent depends on whether the platform is Win32NT; it goes to the
            // list view's native window with the current connection's index as its first
            // parameter.
            uint msg = Environment.OSVersion.Platform == PlatformID.Win32NT ? 0x1076u : 0x1017u;
			IntPtr labelEditResult =  User32Dll.SendMessage(m_listViewConnections.Handle, msg, 
			    (IntPtr)(ModelBuilderFormModel.CurrentConnectionLinkIndex), new IntPtr(0));
        }

        /// <summary>
        /// A user has requested Delete from the menu or the button
        /// </summary>
        private void ClickedDelete(object sender, EventArgs e) {
            // Nothing happens without a current connection.
            IExternalDatabaseLink connectionLink = ModelBuilderFormModel.CurrentConnectionLink;
            if (connectionLink == null) {
                return;
            } else {
                // The question names the connection by its label; only Yes deletes.
                DialogResult result = MessageBoxLibrary.ShowQuestion(this, TextManager.Current["MBDeleteObjectPrompt",
                    connectionLink.Label], TextManager.Current["MBDeletePrompt"]);
                if (result == DialogResult.Yes) {
                    ModelBuilderFormModel.DeleteCurrentConnection();
                    // After deletion, if the model leaves no current link, the list update makes
                    // the first remaining connection current.
                    m_listViewConnections_Update();
                }
            }
        }

        /// <summary>
        /// Check the current registration, and return true if everything is OK
        /// </summary>
        /// <param name="aerrormsg">If there is a problem, the error message to display, otherwise null</param>
        /// <returns>True if everything is good, false if there is a problem with the key</returns>
        private bool CheckRegistration(out string aerrormsg) {
            // Sets no message and returns true, so ValidateConnection never reaches its
            // registration warning.
            aerrormsg = null;
            return true;
        }
        
        /// <summary>Validates that the connection link can be used.</summary>
        private bool ValidateConnection(IExternalDatabaseLink connectionLink, HmEnumForgeOperation aforgeOperation) {
            // A null link fails silently, with no message.
            if (connectionLink == null) {
                return false;
            }

            string errormsg;
            if (!this.CheckRegistration(out errormsg)) {
                MessageBoxLibrary.ShowWarning(errormsg, TextManager.Current["MBName"]);
                return false;
            }

            // Same standalone rule as EditLink.
            if (m_IsStandaloneClient && !connectionLink.IsConnectionSupportedInStandalone()) {
                MessageBoxLibrary.ShowWarning(TextManager.Current["MBArcMapRequired"], TextManager.Current["MBName"]);
                return false;
            }
                
            // A failing data source gets the fix-up offer; declining it fails validation, and even
            // after a successful fix-up a None operation still fails.
            if (!TestDatasourceIntegrity(connectionLink)) {
                if (!FixUpBrokenDatasource(connectionLink)) {
                    return false;
                }
                else {
                    if (aforgeOperation == HmEnumForgeOperation.None){
                        return false;
                    }
                }
            }

            return true;
        }
        
        /// <summary>A user has requested to forge the model.</summary>
        private void ClickedForgeModel(HmEnumForgeOperation aforgeOperation, SyncDirection syncDirection, SelectionSet selectionSet = null) {

            // The current link is read before any check; ValidateConnection rejects it if it is
            // null.
            IExternalDatabaseLink connectionLink = ModelBuilderFormModel.CurrentConnectionLink;
            // None means the wizard's final page chose no operation, so there is nothing to sync.
            if (aforgeOperation == HmEnumForgeOperation.None) { //Default setting
                return;
            }

            // Only show this prompt if you are doing sync in
            if (syncDirection == SyncDirection.SyncIn){
                // Sync in asks about clearing undo through a stored-response box keyed by
                // PromptKey.ClearUndoForModelBuilder with Yes as the default; only No aborts.
                DialogResult res = MessageBoxLibrary.ShowStoredResponseMessageBox(PromptKey.ClearUndoForModelBuilder, 
                    DialogResult.Yes, this,TextManager.Current["ClearUndoForModelBuilderImportPrompt"],TextManager.Current["MBName"]);
                if (res == DialogResult.No) {
                    return;
                }
            }

            // Validation can show warnings or the fix-up dialog before returning false.
            if( !ValidateConnection(connectionLink, aforgeOperation)) {
                return;
            }

            string mdbFileName = connectionLink.GEMSDatabaseFilename;
            // Only ForgeNewModel counts as a build; the existing-model and selection operations
            // show the update text instead.
            bool mustbuild = (aforgeOperation == HmEnumForgeOperation.ForgeNewModel);

            if (mustbuild) {
                m_statusBarPanel1.Text = TextManager.Current["MBBuildNew..."];
            } else {
                m_statusBarPanel1.Text = TextManager.Current["MBUpdateExisting..."];
            }
            // Lets the new status text paint before the sync blocks the UI thread.
            System.Windows.Forms.Application.DoEvents();

            this.Cursor = Cursors.WaitCursor;
            // A modeless progress window owned by this form; the status manager below reports into
            // it during the sync.
            ProgressIndicatorForm progress = new ProgressIndicatorForm(false);
            progress.Owner = this;
            progress.Show();
            System.Windows.Forms.Application.DoEvents();
            
            string oper = mustbuild
                              ?
                                  TextManager.Current["MBBuildNew"]
                              :
                                  TextManager.Current["MBUpdateExisting"];
            // Pass either link filename or GemsFilename 
            // to msg.
            string sourcename;
            string destname;
            // Source and destination swap with direction: a sync in from link path X into file Y
            // reads X then Y in the status text, while a sync out reads Y then X.
            if (syncDirection == SyncDirection.SyncIn) {
                sourcename = connectionLink.FriendlyExternalDataSourcePath();
                destname = mdbFileName;
            } else {
                sourcename = mdbFileName;
                destname = connectionLink.FriendlyExternalDataSourcePath();
            }
            
            string statusText = TextManager.Current["MBStatusText", connectionLink.Label, oper, sourcename, destname];

            StatusManager sm = new StatusManager(TextManager.Current["MBName"], statusText, progress);

		    // The model is given the link's index, not the link object, and returns whether the
		    // drawing must be synchronized.
		    bool mustSync = ModelBuilderFormModel.SyncModel(ModelBuilderFormModel.CurrentConnectionLinkIndex, sm, syncDirection, selectionSet);

            // The status text and progress window are reset before the results dialog opens.
            m_statusBarPanel1.Text = TextManager.Current["MBReady"];
            progress.Close();
            
            this.Cursor = Cursors.WaitCursor;
			// Shows the messages collected by the status manager together with the link, modally.
			StatusManagerForm statusform = new ModelBuilderStatusManagerForm(sm, HtmlHelp, connectionLink); 
			statusform.ShowDialog(this);
            this.Cursor = Cursors.Default;
			// Only ever sets the flag to true, so a later sync that returns false does not clear
			// an earlier true.
			if ( mustSync ) {
				m_mustSyncDrawing = mustSync;
			}

            // The model's ControlsModified is read after every sync; once m_mustRefreshControls is
            // true it stays true.
            var mustRefreshControls = ModelBuilderFormModel.ControlsModified;
            if (!m_mustRefreshControls & mustRefreshControls) {
                m_mustRefreshControls = true;
            }
		}

        /// <summary>Show help.</summary>
		private void ClickedHelp() {
			// Opens help at topic 40009, the same topic as the form help set in ShowDialog.
			HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.TOC, 40009);
		}

        /// <summary>Show BE Search</summary>
        private void ClickBeHelp() {
            ModelBuilderFormModel.OpenBeHelp();
        }

        /// <summary>Show version information.</summary>
		private void ClickedVersionInfo() {
			// The version of the assembly containing this form is shown only as the button's
			// tooltip text.
			Assembly current = Assembly.GetAssembly(typeof(DataExchangeForm));
			string version = current.GetName().Version.ToString();
			toolStripButtonVersionInfo.ToolTipText = TextManager.Current["MBVersion", version];
		}

        /// <summary>Handle clicks toolbar.</summary>
		private void m_toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e){
			// Dispatches by the Tag set in InitializeComponent; the "SyncIn", "SyncOut" and
			// "ConnectionPersistence" tags, and separators without a tag, match no case because
			// those items are handled by their own ButtonClick or Click events.
			string tag = (string)e.ClickedItem.Tag;
			switch (tag) {
				case "New":
					ClickedNew();
					break;
				case "Edit":
					// The tool strip's event arguments are passed on as plain EventArgs, which
					// ClickedEdit does not inspect.
					ClickedEdit(sender, e);
					break;
				case "Rename":
					ClickedRename(sender, e);
					break;
				case "Duplicate":
					ClickedDuplicate(sender, e);
					break;
				case "Delete":
					ClickedDelete(sender, e);
					break;
				case "Help":
					ClickedHelp();
					break;
                case "BeSearch":
                    ClickBeHelp();
                    break;
				case "VersionInfo":
					ClickedVersionInfo();
					break;
			}
		}

		/// <summary>Import connection definition</summary>
		private void ImportConnectionDefinition(object sender, EventArgs e) {
			IMessageHandler mh = new WinFormMessageHandler(this);

			// A failed import returns without refreshing the list.
			bool success = ModelBuilderFormModel.ImportFromFile(mh);
            if (!success) {
                return;
            }

            // The imported link is expected to be the model's current link after a successful
            // import.
            IExternalDatabaseLink connectionLink = ModelBuilderFormModel.CurrentConnectionLink;

            // The integrity test is skipped for links that cannot run in standalone mode; a
            // declined or failed fix-up still leaves the imported link in the list.
            if (!m_IsStandaloneClient || connectionLink.IsConnectionSupportedInStandalone()) {
                if (!TestDatasourceIntegrity(connectionLink)) {
                    FixUpBrokenDatasource(connectionLink);
                }
            }

			m_listViewConnections_Update();
		}

		/// <summary>Export connection definition</summary>
		private void ExportConnectionDefinition(object sender, EventArgs e) {
			IMessageHandler mh = new WinFormMessageHandler(this);
			// Export reports any problem through the message handler bound to this form.
			ModelBuilderFormModel.ExportToFile(mh);
		}

        // Prompt the user whether they want to sync the data back out
        private bool ShouldAllowSyncOutPrompt() {
            DialogResult res;            
            // Only an explicit Yes allows the sync out.
            res = MessageBoxLibrary.ShowQuestion(this, TextManager.Current["hmf.SyncOutPrompt"], TextManager.Current["MBName"]);
            return (res == DialogResult.Yes);
        }

		
		/// <summary>Handle BeforeLabelEdit on list view of connections</summary>
		private void m_listViewConnections_BeforeLabelEdit(object sender, LabelEditEventArgs e) {
			// Clear the cancel button while the label is being edited.
			CancelButton = null;
		}

		/// <summary>Respond to manual edit on collection.</summary>
		private void m_listViewConnections_AfterLabelEdit(object sender, LabelEditEventArgs e) {
			string msg;
			// The model validates and applies the new label and gives a message on failure.
			bool success = ModelBuilderFormModel.ChangeCurrentConnectionLabel(e.Label, out msg);
            if (!success) {
                // No warning is shown for a null or empty label, which is what ListView reports
                // when the edit is cancelled or cleared.
                if (e.Label != null && e.Label.Length > 0) {
                    MessageBoxLibrary.ShowWarning(msg, TextManager.Current["MBName"]);
                }

                // Cancelling the edit makes the list view keep the old text.
                e.CancelEdit = true;
            }
		}

		/// <summary>Handle key up on list view.</summary>
		private void m_listViewConnections_KeyUp(object sender, KeyEventArgs e) {
			// allows Label Editing on listview on F2 key
			if ( e.KeyCode == Keys.F2 ) {
				// F2 starts the same label edit as the Rename command.
				ClickedRename(sender, e);
			}
		}

		private void CloseProject(){
		}

		#endregion

        #region Data Fixup

        /// <summary>
        /// Ask the user if they want to fix up the broken datasource.
        /// </summary>
        /// <param name="aextDBLink"></param>
        /// <returns></returns>
        private bool FixUpBrokenDatasource(IExternalDatabaseLink aextDBLink) {
            // Links that ShouldFailSilently accepts get no fix-up offer and simply count as
            // broken.
            if (ShouldFailSilently(aextDBLink)) {
                return false;
            }

            string msg = TextManager.Current["hmf.FixUpBrokenDatasource", aextDBLink.FriendlyExternalDataSourcePath()];
            string title = TextManager.Current["MBName"];
            // The user must agree before the fix-up dialog opens; No returns false.
            DialogResult r = MessageBoxLibrary.ConfirmYesNo(this, msg, title);
            if (r == DialogResult.Yes) {
                // The using block disposes the fix-up form on every path.
                using (DatasourcePathFixUpForm f = new DatasourcePathFixUpForm(aextDBLink, HasPolygonElementTypes)) {
                    // The label is saved first and written back on OK, so the fix-up never changes
                    // the connection's name.
                    string aname = aextDBLink.Label;

                    try {
                        // The link is marked as being fixed up only while the dialog is open; the
                        // finally block clears the mark even if the dialog throws.
                        aextDBLink.IsDoingDatasourceFixUp = true;
                        DialogResult fDialogResult = f.ShowDialog(this);
                        if (fDialogResult == DialogResult.OK) {
                            aextDBLink.Label = aname;
                            // The list is refreshed to show the repaired data source path.
                            m_listViewConnections_Update();
                            return true;
                        }
                    } finally {
                        aextDBLink.IsDoingDatasourceFixUp = false;
                    }
                }
            }

            // Declining the prompt or closing the fix-up dialog without OK both count as failure.
            return false;
        }

        /// <summary>
        /// Test the integrity of the datasource, returning if the datasource currently works
        /// or not.
        /// </summary>
        /// <param name="aextDBLink"></param>
        /// <returns></returns>
        private bool TestDatasourceIntegrity(IExternalDatabaseLink aextDBLink) {
            // The file proxy is brought up to date before testing, with false as the second
            // argument.
            ProjectWiseLibrary.EnsureFileProxyIsUpToDate(aextDBLink, false);

            // Use Test Connection because it returns a regular bool
            // and not the whole status manager.
            bool pass = true;
            try {
                // Any exception is shown in a plain message box and counts as a failure, so this
                // method returns false instead of throwing.
                pass = aextDBLink.TestConnection();
            } catch (Exception e) {
                MessageBox.Show(e.Message);
                pass = false;
            }

            return pass;
        }

        /// <summary>
        /// Returns true only for an HmOracleExternalDatabaseType link whose password is null or
        /// empty; all other links get the fix-up offer.
        /// </summary>
        private bool ShouldFailSilently(IExternalDatabaseLink aextDBLink) {
            // An Oracle connection without a password is not offered a fix up.
            if (aextDBLink.ExternalDatabaseType is HmOracleExternalDatabaseType &&
                String.IsNullOrEmpty(aextDBLink.Password)) {
                return true;
            }

            return false;
        }

        #endregion  

        #region Properties 

        private HmExternalDBConnectionManager ExternalDBConnectionManager {
            // Needs a model; it reads straight through ModelBuilderFormModel.
            get { return ModelBuilderFormModel.ExternalDBConnectionManager; }
        }


        private ModelBuilderFormModel ModelBuilderFormModel {
            // Set by ShowWindow or ShowDialog and cleared in Dispose.
            get { return m_modelBuilderFormModel; }
            set { m_modelBuilderFormModel = value; }
        }

        // Is there an Oracle library installed?
        private bool HasOracleSupport {
            // Constant true; ModelBuilderForm_Load copies it into
            // HmExternalDatabaseType.ApplicationSupportsOracle.
            get { return true; }
        }

        // Sets whether to show polygon feature elements as a target in the model builder.
        private bool HasPolygonElementTypes {
            get { return m_hasPolygonElementTypes; }
            set {
                // The field and the static flag on HmExternalDatabaseType are always written
                // together.
                m_hasPolygonElementTypes = value;
                HmExternalDatabaseType.ApplicationSupportsPolygonElementTypes = m_hasPolygonElementTypes;
            }
        }
        /// <summary>
        /// Backing field for HasPolygonElementTypes, which also passes the value to the data source
        /// page and the fix-up form.
        /// </summary>
        private bool m_hasPolygonElementTypes;

        /// <summary>
        /// Gets whether or not to manually load the dlls for the Oracle connection form.</summary>
        private bool ShouldManuallyLoadDlls {
            // Set only in the ShowDialog overload; ShowWindow leaves it false.
            get { return m_shouldManuallyLoadDlls; }
        }

        /// <summary>
        /// Backing field written by ShowDialog and passed to every HmOracleConnectionForm this
        /// class creates.
        /// </summary>
        private bool m_shouldManuallyLoadDlls;

        #endregion

        #region Scaling and Positioning code
        /// <summary>
        /// Controls created and wired in InitializeComponent; the handlers and initialization
        /// methods above refer to them by these names.
        /// </summary>
        private System.Windows.Forms.ColumnHeader m_columnDataSource;
        private System.Windows.Forms.ColumnHeader m_columnType;
        private System.Windows.Forms.ListView m_listViewConnections;
        private System.Windows.Forms.StatusBarPanel m_statusBarPanel1;
        private System.Windows.Forms.StatusBar m_statusBar;
        private System.Windows.Forms.ColumnHeader m_columnLabel;
        private System.Windows.Forms.ColumnHeader m_columnTarget;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonConnectionPersistence;
        private System.Windows.Forms.ToolStripMenuItem importConnection;
        private System.Windows.Forms.ToolStripMenuItem exportConnection;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
        private System.Windows.Forms.ToolStripButton toolStripButtonRename;
        private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSplitButton toolStripButtonBuildModel;
        private System.Windows.Forms.ToolStripSplitButton toolStripButtonSyncModelOut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        private System.Windows.Forms.ToolStripButton toolStripButtonBeSearch;
        private System.Windows.Forms.ToolStripButton toolStripButtonVersionInfo;
        private System.Windows.Forms.ToolStripMenuItem menuSyncInToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuSyncInSelectionSetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuSyncOutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuSyncOutSelectionSetToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;

        /// <summary>
        /// Creates the list view, status bar and tool strip and wires their events: list view label
        /// edits, selection changes, double click, key up, and right clicks through MouseUp; tool
        /// strip clicks are dispatched by Tag, while the split buttons use ButtonClick and their
        /// drop-down items use Click.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataExchangeForm));
            this.m_listViewConnections = new System.Windows.Forms.ListView();
            this.m_columnLabel = new System.Windows.Forms.ColumnHeader();
            this.m_columnType = new System.Windows.Forms.ColumnHeader();
            this.m_columnDataSource = new System.Windows.Forms.ColumnHeader();
            this.m_columnTarget = new System.Windows.Forms.ColumnHeader();
            this.m_statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
            this.m_statusBar = new System.Windows.Forms.StatusBar();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButtonConnectionPersistence = new System.Windows.Forms.ToolStripDropDownButton();
            this.importConnection = new System.Windows.Forms.ToolStripMenuItem();
            this.exportConnection = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonBuildModel = new System.Windows.Forms.ToolStripSplitButton();
            this.menuSyncInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSyncInSelectionSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonSyncModelOut = new System.Windows.Forms.ToolStripSplitButton();
            this.menuSyncOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSyncOutSelectionSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonBeSearch = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonVersionInfo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.m_statusBarPanel1)).BeginInit();
            this.m_toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_listViewConnections
            // 
            this.m_listViewConnections.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnLabel,
            this.m_columnType,
            this.m_columnDataSource,
            this.m_columnTarget});
            resources.ApplyResources(this.m_listViewConnections, "m_listViewConnections");
            this.m_listViewConnections.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_listViewConnections.HideSelection = false;
            this.m_listViewConnections.LabelEdit = true;
            this.m_listViewConnections.MultiSelect = false;
            this.m_listViewConnections.Name = "m_listViewConnections";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_listViewConnections, ((bool)(resources.GetObject("m_listViewConnections.ShowHelp"))));
            this.m_listViewConnections.UseCompatibleStateImageBehavior = false;
            this.m_listViewConnections.View = System.Windows.Forms.View.Details;
            this.m_listViewConnections.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.m_listViewConnections_AfterLabelEdit);
            this.m_listViewConnections.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.m_listViewConnections_BeforeLabelEdit);
            this.m_listViewConnections.SelectedIndexChanged += new System.EventHandler(this.m_listViewConnections_SelectedIndexChanged);
            this.m_listViewConnections.DoubleClick += new System.EventHandler(this.m_listViewConnections_DoubleClick);
            this.m_listViewConnections.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_listViewConnections_KeyUp);
            this.m_listViewConnections.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_listViewConnections_MenuRequested);
            // 
            // m_columnLabel
            // 
            resources.ApplyResources(this.m_columnLabel, "m_columnLabel");
            // 
            // m_columnType
            // 
            resources.ApplyResources(this.m_columnType, "m_columnType");
            // 
            // m_columnDataSource
            // 
            resources.ApplyResources(this.m_columnDataSource, "m_columnDataSource");
            // 
            // m_columnTarget
            // 
            resources.ApplyResources(this.m_columnTarget, "m_columnTarget");
            // 
            // m_statusBarPanel1
            // 
            this.m_statusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            resources.ApplyResources(this.m_statusBarPanel1, "m_statusBarPanel1");
            // 
            // m_statusBar
            // 
            resources.ApplyResources(this.m_statusBar, "m_statusBar");
            this.m_statusBar.Name = "m_statusBar";
            this.m_statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.m_statusBarPanel1});
            this.helpProviderSyrofenForm.SetShowHelp(this.m_statusBar, ((bool)(resources.GetObject("m_statusBar.ShowHelp"))));
            this.m_statusBar.ShowPanels = true;
            this.m_statusBar.SizingGrip = false;
            this.m_statusBar.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.m_statusBar_PanelClick);
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonConnectionPersistence,
            this.toolStripSeparator1,
            this.toolStripButtonNew,
            this.toolStripButtonEdit,
            this.toolStripButtonRename,
            this.toolStripButtonDuplicate,
            this.toolStripButtonDelete,
            this.toolStripSeparator2,
            this.toolStripButtonBuildModel,
            this.toolStripSeparator4,
            this.toolStripButtonSyncModelOut,
            this.toolStripSeparator3,
            this.toolStripButtonBeSearch,
            this.toolStripButtonHelp,
            this.toolStripButtonVersionInfo});
            resources.ApplyResources(this.m_toolStrip, "m_toolStrip");
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_toolStrip_ItemClicked);
            // 
            // toolStripDropDownButtonConnectionPersistence
            // 
            this.toolStripDropDownButtonConnectionPersistence.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonConnectionPersistence.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importConnection,
            this.exportConnection});
            resources.ApplyResources(this.toolStripDropDownButtonConnectionPersistence, "toolStripDropDownButtonConnectionPersistence");
            this.toolStripDropDownButtonConnectionPersistence.Name = "toolStripDropDownButtonConnectionPersistence";
            this.toolStripDropDownButtonConnectionPersistence.Tag = "ConnectionPersistence";
            // 
            // importConnection
            // 
            this.importConnection.Name = "importConnection";
            resources.ApplyResources(this.importConnection, "importConnection");
            this.importConnection.Tag = "importConnection";
            this.importConnection.Click += new System.EventHandler(this.ImportConnectionDefinition);
            // 
            // exportConnection
            // 
            this.exportConnection.Name = "exportConnection";
            resources.ApplyResources(this.exportConnection, "exportConnection");
            this.exportConnection.Tag = "exportConnection";
            this.exportConnection.Click += new System.EventHandler(this.ExportConnectionDefinition);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Tag = "New";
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
            // toolStripButtonDuplicate
            // 
            this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Tag = "Duplicate";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Tag = "Delete";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonBuildModel
            // 
            this.toolStripButtonBuildModel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSyncInToolStripMenuItem,
            this.menuSyncInSelectionSetToolStripMenuItem});
            resources.ApplyResources(this.toolStripButtonBuildModel, "toolStripButtonBuildModel");
            this.toolStripButtonBuildModel.Name = "toolStripButtonBuildModel";
            this.toolStripButtonBuildModel.Tag = "SyncIn";
            this.toolStripButtonBuildModel.ButtonClick += new System.EventHandler(this.toolStripButtonBuildModel_ButtonClick);
            // 
            // menuSyncInToolStripMenuItem
            // 
            this.menuSyncInToolStripMenuItem.Name = "menuSyncInToolStripMenuItem";
            resources.ApplyResources(this.menuSyncInToolStripMenuItem, "menuSyncInToolStripMenuItem");
            this.menuSyncInToolStripMenuItem.Click += new System.EventHandler(this.menuSyncInToolStripMenuItem_Click);
            // 
            // menuSyncInSelectionSetToolStripMenuItem
            // 
            this.menuSyncInSelectionSetToolStripMenuItem.Name = "menuSyncInSelectionSetToolStripMenuItem";
            resources.ApplyResources(this.menuSyncInSelectionSetToolStripMenuItem, "menuSyncInSelectionSetToolStripMenuItem");
            this.menuSyncInSelectionSetToolStripMenuItem.Click += new System.EventHandler(this.menuSyncInSelectionSetToolStripMenuItem_Click);
            // 
            // toolStripButtonSyncModelOut
            // 
            this.toolStripButtonSyncModelOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSyncModelOut.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSyncOutToolStripMenuItem,
            this.menuSyncOutSelectionSetToolStripMenuItem});
            resources.ApplyResources(this.toolStripButtonSyncModelOut, "toolStripButtonSyncModelOut");
            this.toolStripButtonSyncModelOut.Name = "toolStripButtonSyncModelOut";
            this.toolStripButtonSyncModelOut.Tag = "SyncOut";
            this.toolStripButtonSyncModelOut.ButtonClick += new System.EventHandler(this.toolStripButtonSyncModelOut_ButtonClick);
            // 
            // menuSyncOutToolStripMenuItem
            // 
            this.menuSyncOutToolStripMenuItem.Name = "menuSyncOutToolStripMenuItem";
            resources.ApplyResources(this.menuSyncOutToolStripMenuItem, "menuSyncOutToolStripMenuItem");
            this.menuSyncOutToolStripMenuItem.Click += new System.EventHandler(this.menuSyncOutToolStripMenuItem_Click);
            // 
            // menuSyncOutSelectionSetToolStripMenuItem
            // 
            this.menuSyncOutSelectionSetToolStripMenuItem.Name = "menuSyncOutSelectionSetToolStripMenuItem";
            resources.ApplyResources(this.menuSyncOutSelectionSetToolStripMenuItem, "menuSyncOutSelectionSetToolStripMenuItem");
            this.menuSyncOutSelectionSetToolStripMenuItem.Click += new System.EventHandler(this.menuSyncOutSelectionSetToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonBeSearch
            // 
            resources.ApplyResources(this.toolStripButtonBeSearch, "toolStripButtonBeSearch");
            this.toolStripButtonBeSearch.Name = "toolStripButtonBeSearch";
            this.toolStripButtonBeSearch.Tag = "BeSearch";
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // toolStripButtonVersionInfo
            // 
            this.toolStripButtonVersionInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonVersionInfo, "toolStripButtonVersionInfo");
            this.toolStripButtonVersionInfo.Name = "toolStripButtonVersionInfo";
            this.toolStripButtonVersionInfo.Tag = "VersionInfo";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // DataExchangeForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_listViewConnections);
            this.Controls.Add(this.m_toolStrip);
            this.Controls.Add(this.m_statusBar);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataExchangeForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ModelBuilderForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_statusBarPanel1)).EndInit();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region IModelBuilderUICallback Members

        /// <summary>
        /// Shows the connection form for the given model with the stored DLL loading flag and
        /// reports whether it ended with OK.
        /// </summary>
        public bool ShowOracleConnectionForm(HmOracleConnectionFormModel formModel) {
            HmOracleConnectionForm form = new HmOracleConnectionForm(formModel, ShouldManuallyLoadDlls);
            return form.ShowDialog(this) == DialogResult.OK;
        }

        public string RequestOraclePassword(string userName, string connectionInfoString, bool retrieveOnlyUserTables) {
            // The model starts without a password; the entered password is returned only on OK,
            // and null means the prompt was cancelled.
            HmOracleConnectionFormModel formModel = new HmOracleConnectionFormModel(userName, null, connectionInfoString, false, retrieveOnlyUserTables);
            HmOracleConnectionForm form = new HmOracleConnectionForm(formModel, ShouldManuallyLoadDlls);
            DialogResult formResult = form.ShowDialog(this);
            
            if (formResult == DialogResult.OK) {
                return formModel.Password;
            } else {
                return null;
            }
        }

        /// <summary>
        /// The caller's selected schema is replaced only when the selector ends with OK, and the
        /// return value reports whether it was.
        /// </summary>
        public bool ShowAvailableECSchemas(IEnumerable<IHmECSchemaAdapter> ecSchemas, ref IHmECSchemaAdapter selectedSchema) {
            HmECSchemaSelectorForm form = new HmECSchemaSelectorForm(ecSchemas, selectedSchema);

            var retVal = form.ShowDialog(this);
            if (retVal == DialogResult.OK) {
                selectedSchema = form.SelectedSchema;
                return true;
            } else {
                return false;
            }
        }

        public void StartAnimationForm(string task) {
            // Starts the animation through the shared AnimationFormManager.Current with this form
            // as owner; StopAnimationForm stops it through the same manager.
            AnimationFormManager.Current.StartAnimation(task, this);
        }

        public void StopAnimationForm() {
            // Stops whatever animation the shared manager is running, without checking which
            // caller started it.
            AnimationFormManager.Current.StopAnimation();
        }
        #endregion
    }
    #endregion DataExchange
}
