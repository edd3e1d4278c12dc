/*
 * Edits an IDF table in a grid whose first column is followed by one column per return event, with
 * one row per duration, and offers toolbar buttons, drop-down menus and grid context menus to add
 * and remove both. The control's model, cast from UserControlModel, exposes an editor model that
 * is bound to the grid. Structural changes follow one pattern: unbind the grid by setting
 * TableModel to null, change the editor model, then rebind and call FullRefresh. OnGraphRefreshed
 * recomputes which buttons are enabled and passes the IDF collection to a base overload, guarded
 * by the Refreshing and BatchEdit flags. The Supports flags decide which buttons are visible and
 * which removal handlers act, and AddingReturnPeriodRange defers grid work while a range of return
 * periods is added.
 */
namespace Syrofen.StormSewer.Components.StormEvents {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Syrofen.Support.Support;
    using Syrofen.Support.Library;
    using Syrofen.Framework.Windows.Forms.Grid;
    using Syrofen.Framework.Windows.Forms.Grid.Components;
    using Syrofen.Framework.Adapting;
    using Syrofen.StormSewer.Application.StormEvents;
    using Syrofen.Framework.Support;
    using Syrofen.StormSewer.Support.StormEvents;
    using Syrofen.Support.Units;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.StormSewer.Forms.StormEvents;
    using Syrofen.Framework.Windows.Forms;
    using Syrofen.Framework.Windows.Forms.Components;
    
    
    public class IDFTableUserControl : Syrofen.StormSewer.Components.StormEvents.IDFStormEventUserControlBase {
        
        private System.ComponentModel.Container components;
        
        private System.Windows.Forms.ToolBar toolBarIDFTable;
        
        private System.Windows.Forms.ToolBarButton toolBarButtonNewReturnEvent;
        
        private System.Windows.Forms.ToolBarButton toolBarButtonNewDuration;
        
        private System.Windows.Forms.ToolBarButton toolBarButtonSep1;
        
        private System.Windows.Forms.ToolBarButton toolBarButtonRemoveReturnEvent;
        
        private System.Windows.Forms.ToolBarButton toolBarButtonRemoveDuration;
        
        private System.Windows.Forms.ToolBarButton toolBarButtonReturnPeriod;
        
        private System.Windows.Forms.ToolBarButton toolBarButtonDurations;
        
        private System.Windows.Forms.ContextMenu contextMenuReturnPeriods;
        
        private System.Windows.Forms.MenuItem menuItemAddReturnPeriod;
        
        private System.Windows.Forms.MenuItem menuItemDeleteReturnPeriod;
        
        private System.Windows.Forms.ContextMenu contextMenuDurations;
        
        private System.Windows.Forms.MenuItem menuItemAddDuration;
        
        private System.Windows.Forms.MenuItem menuItemRemoveDuration;
        
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlIDFTable;
        
        /// <summary>
        /// When false, the return-period drop-down and remove button are hidden in
        /// InitializeVisually, and every return-event removal path returns early. The field starts
        /// false, so a host must set it before visual initialization to expose these features.
        /// </summary>
        private bool m_boolSupportsAddRemoveReturnPeriods;
        
        /// <summary>
        /// When false, the durations buttons and separator are hidden and the row context menu and
        /// HandleRemoveDuration do nothing. The field starts false.
        /// </summary>
        private bool m_boolSupportsAddRemoveDurations;
        
        /// <summary>
        /// True while HandleAddRangeReturnPeriods runs. While it is true, AddReturnPeriod skips
        /// commit, rebinding and grid refresh, so the grid is updated once after the whole range
        /// instead of after each period.
        /// </summary>
        private bool m_boolAddingReturnPeriodRange;
        
        /// <summary>
        /// A second gate for removing return events. Removal needs both this flag and
        /// SupportsAddRemoveReturnPeriods to be true.
        /// </summary>
        private bool m_boolSupportsRemoveReturnPeriods = true;
        
