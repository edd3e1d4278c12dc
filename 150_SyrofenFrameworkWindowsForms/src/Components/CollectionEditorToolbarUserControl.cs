namespace Syrofen.Framework.Windows.Forms.Components {
	using Support = Syrofen.Support.Support;
	using System;
	using System.Collections.Generic;

	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Syrofen.Framework.Adapting;
	using Syrofen.Support.Library;
	using Syrofen.Support.Support;

	/// <summary>
	/// Toolbar used by collection editors.
	/// </summary>
	public class CollectionEditorToolbarUserControl : SyrofenUserControl {
		private ToolBarButton toolBarButtonAdd;
		private ToolBarButton toolBarButtonDelete;
		private ToolBarButton toolBarButtonSeperator;
		private ToolBarButton toolBarButtonReport;
		private ToolBarButton toolBarButtonGraph;
		private ToolBar toolBarCollectionEditor;
		private ToolBarButton toolBarButtonTable;
		private System.ComponentModel.Container components = null;
		private ITableEditorModel table = null;
		private DeleteStatusDelegate m_delegateDeleteStatus;
		private bool m_boolAllowAdd = true;
		private bool m_boolAllowDelete = true;
		private Dictionary<string, ToolBarButtonClickEventHandler> m_AdditionalButtonHandlers = new Dictionary<string, ToolBarButtonClickEventHandler>();

		#region Events

		/// <summary>
		/// Event that is fired when the toolbar receives focus.
		/// </summary>
		public event EventHandler ToolbarHasFocus;
		/// <summary>
		/// Event that is fired when the report button is clicked.
		/// </summary>
		public event EventHandler ReportClicked;
		/// <summary>
		/// Event that is fired when the graph button is clicked.
		/// </summary>
		public event EventHandler GraphClicked;
		/// <summary>
		/// Event that is fired when the delete button is clicked.
		/// </summary>
		public event EventHandler DeleteClicked;
		/// <summary>
		/// Event that is fired when the add button is clicked.
		/// </summary>
		public event EventHandler AddClicked;
		/// <summary>
		/// Event that is fired when the add button is clicked. Cancel this event to shortcut the default functionality.
		/// </summary>
		public event CancelEventHandler AddClickedRequested;
		/// <summary>
		/// Event that is fired when the table button is clicked.
		/// </summary>
		public event EventHandler TableClicked;
		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public CollectionEditorToolbarUserControl()
			: base() {
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				DisposeEvents();
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CollectionEditorToolbarUserControl));
			this.toolBarCollectionEditor = new System.Windows.Forms.ToolBar();
			this.toolBarButtonAdd = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSeperator = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonReport = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonGraph = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonTable = new System.Windows.Forms.ToolBarButton();
			this.SuspendLayout();
			// 
			// toolBarCollectionEditor
			// 
			this.toolBarCollectionEditor.AccessibleDescription = resources.GetString("toolBarCollectionEditor.AccessibleDescription");
			this.toolBarCollectionEditor.AccessibleName = resources.GetString("toolBarCollectionEditor.AccessibleName");
			this.toolBarCollectionEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarCollectionEditor.Anchor")));
			this.toolBarCollectionEditor.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBarCollectionEditor.Appearance")));
			this.toolBarCollectionEditor.AutoSize = ((bool)(resources.GetObject("toolBarCollectionEditor.AutoSize")));
			this.toolBarCollectionEditor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarCollectionEditor.BackgroundImage")));
			this.toolBarCollectionEditor.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonAdd,
            this.toolBarButtonDelete,
            this.toolBarButtonSeperator,
            this.toolBarButtonReport,
            this.toolBarButtonGraph,
            this.toolBarButtonTable});
			this.toolBarCollectionEditor.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBarCollectionEditor.ButtonSize")));
			this.toolBarCollectionEditor.Divider = false;
			this.toolBarCollectionEditor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarCollectionEditor.Dock")));
			this.toolBarCollectionEditor.DropDownArrows = ((bool)(resources.GetObject("toolBarCollectionEditor.DropDownArrows")));
			this.toolBarCollectionEditor.Enabled = ((bool)(resources.GetObject("toolBarCollectionEditor.Enabled")));
			this.toolBarCollectionEditor.Font = ((System.Drawing.Font)(resources.GetObject("toolBarCollectionEditor.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this.toolBarCollectionEditor, resources.GetString("toolBarCollectionEditor.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this.toolBarCollectionEditor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBarCollectionEditor.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this.toolBarCollectionEditor, resources.GetString("toolBarCollectionEditor.HelpString"));
			this.toolBarCollectionEditor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarCollectionEditor.ImeMode")));
			this.toolBarCollectionEditor.Location = ((System.Drawing.Point)(resources.GetObject("toolBarCollectionEditor.Location")));
			this.toolBarCollectionEditor.Name = "toolBarCollectionEditor";
			this.toolBarCollectionEditor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarCollectionEditor.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarCollectionEditor, ((bool)(resources.GetObject("toolBarCollectionEditor.ShowHelp"))));
			this.toolBarCollectionEditor.ShowToolTips = ((bool)(resources.GetObject("toolBarCollectionEditor.ShowToolTips")));
			this.toolBarCollectionEditor.Size = ((System.Drawing.Size)(resources.GetObject("toolBarCollectionEditor.Size")));
			this.toolBarCollectionEditor.TabIndex = ((int)(resources.GetObject("toolBarCollectionEditor.TabIndex")));
			this.toolBarCollectionEditor.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBarCollectionEditor.TextAlign")));
			this.toolBarCollectionEditor.Visible = ((bool)(resources.GetObject("toolBarCollectionEditor.Visible")));
			this.toolBarCollectionEditor.Wrappable = ((bool)(resources.GetObject("toolBarCollectionEditor.Wrappable")));
			// 
			// toolBarButtonAdd
			// 
			this.toolBarButtonAdd.Enabled = ((bool)(resources.GetObject("toolBarButtonAdd.Enabled")));
			this.toolBarButtonAdd.ImageIndex = ((int)(resources.GetObject("toolBarButtonAdd.ImageIndex")));
			this.toolBarButtonAdd.Tag = "Add";
			this.toolBarButtonAdd.Text = resources.GetString("toolBarButtonAdd.Text");
			this.toolBarButtonAdd.ToolTipText = resources.GetString("toolBarButtonAdd.ToolTipText");
			this.toolBarButtonAdd.Visible = ((bool)(resources.GetObject("toolBarButtonAdd.Visible")));
			// 
			// toolBarButtonDelete
			// 
			this.toolBarButtonDelete.Enabled = ((bool)(resources.GetObject("toolBarButtonDelete.Enabled")));
			this.toolBarButtonDelete.ImageIndex = ((int)(resources.GetObject("toolBarButtonDelete.ImageIndex")));
			this.toolBarButtonDelete.Tag = "Delete";
			this.toolBarButtonDelete.Text = resources.GetString("toolBarButtonDelete.Text");
			this.toolBarButtonDelete.ToolTipText = resources.GetString("toolBarButtonDelete.ToolTipText");
			this.toolBarButtonDelete.Visible = ((bool)(resources.GetObject("toolBarButtonDelete.Visible")));
			// 
			// toolBarButtonSeperator
			// 
			this.toolBarButtonSeperator.Enabled = ((bool)(resources.GetObject("toolBarButtonSeperator.Enabled")));
			this.toolBarButtonSeperator.ImageIndex = ((int)(resources.GetObject("toolBarButtonSeperator.ImageIndex")));
			this.toolBarButtonSeperator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButtonSeperator.Text = resources.GetString("toolBarButtonSeperator.Text");
			this.toolBarButtonSeperator.ToolTipText = resources.GetString("toolBarButtonSeperator.ToolTipText");
			this.toolBarButtonSeperator.Visible = ((bool)(resources.GetObject("toolBarButtonSeperator.Visible")));
			// 
			// toolBarButtonReport
			// 
			this.toolBarButtonReport.Enabled = ((bool)(resources.GetObject("toolBarButtonReport.Enabled")));
			this.toolBarButtonReport.ImageIndex = ((int)(resources.GetObject("toolBarButtonReport.ImageIndex")));
			this.toolBarButtonReport.Tag = "Report";
			this.toolBarButtonReport.Text = resources.GetString("toolBarButtonReport.Text");
			this.toolBarButtonReport.ToolTipText = resources.GetString("toolBarButtonReport.ToolTipText");
			this.toolBarButtonReport.Visible = ((bool)(resources.GetObject("toolBarButtonReport.Visible")));
			// 
			// toolBarButtonGraph
			// 
			this.toolBarButtonGraph.Enabled = ((bool)(resources.GetObject("toolBarButtonGraph.Enabled")));
			this.toolBarButtonGraph.ImageIndex = ((int)(resources.GetObject("toolBarButtonGraph.ImageIndex")));
			this.toolBarButtonGraph.Tag = "Graph";
			this.toolBarButtonGraph.Text = resources.GetString("toolBarButtonGraph.Text");
			this.toolBarButtonGraph.ToolTipText = resources.GetString("toolBarButtonGraph.ToolTipText");
			this.toolBarButtonGraph.Visible = ((bool)(resources.GetObject("toolBarButtonGraph.Visible")));
			// 
			// toolBarButtonTable
			// 
			this.toolBarButtonTable.Enabled = ((bool)(resources.GetObject("toolBarButtonTable.Enabled")));
			this.toolBarButtonTable.ImageIndex = ((int)(resources.GetObject("toolBarButtonTable.ImageIndex")));
			this.toolBarButtonTable.Tag = "Table";
			this.toolBarButtonTable.Text = resources.GetString("toolBarButtonTable.Text");
			this.toolBarButtonTable.ToolTipText = resources.GetString("toolBarButtonTable.ToolTipText");
			this.toolBarButtonTable.Visible = ((bool)(resources.GetObject("toolBarButtonTable.Visible")));
			// 
			// CollectionEditorToolbarUserControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.toolBarCollectionEditor);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "CollectionEditorToolbarUserControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Sets the visibility of the new toolbar button.
		/// </summary>
		/// <param name="isVisible">new toolbar button visibilty</param>
		public void SetNewToolbarButtonVisibility(bool isVisible) {
			toolBarButtonAdd.Visible = isVisible;
			// The separator is hidden only once both Add and Delete are hidden; showing either
			// button again does not bring it back.
			if (!toolBarButtonAdd.Visible && !toolBarButtonDelete.Visible) {
				toolBarButtonSeperator.Visible = false;
			}
		}

		/// <summary>
		/// Sets the visibility of the delete toolbar button.
		/// </summary>
		/// <param name="isVisible">delete toolbar button visibility</param>
		public void SetDeleteToolbarButtonVisibility(bool isVisible) {
			toolBarButtonDelete.Visible = isVisible;
			if (!toolBarButtonAdd.Visible && !toolBarButtonDelete.Visible) {
				toolBarButtonSeperator.Visible = false;
			}
		}

		/// <summary>
		/// Sets the visibility of the report toolbar button.
		/// </summary>
		/// <param name="isVisible">report toolbar button visibility</param>
		public void SetReportToolbarButtonVisibility(bool isVisible) {
			toolBarButtonReport.Visible = isVisible;
		}

		/// <summary>
		/// Loads the toolbar.
		/// </summary>
		/// <param name="table">table containg the table elements</param>
		/// <param name="contextmenu">context menu that is shown for the add button</param>
		/// <param name="adelegateDeleteStatus">delegate used to determine delete button enabled state</param>
		/// <param name="aboolAllowNew">allows new button to be enabled</param>
		/// <param name="aboolAllowRemove">allows delete button to be enabled</param>
		public void LoadToolbar(ITableEditorModel table,
			ContextMenu contextmenu,
			DeleteStatusDelegate adelegateDeleteStatus,
			bool aboolAllowNew,
			bool aboolAllowRemove) {
			// The table must be set before InitializeEvents, which subscribes to its
			// PositionChanged event; a null table fails there and at the row-count checks below.
			this.table = table;
			m_delegateDeleteStatus = adelegateDeleteStatus;
			m_boolAllowAdd = aboolAllowNew;
			m_boolAllowDelete = aboolAllowRemove;
			// SetVisuals replaces the image list, so any image added earlier by AddToolbarButton
			// is lost if LoadToolbar is called afterwards.
			SetVisuals(contextmenu);
			InitializeEvents();
			InitializeText();

			// Initial states from the row count: Delete needs at least one row, Graph at least two
			// and Table at least three. For example, with 2 rows Delete and Graph are enabled and
			// Table is not.
			toolBarButtonAdd.Enabled = this.Enabled && this.AllowAdd;
			toolBarButtonDelete.Enabled = table.Count > 0 && this.AllowDelete;
			toolBarButtonGraph.Enabled = table.Count > 1;
			toolBarButtonTable.Enabled = table.Count > 2;
			// When neither graphing nor reporting is wanted, the separator goes too, so no
			// dangling divider is left after Add and Delete. The buttons are removed from the
			// toolbar, not only hidden.
			if (!IsGraphable && !IsReportable) {
				toolBarCollectionEditor.Buttons.Remove(toolBarButtonSeperator);
				toolBarCollectionEditor.Buttons.Remove(toolBarButtonGraph);
				toolBarCollectionEditor.Buttons.Remove(toolBarButtonReport);
			}
		}

		/// <summary>
		/// Loads the toolbar while allowing new and delete.
		/// </summary>
		/// <param name="table">table containg the table elements</param>
		/// <param name="contextmenu">context menu that is shown for the add button</param>
		public void LoadToolbar(ITableEditorModel table, ContextMenu contextmenu) {
			// Allows both adding and deleting and uses no delete-status delegate, so Delete
			// follows the current position alone.
			LoadToolbar(table, contextmenu, null, true, true);
		}

		/// <summary>
		/// Loads the toolbar without a context menu.
		/// </summary>
		/// <param name="table">table containg the table elements</param>
		/// <param name="aboolAllowNew">allows new button to be enabled</param>
		/// <param name="aboolAllowRemove">allows delete button to be enabled</param>
		public void LoadToolbar(ITableEditorModel table, bool aboolAllowNew,
			bool aboolAllowRemove) {
			// Without a context menu the Add button stays a plain button and adds a record
			// straight away.
			LoadToolbar(table, null, null, aboolAllowNew, aboolAllowRemove);
		}

		/// <summary>
		/// Loads the toolbar.
		/// </summary>
		/// <param name="table">table containg the table elements</param>
		public void LoadToolbar(ITableEditorModel table) {
			LoadToolbar(table, null, null, true, true);
		}

		/// <summary>
		/// adds a button to the toolbar
		/// </summary>
		/// <param name="name">name of button</param>
		/// <param name="toolTipText">button tooltip</param>
		/// <param name="iconName">icon used on button</param>
		/// <param name="clickHandler">button click handler</param>
		public ToolBarButton AddToolbarButton(string name, string toolTipText, string iconName, ToolBarButtonClickEventHandler clickHandler) {
			// The icon is appended to the current image list and the new button points at the last
			// index, so this must be called after LoadToolbar has created the list. For example,
			// with the five standard icons loaded, the first custom button gets index 5.
			Icon ico = (Icon)Support.GraphicResourceManager.Current[iconName];
			toolBarCollectionEditor.ImageList.Images.Add(ico);
			ToolBarButton tbb = new ToolBarButton();
			tbb.ImageIndex = toolBarCollectionEditor.ImageList.Images.Count - 1;
			tbb.Tag = name;
			tbb.ToolTipText = toolTipText;
			// Adding a second button under the same name replaces the earlier handler, so both
			// buttons then run the newer one.
			m_AdditionalButtonHandlers[name] = clickHandler;
			toolBarCollectionEditor.Buttons.Add(tbb);
			return tbb;
		}

		/// <summary>
		/// Causes this component to update itself to reflect the current state of the content.
		/// </summary>
		public override void RefreshUserControl() {
			RefreshBoundControls();
		}

		/// <summary>
		/// sets the delete and graph buttons to enabled
		/// </summary>
		/// <param name="aboolEnableDelete">delete enabled</param>
		/// <param name="aboolEnableGraph">graph enabled</param>
		public void SetEnable(bool aboolEnableDelete, bool aboolEnableGraph) {
			// The caller can only narrow the Delete state: AllowDelete given at load time still
			// keeps it disabled.
			toolBarButtonDelete.Enabled = aboolEnableDelete && this.AllowDelete;
			toolBarButtonGraph.Enabled = aboolEnableGraph;
		}

		/// <summary>
		/// Graph enabled property.
		/// </summary>
		public bool IsGraphable {
			get { return toolBarButtonGraph.Visible; }
			set { toolBarButtonGraph.Visible = value; }
		}

		/// <summary>
		/// Report enabled property.
		/// </summary>
		public bool IsReportable {
			get { return toolBarButtonReport.Visible; }
			set { toolBarButtonReport.Visible = value; }
		}

		public bool IsTablable {
			get { return toolBarButtonTable.Visible; }
			set { toolBarButtonTable.Visible = value; }
		}

		/// <summary>
		/// Set the tool tip text for the graph button.
		/// </summary>
		public string GraphToolTipText {
			set { toolBarButtonGraph.ToolTipText = value; }
		}

		/// <summary>
		/// Set the tool tip text for the table button.
		/// </summary>
		public string TableToolTipText {
			set { toolBarButtonTable.ToolTipText = value; }
		}

		/// <summary>
		/// Tool bar property.
		/// </summary>
		public ToolBar ToolBar {
			get { return toolBarCollectionEditor; }
			set { toolBarCollectionEditor = value; }
		}

		/// <summary>
		/// Delete status delegate property.
		/// </summary>
		public DeleteStatusDelegate DeleteStatusDelegate {
			get { return m_delegateDeleteStatus; }
			set { m_delegateDeleteStatus = value; }
		}

		/// <summary>
		/// Initializes Events to default values.
		/// </summary>
		protected override void InitializeEvents() {
			toolBarCollectionEditor.ButtonClick += new ToolBarButtonClickEventHandler(toolBarCollectionEditor_ButtonClick);
			this.EnabledChanged += new EventHandler(this.CollectionEditorToolbarUserControl_EnabledChanged);
			table.PositionChanged += new PositionChangeHandler(this.table_PositionChanged);
		}

		/// <summary>
		/// Initializes the visual aspects of this component.
		/// </summary>
		protected override void InitializeVisually() {
			SetVisuals(null);
		}

		/// <summary>
		/// Sets the images used on the toolbar. optionally sets the context menu on the add button.
		/// </summary>
		/// <param name="contextmenu">add toolbar button context menu</param>
		private void SetVisuals(ContextMenu contextmenu) {
			if (components == null) {
				components = new System.ComponentModel.Container();
			}
			// Owning the image list through the components container lets Dispose release it
			// together with the control.
			ImageList toolBarImageList = new ImageList(components);
			Icon ico = null;
			ico = (Icon)Support.GraphicResourceManager.Current["new"];
			toolBarImageList.Images.Add(ico);
			ico = (Icon)Support.GraphicResourceManager.Current["delete"];
			toolBarImageList.Images.Add(ico);
			ico = (Icon)Support.GraphicResourceManager.Current["report"];
			toolBarImageList.Images.Add(ico);
			ico = (Icon)Support.GraphicResourceManager.Current["graph"];
			toolBarImageList.Images.Add(ico);
			ico = (Icon)Support.GraphicResourceManager.Current["flextable"];
			toolBarImageList.Images.Add(ico);

			toolBarCollectionEditor.ImageList = toolBarImageList;
			// These indexes follow the order in which the icons were added above: new, delete,
			// report, graph, flextable.
			toolBarButtonAdd.ImageIndex = 0;
			toolBarButtonDelete.ImageIndex = 1;
			toolBarButtonReport.ImageIndex = 2;
			toolBarButtonGraph.ImageIndex = 3;
			toolBarButtonTable.ImageIndex = 4;

			if (contextmenu != null) {
				toolBarButtonAdd.Style = ToolBarButtonStyle.DropDownButton;
				toolBarButtonAdd.DropDownMenu = contextmenu;
				// Opening the drop-down menu counts as the toolbar getting focus, just like a
				// plain click on Add.
				contextmenu.Popup += new System.EventHandler(this.CollectionEditorToolbarUserControl_Popup);
			}
		}

		/// <summary>
		/// Sets tooptip text in an international fashion.
		/// </summary>
		protected override void InitializeText() {
			toolBarButtonAdd.ToolTipText = Support.TextManager.Current["toolBarButtonNew"];
			toolBarButtonDelete.ToolTipText = Support.TextManager.Current["toolBarButtonDelete"];
			toolBarButtonReport.ToolTipText = Support.TextManager.Current["toolBarButtonReport"];
			toolBarButtonGraph.ToolTipText = Support.TextManager.Current["toolBarButtonGraph"];
			toolBarButtonTable.ToolTipText = Support.TextManager.Current["toolBarButtonTable"];
		}
		
		/// <summary>
		/// Fires the ToolbarHasFocus event.
		/// </summary>
		private void OnToolbarHasFocus() {
			if (this.ToolbarHasFocus != null) {
				this.ToolbarHasFocus(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires the ReportClicked event.
		/// </summary>
		private void OnReportClicked() {
			if (this.ReportClicked != null) {
				this.ReportClicked(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires the GraphClicked event.
		/// </summary>
		private void OnGraphClicked() {
			if (this.GraphClicked != null) {
				this.GraphClicked(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires the DeleteClicked event.
		/// </summary>
		private void OnDeleteClicked() {
			if (this.DeleteClicked != null) {
				this.DeleteClicked(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires the AddClicked event.
		/// </summary>
		private void OnAddClicked() {
			if (this.AddClicked != null) {
				this.AddClicked(this, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Returns true when nobody listens or no listener cancelled; false means the add must be
		/// abandoned.
		/// </summary>
		private bool OnAddClickRequested() {
			if (AddClickedRequested != null) {
				CancelEventArgs e = new CancelEventArgs();
				AddClickedRequested(this, e);
				return !e.Cancel;
			}
			else {
				return true;
			}
		}

	
		/// <summary>
		/// Fires the TableClicked event.
		/// </summary>
		private void OnTableClicked() {
			if (this.TableClicked != null) {
				this.TableClicked(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// disposes events
		/// </summary>
		protected override void DisposeEvents() {
			toolBarCollectionEditor.ButtonClick -= new ToolBarButtonClickEventHandler(toolBarCollectionEditor_ButtonClick);
			this.EnabledChanged -= new EventHandler(this.CollectionEditorToolbarUserControl_EnabledChanged);
			if (table != null) {
				table.PositionChanged -= new PositionChangeHandler(this.table_PositionChanged);
			}
		}

		/// <summary>
		/// Refreshes the bound controls on the user control.
		/// </summary>
		protected override void RefreshBoundControls() {
			// Uses the current row count, with the same thresholds for Delete and Graph as at load
			// time.
			toolBarButtonDelete.Enabled = table.Count > 0 && this.AllowDelete;
			toolBarButtonGraph.Enabled = table.Count > 1;
			toolBarButtonTable.Enabled = table.Count > 1;
		}

		/// <summary>
		/// Table property.
		/// </summary>
		public ITableEditorModel Table
		{
			get
			{
				return table;
			}
		}


		/// <summary>
		/// Allow Add property
		/// </summary>
		private bool AllowAdd {
			get { return m_boolAllowAdd; }
		}

		/// <summary>
		/// Allow Delete property
		/// </summary>
		private bool AllowDelete {
			get { return m_boolAllowDelete; }
		}

		/// <summary>
		/// Toolbar ButtonClick event handler
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event arguments</param>
		private void toolBarCollectionEditor_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
			// Buttons are told apart by their Tag string, not by reference, so a custom button
			// added through AddToolbarButton whose name matches "Add", "Delete", "Report", "Graph"
			// or "Table" is handled as that built-in button and its own handler is never called.
			string tag = (string)e.Button.Tag;
			switch (tag) {
				case "Add":
					// A subscriber that sets Cancel stops everything that follows, so neither the
					// new record is created nor AddClicked raised.
					if (!OnAddClickRequested()) {
						//Cancelled.
						return;
					}
					// With a drop-down menu attached, a click on the Add button opens the menu and
					// does not create a record; the menu items themselves are expected to do the
					// adding.
					if (e.Button.Style != ToolBarButtonStyle.DropDownButton) {
						OnToolbarHasFocus();
                        // Insertion is tried only when the model is both ordered and a collection
                        // element model, because AllowInsert is read from the one type and
                        // InsertNew called on the other; any other model falls back to AddNew.
                        if (this.Table is IOrderedEditorModel && this.Table is CollectionElementTableEditorModelBase) {
							if (((CollectionElementTableEditorModelBase) this.Table).AllowInsert) {
								TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "ButtonClick", this.Table.Label + " allows insert.");
                                ((IOrderedEditorModel)this.Table).InsertNew();
							}
							else {
								TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "ButtonClick", this.Table.Label + " does not allows insert.");
								this.Table.AddNew();							
							}
						}
						else {
							this.Table.AddNew();
						}
					}
					else {
						OnToolbarHasFocus();
						// The button is shown pressed while the menu is open; Show blocks until
						// the menu closes, after which the pressed look is cleared again.
						e.Button.Pushed = true;
						e.Button.DropDownMenu.GetContextMenu().Show(this, new Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));
						e.Button.Pushed = false;
					}
					// AddClicked is raised after the record was added or the menu closed, for both
					// the plain and the drop-down style.
					OnAddClicked();
					break;
				case "Delete":
					OnDeleteClicked();
					break;
				case "Report":
					OnReportClicked();
					break;
				case "Graph":
					OnGraphClicked();
					break;
				case "Table":
					OnTableClicked();
					break;
				default:
					// A tag with no registered handler is ignored, so a click on an unknown button
					// does nothing.
					if(m_AdditionalButtonHandlers.Count> 0 && m_AdditionalButtonHandlers.ContainsKey(tag))
					{
						m_AdditionalButtonHandlers[tag](sender, e);
					}
					break;
				}
		}

		/// <summary>
		/// Table PositionChanged event handler
		/// </summary>
		/// <param name="aobject">event sender</param>
		/// <param name="apea">event arguments</param>
		private void table_PositionChanged(object aobject, PositionEventArgs apea) {
			this.RefreshBoundControls();
			// A supplied delete-status delegate decides by the new position; without one, Delete
			// is enabled whenever some row is current (position not -1). In both cases AllowDelete
			// can still keep it disabled. This runs after RefreshBoundControls so it overrides the
			// count-based state set there.
			if (m_delegateDeleteStatus != null) {
				toolBarButtonDelete.Enabled = m_delegateDeleteStatus(apea.Position) && this.AllowDelete;
			}
			else {
				toolBarButtonDelete.Enabled = table.Position != -1 && this.AllowDelete;
			}
		}

		/// <summary>
		/// Add button context menu popup event handler
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event arguments</param>
		private void CollectionEditorToolbarUserControl_Popup(object sender, EventArgs e) {
			OnToolbarHasFocus();
		}

		/// <summary>
		/// EnableChanged event handler
		/// </summary>
		/// <param name="sender">event sender</param>
		/// <param name="e">event arguments</param>
		private void CollectionEditorToolbarUserControl_EnabledChanged(object sender, EventArgs e) {
			// Only the Add button follows the control's own Enabled state.
			toolBarButtonAdd.Enabled = this.Enabled && this.AllowAdd;
		}
	}
}