        public IDFTableUserControl() {
            this.InitializeComponent();
            // Reasserts the field's default of true, so removal is allowed unless a host turns it
            // off later.
            SupportsRemoveReturnPeriods = true;
        }
        
        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only the designer container is disposed here; the ImageList built in
            // InitializeVisually is not added to it.
            if ( disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <remarks>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </remarks>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IDFTableUserControl));
            this.flexGridControlIDFTable = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.toolBarIDFTable = new System.Windows.Forms.ToolBar();
            this.toolBarButtonReturnPeriod = new System.Windows.Forms.ToolBarButton();
            this.contextMenuReturnPeriods = new System.Windows.Forms.ContextMenu();
            this.menuItemAddReturnPeriod = new System.Windows.Forms.MenuItem();
            this.menuItemDeleteReturnPeriod = new System.Windows.Forms.MenuItem();
            this.toolBarButtonRemoveReturnEvent = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDurations = new System.Windows.Forms.ToolBarButton();
            this.contextMenuDurations = new System.Windows.Forms.ContextMenu();
            this.menuItemAddDuration = new System.Windows.Forms.MenuItem();
            this.menuItemRemoveDuration = new System.Windows.Forms.MenuItem();
            this.toolBarButtonRemoveDuration = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonNewReturnEvent = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonNewDuration = new System.Windows.Forms.ToolBarButton();
            this.SuspendLayout();
            // 
            // flexGridControlIDFTable
            // 
            this.flexGridControlIDFTable.AllowGlobalEdit = true;
            this.flexGridControlIDFTable.AllowQueryBasedFiltering = false;
            this.flexGridControlIDFTable.ApplicationModel = null;
            resources.ApplyResources(this.flexGridControlIDFTable, "flexGridControlIDFTable");
            this.flexGridControlIDFTable.IsDockingWindow = false;
            this.flexGridControlIDFTable.Name = "flexGridControlIDFTable";
            this.flexGridControlIDFTable.RefreshAfterGlobalEdit = false;
            this.flexGridControlIDFTable.TableModel = null;
            this.flexGridControlIDFTable.FlexGridColumnMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuRequestedHandler(this.flexGridControlIDFTable_FlexGridColumnMenuRequested);
            this.flexGridControlIDFTable.BeforePaste += new System.EventHandler(this.flexGridControlIDFTable_BeforePaste);
            this.flexGridControlIDFTable.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlIDFTable_ItemsChanged);
            this.flexGridControlIDFTable.AfterPaste += new System.EventHandler(this.flexGridControlIDFTable_AfterPaste);
            this.flexGridControlIDFTable.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(this.flexGridControlIDFTable_FormatChanged);
            this.flexGridControlIDFTable.FlexGridRowMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowMenuRequestedHandler(this.flexGridControlIDFTable_FlexGridRowMenuRequested);
            // 
            // toolBarIDFTable
            // 
            resources.ApplyResources(this.toolBarIDFTable, "toolBarIDFTable");
            this.toolBarIDFTable.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                        this.toolBarButtonReturnPeriod,
                        this.toolBarButtonRemoveReturnEvent,
                        this.toolBarButtonSep1,
                        this.toolBarButtonDurations,
                        this.toolBarButtonRemoveDuration,
                        this.toolBarButtonNewReturnEvent,
                        this.toolBarButtonNewDuration});
            this.toolBarIDFTable.Divider = false;
            this.toolBarIDFTable.Name = "toolBarIDFTable";
            this.toolBarIDFTable.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarIDFTable_ButtonClick);
            // 
            // toolBarButtonReturnPeriod
            // 
            this.toolBarButtonReturnPeriod.DropDownMenu = this.contextMenuReturnPeriods;
            this.toolBarButtonReturnPeriod.Name = "toolBarButtonReturnPeriod";
            this.toolBarButtonReturnPeriod.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonReturnPeriod.Tag = "ReturnPeriods";
            // 
            // contextMenuReturnPeriods
            // 
            this.contextMenuReturnPeriods.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.menuItemAddReturnPeriod,
                        this.menuItemDeleteReturnPeriod});
            this.contextMenuReturnPeriods.Popup += new System.EventHandler(this.contextMenuReturnPeriods_Popup);
            // 
            // menuItemAddReturnPeriod
            // 
            this.menuItemAddReturnPeriod.Index = 0;
            resources.ApplyResources(this.menuItemAddReturnPeriod, "menuItemAddReturnPeriod");
            this.menuItemAddReturnPeriod.Click += new System.EventHandler(this.menuItemAddReturnPeriod_Click);
            // 
            // menuItemDeleteReturnPeriod
            // 
            this.menuItemDeleteReturnPeriod.Index = 1;
            resources.ApplyResources(this.menuItemDeleteReturnPeriod, "menuItemDeleteReturnPeriod");
            this.menuItemDeleteReturnPeriod.Click += new System.EventHandler(this.menuItemDeleteReturnPeriod_Click);
            // 
            // toolBarButtonRemoveReturnEvent
            // 
            this.toolBarButtonRemoveReturnEvent.Name = "toolBarButtonRemoveReturnEvent";
            this.toolBarButtonRemoveReturnEvent.Tag = "RemoveReturnEvent";
            // 
            // toolBarButtonSep1
            // 
            this.toolBarButtonSep1.Name = "toolBarButtonSep1";
            this.toolBarButtonSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonDurations
            // 
            this.toolBarButtonDurations.DropDownMenu = this.contextMenuDurations;
            this.toolBarButtonDurations.Name = "toolBarButtonDurations";
            this.toolBarButtonDurations.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonDurations.Tag = "Durations";
            // 
            // contextMenuDurations
            // 
            this.contextMenuDurations.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                        this.menuItemAddDuration,
                        this.menuItemRemoveDuration});
            this.contextMenuDurations.Popup += new System.EventHandler(this.contextMenuDurations_Popup);
            // 
            // menuItemAddDuration
            // 
            this.menuItemAddDuration.Index = 0;
            resources.ApplyResources(this.menuItemAddDuration, "menuItemAddDuration");
            this.menuItemAddDuration.Click += new System.EventHandler(this.menuItemAddDuration_Click);
            // 
            // menuItemRemoveDuration
            // 
            this.menuItemRemoveDuration.Index = 1;
            resources.ApplyResources(this.menuItemRemoveDuration, "menuItemRemoveDuration");
            this.menuItemRemoveDuration.Click += new System.EventHandler(this.menuItemRemoveDuration_Click);
            // 
            // toolBarButtonRemoveDuration
            // 
            this.toolBarButtonRemoveDuration.Name = "toolBarButtonRemoveDuration";
            this.toolBarButtonRemoveDuration.Tag = "RemoveDuration";
            // 
            // toolBarButtonNewReturnEvent
            // 
            this.toolBarButtonNewReturnEvent.Name = "toolBarButtonNewReturnEvent";
            this.toolBarButtonNewReturnEvent.Tag = "ReturnEvent";
            resources.ApplyResources(this.toolBarButtonNewReturnEvent, "toolBarButtonNewReturnEvent");
            // 
            // toolBarButtonNewDuration
            // 
            this.toolBarButtonNewDuration.Name = "toolBarButtonNewDuration";
            this.toolBarButtonNewDuration.Tag = "Duration";
            resources.ApplyResources(this.toolBarButtonNewDuration, "toolBarButtonNewDuration");
            // 
            // IDFTableUserControl
            // 
            this.Controls.Add(this.flexGridControlIDFTable);
            this.Controls.Add(this.toolBarIDFTable);
            this.Name = "IDFTableUserControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        
        /// <summary>
        /// Replaces the active IDF collection's contents from a file, then forces a full rebuild of
        /// the model and grid. Returns the importer's result and shows a warning when it is false.
        /// </summary>
        public override bool Import(string fileName) {
            // Unbinds the grid so it does not read the collection while the import changes it.
            this.flexGridControlIDFTable.TableModel = null;
            // GetExtension keeps the leading dot, so "Storm.IDF" gives ".idf". The comparison also
            // accepts "idf" without the dot.
            string file_ext = System.IO.Path.GetExtension(fileName).ToLowerInvariant();
            bool successful_import = false;
            // ".idf" files go to the InRoads importer. Any other extension, including none, is
            // treated as a text file, so "rain.txt" uses ImportTextFile.
            if ((file_ext == "idf") || (file_ext == ".idf")) {
                successful_import = this.IDFTableUserControlModel.IDFTableEditorModel.ActiveIDFCollection.ImportInRoadsIDFFile(fileName);
            }
            else {
                successful_import = this.IDFTableUserControlModel.IDFTableEditorModel.ActiveIDFCollection.ImportTextFile(fileName);
            }
            // refresh
            bool refresh_node = this.RefreshNode;
            bool original_full_refresh = this.ForceFullRefresh;
            this.RefreshNode = true;
            this.ForceFullRefresh = true;
            try {
                this.Refresh(this.StormEventGroupID);
            }
            finally {
                this.ForceFullRefresh = original_full_refresh;
                this.RefreshNode = refresh_node;
                // Runs after the flags are restored, so the grid is redrawn even when Refresh
                // threw.
                this.flexGridControlIDFTable.FullRefresh();
            }
            if (successful_import == false) {
                Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(Syrofen.Support.Support.TextManager.Current["ImportFailed"], this.UserControlModel.ApplicationDescription.Label);
            }
            return successful_import;
        }
        
        /// <summary>
        /// Before a model is loaded it only stores the group id, which InitializeBindings later
        /// uses. Once a model exists, it rebuilds that model only when ForceFullRefresh is set;
        /// otherwise it just redraws the bound controls.
        /// </summary>
        public override void Refresh(int id) {
            if (this.IDFTableUserControlModel == null) {
                this.StormEventGroupID = id;
            }
            else {
                if (this.ForceFullRefresh == true) {
                    // CommitData is passed through so the model can decide whether pending edits
                    // are written before the reload.
                    this.IDFTableUserControlModel.FullRefresh(id, this.CommitData);
                }
            }
            this.RefreshBoundControls();
        }
        
        public override void RefreshGraph() {
            this.RefreshBoundControls();
        }
        
        /// <summary>
        /// Writes the model's edits only when CommitData is set. The toolbar handler calls this
        /// before every button action, so edits are saved before any structural change.
        /// </summary>
        public override void Commit() {
            if (this.CommitData == true) {
                this.IDFTableUserControlModel.Commit();
            }
        }
        
        /// <summary>
        /// Runs the base load again with a new model. The base load is expected to call
        /// InitializeBindings and the related Initialize methods again.
        /// </summary>
        public void ReLoadUserControl(Syrofen.Framework.Application.SyrofenUserControlModel userControlModel) {
            base.LoadUserControl(userControlModel);
        }
        
        /// <summary>
        /// Adds one return period from its text, such as "10". The event handlers supply the Guid,
        /// which is passed with the text to the editor model. The grid stays unbound until the
        /// model has the new column, and during a range add it stays unbound until
        /// HandleAddRangeReturnPeriods rebinds it.
        /// </summary>
        public void AddReturnPeriod(string returnPeriod) {
            bool refresh_node = this.RefreshNode;
            // The outer RefreshNode value is saved and restored in finally. Only a single add
            // refreshes the node; a range add leaves that to the end of the range.
            this.RefreshNode = !this.AddingReturnPeriodRange;
            try {
                // Takes focus so that pending grid edits end before the grid is unbound.
                this.Select();
                this.flexGridControlIDFTable.TableModel = null;
                System.Guid returnEventGuid = this.OnReturnEventAdded(returnPeriod);
                this.IDFTableUserControlModel.IDFTableEditorModel.AddReturnEvent(returnPeriod, returnEventGuid);
                // One can leverage this external method to add a range of return periods
                // The loop can set this property to true to prevent the UI from updating every iteration
                // Updating the grid can be expensive so it's best to update the grid after the last return
                // period has been added
                if (this.AddingReturnPeriodRange == false) {
                    this.IDFTableUserControlModel.Commit();
                    this.flexGridControlIDFTable.TableModel = this.IDFTableUserControlModel.IDFTableEditorModel;
                    if (this.flexGridControlIDFTable.TableModel != null) {
                        this.flexGridControlIDFTable.FullRefresh();
                    }
                }
            }
            finally {
                // UpdateToolbarStatus reads TableModel.Count directly, so it is skipped while the
                // grid is unbound, which is the case throughout a range add.
                if (this.flexGridControlIDFTable.TableModel != null) {
                    this.UpdateToolbarStatus();
                }
                // RefreshNode is forced true only around RefreshBoundControls and then restored.
                // OnUIRefreshed is raised for every call, single or range.
                this.RefreshNode = true;
                if (this.AddingReturnPeriodRange == false) {
                    this.RefreshBoundControls();
                }
                this.RefreshNode = refresh_node;
                this.OnUIRefreshed();
            }
        }
        
        /// <summary>
        /// Removes the return event whose zero-based index is stored in the sender's Tag. The
        /// sender must be a ToolStripMenuItem with an int Tag, as built by RemoveReturnEvent and
        /// the column context menu. The index is the grid column minus one, so grid column 3
        /// removes return event 2.
        /// </summary>
        public void HandleRemoveReturnEvent(object sender, System.EventArgs e) {
            if (this.SupportsAddRemoveReturnPeriods == false) {
                return;
            }
            if (this.SupportsRemoveReturnPeriods == false) {
                return;
            }
            this.flexGridControlIDFTable.TableModel = null;
            ToolStripMenuItem tsi = (ToolStripMenuItem)sender;
            this.IDFTableUserControlModel.IDFTableEditorModel.RemoveReturnEvent(((int)(tsi.Tag)));
            // After the removal the model is reset before the grid is rebound, so the grid sees
            // the collection without the removed column.
            this.IDFTableUserControlModel.Reset();
            this.flexGridControlIDFTable.TableModel = this.IDFTableUserControlModel.IDFTableEditorModel;
            if (this.flexGridControlIDFTable.TableModel != null) {
                this.flexGridControlIDFTable.FullRefresh();
            }
            this.UpdateToolbarStatus();
            this.OnReturnEventRemoved();
            this.OnGraphRefreshed();
        }
        
        public bool ShowToolbar {
            get {
                return this.toolBarIDFTable.Visible;
            }
            set {
                this.toolBarIDFTable.Visible = value;
            }
        }
        
        public bool SupportsAddRemoveReturnPeriods {
            get {
                return this.m_boolSupportsAddRemoveReturnPeriods;
            }
            set {
                this.m_boolSupportsAddRemoveReturnPeriods = value;
            }
        }
        
        public bool SupportsAddRemoveDurations {
            get {
                return this.m_boolSupportsAddRemoveDurations;
            }
            set {
                this.m_boolSupportsAddRemoveDurations = value;
            }
        }
        
        public bool SupportsRemoveReturnPeriods {
            get {
                return this.m_boolSupportsRemoveReturnPeriods;
            }
            set {
                this.m_boolSupportsRemoveReturnPeriods = value;
            }
        }
        
        /// <summary>
        /// Reads through the control model, so it needs a loaded model.
        /// </summary>
        public override IIDFCollectionFieldListManager ActiveIDFCollection {
            get {
                return this.IDFTableUserControlModel.IDFTableEditorModel.ActiveIDFCollection;
            }
        }
        
        /// <summary>
        /// Returns whatever the grid is bound to. This is null while a structural edit or a
        /// return-period range add has the grid unbound.
        /// </summary>
        public override Syrofen.Framework.Adapting.ITableEditorModel ActiveTableEditorModel {
            get {
                return this.flexGridControlIDFTable.TableModel;
            }
        }
        
        public override Syrofen.Framework.Adapting.ITableEditorModel ActiveInputTableModel {
            get {
                return this.ActiveTableEditorModel;
            }
        }
        
        /// <summary>
        /// Loads the model for the group id stored by Refresh or the base class, then binds it. The
        /// graph is refreshed only if the bind produced a model.
        /// </summary>
        protected override void InitializeBindings() {
            this.IDFTableUserControlModel.Refresh(base.StormEventGroupID);
            this.flexGridControlIDFTable.TableModel = this.IDFTableUserControlModel.IDFTableEditorModel;
            if (this.flexGridControlIDFTable.TableModel != null) {
                this.flexGridControlIDFTable.FullRefresh();
                this.OnGraphRefreshed();
            }
        }
        
        protected override void InitializeEvents() {
            // Removing the handler first keeps it attached only once when bindings are initialized
            // again, for example through ReLoadUserControl.
            this.flexGridControlIDFTable.GridCellClick -= new System.Windows.Forms.DataGridViewCellEventHandler(this.Grid_CellClick);
            this.flexGridControlIDFTable.GridCellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Grid_CellClick);
        }
        
        /// <summary>
        /// Enables the remove-return-event button only in cell or row-header selection mode, and
        /// only for a data row (RowIndex at least 0) in a column after the first. Column 0 is not a
        /// return event. A click on the header row (-1) or in column 0 leaves the button disabled.
        /// </summary>
        private void Grid_CellClick(object sender, DataGridViewCellEventArgs e) {
            Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Verbose, this, "Grid_CellClick", this.flexGridControlIDFTable.Grid.SelectionMode.ToString());
            // Enable remove return events button
            this.toolBarButtonRemoveReturnEvent.Enabled = false;
            if ((this.flexGridControlIDFTable.Grid.SelectionMode == DataGridViewSelectionMode.CellSelect) || (this.flexGridControlIDFTable.Grid.SelectionMode == DataGridViewSelectionMode.RowHeaderSelect)) {
                if ((e.RowIndex > -1) && (e.ColumnIndex > 0)) {
                    this.toolBarButtonRemoveReturnEvent.Enabled = true;
                }
            }
        }

        protected override void DisposeEvents()
        {
            this.flexGridControlIDFTable.GridCellClick -= new System.Windows.Forms.DataGridViewCellEventHandler(this.Grid_CellClick);
        }
        
        protected override void InitializeText() {
            this.menuItemAddDuration.Text = Syrofen.Support.Support.TextManager.Current["menuItemAddDuration"];
            this.menuItemAddReturnPeriod.Text = Syrofen.Support.Support.TextManager.Current["menuItemAddReturnPeriod"];
            this.menuItemDeleteReturnPeriod.Text = Syrofen.Support.Support.TextManager.Current["menuItemDeleteReturnPeriod"];
            this.menuItemRemoveDuration.Text = Syrofen.Support.Support.TextManager.Current["menuItemRemoveDuration"];
            // The two drop-down buttons receive tooltips twice. The values that stay are the ones
            // set last, from the "AddRemoveReturnPeriods" and "AddRemoveDurations" keys.
            this.toolBarButtonDurations.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonDurations"];
            this.toolBarButtonReturnPeriod.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonReturnPeriod"];
            this.toolBarButtonNewReturnEvent.ToolTipText = Syrofen.Support.Support.TextManager.Current["AddReturnEventTooltip"];
            this.toolBarButtonNewDuration.ToolTipText = Syrofen.Support.Support.TextManager.Current["AddDurationTooltip"];
            this.toolBarButtonRemoveReturnEvent.ToolTipText = Syrofen.Support.Support.TextManager.Current["RemoveReturnEventTooltip"];
            this.toolBarButtonRemoveDuration.ToolTipText = Syrofen.Support.Support.TextManager.Current["RemoveDurationTooltip"];
            this.toolBarButtonReturnPeriod.ToolTipText = Syrofen.Support.Support.TextManager.Current["AddRemoveReturnPeriods"];
            this.toolBarButtonDurations.ToolTipText = Syrofen.Support.Support.TextManager.Current["AddRemoveDurations"];
        }
        
        protected override void InitializeVisually() {
            // Image indexes follow the order of the Add calls: 0 rainfallcurve, 1 new, 2 delete, 3
            // timeseriesdata. Both remove buttons share the delete icon.
            ImageList imageList = new ImageList();
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["rainfallcurve"]);
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["timeseriesdata"]);
            this.toolBarIDFTable.ImageList = imageList;
            this.toolBarButtonNewReturnEvent.ImageIndex = 0;
            this.toolBarButtonNewDuration.ImageIndex = 1;
            this.toolBarButtonRemoveReturnEvent.ImageIndex = 2;
            this.toolBarButtonRemoveDuration.ImageIndex = 2;
            this.toolBarButtonReturnPeriod.ImageIndex = 0;
            this.toolBarButtonDurations.ImageIndex = 3;
            // Visibility is read from the Supports flags only here, so changing a flag afterwards
            // has no effect on the buttons until visual initialization runs again.
            this.toolBarButtonReturnPeriod.Visible = this.SupportsAddRemoveReturnPeriods;
            this.toolBarButtonRemoveReturnEvent.Visible = (this.SupportsAddRemoveReturnPeriods && this.SupportsRemoveReturnPeriods);
            this.toolBarButtonSep1.Visible = this.SupportsAddRemoveDurations;
            this.toolBarButtonDurations.Visible = this.SupportsAddRemoveDurations;
            this.toolBarButtonRemoveDuration.Visible = this.SupportsAddRemoveDurations;
        }
        
        /// <summary>
        /// On a forced refresh it binds null and then the model again, so the grid rebuilds its
        /// columns after return events were added or removed. Otherwise it only redraws an existing
        /// binding. Nothing is drawn before the control is loaded. OnGraphRefreshed is called in
        /// every case.
        /// </summary>
        protected override void RefreshBoundControls() {
            if ((this.IsLoaded == true) && (this.ForceFullRefresh == true)) {
                this.flexGridControlIDFTable.TableModel = null;
                this.flexGridControlIDFTable.TableModel = this.IDFTableUserControlModel.IDFTableEditorModel;
                if (this.flexGridControlIDFTable.TableModel != null) {
                    this.flexGridControlIDFTable.FullRefresh();
                }
            }
            else {
                if (this.IsLoaded && (this.flexGridControlIDFTable.TableModel != null)) {
                    this.flexGridControlIDFTable.FullRefresh();
                }
            }
            this.OnGraphRefreshed();
        }
        
        /// <summary>
        /// Recomputes the enabled state of both remove buttons from the current cell, with X as the
        /// column and Y as the row. Removing a return event needs a current cell on a row after the
        /// first and at least two grid columns. Removing a duration needs a current cell and at
        /// least one row. The graph update that follows is skipped during a paste (BatchEdit) and
        /// while another graph refresh is running.
        /// </summary>
        protected void OnGraphRefreshed() {
            this.toolBarButtonRemoveReturnEvent.Enabled = (((this.flexGridControlIDFTable.GridCurrentCellAddress.X > -1) 
                        && ((this.flexGridControlIDFTable.GridCurrentCellAddress.Y > -1) 
                        && (this.flexGridControlIDFTable.ColumnCount > 1))) 
                        && (this.flexGridControlIDFTable.GridCurrentCellAddress.Y > 0));
            this.toolBarButtonRemoveDuration.Enabled = ((this.flexGridControlIDFTable.GridCurrentCellAddress.X > -1) 
                        && ((this.flexGridControlIDFTable.GridCurrentCellAddress.Y > -1) 
                        && (this.flexGridControlIDFTable.RowCount > 0)));
            if (this.IsLoaded && this.IDFTableUserControlModel.IDFTableEditorModel.ActiveIDFCollection.BatchEdit) {
                return;
            }
            if (this.Refreshing) {
                return;
            }
            if (this.flexGridControlIDFTable.TableModel != null) {
                // Refreshing stops this method from running again if the graph update leads back
                // here, and finally clears the flag even if that update throws.
                this.Refreshing = true;
                try {
                    // The bound model must be a CollectionFieldListManagerEditorModelBase. The
                    // base overload is called only when its manager is an IDF collection, and no
                    // unit conversion is applied.
                    if (((Syrofen.Framework.Adapting.CollectionFieldListManagerEditorModelBase)this.flexGridControlIDFTable.TableModel).CollectionFieldListManager is Syrofen.StormSewer.Support.StormEvents.IDFCollectionFieldListManager) {
                        this.OnGraphRefreshed(((Syrofen.StormSewer.Support.StormEvents.IDFCollectionFieldListManager)(((Syrofen.Framework.Adapting.CollectionFieldListManagerEditorModelBase)this.flexGridControlIDFTable.TableModel).CollectionFieldListManager)), Syrofen.Support.Units.UnitConversionManager.UnitIndex.None, Syrofen.Support.Units.UnitConversionManager.UnitIndex.None);
                    }
                }
                finally {
                    this.Refreshing = false;
                }
            }
        }
        
        /// <summary>
        /// Asks for a return-period value in an input box that validates it with the active IDF
        /// collection, then adds the entered text through AddReturnPeriod. Toolbar states are
        /// updated whether the dialog was accepted or cancelled.
        /// </summary>
        protected void AddReturnEvent() {
            Syrofen.Framework.Windows.Forms.Forms.InputBoxForm programForm = new Syrofen.Framework.Windows.Forms.Forms.InputBoxForm(Syrofen.Support.Support.TextManager.Current["ReturnPeriodPrompt"], Syrofen.Support.Support.TextManager.Current["ReturnPeriodGroupText", this.IDFTableUserControlModel.ReturnPeriodDisplayUnitLabel], string.Empty, 255, new Syrofen.Framework.Windows.Forms.Forms.InputBoxForm.ValidationDelegate(this.IDFTableUserControlModel.IDFTableEditorModel.ActiveIDFCollection.HandleReturnPeriodValidation), true, true);
            if (programForm.ShowDialog(this) == DialogResult.OK) {
                this.AddReturnPeriod(programForm.InputText);
            }
            // This reads the grid's TableModel.Count, which depends on AddReturnPeriod having
            // rebound the grid.
            this.UpdateToolbarStatus();
            this.toolBarButtonRemoveReturnEvent.Enabled = ((this.flexGridControlIDFTable.GridCurrentCellAddress.X > -1) 
                        && ((this.flexGridControlIDFTable.GridCurrentCellAddress.Y > -1) 
                        && (this.flexGridControlIDFTable.ColumnCount > 1)) 
                        && (this.flexGridControlIDFTable.GridCurrentCellAddress.Y > 0));
            this.toolBarButtonRemoveDuration.Enabled = ((this.flexGridControlIDFTable.GridCurrentCellAddress.X > -1) 
                        && ((this.flexGridControlIDFTable.GridCurrentCellAddress.Y > -1) 
                        && (this.flexGridControlIDFTable.RowCount > 0)));
        }
        
        /// <summary>
        /// Removes the return event in the current cell's column by building a ToolStripMenuItem
        /// tagged with that column minus one and passing it to HandleRemoveReturnEvent, so both
        /// removal paths share one routine. A current cell in column 2 removes return event 1.
        /// </summary>
        protected void RemoveReturnEvent() {
            if (this.SupportsAddRemoveReturnPeriods == false) {
                return;
            }
            if (this.SupportsRemoveReturnPeriods == false) {
                return;
            }
            // Ensure a cell is selected
            if (this.flexGridControlIDFTable.GridCurrentCellAddress.X < 0) {
                if (this.flexGridControlIDFTable.GridCurrentCellAddress.Y < 0) {
                    return;
                }
            }
            int remove_index = this.flexGridControlIDFTable.GridCurrentCellAddress.X;
            if (remove_index > 0) {
                ToolStripMenuItem tsi = new ToolStripMenuItem(Syrofen.Support.Support.TextManager.Current["RemoveReturnEventTooltip"], null, new System.EventHandler(this.HandleRemoveReturnEvent));
                tsi.Tag = remove_index - 1;
                HandleRemoveReturnEvent(tsi, EventArgs.Empty);
            }
            else {
                // Column 0 is not a return event, so choosing it, or having no column selected,
                // shows a message instead of removing anything.
                Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowInfo(this, Syrofen.Support.Support.TextManager.Current["NoReturnPeriodSelected"], this.UserControlModel.ApplicationDescription.Label);
            }
        }
        
        /// <summary>
        /// Asks for a duration and adds it as a new row. At least two grid columns are required,
        /// meaning the first column and one return event; otherwise a warning is shown.
        /// </summary>
        protected void AddDuration() {
            // Flex Grid should have a return column defined, if not add warning
            if (this.flexGridControlIDFTable.ColumnCount < 2) {
                Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(Syrofen.Support.Support.TextManager.Current["NoReturnEventsDefined"], this.UserControlModel.ApplicationDescription.Label);
                return;
            }
            Syrofen.Framework.Windows.Forms.Forms.InputBoxForm programForm = new Syrofen.Framework.Windows.Forms.Forms.InputBoxForm(Syrofen.Support.Support.TextManager.Current["DurationPrompt"], Syrofen.Support.Support.TextManager.Current["DurationGroupText", this.IDFTableUserControlModel.DurationDisplayUnitLabel], string.Empty, 255, new Syrofen.Framework.Windows.Forms.Forms.InputBoxForm.ValidationDelegate(this.IDFTableUserControlModel.IDFTableEditorModel.ActiveIDFCollection.HandleDurationValidation), true, true);
            if (programForm.ShowDialog(this) == DialogResult.OK) {
                string input = programForm.InputText;
                // Input that fails to parse gives NaN and is ignored, so "abc" adds nothing. The
                // input box has already validated it through HandleDurationValidation.
                double dblDuration = Syrofen.Support.Library.StringLibrary.ParseDoubleAny(input, double.NaN);
                if (!double.IsNaN(dblDuration)) {
                    // When rows exist, the editor model's position is moved to the first row
                    // before the duration is added.
                    if ((this.IDFTableUserControlModel.IDFTableEditorModel.Count > 0)) {
                        this.IDFTableUserControlModel.IDFTableEditorModel.Position = 0;
                    }
                    this.IDFTableUserControlModel.IDFTableEditorModel.AddDuration(dblDuration);
                    if (this.flexGridControlIDFTable.TableModel != null) {
                        this.flexGridControlIDFTable.FullRefresh();
                    }
                }
            }
            this.UpdateToolbarStatus();
            this.toolBarButtonRemoveReturnEvent.Enabled = ((this.flexGridControlIDFTable.GridCurrentCellAddress.X > -1) 
                        && ((this.flexGridControlIDFTable.GridCurrentCellAddress.Y > -1) 
                        && (this.flexGridControlIDFTable.ColumnCount > 1)));
            this.toolBarButtonRemoveDuration.Enabled = ((this.flexGridControlIDFTable.GridCurrentCellAddress.X > -1) 
                        && ((this.flexGridControlIDFTable.GridCurrentCellAddress.Y > -1) 
                        && (this.flexGridControlIDFTable.RowCount > 0)));
        }
        
        /// <summary>
        /// Rebuilt on each popup. The menu is cleared and then filled with the designer's add item,
        /// a separator and a new add-range item, so it never holds duplicates.
        /// </summary>
        protected void AddReturnPeriodMenuItems(System.Windows.Forms.ContextMenu menu) {
            menu.MenuItems.Clear();
            menu.MenuItems.Add(this.menuItemAddReturnPeriod);
            menu.MenuItems.Add("-");
            MenuItem menuItemAddReturnPeriodRange = new Syrofen.Framework.Windows.Forms.Components.TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["AddRange"], new System.EventHandler(this.HandleAddRangeReturnPeriods));
            menu.MenuItems.Add(menuItemAddReturnPeriodRange);
        }
        
        /// <summary>
        /// Built the same way as the return-period menu, but the add-range item opens the durations
        /// range dialog.
        /// </summary>
        protected void AddDurationMenuItems(System.Windows.Forms.ContextMenu menu) {
            menu.MenuItems.Clear();
            menu.MenuItems.Add(this.menuItemAddDuration);
            menu.MenuItems.Add("-");
            MenuItem menuItemAddRange = new Syrofen.Framework.Windows.Forms.Components.TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["AddRange"], new System.EventHandler(this.HandleAddRange));
            menu.MenuItems.Add(menuItemAddRange);
        }
        
        /// <summary>
        /// Casts the base model. A null model gives null, which Refresh(int) checks, and a model of
        /// another type throws InvalidCastException.
        /// </summary>
        protected Syrofen.StormSewer.Application.StormEvents.IDFTableUserControlModel IDFTableUserControlModel {
            get {
                return ((Syrofen.StormSewer.Application.StormEvents.IDFTableUserControlModel)(this.UserControlModel));
            }
        }
        
        protected bool AddingReturnPeriodRange {
            get {
                return this.m_boolAddingReturnPeriodRange;
            }
            set {
                this.m_boolAddingReturnPeriodRange = value;
            }
        }
        
        /// <summary>
        /// Requires the grid to be bound, because TableModel.Count is read directly. The
        /// remove-duration button needs at least one row, and the remove-return-event button needs
        /// at least one column in the IDF collection.
        /// </summary>
        private void UpdateToolbarStatus() {
            this.toolBarButtonRemoveDuration.Enabled = this.flexGridControlIDFTable.TableModel.Count > 0;
            this.toolBarButtonRemoveReturnEvent.Enabled = this.IDFTableUserControlModel.IDFTableEditorModel.ActiveIDFCollection.Columns().Count > 0;
        }
        
        /// <summary>
        /// Commits pending edits first and then dispatches on the button's Tag string. The
        /// drop-down buttons show their menu just below the button, at the toolbar's left edge plus
        /// the button's X and the toolbar's height plus the button's Y. An unknown tag does
        /// nothing, but the button states are still recomputed at the end.
        /// </summary>
        protected void toolBarIDFTable_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e) {
            this.Commit();
            switch (((string)(e.Button.Tag))) {
                case "ReturnPeriods":
                    e.Button.DropDownMenu.GetContextMenu().Show(this.toolBarIDFTable, new System.Drawing.Point((this.toolBarIDFTable.Left + e.Button.Rectangle.X), (this.toolBarIDFTable.Height + e.Button.Rectangle.Y)));
                    break;
                case "Durations":
                    e.Button.DropDownMenu.GetContextMenu().Show(this.toolBarIDFTable, new System.Drawing.Point((this.toolBarIDFTable.Left + e.Button.Rectangle.X), (this.toolBarIDFTable.Height + e.Button.Rectangle.Y)));
                    break;
                case "ReturnEvent":
                    this.AddReturnEvent();
                    break;
                case "Duration":
                    this.AddDuration();
                    break;
                case "RemoveReturnEvent":
                    this.RemoveReturnEvent();
                    break;
                case "RemoveDuration":
                    // Deletes rows selected in the grid through the grid itself. ItemsChanged then
                    // refreshes the graph and marks the model dirty.
                    this.flexGridControlIDFTable.DeleteSelectedItems();
                    break;
            }
            this.OnGraphRefreshed();
        }
        
        /// <summary>
        /// Accepts any text that ParseDoubleAny turns into a number. For text such as "abc" it
        /// shows a warning and then throws ApplicationException to reject the value; "15" passes
        /// without a message.
        /// </summary>
        protected void HandleValidationDuration(string input) {
            double dblDuration = Syrofen.Support.Library.StringLibrary.ParseDoubleAny(input, double.NaN);
            if (double.IsNaN(dblDuration)) {
                Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(Syrofen.Support.Support.TextManager.Current["InvalidDuration"], this.UserControlModel.ApplicationDescription.Label);
                throw new System.ApplicationException();
            }
        }
        
        /// <summary>
        /// Adds a remove item to the column-header menu for every return-event column, tagged with
        /// the column minus one, so column 1 maps to return event 0. Column 0 gets no item. Nothing
        /// is added unless both removal flags are true.
        /// </summary>
        protected void flexGridControlIDFTable_FlexGridColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs e) {
            if (this.SupportsAddRemoveReturnPeriods == false) {
                return;
            }
            if (this.SupportsRemoveReturnPeriods == false) {
                return;
            }
            if (e.Column > 0) {
                ToolStripMenuItem tsi = new ToolStripMenuItem(Syrofen.Support.Support.TextManager.Current["RemoveReturnEventTooltip"], null, new System.EventHandler(this.HandleRemoveReturnEvent));
                tsi.Tag = e.Column - 1;
                e.ContextMenuStrip.Items.Add(tsi);
            }
        }
        
        protected void flexGridControlIDFTable_FlexGridRowMenuRequested(object aobject, FlexGridMenuEventArgs e) {
            if (this.SupportsAddRemoveDurations == false) {
                return;
            }
            // The row index is stored as is, because durations map to grid rows one to one, unlike
            // return events, which are offset by the first column.
            MenuItem removeDurationMenuItem = new Syrofen.Framework.Windows.Forms.Components.TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["RemoveDurationTooltip"], new System.EventHandler(this.HandleRemoveDuration));
            removeDurationMenuItem.Tag = e.Row;
            e.ContextMenu.MenuItems.Add(removeDurationMenuItem);
        }
        
        protected void HandleRemoveDuration(object sender, System.EventArgs e) {
            if (this.SupportsAddRemoveDurations == false) {
                return;
            }
            // The sender must be a TaggedMenuItem whose Tag is an int row index, as set in the row
            // menu handler.
            this.IDFTableUserControlModel.IDFTableEditorModel.RemoveDuration(((int)(((Syrofen.Framework.Windows.Forms.Components.TaggedMenuItem)(sender)).Tag)));
            this.OnGraphRefreshed();
        }
        
        /// <summary>
        /// Any grid edit redraws the graph and marks the model dirty so the change can be committed
        /// later.
        /// </summary>
        protected void flexGridControlIDFTable_ItemsChanged(object aobject, ItemsChangedEventArgs e) {
            this.OnGraphRefreshed();
            this.IDFTableUserControlModel.MakeDirty();
        }
        
        protected void flexGridControlIDFTable_FormatChanged(object aobject, FormatChangeEventArgs afea) {
            this.OnGraphRefreshed();
        }
        
        protected void menuItemAddReturnPeriod_Click(object sender, System.EventArgs e) {
            this.AddReturnEvent();
        }
        
        protected void menuItemDeleteReturnPeriod_Click(object sender, System.EventArgs e) {
            this.RemoveReturnEvent();
        }
        
        protected void menuItemAddDuration_Click(object sender, System.EventArgs e) {
            this.AddDuration();
        }
        
        protected void menuItemRemoveDuration_Click(object sender, System.EventArgs e) {
            this.flexGridControlIDFTable.DeleteSelectedItems();
        }
        
        protected void contextMenuReturnPeriods_Popup(object sender, System.EventArgs e) {
            this.AddReturnPeriodMenuItems(((System.Windows.Forms.ContextMenu)(sender)));
        }
        
        protected void contextMenuDurations_Popup(object sender, System.EventArgs e) {
            this.AddDurationMenuItems(((System.Windows.Forms.ContextMenu)(sender)));
        }
        
        /// <summary>
        /// Opens the durations range dialog and, on OK, adds the durations with a progress form.
        /// Exceptions from the add are caught here, and the grid is rebound whether or not the add
        /// succeeded. The group is refreshed even after Cancel, and toolbar states are updated in
        /// finally. It needs at least one return-event column, as AddDuration does.
        /// </summary>
        protected void HandleAddRange(object sender, System.EventArgs e) {
            if (this.flexGridControlIDFTable.ColumnCount < 2) {
                Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(Syrofen.Support.Support.TextManager.Current["NoReturnEventsDefined"], this.UserControlModel.ApplicationDescription.Label);
                return;
            }
            using (AddDurationsEditorForm idf_durations = new AddDurationsEditorForm(this.IDFTableUserControlModel.AddDurationsFormModel)) {
                try {
                    if (Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(idf_durations, this.IDFTableUserControlModel.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK) {
                        try {
                            this.IDFTableUserControlModel.AddDurations(new Syrofen.Framework.Windows.Forms.Forms.ProgressIndicatorForm(true, this));
                        }
                        catch {
                        }
                        finally {
                            this.flexGridControlIDFTable.TableModel = this.IDFTableUserControlModel.IDFTableEditorModel;
                        }
                    }
                    this.Refresh(this.StormEventGroupID);
                }
                finally {
                    this.UpdateToolbarStatus();
                }
            }
        }
        
        /// <summary>
        /// Adds several return periods from a dialog. AddingReturnPeriodRange is raised around the
        /// whole operation so that any AddReturnPeriod call reached during it skips grid work. The
        /// flag is cleared in finally before the last redraw.
        /// </summary>
        protected void HandleAddRangeReturnPeriods(object sender, System.EventArgs e) {
            using (Syrofen.StormSewer.Forms.StormEvents.AddReturnPeriodsEditorForm idf_return_periods = new Syrofen.StormSewer.Forms.StormEvents.AddReturnPeriodsEditorForm(this.IDFTableUserControlModel.AddReturnPeriodsFormModel)) {
                this.AddingReturnPeriodRange = true;
                try {
                    if (Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(idf_return_periods, this.IDFTableUserControlModel.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK) {
                        // Binds the model's null editor model while the periods are added, so the
                        // grid does not track each change, then rebinds the real model and redraws
                        // once.
                        this.flexGridControlIDFTable.TableModel = this.IDFTableUserControlModel.NullIDFTableEditorModel;
                        this.IDFTableUserControlModel.AddRangeReturnPeriods(new Syrofen.Framework.Windows.Forms.Forms.ProgressIndicatorForm(true, this));
                        this.flexGridControlIDFTable.TableModel = this.IDFTableUserControlModel.IDFTableEditorModel;
                        this.flexGridControlIDFTable.FullRefresh();
                    }
                    this.Refresh(this.StormEventGroupID);
                }
                finally {
                    this.UpdateToolbarStatus();
                    this.AddingReturnPeriodRange = false;
                }
            }
            // Runs after the flag has been cleared, so the bound controls get one full redraw for
            // the whole range, whether the dialog was accepted or cancelled.
            this.RefreshBoundControls();
            this.OnUIRefreshed();
        }

        /// <summary>
        /// BatchEdit makes OnGraphRefreshed return early while the many cell changes of a paste
        /// arrive.
        /// </summary>
        private void flexGridControlIDFTable_BeforePaste(object sender, EventArgs e)
        {
            IDFTableUserControlModel.IDFTableEditorModel.ActiveIDFCollection.BatchEdit = true;
        }

        private void flexGridControlIDFTable_AfterPaste(object sender, EventArgs e)
        {
            // Clearing BatchEdit before calling OnGraphRefreshed lets the graph update once with
            // the pasted values.
            IDFTableUserControlModel.IDFTableEditorModel.ActiveIDFCollection.BatchEdit = false;
            OnGraphRefreshed();
        }
    }
}
