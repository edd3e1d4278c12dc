/*
 * Shows a table editor model in a flex grid inside a modeless window, with toolbar, status bar and
 * menus for copy and paste, export to shapefile, text or CSV, reports, adding and removing
 * columns, query filtering, selection sets, selecting from the drawing, zoom-to and a find dialog.
 * The main constructor swaps the grid built in InitializeComponent for one from NewFlexGridControl
 * and binds the table model. Only for a FlexTableFormModel does it create the selection menus that
 * SyrofenForm_Load later fills. The base-class hooks InitializeBindings, InitializeEvents,
 * InitializeText and InitializeVisually set up help, event subscriptions, captions and the report
 * menu, and grid ItemsChanged events drive UpdateToolBar and UpdateStatusBar. Many paths cast
 * FormModel to FlexTableFormModel and Tag to FlexTableManagerElement, so the full feature set
 * expects those types.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Library;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Environment = System.Environment;
using IContainer = System.ComponentModel.IContainer;
using ImageList = System.Windows.Forms.ImageList;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;

#endregion Using Directives



namespace Syrofen.Framework.Windows.Forms.XtraReports.Forms
{


    /// <summary>
    /// Summary description for FlexTableEditorForm.
    /// </summary>
    public class XtraReportFlexTableEditorForm : SyrofenModelessForm
    {


        #region Windows Designer Generated Variables


        private ToolBar toolBar;
        protected ToolBarButton toolBarButtonExport;
        private ToolBarButton toolBarButtonExportSep1;
        private ToolBarButton toolBarButtonCopy;
        private ToolBarButton toolBarButtonPaste;
        private ToolBarButton toolBarButtonExportSep2;
        private ToolBarButton toolBarButtonEdit;
        public ToolBarButton toolBarButtonSep1;
        private ToolBarButton toolBarButtonZoomTo;
        public ToolBarButton toolBarButtonSep2;
        protected ToolBarButton toolBarButtonReport;
        public ToolBarButton toolBarButtonSep3;
        private ToolBarButton toolBarButtonSelectionSet;
        private ToolBarButton toolBarButtonSelection;
        /// <summary>
        /// The constructor replaces this with the grid returned by NewFlexGridControl, so the
        /// instance created in InitializeComponent only lives until that swap.
        /// </summary>
        protected Grid.Components.FlexGridControl flexGridControl;
        private StatusBar statusBar;
        protected StatusBarPanel statusBarPanelGeneral;
        protected StatusBarPanel statusBarPanelFiltered;
        protected StatusBarPanel statusBarPanelSorted;
        /// <summary>
        /// Its item list is rebuilt by InitializeVisually, which also appends the XML report item.
        /// </summary>
        protected ContextMenu contextMenuReport;
        /// <summary>
        /// Created with Index -1 and not placed in any menu by InitializeComponent;
        /// InitializeVisually appends it to contextMenuReport.
        /// </summary>
        protected MenuItem menuItemReportReportInXML;
        protected MenuItem menuItemReportCurrentTimeStep;
        protected MenuItem menuItemReportAllTimeSteps;
        protected ContextMenu contextMenuCopy;
        protected MenuItem menuItemCopy;
        protected MenuItem menuItemCopyWithHeaders;
        private ToolBarButton toolBarButtonFind;
        public ToolBarButton toolBarButtonSep4;
        protected ToolBarButton toolBarButtonExportDropDown;
        protected ContextMenu contextMenuExport;
        protected MenuItem menuItemExport;
        protected MenuItem menuItemExportFlowArrows;
        /// <summary>
        /// Holds the container components and, once SyrofenForm_Load runs, the toolbar ImageList;
        /// both are disposed through it in Dispose.
        /// </summary>
        private Container components = null;

        #endregion


        #region Local Variables

        /// <summary>
        /// Created on first use by the Graphics property and reused by MeasureString; Dispose
        /// releases it and clears the field.
        /// </summary>
        private Graphics m_graphics;
        /// <summary>
        /// Drop-down of the SelectionSet button. It is created only for a FlexTableFormModel,
        /// filled by LoadSelectionSetContextMenu in SyrofenForm_Load, and its items 1 and 2 are
        /// later enabled by index.
        /// </summary>
        private SelectionSetContextMenu m_SelectionSetContextMenu;
        /// <summary>
        /// Drop-down of the Selection button, rebuilt with eight entries in SyrofenForm_Load.
        /// </summary>
        private ContextMenu m_SelectionContextMenu;
        private string m_helpID;
        /// <summary>
        /// The table model passed to the constructor. This form disposes it in Dispose, so callers
        /// should not reuse it after the form is disposed.
        /// </summary>
        private ITableEditorModel m_tableModel;
        /// <summary>
        /// Set by NewFlexGridControl. The constructor throws if it is still false, which happens
        /// whenever the design-mode branch skipped the grid swap.
        /// </summary>
        private bool m_boolFlexGridControlInitialized;
        /// <summary>
        /// Set when this form starts the sort/filter animation, so HandleAfterSortAndFilter only
        /// stops an animation after one was started here.
        /// </summary>
        private bool m_animationStarted = false;
        /// <summary>
        /// The relabel item and its separator are created together and set back to null together,
        /// so both are either in the selection set menu or absent.
        /// </summary>
        private MenuItem m_menuItemRelabel;
        private MenuItem m_menuItemRelabelSeparator;
        /// <summary>
        /// Column index of the most recent column-header menu request. AddColumn places a new
        /// column relative to it; it stays -1 until the first request.
        /// </summary>
        private int m_contextMenuColumnIndex = -1;
        /// <summary>
        /// Cached "add column" submenus built by RefetchAddableColumns; assigning null through
        /// AddableColumns forces a rebuild on the next read.
        /// </summary>
        private List<ToolStripMenuItem> m_addableColumns = null;
        /// <summary>
        /// Non-null only while a find dialog exists; DisposeFindForm sets it back to null when that
        /// dialog is disposed.
        /// </summary>
        private FlexGridControlFindForm m_findForm = null;
        /// <summary>
        /// Upper bound on the remembered search strings, used both as the list's initial capacity
        /// and as the rotation limit in UpdateSearchHistory.
        /// </summary>
        private static int m_findDialogSearchMemoryCapacity = 5;
        /// <summary>
        /// Recent search strings, oldest first and newest last; it belongs to the form, so it
        /// survives across find dialog instances.
        /// </summary>
        private List<string> m_findDialogSearchMemory = new List<string>(m_findDialogSearchMemoryCapacity);
        
        #endregion


        #region Events


        /// <summary>
        /// Raised by HandleZoomToElement with the table model's element id. It is assigned only for
        /// a FlexTableFormModel, and when it is null SyrofenForm_Load hides the ZoomTo button.
        /// </summary>
        public event ZoomToElementHandler ZoomToElement;
        /// <summary>
        /// Raised by HandleRowMenuRequested after this form has added its own row menu items, so
        /// subscribers can append further items.
        /// </summary>
        public event FlexGridRowMenuRequestedHandler FlexGridRowMenuRequested;


        #endregion


        #region Constructors


        /// <summary>
        /// Only builds the controls: TableModel, the selection menus and the zoom handler stay
        /// null, and the grid is not swapped.
        /// </summary>
        public XtraReportFlexTableEditorForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Casts formModel to FlexTableFormModel to take its TableEditorModel, so any other form
        /// model type throws InvalidCastException here; no zoom handler is attached.
        /// </summary>
        public XtraReportFlexTableEditorForm(SyrofenFormModel formModel) :
            this(formModel, ((FlexTableFormModel)formModel).TableEditorModel, null)
        {
        }


        /// <summary>
        /// Same as the previous overload, but forwards the zoom handler.
        /// </summary>
        public XtraReportFlexTableEditorForm(SyrofenFormModel formModel, ZoomToElementHandler zoomToElement) :
            this(formModel, ((FlexTableFormModel)formModel).TableEditorModel, zoomToElement)
        {
        }


        public XtraReportFlexTableEditorForm(SyrofenFormModel formModel, ITableEditorModel tableModel, ZoomToElementHandler zoomToElement) :
            base(formModel)
        {
            // These four are plain flags that touch no control, so they can be set before
            // InitializeComponent creates the toolbar.
            this.SupportsRelabel = true;
            this.SupportsReportDropDown = true;
            this.SupportsXMLReport = true;
            this.SupportsFilterByQuery = true;

            // Stored before the controls exist; from here on, Dispose owns and disposes this
            // model.
            this.m_tableModel = tableModel;

            this.InitializeComponent();

            if (!base.DesignMode)
            {
                // Must add additional event handlers
                this.panelTopLevelClientArea.Controls.Remove(this.flexGridControl);
                // NewFlexGridControl sets the initialized flag and delegates to the virtual
                // NewFlexGridControlCore, so a subclass can supply a derived grid type.
                this.flexGridControl = this.NewFlexGridControl();
                this.panelTopLevelClientArea.Controls.Add(this.flexGridControl);

                // Must set accessibility properties after the control is created and added.
                this.SetupFlexGrid();
            }

            // These setters change toolbar button visibility, so they must run after
            // InitializeComponent has created the buttons.
            this.SupportsSelectionSetOptions = true;
            this.SupportsEdit = true;

            // Reached with the flag false only when the grid swap above was skipped.
            if (!this.m_boolFlexGridControlInitialized)
            {
                throw new System.ApplicationException(
                    "NewFlexGridControl() was NOT called.  Check InitializeComponent in XtraReportFlexTableEditorForm");
            }
            // Binding the model fills the grid. The title set next is only the label; UpdateTime
            // and InitializeText later extend it with project and time-step text.
            this.flexGridControl.TableModel = tableModel;
            this.Text = tableModel.Label;

            // The selection set and selection menus are created only for a FlexTableFormModel.
            // Code that later indexes into these menus, such as SyrofenForm_Load and the
            // SelectionSet toolbar case, relies on the same type check having passed.
            if (base.FormModel is FlexTableFormModel)
            {
                this.m_SelectionSetContextMenu = new SelectionSetContextMenu();
                this.m_SelectionContextMenu = new ContextMenu();

                // The zoom handler is kept only for a FlexTableFormModel. When it stays null,
                // SyrofenForm_Load hides the ZoomTo button and its separator.
                this.ZoomToElement = zoomToElement;
            }

            // Runs after the model is bound, so freezing applies to the bound columns.
            this.flexGridControl.EnableColumnFreezing();
            // Overwrites the title with label, time step and project when the active scenario has
            // results at a valid time step.
            this.UpdateTime();
        }


        #endregion


        #region Disposal


        /// <summary>
        /// Releases managed resources only when disposing is true. Each field is nulled after
        /// disposal, so a second call skips it. Disposing the table model here means the form owns
        /// it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.m_graphics != null)
                {
                    this.m_graphics.Dispose();
                    this.m_graphics = null;
                }

                if (this.m_tableModel != null)
                {
                    this.m_tableModel.Dispose();
                    this.m_tableModel = null;
                }
                if (components != null) 
                {
                    components.Dispose();
                    components = null;
                }
                
                if (m_findForm != null)
                {
                    m_findForm.Dispose();
                    m_findForm = null;
                }
            }	
            
            // The base class is disposed last, after this form's own resources.
            base.Dispose(disposing);
        }

        #endregion


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XtraReportFlexTableEditorForm));
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.toolBarButtonExportDropDown = new System.Windows.Forms.ToolBarButton();
            this.contextMenuExport = new System.Windows.Forms.ContextMenu();
            this.menuItemExport = new System.Windows.Forms.MenuItem();
            this.menuItemExportFlowArrows = new System.Windows.Forms.MenuItem();
            this.toolBarButtonExport = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonExportSep1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
            this.contextMenuCopy = new System.Windows.Forms.ContextMenu();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemCopyWithHeaders = new System.Windows.Forms.MenuItem();
            this.toolBarButtonPaste = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonExportSep2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonZoomTo = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonFind = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonReport = new System.Windows.Forms.ToolBarButton();
            this.contextMenuReport = new System.Windows.Forms.ContextMenu();
            this.menuItemReportCurrentTimeStep = new System.Windows.Forms.MenuItem();
            this.menuItemReportAllTimeSteps = new System.Windows.Forms.MenuItem();
            this.toolBarButtonSep3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSelectionSet = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep4 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSelection = new System.Windows.Forms.ToolBarButton();
            this.menuItemReportReportInXML = new System.Windows.Forms.MenuItem();
            this.flexGridControl = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.statusBarPanelGeneral = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelFiltered = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelSorted = new System.Windows.Forms.StatusBarPanel();
            this.panelTopLevelClientArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGeneral)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFiltered)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).BeginInit();
            this.SuspendLayout();
            this.panelTopLevelClientArea.Controls.Add(this.flexGridControl);
            this.panelTopLevelClientArea.Controls.Add(this.statusBar);
            this.panelTopLevelClientArea.Controls.Add(this.toolBar);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonExportDropDown,
            this.toolBarButtonExport,
            this.toolBarButtonExportSep1,
            this.toolBarButtonCopy,
            this.toolBarButtonPaste,
            this.toolBarButtonExportSep2,
            this.toolBarButtonEdit,
            this.toolBarButtonSep1,
            this.toolBarButtonZoomTo,
            this.toolBarButtonFind,
            this.toolBarButtonSep2,
            this.toolBarButtonReport,
            this.toolBarButtonSep3,
            this.toolBarButtonSelectionSet,
            this.toolBarButtonSep4,
            this.toolBarButtonSelection});
            this.toolBar.Divider = false;
            this.toolBar.Name = "toolBar";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBar, ((bool)(resources.GetObject("toolBar.ShowHelp"))));
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            this.toolBar.ButtonDropDown += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonDropDown);
            // 
            // toolBarButtonExportDropDown
            // 
            this.toolBarButtonExportDropDown.DropDownMenu = this.contextMenuExport;
            this.toolBarButtonExportDropDown.Name = "toolBarButtonExportDropDown";
            this.toolBarButtonExportDropDown.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonExportDropDown.Tag = "ExportDropDown";
            resources.ApplyResources(this.toolBarButtonExportDropDown, "toolBarButtonExportDropDown");
            // 
            // contextMenuExport
            // 
            this.contextMenuExport.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemExport,
            this.menuItemExportFlowArrows});
            // 
            // menuItemExport
            // 
            this.menuItemExport.Index = 0;
            resources.ApplyResources(this.menuItemExport, "menuItemExport");
            this.menuItemExport.Click += new System.EventHandler(this.HandleExportToFile);
            // 
            // menuItemExportFlowArrows
            // 
            this.menuItemExportFlowArrows.Index = 1;
            resources.ApplyResources(this.menuItemExportFlowArrows, "menuItemExportFlowArrows");
            this.menuItemExportFlowArrows.Click += new System.EventHandler(this.menuItemExportFlowArrows_Click);
            // 
            // toolBarButtonExport
            // 
            this.toolBarButtonExport.Name = "toolBarButtonExport";
            this.toolBarButtonExport.Tag = "Export";
            // 
            // toolBarButtonExportSep1
            // 
            this.toolBarButtonExportSep1.Name = "toolBarButtonExportSep1";
            this.toolBarButtonExportSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonCopy
            // 
            this.toolBarButtonCopy.DropDownMenu = this.contextMenuCopy;
            this.toolBarButtonCopy.Name = "toolBarButtonCopy";
            this.toolBarButtonCopy.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonCopy.Tag = "Copy";
            // 
            // contextMenuCopy
            // 
            this.contextMenuCopy.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCopy,
            this.menuItemCopyWithHeaders});
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Index = 0;
            resources.ApplyResources(this.menuItemCopy, "menuItemCopy");
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // menuItemCopyWithHeaders
            // 
            this.menuItemCopyWithHeaders.Index = 1;
            resources.ApplyResources(this.menuItemCopyWithHeaders, "menuItemCopyWithHeaders");
            this.menuItemCopyWithHeaders.Click += new System.EventHandler(this.menuItemCopyWithHeaders_Click);
            // 
            // toolBarButtonPaste
            // 
            this.toolBarButtonPaste.Name = "toolBarButtonPaste";
            this.toolBarButtonPaste.Tag = "Paste";
            // 
            // toolBarButtonExportSep2
            // 
            this.toolBarButtonExportSep2.Name = "toolBarButtonExportSep2";
            this.toolBarButtonExportSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonEdit
            // 
            this.toolBarButtonEdit.Name = "toolBarButtonEdit";
            this.toolBarButtonEdit.Tag = "Edit";
            resources.ApplyResources(this.toolBarButtonEdit, "toolBarButtonEdit");
            // 
            // toolBarButtonSep1
            // 
            this.toolBarButtonSep1.Name = "toolBarButtonSep1";
            this.toolBarButtonSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonZoomTo
            // 
            this.toolBarButtonZoomTo.Name = "toolBarButtonZoomTo";
            this.toolBarButtonZoomTo.Tag = "ZoomTo";
            // 
            // toolBarButtonFind
            // 
            this.toolBarButtonFind.Name = "toolBarButtonFind";
            this.toolBarButtonFind.Tag = "Find";
            // 
            // toolBarButtonSep2
            // 
            this.toolBarButtonSep2.Name = "toolBarButtonSep2";
            this.toolBarButtonSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonReport
            // 
            this.toolBarButtonReport.DropDownMenu = this.contextMenuReport;
            this.toolBarButtonReport.Name = "toolBarButtonReport";
            this.toolBarButtonReport.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonReport.Tag = "Report";
            // 
            // contextMenuReport
            // 
            this.contextMenuReport.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemReportCurrentTimeStep,
            this.menuItemReportAllTimeSteps});
            this.contextMenuReport.Popup += new System.EventHandler(this.contextMenuReport_Popup);
            // 
            // menuItemReportCurrentTimeStep
            // 
            this.menuItemReportCurrentTimeStep.Index = 0;
            resources.ApplyResources(this.menuItemReportCurrentTimeStep, "menuItemReportCurrentTimeStep");
            this.menuItemReportCurrentTimeStep.Click += new System.EventHandler(this.menuItemReportCurrentTimeStep_Click);
            // 
            // menuItemReportAllTimeSteps
            // 
            this.menuItemReportAllTimeSteps.Index = 1;
            resources.ApplyResources(this.menuItemReportAllTimeSteps, "menuItemReportAllTimeSteps");
            this.menuItemReportAllTimeSteps.Click += new System.EventHandler(this.menuItemReportAllTimeSteps_Click);
            // 
            // toolBarButtonSep3
            // 
            this.toolBarButtonSep3.Name = "toolBarButtonSep3";
            this.toolBarButtonSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonSelectionSet
            // 
            this.toolBarButtonSelectionSet.Name = "toolBarButtonSelectionSet";
            this.toolBarButtonSelectionSet.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonSelectionSet.Tag = "SelectionSet";
            resources.ApplyResources(this.toolBarButtonSelectionSet, "toolBarButtonSelectionSet");
            // 
            // toolBarButtonSep4
            // 
            this.toolBarButtonSep4.Name = "toolBarButtonSep4";
            this.toolBarButtonSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonSelection
            // 
            this.toolBarButtonSelection.Name = "toolBarButtonSelection";
            this.toolBarButtonSelection.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonSelection.Tag = "Selection";
            // 
            // menuItemReportReportInXML
            // 
            this.menuItemReportReportInXML.Index = -1;
            resources.ApplyResources(this.menuItemReportReportInXML, "menuItemReportReportInXML");
            this.menuItemReportReportInXML.Click += new System.EventHandler(this.menuItemReportReportInXML_Click);
            // 
            // flexGridControl
            // 
            this.flexGridControl.AllowGlobalEdit = false;
            this.flexGridControl.AllowQueryBasedFiltering = false;
            this.flexGridControl.ApplicationModel = null;
            this.flexGridControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControl.CausesValidation = false;
            resources.ApplyResources(this.flexGridControl, "flexGridControl");
            this.flexGridControl.IsDockingWindow = false;
            this.flexGridControl.ListViewMode = false;
            this.flexGridControl.Name = "flexGridControl";
            this.flexGridControl.QueryModelingElementType = Syrofen.Domain.ModelingElementType.All;
            this.flexGridControl.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControl, ((bool)(resources.GetObject("flexGridControl.ShowHelp"))));
            this.flexGridControl.SupportsColumnTooltips = false;
            this.flexGridControl.TableModel = null;
            this.flexGridControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControl_ItemsChanged);
            // 
            // statusBar
            // 
            resources.ApplyResources(this.statusBar, "statusBar");
            this.statusBar.Name = "statusBar";
            this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelGeneral,
            this.statusBarPanelFiltered,
            this.statusBarPanelSorted});
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBar, ((bool)(resources.GetObject("statusBar.ShowHelp"))));
            this.statusBar.ShowPanels = true;
            // 
            // statusBarPanelGeneral
            // 
            this.statusBarPanelGeneral.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            resources.ApplyResources(this.statusBarPanelGeneral, "statusBarPanelGeneral");
            // 
            // statusBarPanelFiltered
            // 
            resources.ApplyResources(this.statusBarPanelFiltered, "statusBarPanelFiltered");
            // 
            // statusBarPanelSorted
            // 
            resources.ApplyResources(this.statusBarPanelSorted, "statusBarPanelSorted");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "XtraReportFlexTableEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Deactivate += new System.EventHandler(this.XtraReportFlexTableEditorForm_Deactivate);
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.panelTopLevelClientArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGeneral)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFiltered)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion


        #region Public Methods

        /// <summary>
        /// Delegates deletion of the grid's current selection to the grid control.
        /// </summary>
        public void DeleteSelectedItems()
        {
            this.flexGridControl.DeleteSelectedItems();
        }


        /// <summary>
        /// Passes through to the grid; SetupFlexGrid sets global edit to true by default.
        /// </summary>
        public void SetAllowGlobalEdit(bool allowGlobalEdit)
        {
            this.flexGridControl.AllowGlobalEdit = allowGlobalEdit;
        }


        #endregion


        #region Public Properties


        /// <summary>
        /// Exposes the toolbar so callers can add or adjust buttons.
        /// </summary>
        public ToolBar FlexTableToolbar
        {
            get
            {
                return this.toolBar;
            }
        }


        /// <summary>
        /// Checked by HandleColumnMenuRequested before it inserts the query filter item; the main
        /// constructor sets it to true.
        /// </summary>
        public bool SupportsFilterByQuery { get; set; }


        /// <summary>
        /// The getter reads only the export button, while the setter also shows or hides the
        /// separator that follows it.
        /// </summary>
        public bool SupportsExport
        {
            get
            {
                return this.toolBarButtonExport.Visible;
            }
            set
            {
                this.toolBarButtonExport.Visible = value;
                this.toolBarButtonExportSep1.Visible = value;
            }
        }


        public bool SupportsCopyToClipboard
        {
            get
            {
                return this.toolBarButtonCopy.Visible;
            }
            set
            {
                this.toolBarButtonCopy.Visible = value;
            }
        }


        /// <summary>
        /// The copy/paste separator is shown when either button is visible. Setting
        /// SupportsCopyToClipboard alone does not update that separator, so set paste support after
        /// copy support.
        /// </summary>
        public bool SupportsPasteFromClipboard
        {
            get
            {
                return this.toolBarButtonPaste.Visible;
            }
            set
            {
                this.toolBarButtonPaste.Visible = value;
                this.toolBarButtonExportSep2.Visible = this.toolBarButtonCopy.Visible || this.toolBarButtonPaste.Visible;
            }
        }


        /// <summary>
        /// Also toggles the separator after Edit. HandleColumnMenuRequested reads it to decide
        /// whether to offer add and remove column items.
        /// </summary>
        public bool SupportsEdit
        {
            get
            {
                return this.toolBarButtonEdit.Visible;
            }
            set
            {
                this.toolBarButtonEdit.Visible = value;
                this.toolBarButtonSep1.Visible = value;
            }
        }


        /// <summary>
        /// HandleRowMenuRequested adds the zoom item only while this is true; SyrofenForm_Load
        /// hides the button again when no zoom handler is set.
        /// </summary>
        public bool SupportsZoomTo
        {
            get
            {
                return this.toolBarButtonZoomTo.Visible;
            }
            set
            {
                this.toolBarButtonZoomTo.Visible = value;
                this.toolBarButtonSep2.Visible = value;
            }
        }

        /// <summary>
        /// Toggles the same separator as SupportsSelectionSetOptions, so whichever setter runs last
        /// decides that separator's visibility.
        /// </summary>
        public bool SupportsReport
        {
            get
            {
                return this.toolBarButtonReport.Visible;
            }
            set
            {
                this.toolBarButtonReport.Visible = value;
                this.toolBarButtonSep3.Visible = value;
            }
        }

        /// <summary>
        /// Read by InitializeVisually for a FlexTableFormModel without EPS support; when true, the
        /// report drop-down keeps only the current-time-step item.
        /// </summary>
        public bool SupportsReportDropDown { get; set; }


        /// <summary>
        /// Consulted only when SupportsReportDropDown is false. It keeps the report button as a
        /// drop-down holding the current-time-step and XML items.
        /// </summary>
        public bool SupportsXMLReport { get; set; }


        /// <summary>
        /// The getter reports only the SelectionSet button, while the setter toggles both selection
        /// buttons and both separators around them.
        /// </summary>
        public bool SupportsSelectionSetOptions
        {
            get
            {
                return this.toolBarButtonSelectionSet.Visible;
            }
            set
            {
                this.toolBarButtonSep3.Visible = value;
                this.toolBarButtonSelectionSet.Visible = value;
                this.toolBarButtonSep4.Visible = value;
                this.toolBarButtonSelection.Visible = value;
            }
        }


        /// <summary>
        /// Passes through to the grid. InitializeBindings sets it to true after SetupFlexGrid had
        /// set it to false.
        /// </summary>
        public bool AllowQueryBasedFiltering
        {
            get
            {
                return this.flexGridControl.AllowQueryBasedFiltering;
            }
            set
            {
                this.flexGridControl.AllowQueryBasedFiltering = value;
            }
        }

        /// <summary>
        /// When false, GetLabelColumn returns -1, so the relabel item is never offered.
        /// </summary>
        public bool SupportsRelabel { get; set; }

        /// <summary>
        /// When true, HandleSelectFromDrawing passes false as the restricting argument of
        /// SelectRowsFromElementIDs.
        /// </summary>
        public bool SupportsUnrestrictiveSelectFromDrawing { get; set; }
        
        
        #endregion


        #region Protected Override Methods
        /// <summary>
        /// Handles the LockApplicationEvent.  Gives the down time mechanism for handling
        /// such a major event.
        /// </summary>
        /// <param name="e">The event args associated with the sending object.</param>
        /// <param name="sender">The object that is sending the event.</param>
        protected override void HandleApplicationLock(Object sender, ApplicationLockEventArgs e)
        {
            // Only a file-operations lock minimizes the window; the prior state is kept so
            // HandleApplicationUnlock can restore it. Other lock types leave the window unchanged.
            if (e.ApplicationLockType == ApplicationLockType.FileOperations)
            {
                this.LastWindowState = this.WindowState;
                this.WindowState = FormWindowState.Minimized;
            }

            base.HandleApplicationLock(sender, e);
        }


        /// <summary>
        /// Handles the UnlockApplicationEvent.  Restore the window to the state it was in prior to the 
        /// down time event being generated.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The unlock event data associated with the sending instance.</param>
        protected override void HandleApplicationUnlock(Object sender, ApplicationLockEventArgs e)
        {
            // Restores the state saved on lock. If no lock preceded, LastWindowState still holds
            // the enum default, Normal.
            if (e.ApplicationLockType == ApplicationLockType.FileOperations)
            {
                this.WindowState = this.LastWindowState;
            }

            base.HandleApplicationUnlock(sender, e);
        }

        /// <summary>
        /// Processes CTRL+F command keys for the flex table editor. Required for the 
        /// <see cref="FlexGridControlFindForm"/>.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+F is intercepted at command-key level before the grid sees it, and returning
            // true marks it as handled. Other keys go to the base class.
            if (keyData == (Keys.Control | Keys.F))
            {
                ShowFindForm();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// Fills three panels: a filtered flag with a tooltip listing each filter, the
        /// shown-of-unfiltered element count, and a sorted flag with a tooltip listing each sort
        /// column.
        /// </summary>
        protected void UpdateStatusBar()
        {
            if (DesignMode)
            {
                return;
            }

            #region Filtering
            // GetVisibleFilterContext is virtual, so a subclass decides which filters count here,
            // in UpdateToolBar and in the query filter.
            TableEditorFilterContext[] filterArray = this.GetVisibleFilterContext();
            bool boolFiltered = filterArray != null && filterArray.Length > 0;

            if (boolFiltered)
            {
                this.statusBarPanelFiltered.Text = TextManager.Current["statusBarFiltered"];
            }
            else
            {
                this.statusBarPanelFiltered.Text = String.Empty;
            }

            // The tooltip is rebuilt from empty each call. The first entry starts with the
            // active-filters caption and later ones with a comma, each entry on a new line;
            // filters A and B give "caption\nA,\nB".
            this.statusBarPanelFiltered.ToolTipText = String.Empty;
            for (int intLoopCounter = 0; intLoopCounter < filterArray.Length; intLoopCounter++)
            {
                this.statusBarPanelFiltered.ToolTipText +=
                    (intLoopCounter > 0 ? "," : TextManager.Current["statusBarActiveFilters"]);
                // Query-based filters show their SQL; other filters show the column label, the
                // localized operator name and the value.
                if (filterArray[intLoopCounter].IsQueryBased)
                {
                    statusBarPanelFiltered.ToolTipText += "\n" + filterArray[intLoopCounter].SQLString;
                }
                else
                {
                    statusBarPanelFiltered.ToolTipText +=
                        "\n" + filterArray[intLoopCounter].ColumnDefinition.Label + " " +
                        TextManager.Current[filterArray[intLoopCounter].ComparisonOperator.ToString()] + " " +
                        filterArray[intLoopCounter].Value;
                }
            }

            #endregion

            #region General

            // Count is the number of rows currently shown after filtering.
            int intRowCount = this.TableModel.Count;

            //Pipe tables are special cased because the pipe has 2 records for a tow node pipe and one for a single pipe
            //For the below style records, we need to call out how many pipe flow elements(labels) are shown.
            //Therefore, in this one instance only, we want to divide the count of records by 2
            //H   2>3   3>4   4>P5.9   /
            //0.0   14.0   42.0   60.0   77.0

            if ((this.Tag is FlexTableManagerElement) && (((FlexTableManagerElement)this.Tag).IsPipeNodeFlexTable) ||
                FlexTableFormModel.FlexTableElement != null && FlexTableFormModel.FlexTableElement.IsPipeNodeFlexTable)
            {
                // Integer division: 14 records show as 7, and an odd 7 shows as 3. The second test
                // reads through the FlexTableFormModel property, which casts FormModel, so that
                // type is expected whenever the Tag test does not decide.
                intRowCount = intRowCount / 2;
            }

            // Requires the model to be a FlexTableEditorModel. Only the shown count above is
            // halved; the unfiltered count is used as read.
            int intUnfilteredCount = ((FlexTableEditorModel)this.TableModel).UnfilteredCount;

            // Both numbers go as strings into the localized element-count text.
            this.statusBarPanelGeneral.Text = TextManager.Current["statusBarElementCount", intRowCount.ToString(), intUnfilteredCount.ToString()];

            #endregion

            #region Sorting

            // Requires the model to implement ISelectableTableEditorModel.
            TableEditorSortContext[] sorted = ((ISelectableTableEditorModel)this.TableModel).SortContext;
            bool boolSorted = sorted != null && sorted.Length > 0;

            if (boolSorted)
            {
                this.statusBarPanelSorted.Text = TextManager.Current["statusBarSorted"];
            }
            else
            {
                this.statusBarPanelSorted.Text = String.Empty;
            }

            this.statusBarPanelSorted.ToolTipText = String.Empty;
            // Each entry starts with the sorted-by caption or a comma, then a newline, the column
            // label and the localized sort order in parentheses.
            for (int intLoopCounter = 0; intLoopCounter < sorted.Length; intLoopCounter++)
            {
                this.statusBarPanelSorted.ToolTipText +=
                    (intLoopCounter > 0 ? "," : TextManager.Current["statusBarSortedBy"]) + "\n" +
                    sorted[intLoopCounter].ColumnDefinition.Label + " (" +
                    TextManager.Current[sorted[intLoopCounter].SortOrder.ToString()] + ")";
            }

            #endregion
        }

        /// <summary>
        /// By default every filter in the model counts as visible; a subclass can return a subset.
        /// </summary>
        protected virtual TableEditorFilterContext[] GetVisibleFilterContext()
        {
            return ((ISelectableTableEditorModel)TableModel).FilterContext;
        }

        /// <summary>
        /// Enables the data-dependent buttons only when the row count is above zero. Edit is always
        /// enabled unless a FlexTableManagerElement Tag says the table is not editable.
        /// </summary>
        protected void UpdateToolBar()
        {
            if (DesignMode)
            {
                return;
            }

            TableEditorFilterContext[] filterArray = GetVisibleFilterContext();
            bool boolFiltered = filterArray != null && filterArray.Length > 0;

            int intUnfilteredRowCount = TableModel.Count;
            // When a filter is active the unfiltered count is used, so buttons stay enabled even
            // if the filter hides every row: 0 shown of 12 rows gives 12 and all buttons enabled.
            int intRowCount = boolFiltered ? ((FlexTableEditorModel)TableModel).UnfilteredCount : intUnfilteredRowCount;

            this.toolBarButtonCopy.Enabled = intRowCount > 0 ? true : false;
            this.toolBarButtonEdit.Enabled = true;
            this.toolBarButtonPaste.Enabled = intRowCount > 0 ? true : false;
            this.toolBarButtonReport.Enabled = intRowCount > 0 ? true : false;
            this.toolBarButtonSelectionSet.Enabled = intRowCount > 0 ? true : false;
            this.toolBarButtonSelection.Enabled = intRowCount > 0 ? true : false;
            this.toolBarButtonZoomTo.Enabled = intRowCount > 0 ? true : false;

            // The element's editability overrides the unconditional enable set just above.
            if (Tag is FlexTableManagerElement)
            {
                this.toolBarButtonEdit.Enabled = ((FlexTableManagerElement)Tag).IsEditable;
            }        
        }

        /// <summary>
        /// Performs the InitializeBindings operation.
        /// Method entry point: XtraReportFlexTableEditorForm.InitializeBindings
        /// </summary>
        protected override void InitializeBindings()
        {
            // Design-mode support.
            if (DesignMode)
            {
                return;
            }

            // The help id comes from the form model. Query-based filtering is then enabled on the
            // grid, overriding the false set in SetupFlexGrid.
            this.InitializeHelpEx(this, this.FormModel.HelpId);

            flexGridControl.AllowQueryBasedFiltering = true;
        }

        protected override void InitializeEvents()
        {
            if (DesignMode)
            {
                return;
            }

            // this will only be null if designer
            if (FormModel != null)
            {
                // When the model quits, FormModel_Quit closes this form.
                FormModel.Quit += FormModel_Quit;
            }

            if (FormModel is FlexTableFormModel)
            {
                // Row and column menus, scenario changes, row-header gestures and empty-space
                // clicks are hooked only for a FlexTableFormModel, because their handlers cast to
                // it.
                flexGridControl.FlexGridRowMenuRequested += HandleRowMenuRequested;
                flexGridControl.FlexGridColumnMenuRequested += HandleColumnMenuRequested;

                ((IDomainApplicationModel)((FlexTableFormModel)FormModel).FlexTableApplicationModel).ScenarioEventChannel.ScenarioChanged +=
                    ScenarioEventChannel_ScenarioChanged;

                // Double-click and Enter on a row header both go to HandleZoomToElement, which
                // does nothing unless a ZoomToElement handler is set.
                flexGridControl.FlexGridRowHeaderDoubleClick += HandleZoomToElement;
                flexGridControl.FlexGridRowHeaderEnterKeyPressed += HandleZoomToElement;
                flexGridControl.GridEmptySpaceClick += GridEmptySpaceClick;

            }

            // These two events bracket the wait animation around sorting and filtering.
            if (TableModel is ISelectableTableEditorModel)
            {
                ((ISelectableTableEditorModel)TableModel).BeforeSortAndFilter += HandleBeforeSortAndFilter;
                ((ISelectableTableEditorModel)TableModel).AfterSortAndFilter += HandleAfterSortAndFilter;
            }
        }

        /// <summary>
        /// Detaches the menu, scenario channel and table model handlers that InitializeEvents
        /// attached.
        /// </summary>
        protected override void DisposeEvents()
        {
            if (DesignMode)
            {
                return;
            }

            if (FormModel is FlexTableFormModel)
            {
                flexGridControl.FlexGridRowMenuRequested -= HandleRowMenuRequested;
                flexGridControl.FlexGridColumnMenuRequested -= HandleColumnMenuRequested;

                ((IDomainApplicationModel)((FlexTableFormModel)FormModel).FlexTableApplicationModel).ScenarioEventChannel.ScenarioChanged -=
                    ScenarioEventChannel_ScenarioChanged;

            }

            if (TableModel is ISelectableTableEditorModel)
            {
                ((ISelectableTableEditorModel)TableModel).BeforeSortAndFilter -= HandleBeforeSortAndFilter;
                ((ISelectableTableEditorModel)TableModel).AfterSortAndFilter -= HandleAfterSortAndFilter;
            }
        }

        /// <summary>
        /// Performs the InitializeText operation.
        /// Method entry point: XtraReportFlexTableEditorForm.InitializeText
        /// </summary>
        protected override void InitializeText()
        {
            // Design-mode support.
            if (DesignMode)
            {
                return;
            }

            // For a FlexTableFormModel the project label is appended in parentheses; otherwise the
            // title is the table label alone.
            if (this.FormModel is FlexTableFormModel)
            {
                string projectLabel = ((FlexTableFormModel)FormModel).CurrentProject.Label;
                this.Text = this.TableModel.Label + " (" + projectLabel + ")";
            }
            else
            {
                this.Text = this.TableModel.Label;
            }

            UpdateTime(); // will overide settings based on base class reset.


            // Tooltips and menu captions are set through TextManager, so they follow the current
            // localization.
            this.toolBarButtonCopy.ToolTipText = TextManager.Current["toolBarButtonCopy"];
            this.toolBarButtonEdit.ToolTipText = TextManager.Current["toolBarButtonEdit"];
            this.toolBarButtonPaste.ToolTipText = TextManager.Current["toolBarButtonPaste"];
            this.toolBarButtonReport.ToolTipText = TextManager.Current["toolBarButtonReport"];
            this.toolBarButtonSelectionSet.ToolTipText = TextManager.Current["toolBarButtonOptions"];
            this.toolBarButtonSelection.ToolTipText = TextManager.Current["toolBarButtonSelectInDrawing"];
            this.toolBarButtonZoomTo.ToolTipText = TextManager.Current["toolBarButtonZoomTo"];
            this.toolBarButtonExport.ToolTipText = TextManager.Current["toolBarButtonExportToFile"];
            toolBarButtonExportDropDown.ToolTipText = TextManager.Current["toolBarButtonExportToFile"];
            menuItemExport.Text = TextManager.Current["toolBarButtonExportToFile"];
            menuItemExportFlowArrows.Text = TextManager.Current["toolBarButtonExportFlowArrowsToShapefile"];
            this.toolBarButtonFind.ToolTipText = TextManager.Current["tooltipFind"];
            this.menuItemCopy.Text = TextManager.Current["flexGridCopy"];
            this.menuItemCopyWithHeaders.Text = TextManager.Current["flexGridCopyWithHeaders"];
            this.menuItemReportCurrentTimeStep.Text = TextManager.Current["menuItemReportCurrentTimeStep"];

            // Without EPS support, the current-time-step item uses the plain time-step caption
            // instead.
            if (FormModel is FlexTableFormModel &&
                ((FlexTableFormModel)FormModel).SupportsEPS == false)
            {
                this.menuItemReportCurrentTimeStep.Text = TextManager.Current["menuItemReportTimeStep"];
            }
            this.menuItemReportAllTimeSteps.Text = TextManager.Current["menuItemReportAllTimeSteps"];
            this.menuItemReportReportInXML.Text = TextManager.Current["menuItemReportReportInXML"];
        }


        /// <summary>
        /// Sizes the filtered and sorted panels to their localized captions, then shapes the report
        /// menu according to the form model and the Supports flags.
        /// </summary>
        protected override void InitializeVisually()
        {
            // Design-mode support.
            if (DesignMode)
            {
                return;
            }

            // Needs the window handle, so this runs after handle creation. Width is truncated and
            // padded: a caption measuring 42.7 gives a minimum width of 47.
            this.statusBarPanelFiltered.MinWidth =
                (int)Graphics.FromHwnd(Handle).MeasureString(TextManager.Current["statusBarFiltered"], Font).Width + 5;
            this.statusBarPanelSorted.MinWidth =
                (int)Graphics.FromHwnd(Handle).MeasureString(TextManager.Current["statusBarSorted"], Font).Width + 5;

            this.statusBarPanelFiltered.Width = this.statusBarPanelFiltered.MinWidth;
            this.statusBarPanelSorted.Width = this.statusBarPanelSorted.MinWidth;

            if (FormModel is FlexTableFormModel)
            {
                // With EPS support the menu keeps its current-step and all-steps items; the three
                // branches below apply only without it.
                if (((FlexTableFormModel)FormModel).SupportsEPS == false)
                {
                    if (this.SupportsReportDropDown)
                    {
                        // Drop-down mode keeps only the current-time-step item.
                        this.toolBarButtonReport.DropDownMenu = this.contextMenuReport;

                        this.contextMenuReport.MenuItems.Clear();
                        this.contextMenuReport.MenuItems.Add(this.menuItemReportCurrentTimeStep);
                    }
                    else if (this.SupportsXMLReport)
                    {
                        // XML-only mode also keeps just the current-time-step item and forces the
                        // drop-down style.
                        this.contextMenuReport.MenuItems.Clear();
                        this.contextMenuReport.MenuItems.Add(this.menuItemReportCurrentTimeStep);

                        this.toolBarButtonReport.DropDownMenu = this.contextMenuReport;
                        toolBarButtonReport.Style = ToolBarButtonStyle.DropDownButton;
                    }
                    else
                    {
                        // Without a drop-down the button becomes a push button, and clicking it
                        // runs the current-time-step report through the Report case of
                        // toolBar_ButtonClick.
                        this.toolBarButtonReport.DropDownMenu = null;
                        toolBarButtonReport.Style = ToolBarButtonStyle.PushButton;
                    }
                }
            }
            else
            {
                // Any other form model loses find, edit, report and every separator, while the
                // report menu is still trimmed to the current-time-step item.
                toolBarButtonFind.Visible = false;
                SupportsEdit = false;
                SupportsReport = false;
                toolBarButtonSep1.Visible = false;
                toolBarButtonSep2.Visible = false;
                toolBarButtonSep3.Visible = false;
                toolBarButtonSep4.Visible = false;
                toolBarButtonExportSep2.Visible = false;
                this.toolBarButtonReport.DropDownMenu = this.contextMenuReport;

                this.contextMenuReport.MenuItems.Clear();
                this.contextMenuReport.MenuItems.Add(this.menuItemReportCurrentTimeStep);
            }

            // Appended after whatever items the branches left, so with EPS support the menu reads
            // current step, all steps, XML.
            this.contextMenuReport.MenuItems.Add(this.menuItemReportReportInXML);
            // The base class runs after this form's layout is applied.
            base.InitializeVisually();
        }

        #endregion


        #region Protected Methods

        /// <summary>
        /// Allows derived classes to create an instance of FlexGridControl
        /// or an instance of a class derived from FlexGridControl.
        /// </summary>
        /// <returns></returns>
        protected virtual FlexGridControl NewFlexGridControlCore()
        {
            // Virtual factory called once by the constructor, before the table model is bound.
            // Override it to return a derived grid.
            return new FlexGridControl();
        }

        /// <summary>
        /// Persists nothing and does not call the base implementation.
        /// </summary>
        protected override void SaveSettings()
        {
        }

        /// <summary>
        /// Linear search for the first column whose field is named "Label": columns ID, Label,
        /// Length give 1. Returns -1 when relabel is unsupported or no such column exists. Grid
        /// column positions are expected to match the model's column definitions.
        /// </summary>
        protected int GetLabelColumn()
        {
            if (!SupportsRelabel)
            {
                return -1;
            }
            int labelColumn = -1;
            for (int i = 0; i < FlexGridControl.ColumnCount; i++)
            {
                var columnDefinition = (Syrofen.Framework.Adapting.ColumnDefinition) (FlexGridControl.TableModel.ColumnDefinitions[i]);
                if (columnDefinition.FieldDefinition.Name == "Label")
                {
                    labelColumn = i;
                    break;
                }
            }
            return labelColumn;
        }
        #endregion


        #region Public/Protected Properties

        /// <summary>
        /// Backing accessor for m_helpID; InitializeBindings uses FormModel.HelpId instead.
        /// </summary>
        protected virtual string HelpID
        {
            get
            {
                return this.m_helpID;
            }
            set
            {
                this.m_helpID = value;
            }
        }

        /// <summary>
        /// Exposes the grid swapped in by the constructor so subclasses can work with it.
        /// </summary>
        protected FlexGridControl FlexGridControl
        {
            get
            {
                return this.flexGridControl;
            }
        }

        /// <summary>
        /// Null on a form built with the parameterless constructor and after Dispose.
        /// </summary>
        protected ITableEditorModel TableModel
        {
            get
            {
                return this.m_tableModel;
            }
        }

        /// <summary>
        /// Null unless the form model is a FlexTableFormModel; the same holds for
        /// SelectionContextMenu.
        /// </summary>
        protected ContextMenu SelectionSetContextMenu
        {
            get
            {
                return this.m_SelectionSetContextMenu;
            }
        }

        protected ContextMenu SelectionContextMenu
        {
            get
            {
                return this.m_SelectionContextMenu;
            }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// In cell selection mode it hands the selected rows' ids to the selection set menu; in any
        /// other mode it passes null.
        /// </summary>
        private void SetIdsForSelectionSets()
        {
            IList selection = null;
            if (flexGridControl.GridSelectionMode == FlexGridControl.SelectionMode.Cell)
            {
                selection = flexGridControl.GetIDsForSelection(flexGridControl.GetActiveSelection());
            }
            this.m_SelectionSetContextMenu.SetIDs(selection);
        }



        /// <summary>
        /// Uses the lazily created form Graphics. It is passed as a delegate to
        /// XtraFlexTableReportFormModel for measuring report text.
        /// </summary>
        protected SizeF MeasureString(String astringToMeasure, Font afont)
        {
            return Graphics.MeasureString(astringToMeasure, afont);
        }

        /// <summary>
        /// Acts only for a FlexTableFormModel with an associated project. It gives "label (time)
        /// (project)" when time status is supported and a valid time step has results, "label
        /// (project)" when time status is unsupported, and leaves the title unchanged otherwise.
        /// </summary>
        private void UpdateTime()
        {
            if (FormModel is FlexTableFormModel &&
                ((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
            {
                IDomainProject dataProject = (IDomainProject)((FlexTableFormModel)FormModel).CurrentProject;
                if (((FlexTableFormModel)FormModel).SupportsFlexTableTimeStatus)
                {
                    // The active scenario selects which numerical engine supplies result records.
                    int activeScenarioId = dataProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
                    var scenario =
                        (IScenario)(dataProject.DomainDataSet.ScenarioManager.Element(activeScenarioId));

                    var hmiName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
                    var hmiCalcEngine =
                        dataProject.DomainDataSet.NumericalEngine(hmiName);

                    // The result connection is opened only when results exist and it is not
                    // already active, before time steps are read.
                    if (hmiCalcEngine.ResultDataConnection.HasResults(activeScenarioId))
                    {
                        if (!hmiCalcEngine.ResultDataConnection.IsActive(activeScenarioId))
                        {
                            hmiCalcEngine.ResultDataConnection.Open(activeScenarioId);
                        }

                        double[] timeSteps = hmiCalcEngine.ResultDataConnection.TimeStepsInSeconds(activeScenarioId);

                        int activeTimeStepIndex = scenario.ActiveTimeStep;
                        // An index of -1 or one past the end of timeSteps leaves the title
                        // unchanged.
                        if (activeTimeStepIndex > -1 && activeTimeStepIndex < timeSteps.Length)
                        {
                            int activeTimeStep = activeTimeStepIndex;

                            // The short time formatter shows seconds in its display unit: 7200
                            // seconds shows as 2 when that unit is hours.
                            NumericFormatter hourNumericFormatter =
                                dataProject.NumericPresentationManager[
                                    NumericFormatterLibrary.GetNumericFormatterName(
                                        StandardNumericFormatters.Time_Short)];

                            string time = hourNumericFormatter.StringFromDoubleUnit(timeSteps[activeTimeStep], Unit.Seconds);
                            // The time-step caption is looked up in ReportModelBase's assembly and
                            // filled with the formatted time and the unit label.
                            this.Text = this.TableModel.Label + " (" +
                                        TextManager.Current[
                                            "CurrentTimeStep",
                                            Assembly.GetAssembly(typeof(ReportModelBase)),
                                            time,
                                            hourNumericFormatter.DisplayUnit.Label] + ") (" +
                                        dataProject.Label + ")";
                            return;
                        }
                    }
                }
                else
                {
                    this.Text = this.TableModel.Label + " (" +
                                dataProject.Label + ")";
                    return;
                }
                    
            }
        }

        /// <summary>
        /// The flag is set before delegating, so the constructor's check passes even when a
        /// subclass overrides the core factory.
        /// </summary>
        private FlexGridControl NewFlexGridControl()
        {
            // This flag helps us determine if the derived class remembered to
            // call the pseudo-constructor returned by NewFlexGridControl()
            this.m_boolFlexGridControlInitialized = true;
            return NewFlexGridControlCore();
        }


        /// <summary>
        /// Applies layout and accessibility resources to the new grid, enables global edit,
        /// disables query filtering until InitializeBindings, clears the model until the
        /// constructor binds it, and hooks the global edit and ItemsChanged events.
        /// </summary>
        private void SetupFlexGrid()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(XtraReportFlexTableEditorForm));
            // 
            // flexGridControl
            // 
            this.flexGridControl.AccessibleDescription = resources.GetString("flexGridControl.AccessibleDescription");
            this.flexGridControl.AccessibleName = resources.GetString("flexGridControl.AccessibleName");
            this.flexGridControl.AllowGlobalEdit = true;
            this.flexGridControl.AllowQueryBasedFiltering = false;
            this.flexGridControl.ApplicationModel = null;
            // Dock, location, size and tab index come from the same resources as the grid that was
            // replaced.
            this.flexGridControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("flexGridControl.Dock")));
            this.flexGridControl.Location = ((System.Drawing.Point)(resources.GetObject("flexGridControl.Location")));
            this.flexGridControl.Name = "flexGridControl";
            this.flexGridControl.RefreshAfterGlobalEdit = false;
            this.flexGridControl.Size = ((System.Drawing.Size)(resources.GetObject("flexGridControl.Size")));
            this.flexGridControl.TabIndex = ((int)(resources.GetObject("flexGridControl.TabIndex")));
            this.flexGridControl.TableModel = null;
            // The sequence is: BeforeGlobalEdit always allows the edit, GlobalEditExecuted starts
            // the wait animation, and AfterGlobalEdit stops it.
            this.flexGridControl.GlobalEditExecuted +=
                new GlobalEditEventHandler(this.flexGridControl_GlobalEditExecuted);
            this.flexGridControl.BeforeGlobalEdit += new GlobalEditEventHandler(this.flexGridControl_BeforeGlobalEdit);
            this.flexGridControl.ItemsChanged += new ItemsChangedEventHandler(this.flexGridControl_ItemsChanged);
            this.flexGridControl.AfterGlobalEdit += new GlobalEditEventHandler(this.flexGridControl_AfterGlobalEdit);
            // Moving the grid to the front of the z-order makes docking lay it out after the
            // toolbar and status bar.
            this.flexGridControl.BringToFront();
        }


        /// <summary>
        /// Builds a temporary report form model from the title, with no measurer and no table
        /// model, asks it for results and disposes it. The report menu popup uses this to enable
        /// the all-time-steps item.
        /// </summary>
        protected bool HasResults()
        {
            XtraFlexTableReportFormModel xtraReportFormModel = new XtraFlexTableReportFormModel(this.Text, null, null);
            bool m_hasResults = xtraReportFormModel.HasResults();
            xtraReportFormModel.Dispose();

            return m_hasResults;
        }


        private void HandleExportToFile(Object sender, EventArgs e)
        {
            // Export drop-down item handler; always exports without time steps.
            ExportToFile();
        }


        private void ExportToFile()
        {
            this.ExportToFile(false);
        }
        
        private void ExportToFile(bool useTimesteps)
        {
            // A table without columns gives a warning, suppressed while test units run, and
            // nothing is exported.
            if (this.flexGridControl.TableModel.ColumnDefinitions.Count == 0)
            {
                if (!TestUnitPermission.IsTestUnitRunning())
                {
                    MessageBoxLibrary.ShowWarning(
                        TextManager.Current["ExportToFile_NothingToExport"],
                        FormModel.ApplicationDescription.Label);
                }
                return;
            }

            // NewExportToFileSaveDialog overwrites this with 2 or 3, the number of file-type
            // filters it offered.
            int filterCount = 3;
            SaveFileWrapper saveFileDialog = NewExportToFileSaveDialog(ref filterCount);


            if (!useTimesteps)
            {
                // ShowPrompt invokes the callback with the chosen file name; the time-step flag
                // selects which callback is used.
                saveFileDialog.ShowPrompt(this, ExportDataImpl, null);
            }
            else
            {
                 saveFileDialog.ShowPrompt(this, ExportDataImplTimestep, null);
            }
        }


        protected virtual SaveFileWrapper NewExportToFileSaveDialog(ref int filterCount)
        {
            // Tag must be a FlexTableManagerElement, or this cast throws.
            FlexTableManagerElement flexTableElement = (FlexTableManagerElement)Tag;
            SaveFileWrapper saveFileDialog = new SaveFileWrapper();
            saveFileDialog.AddExtension = true;
            saveFileDialog.CheckFileExists = false;
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.CreatePrompt = false;
            saveFileDialog.DefaultExt = "shp";

            // Shapefile is offered only for a positive table type that is not a pipe-node or
            // node-connected-pipe table, and not a multi-element table set to the multiple-type
            // id. Such a multi-element table gets only text and CSV.
            if (flexTableElement.GetTableType() > 0 &&
                !flexTableElement.IsPipeNodeFlexTable &&
                !flexTableElement.IsNodeConnectedPipeFlexTable &&
                (!flexTableElement.IsMultiElementsNodeFlexTable ||
                 flexTableElement.SelectedElementTypeID != FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID))
            {
                saveFileDialog.Filter = TextManager.Current["ShapeFileFilterLabel"] +
                                        " (*.shp)|*.shp|" +
                                        TextManager.Current["TextFileFilterLabel"] +
                                        " (*.txt)|*.txt|" +
                                        TextManager.Current["CommaDelimitedFilterLabel"] +
                                        " (*.csv)|*.csv";
                filterCount = 3;
            }
            else
            {
                saveFileDialog.Filter = TextManager.Current["TextFileFilterLabel"] +
                                        " (*.txt)|*.txt|" +
                                        TextManager.Current["CommaDelimitedFilterLabel"] +
                                        " (*.csv)|*.csv";
                filterCount = 2;
            }
            // The dialog asks before overwriting an existing file and shows no help button.
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.ShowHelp = false;
            saveFileDialog.Title = TextManager.Current["flexTableExportTitle"];
            return saveFileDialog;
        }

        /// <summary>
        /// Callback for SaveFileWrapper. It returns true whatever the export outcome; shapefile
        /// failures are reported by a warning inside Export.
        /// </summary>
        public bool ExportDataImpl(ref String filename, Object param, SaveOptions options)
        {
            ExportData(filename);

            return true;
        }

        /// <summary>
        /// Same callback but exporting with time steps, which for shapefiles writes a DBF.
        /// </summary>
        public bool ExportDataImplTimestep(ref String filename, Object param, SaveOptions options)
        {
            ExportData(filename,true);

            return true;
        }
        
        /// <summary>
        /// Ids of the rows in the grid's active selection.
        /// </summary>
        public HmIDCollection GetIDsForSelection()
        {
            return flexGridControl.GetIDsForSelection(flexGridControl.GetActiveSelection());
        }


        /// <summary>
        /// Virtual entry point that exports without time steps.
        /// </summary>
        protected virtual void ExportData(string fileName)
        {
            this.ExportData(fileName, false);
        }

        protected virtual void ExportData(string fileName, bool useTimesteps)
        {
            if (this.TableModel is ISelectableTableEditorModel)
            {
                // Pending sort and filter are applied first so the file matches what the grid
                // shows; the finally block restores the cursor even if ApplySortFilter throws.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    ((ISelectableTableEditorModel)TableModel).ApplySortFilter();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }

            // The progress indicator is owned by this form and passed to the exporter.
            var progressIndicator = new ProgressIndicatorForm(true, this);
            this.Export(fileName, progressIndicator, useTimesteps);
        }

        /// <summary>
        /// Chooses the writer by exact extension including the dot: "out.csv" gives ".csv" and
        /// comma delimiting. A case-different or other extension writes nothing.
        /// </summary>
        protected void Export(string fileName, IProgressIndicator progressIndicator, bool useTimesteps)
        {
            string fileExtension = System.IO.Path.GetExtension(fileName);

            switch (fileExtension)
            {
                case ".shp":

                    // A false result from the shapefile export warns the user unless test units
                    // are running.
                    if (!ExportToShapefile(TableModel, fileName, progressIndicator, useTimesteps) &&
                        !TestUnitPermission.IsTestUnitRunning())
                    {
                        MessageBoxLibrary.ShowWarning(
                            TextManager.Current["ExportToFile_ShapefileError"],
                            FormModel.ApplicationDescription.Label);
                    }

                    break;

                case ".txt":
                    // Text files are tab-delimited and CSV files comma-delimited.
                    ExportToFile(TableModel, fileName, progressIndicator, "\t");
                    break;
                case ".csv":
                    ExportToFile(TableModel, fileName, progressIndicator, ",");
                    break;
            }
        }

        /// <summary>
        /// A new export tool is created for each export, bound to the current form model.
        /// </summary>
        private void ExportToFile(ITableEditorModel tableModel, string fileName,
            IProgressIndicator progressIndicator, string delimiter)
        {
            // Export to file.
            var exporter = new FileExportFromFlextableTool(FormModel);
            exporter.ExportToFile(tableModel, fileName, progressIndicator, delimiter);
        }
        
        private bool ExportToShapefile(ITableEditorModel tableModel, string fileName,
            IProgressIndicator progressIndicator)
        {
            return ExportToShapefile(tableModel, fileName, progressIndicator, false);
        }
        
        /// <summary>
        /// Only a FlexTableFormModel can export shapefiles; it records feature use, then writes a
        /// shapefile or, with time steps, a DBF of the table. Any other model returns false, which
        /// triggers the warning.
        /// </summary>
        private bool ExportToShapefile(ITableEditorModel tableModel, string fileName,
            IProgressIndicator progressIndicator, bool useTimesteps)
        {
            if (FormModel is FlexTableFormModel)
            {
                ((FlexTableFormModel) FormModel).FlexTableApplicationModel.LicensedFeatureSet.FeatureTrackingMark(
                    FeatureTrackingGUIDs.ExportToShapeFile);

                // Export to file.
                var exporter = new FileExportFromFlextableTool(FormModel);
                if (useTimesteps == false)
                {
                    return exporter.ExportToShapefile(tableModel, fileName, progressIndicator);
                }
                return exporter.ExportTableModelDBF(tableModel, fileName, progressIndicator);
            }

            return false;
        }

        /// <summary>
        /// Built on first read after being cleared; code that changes the columns assigns null so
        /// the next hover rebuilds the list.
        /// </summary>
        private List<ToolStripMenuItem> AddableColumns
        {
            get
            {
                if (m_addableColumns == null)
                {
                    RefetchAddableColumns();
                }

                return m_addableColumns;
            }
            set { m_addableColumns = value; }
        }

        /// <summary>
        /// Adds a separator and a relabel item to the selection set menu when the model allows
        /// editing and column-label editing and a writable Label column exists; otherwise removes
        /// them. Repeated calls do not add the items twice.
        /// </summary>
        protected void UpdateOptionsDropDownMenuForRelabel()
        {
            int labelColumn = GetLabelColumn();
            ColumnDefinition columnDefinition = null;
            if (labelColumn > -1)
            {
                columnDefinition = (ColumnDefinition) (FlexGridControl.TableModel.ColumnDefinitions[labelColumn]);
            }


            // Writability is checked for the first position of the Label field only.
            if (FlexGridControl.TableModel.AllowEdit && FlexGridControl.TableModel.SupportsColumnLabelEditing &&
                columnDefinition != null && !columnDefinition.FieldDefinition.GetReadOnlyAt(0))
            {
                // Add relabel
                if (m_menuItemRelabel == null)
                {
                    m_menuItemRelabelSeparator = new MenuItem("-");
                    // Clicking runs the virtual HandleRelabel, which does nothing here.
                    m_menuItemRelabel = new MenuItem(TextManager.Current["relabelMenuItemCaption"], HandleRelabel);
                    m_SelectionSetContextMenu.MenuItems.Add(m_menuItemRelabelSeparator);
                    m_SelectionSetContextMenu.MenuItems.Add(m_menuItemRelabel);
                }
            }
            else
            {
                // remove relabel
                if (m_SelectionSetContextMenu.MenuItems.Contains(m_menuItemRelabelSeparator))
                {
                    m_SelectionSetContextMenu.MenuItems.Remove(m_menuItemRelabelSeparator);
                }
                if (m_SelectionSetContextMenu.MenuItems.Contains(m_menuItemRelabel))
                {
                    m_SelectionSetContextMenu.MenuItems.Remove(m_menuItemRelabel);
                }
                m_menuItemRelabelSeparator = null;
                m_menuItemRelabel = null;
            }
        }

        /// <summary>
        /// Opens the column editor dialog modally for the Tag element when a project is associated,
        /// then clears the addable-column cache because the column set may have changed.
        /// </summary>
        protected virtual void ShowFlexTableEditor()
        {
            // Emptiness is taken before the dialog, so the freeze call below runs only when a
            // table without columns gained some.
            bool empty = this.TableModel.ColumnDefinitions.Count == 0;

            if (this.FormModel is FlexTableFormModel && ((FlexTableFormModel)this.FormModel).IsCurrentProjectAssociated)
            {
                FlexTableManagerElement flexTableElement = (FlexTableManagerElement)this.Tag;
                SyrofenFormModel formModel = new SyrofenFormModel("FlexTableFormModel",
                    ((FlexTableFormModel)FormModel).FlexTableApplicationModel);
                FlexTableColumnPickerControlModel controlModel = NewFlexTableColumnPickerControlModel(flexTableElement, false);
                // The dialog gets its own form model wrapping the same application model.
                FlexTableEditorForm editorForm = new FlexTableEditorForm(formModel, false, "35058");

                editorForm.Text += flexTableElement.Label;
                editorForm.ControlModel = controlModel;

                FormLibrary.ShowDialog(editorForm, this, true);
                AddableColumns = null;
            }

            // SetColumnFreeze(0, false) is applied once the first columns appear.
            if (empty && flexGridControl.TableModel.ColumnDefinitions.Count > 0)
            {
                flexGridControl.SetColumnFreeze(0, false);
            }
        }

        /// <summary>
        /// Virtual factory for the column picker model. It casts FormModel to FlexTableFormModel
        /// and passes addingFlexTable through.
        /// </summary>
        protected virtual FlexTableColumnPickerControlModel NewFlexTableColumnPickerControlModel(
            FlexTableManagerElement flexTableElement, bool addingFlexTable)
        {
            return new FlexTableColumnPickerControlModel("FlexTableColumnPickerControlModel",
                                                         ((FlexTableFormModel) FormModel).FlexTableApplicationModel,
                                                         flexTableElement,
                                                         ((FlexTableFormModel) FormModel).FlexTableDefinitionEventChannel,
                                                         addingFlexTable);

        }

        /// <summary>
        /// Throws InvalidCastException if FormModel is another type.
        /// </summary>
        protected FlexTableFormModel FlexTableFormModel
        {
            get
            {
                return (FlexTableFormModel) this.FormModel;
            }
        }

        /// <summary>
        /// Created once from the form and reused; Dispose releases it.
        /// </summary>
        private Graphics Graphics
        {
            get
            {
                if (m_graphics == null)
                {
                    m_graphics = this.CreateGraphics();
                }
                return m_graphics;
            }
        }

        /// <summary>
        /// Written on a file-operations lock and read on unlock.
        /// </summary>
        private FormWindowState LastWindowState { get; set; }


        #endregion


        #region Event handling


        /// <summary>
        /// Offers "open all rows" when the table is restricted to selected ids. The model is
        /// expected to implement ISelectableDomainTableEditorModel.
        /// </summary>
        private void GridEmptySpaceClick(object sender, FlexGridMenuEventArgs e)
        {
            if ((TableModel as ISelectableDomainTableEditorModel).SelectedIds != null)
            {
                e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["openAllRows"], OpenAllRows));
            }
        }


        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The current cell is refreshed before any toolbar action runs.
            flexGridControl.RefreshCurrentCell();
            // Dispatch is on the button's Tag string; a Tag not listed here does nothing.
            switch ((string) e.Button.Tag)
            {
                case "Copy":
                    menuItemCopy_Click(this, EventArgs.Empty);
                    break;
                case "Paste":
                    this.flexGridControl.PasteFromClipboard();
                    break;
                case "Export":
                    this.ExportToFile();
                    break;
                case "ExportDropDown":
                    this.ExportToFile();
                    break;
                case "ExportTimestep":
                    ExportToFile(true);
                    break;
                case "Report":
                    menuItemReportCurrentTimeStep_Click(this, EventArgs.Empty);
                    break;
                case "Edit":
                    this.ShowFlexTableEditor();
                    break;
                case "SelectionSet":
                {

                    // The selection set menu receives the selected ids before it is shown.
                    SetIdsForSelectionSets();

                    if (FormModel is FlexTableFormModel &&
                        ((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
                    {
                        // Enable the add and remove options
                        this.m_SelectionSetContextMenu.MenuItems[1].Enabled =
                            ((FlexTableFormModel)FormModel).CurrentSelectionSetManager.Count > 0;
                        // Add and remove entries are enabled only when at least one selection set
                        // exists.
                        this.m_SelectionSetContextMenu.MenuItems[2].Enabled =
                            ((FlexTableFormModel)FormModel).CurrentSelectionSetManager.Count > 0;

                        // ContextMenu.Show returns once the menu closes, so the button stays
                        // pressed while the menu is open.
                        e.Button.Pushed = true;
                        this.m_SelectionSetContextMenu.Show(
                            this, new Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));
                        e.Button.Pushed = false;
                    }

                    break;
                }
                case "Selection":
                {

                    // Clicking the Selection button itself does the same as its first menu entry.
                    HandleCreateSelection(this, EventArgs.Empty);
                    break;
                }
                case "ZoomTo":
                    if (FormModel is FlexTableFormModel && ((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
                    {
                        // The null sender marks this as a toolbar zoom request.
                        HandleZoomToElement(null, null);        // ZoomTo event, therefore sender should be null.
                    }
                    break;
                case "Find":
                    ShowFindForm();
                    break;
            }
        }

        private void flexGridControl_AfterGlobalEdit(GlobalEditEventArgs e)
        {
            // Stops the animation that GlobalEditExecuted started.
            AnimationFormManager.Current.StopAnimation();

            if (FormModel is FlexTableFormModel)
            {
                // Brings the owner window forward first and then this form, so this form ends on
                // top.
                FormLibrary.BringToFrontAndFocus(((FlexTableFormModel)FormModel).FlexTableApplicationModel.UserInterface.OwnerWindow);
                FormLibrary.BringToFrontAndFocus(this);
            }
        }


        private void flexGridControl_BeforeGlobalEdit(GlobalEditEventArgs e)
        {
            // Every global edit is allowed to proceed.
            e.Continue = true;
        }

        private void flexGridControl_GlobalEditExecuted(GlobalEditEventArgs e)
        {
            // Refresh is called so the animation paints before the edit runs.
            AnimationFormManager.Current.StartAnimation(TextManager.Current["GlobalEditWait"], this);
            AnimationFormManager.Current.Refresh();
        }

        private void flexGridControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            switch (e.ItemChangeType)
            {
                // Only reset, remove, add and sort changes refresh the toolbar and status bar;
                // other change types are ignored.
                case ItemChangeType.ItemsReset:
                case ItemChangeType.ItemsRemoved:
                case ItemChangeType.ItemsAdded:
                case ItemChangeType.Sort:
                    UpdateToolBar();
                    UpdateStatusBar();
                    break;
            }
        }

        

        private void contextMenuReport_Popup(object sender, EventArgs e)
        {
            // Evaluated each time the menu opens, so the all-time-steps item follows the current
            // results.
            menuItemReportAllTimeSteps.Enabled = this.HasResults();
        }

        private void menuItemReportReportInXML_Click(object sender, EventArgs e)
        {
            // Requires a FlexTableFormModel. The XML is opened only when export succeeds, and the
            // exporter is disposed even if export throws.
            IDomainProject project = (IDomainProject) (((FlexTableFormModel) base.FormModel).CurrentProject);
            FileExportXMLFlextable fileExportXML = new FileExportXMLFlextable(base.FormModel, project,"StandardFlexTablesReport.xsl" , this);
            try
            {
                fileExportXML.AddTableModel(TableModel);

                if (fileExportXML.ExportToXML())
                {
                    fileExportXML.OpenXml();
                }
            }
            finally
            {
                if (fileExportXML != null)
                    fileExportXML.Dispose();
            }
        }

        /// <summary>
        /// The form is disabled while the report runs, and the animation is always stopped. The
        /// form is re-enabled even if RunReport throws. The report and form models are always disposed.
        /// </summary>
        private void menuItemReportCurrentTimeStep_Click(object sender, EventArgs e)
        {
            // The report model is built from the title, the measuring delegate and the grid's
            // current table model.
            XtraFlexTableReportFormModel flexTableReportFormModel =
                new XtraFlexTableReportFormModel(this.Text, MeasureString, this.flexGridControl.TableModel);
            XtraGenericReportModel reportModel =
                (XtraGenericReportModel) flexTableReportFormModel.NewCurrentTimeStepReportModel();
            try
            {
                // The form stays disabled until the outer finally re-enables it, even if the
                // report throws.
                Enabled = false;
                bool reportRun = false;
                try
                {
                    AnimationFormManager.Current.StartAnimation(
                        TextManager.Current["generatingReport"], this);
                    reportRun = reportModel.RunReport();
                }
                finally
                {
                    // The animation stops before OpenReport, so the opened report is not covered
                    // by it.
                    AnimationFormManager.Current.StopAnimation();
                }


                // A false result from RunReport means nothing is opened.
                if (reportRun)
                {
                    reportModel.OpenReport();
                }
            }
            finally
            {
                Enabled = true;
                // The report model is disposed before the form model that created it.
                reportModel.Dispose();
                flexTableReportFormModel.Dispose();
            }
        }

        private void menuItemReportAllTimeSteps_Click(object sender, EventArgs e)
        {
            XtraFlexTableReportFormModel flexTableReportFormModel =
                new XtraFlexTableReportFormModel(this.Text, MeasureString, this.flexGridControl.TableModel);
            // The active time step is saved before the all-steps report is built, and the finally
            // block restores it.
            flexTableReportFormModel.SaveCurrentTimeStep();
            XtraGenericReportModel reportModel =
                (XtraGenericReportModel) flexTableReportFormModel.NewAllTimeStepsReportModel();
            try
            {
                Enabled = false;

                bool reportRun = false;
                try
                {
                    AnimationFormManager.Current.StartAnimation(
                        TextManager.Current["generatingReport"], this);
                    reportRun = reportModel.RunReport();
                }
                finally
                {
                    AnimationFormManager.Current.StopAnimation();
                }

                if (reportRun)
                {
                    reportModel.OpenReport();
                }
            }
            finally
            {
                Enabled = true;

                // Restored before disposal, so the scenario returns to its previous step even when
                // the report fails.
                flexTableReportFormModel.RestoreActiveTimeStep();

                reportModel.Dispose();
                flexTableReportFormModel.Dispose();
            }
        }


        #endregion


        #region Overridable GUI Event Implementations


        /// <summary>
        /// Empty hook run by the relabel menu item; subclasses supply the behaviour.
        /// </summary>
        protected virtual void HandleRelabel(Object sender, EventArgs e)
        {
        }

        #region Model Event Handling

        private void FormModel_Quit(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens up the context menu on rows so we can select.
        /// </summary>
        /// <param name="aobject">Sender of the event</param>
        /// <param name="e">Arguments sent from the grid containing important data</param>
        private void HandleRowMenuRequested(Object aobject, FlexGridMenuEventArgs e)
        {
            // For a FlexTableEditorModel it adds zoom (when supported), open-on-selection, and
            // open-all-rows when an id filter is active. Subscribers to FlexGridRowMenuRequested
            // then append after these items.
            if (TableModel is FlexTableEditorModel)
            {

                if (SupportsZoomTo)
                {
                    // ZoomTo
                    e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["rmenuZoomToElement"], HandleZoomToElement));
                }

                e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["frameworkWinFormsOpenFlexTableOnSelection"], HandleShowSelectedRows));

                // The model is expected to implement ISelectableDomainTableEditorModel here.
                if ((TableModel as ISelectableDomainTableEditorModel).SelectedIds != null)
                {
                    e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["openAllRows"], OpenAllRows));
                }
            }

            if (FlexGridRowMenuRequested != null)
            {
                FlexGridRowMenuRequested(aobject, e);
            }
        }

        /// <summary>
        /// Clears the id restriction and reapplies sorting and filtering, so every row shows again;
        /// HandleShowSelectedRows is its counterpart.
        /// </summary>
        protected void OpenAllRows(object sender, EventArgs e)
        {
            (TableModel as ISelectableDomainTableEditorModel).SelectedIds = null;
            (TableModel as ISelectableDomainTableEditorModel).ApplySortFilter();
        }

        /// <summary>
        /// Restricts the table to the selected rows' ids in cell selection mode only; in other
        /// modes it does nothing.
        /// </summary>
        protected virtual void HandleShowSelectedRows(object sender, EventArgs e)
        {
            if (flexGridControl.GridSelectionMode == FlexGridControl.SelectionMode.Cell && TableModel is ISelectableDomainTableEditorModel)
            {
                (TableModel as ISelectableDomainTableEditorModel).SelectedIds = flexGridControl.GetIDsForSelection(flexGridControl.GetActiveSelection());
                (TableModel as ISelectableDomainTableEditorModel).ApplySortFilter();
            }
        }

        protected virtual void HandleColumnMenuRequested(Object aobject, FlexGridColumnMenuEventArgs e)
        {
            // Recorded before the model check, so AddColumn sees the clicked column for any model
            // type.
            m_contextMenuColumnIndex = e.Column;

            if (TableModel is FlexTableEditorModel)
            {
                // Definition of the clicked column, used for the query filter test.
                ColumnDefinition columnDefinition = (ColumnDefinition)this.flexGridControl.TableModel.ColumnDefinitions[e.Column];

                // Add Query filter option only in the special case that the field is selectable,
                // the model is sortable, and at least one column is set to act as a filter.
                if (this.flexGridControl.TableModel.SupportsSorting &&
                    this.flexGridControl.TableModel is ISelectableTableEditorModel &&
                    ((ISelectableTableEditorModel)this.flexGridControl.TableModel).IsSelectable(columnDefinition.FieldDefinition) &&
                    columnDefinition.FieldDefinition.FieldDataType != Syrofen.Support.Support.FieldDataType.Collection)
                {
                    // FIND FILTER MENU!
                    ToolStripMenuItem filterMenuItem = null;
                    // The filter submenu is found by its Tag string "Filter", not by position.
                    for (int menuIndex = 0; menuIndex < e.ContextMenuStrip.Items.Count; menuIndex++)
                    {
                        ToolStripMenuItem menuItem = (e.ContextMenuStrip.Items[menuIndex] as ToolStripMenuItem);
                        if ((menuItem != null) && (menuItem.Tag is string) && (((string)menuItem.Tag) == "Filter"))
                        {
                            filterMenuItem = menuItem;
                            break;
                        }
                    }

                    // Make sure we found the filter menu and we are not already editing the filter.
                    if ((filterMenuItem != null) && (filterMenuItem.DropDownItems.Count == 3) && SupportsFilterByQuery)
                    {
                        // Inserted at position 1 only while the submenu has exactly 3 items,
                        // turning it into 4, so a menu that already holds the query item is not
                        // extended again.
                        filterMenuItem.DropDownItems.Insert(1, new ToolStripMenuItem(TextManager.Current["menuQueryAvailableFilter"],
                                null, HandleQueryAvailableFilter));
                    }
                }

                // Support column add and removal.
                if (this.SupportsEdit)
                {
                    // The add-column submenu starts with a placeholder that AddColumn_MenuPopup
                    // replaces when the pointer hovers.
                    e.ContextMenuStrip.Items.Add(new ToolStripSeparator());

                    FlexTableManagerElement flexTableElement = (FlexTableManagerElement)this.Tag;
                    ToolStripMenuItem addColumnMenuItem = new ToolStripMenuItem(
                        TextManager.Current["addColumn"], (((Icon)(GraphicResourceManager.Current["AddColumn"])).ToBitmap()));
                    addColumnMenuItem.DropDownItems.Add(new ToolStripMenuItem(
                        TextManager.Current["PleaseWait"],
                        null));

                    // Hovering fills the submenu from the cached addable columns.
                    addColumnMenuItem.MouseHover += AddColumn_MenuPopup;
                    e.ContextMenuStrip.Items.Add(addColumnMenuItem);

                    // The lambda captures e.Column, so the column clicked for this menu is removed
                    // even if a later request changes m_contextMenuColumnIndex.
                    e.ContextMenuStrip.Items.Add(new ToolStripMenuItem(
                        TextManager.Current["removeColumn"],
                        (((Icon)(GraphicResourceManager.Current["RemoveColumn"])).ToBitmap()),
                        (sender, args) => HandleGrid_RemoveColumn(sender, args, e.Column)));
                }
            }
        }

        private void HandleGrid_RemoveColumn(object sender, EventArgs e, int columnIndex)
        {
            // The column is removed from the table model first; with an associated project, the
            // same index is removed from the column picker and committed.
            TableModel.ColumnDefinitions.RemoveAt(columnIndex);

            if (((FlexTableFormModel)this.FormModel).IsCurrentProjectAssociated)
            {
                FlexTableColumnPickerControlModel controlModel = NewFlexTableColumnPickerControlModel((FlexTableManagerElement)this.Tag, false);
                controlModel.Remove(new int[] { columnIndex });
                controlModel.Commit();
            }

            // The column just removed becomes addable again, so the cache is cleared.
            AddableColumns = null;
        }

        private void AddColumn_MenuPopup(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            if (menuItem == null)
            {
                return;
            }

            // The submenu is refilled on every hover from the same cached item objects.
            menuItem.DropDownItems.Clear();
            menuItem.DropDownItems.AddRange(AddableColumns.ToArray());
        }

        /// <summary>
        /// Builds a quick attribute selection control for the table type and reads its category
        /// menus. Each category keeps only fields not yet in the table, each tagged with its IField
        /// and wired to AddColumn; categories left empty are dropped.
        /// </summary>
        private void RefetchAddableColumns()
        {
            FlexTableManagerElement flexTableElement = (FlexTableManagerElement)this.Tag;
            FlexTableColumnPickerControlModel controlModel = NewFlexTableColumnPickerControlModel(flexTableElement, false);
            QuickAttributeSelectionUserControlModel addColumnmodel =
                new QuickAttributeSelectionUserControlModel((IDomainApplicationModel)controlModel.AppModel, controlModel.SelectedTableType, true,
                                                            true, true);
            Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl quickColumnSelectionControl
                                      = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();

            quickColumnSelectionControl.FilterFieldsByActiveSolver = controlModel.FilterFieldsByActiveSolver;

            quickColumnSelectionControl.LoadUserControl(addColumnmodel);

            // Load the custom context menu :)
            MenuItem[] menuItems = quickColumnSelectionControl.GetMenuItemsFromMap();

            // The existing list is reused when present, otherwise one is created sized to the
            // category count.
            if (m_addableColumns != null)
            {
                m_addableColumns.Clear();
            }
            else
            {
                m_addableColumns = new List<ToolStripMenuItem>(menuItems.Length);
            }

            foreach (MenuItem menuItem in menuItems)
            {
                ToolStripMenuItem addColumnMenuItem = new ToolStripMenuItem(menuItem.Text);
                MenuItem.MenuItemCollection menuItemItems = menuItem.MenuItems;
                List<ToolStripMenuItem> validMenuItems = new List<ToolStripMenuItem>();
                foreach (MenuItem item in menuItemItems)
                {
                    // A position of -1 means the field is not among the selected columns.
                    if ((item is QuickAttributeSelectionMenuItem) &&
                        (controlModel.FlexTableSelectedColumnPickerEditorModel.GetPositionOfField(((QuickAttributeSelectionMenuItem)item).Field) == (-1)))
                    {
                        ToolStripMenuItem stripItem = new ToolStripMenuItem(item.Text);
                        stripItem.Tag = ((QuickAttributeSelectionMenuItem)item).Field;
                        stripItem.Click += AddColumn;
                        validMenuItems.Add(stripItem);
                    }
                }

                // Only add the menu if it contains a valid menu item.
                if (validMenuItems.Count > 0)
                {
                    foreach (var item in validMenuItems)
                    {
                        addColumnMenuItem.DropDownItems.Add(item);
                    }
                    m_addableColumns.Add(addColumnMenuItem);
                }
            }
        }

        /// <summary>
        /// Adds the field stored in the clicked item's Tag, then reorders so the new column sits
        /// after the column whose header menu was used.
        /// </summary>
        private void AddColumn(object sender, EventArgs e)
        {
            bool empty = TableModel.ColumnDefinitions.Count == 0;

            if (sender is ToolStripMenuItem)
            {
                FlexTableColumnPickerControlModel controlModel =
                    NewFlexTableColumnPickerControlModel((FlexTableManagerElement) Tag, false);

                ToolStripMenuItem menuItem = sender as ToolStripMenuItem;

                // Items without an IField Tag are ignored.
                if (!(menuItem.Tag is IField))
                {
                    return;
                }

                IField field = (IField) menuItem.Tag;
                int fieldDataPosition =
                    controlModel.FlexTableAvailableColumnPickerEditorModel.GetPositionOfField(field);
                controlModel.Add(new int[] {fieldDataPosition});

                // Move column to be adjacent to selected column

                // Put a column to the right of the selected column
                for (int index1 = TableModel.ColumnDefinitions.Count - 1;
                     index1 - m_contextMenuColumnIndex > 0;
                     index1--)
                {
                    // The count is read before commit. With 5 columns and the menu opened on
                    // column 2, ChangeColumnOrder runs for index 4 and then 3; with index -1 it
                    // runs down to 0.
                    controlModel.FlexTableSelectedColumnPickerEditorModel.ChangeColumnOrder(new[] {index1}, true);
                }

                // Committing applies the change; the cache is cleared because the field is no
                // longer addable.
                controlModel.Commit();
                AddableColumns = null;
            }

            // Same freeze step as ShowFlexTableEditor, applied when the first column appears.
            if (empty && flexGridControl.TableModel.ColumnDefinitions.Count > 0)
            {
                flexGridControl.SetColumnFreeze(0, false);
            }
        }

        private void HandleClickNewSelectionSet(Object sender, EventArgs e)
        {
            // Each selection set handler acts only with an associated project and casts FormModel
            // to FlexTableFormModel.
            if (((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
            {
                ((FlexTableFormModel)FormModel).CreateDomainSelectionSet();
            }
        }


        private void HandleClickAppendToSelectionSet(Object sender, EventArgs e)
        {
            if (((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
            {
                ((FlexTableFormModel)FormModel).AddToDomainSelectionSet();
            }
        }


        private void HandleClickRemoveFromSelectionSet(Object sender, EventArgs e)
        {
            if (((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
            {
                ((FlexTableFormModel)FormModel).RemoveFromDomainSelectionSet();
            }
        }

        private void HandleCreateSelection(Object sender, EventArgs e)
        {
            // In cell mode with ids available the selection uses those ids; otherwise the
            // parameterless overload runs. The add, remove and select-in-current handlers below
            // follow the same pattern.
            if (((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
            {
                if (flexGridControl.GridSelectionMode == FlexGridControl.SelectionMode.Cell)
                {
                    HmIDCollection ids;
                    ids = flexGridControl.GetIDsForSelection(flexGridControl.GetActiveSelection());
                    if (ids != null)
                    {
                        ((FlexTableFormModel)FormModel).CreateSelection(ids);
                        return;
                    }
                }

                ((FlexTableFormModel)FormModel).CreateSelection();
            }
        }


        /// <summary>
        /// Executes the find-selected-drawing-elements action with the application model and
        /// project, then selects the matching grid rows, restricting unless
        /// SupportsUnrestrictiveSelectFromDrawing is true.
        /// </summary>
        protected virtual void HandleSelectFromDrawing(object sender, EventArgs e)
        {
            object[] possibleRequiredParameters = { FlexTableFormModel.FlexTableApplicationModel, FlexTableFormModel.CurrentProject };
            ActionBase<ElementIdentifier[], IQueryApplicationState> findElements =
                FlexTableFormModel.FlexTableApplicationModel.GetActionFactory<ActionFactory>().GetFindSelectedDrawingElementsAction(possibleRequiredParameters);
            flexGridControl.SelectRowsFromElementIDs(findElements.Execute(), !SupportsUnrestrictiveSelectFromDrawing);
        }

        /// <summary>
        /// Clears the id restriction first so every drawing-selected element has a row, selects
        /// those rows, then restricts the table to their ids; with nothing selected all rows stay
        /// open.
        /// </summary>
        protected virtual void HandleOpenOnSelection(object sender, EventArgs e)
        {
            OpenAllRows(this, EventArgs.Empty);
            HandleSelectFromDrawing(m_SelectionContextMenu, EventArgs.Empty);

            if (flexGridControl.GridSelectionMode == FlexGridControl.SelectionMode.Cell)
            {
                HmIDCollection ids
                    = flexGridControl.GetIDsForSelection(flexGridControl.GetActiveSelection());

                // A null or empty id set reopens all rows instead of filtering to none.
                if ((ids != null) && (ids.Count > 0))
                {
                    if (TableModel is ISelectableDomainTableEditorModel)
                    {
                        (TableModel as ISelectableDomainTableEditorModel).SelectedIds = ids;
                        (TableModel as ISelectableDomainTableEditorModel).ApplySortFilter();
                    }
                }
                else
                {
                    OpenAllRows(this, EventArgs.Empty);
                }
            }
        }

        private void HandleAddToSelection(Object sender, EventArgs e)
        {
            // Like HandleCreateSelection, but adds the ids or the default set to the current
            // selection.
            if (((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
            {
                if (flexGridControl.GridSelectionMode == FlexGridControl.SelectionMode.Cell)
                {
                    HmIDCollection ids;
                    ids = flexGridControl.GetIDsForSelection(flexGridControl.GetActiveSelection());
                    if (ids != null)
                    {
                        ((FlexTableFormModel)FormModel).AddToSelection(ids);
                        return;
                    }
                }

                ((FlexTableFormModel)FormModel).AddToSelection();
            }
        }

        private void HandleRemoveFromSelection(Object sender, EventArgs e)
        {
            // Removes the selected ids, or the default set, from the current selection.
            if (((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
            {
                if (flexGridControl.GridSelectionMode == FlexGridControl.SelectionMode.Cell)
                {
                    HmIDCollection ids;
                    ids = flexGridControl.GetIDsForSelection(flexGridControl.GetActiveSelection());
                    if (ids != null)
                    {
                        ((FlexTableFormModel)FormModel).RemoveFromSelection(ids);
                        return;
                    }
                }

                ((FlexTableFormModel)FormModel).RemoveFromSelection();
            }
        }

        private void HandleSelectInCurrentSelection(Object sender, EventArgs e)
        {
            // Narrows the current selection to the selected ids, or to the default set.
            if (((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
            {
                if (flexGridControl.GridSelectionMode == FlexGridControl.SelectionMode.Cell)
                {
                    HmIDCollection ids;
                    ids = flexGridControl.GetIDsForSelection(flexGridControl.GetActiveSelection());
                    if (ids != null)
                    {
                        ((FlexTableFormModel)FormModel).SelectInCurrentSelection(ids);
                        return;
                    }
                }

                ((FlexTableFormModel)FormModel).SelectInCurrentSelection();
            }
        }

        private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
        {
            // Time-step and time-increment changes only repaint the grid; any other scenario
            // change rebuilds the title through UpdateTime.
            if (e.ScenarioChangeType == ScenarioChangeType.TimeIncrementChanged ||
                e.ScenarioChangeType == ScenarioChangeType.TimeStepChanged)
            {
                this.flexGridControl.Refresh();
            }
            else
            {
                this.UpdateTime();
            }
        }

        private void HandleBeforeSortAndFilter(object sender, EventArgs e)
        {
            // Marks that this form started the animation, so the after-handler knows to stop it.
            this.m_animationStarted = true;
            AnimationFormManager.Current.StartAnimation(TextManager.Current["sortingAndFilteringEyeCandy"], this);
        }

        private void HandleAfterSortAndFilter(object sender, EventArgs e)
        {
            if (this.m_animationStarted)
            {
                AnimationFormManager.Current.StopAnimation();
            }
        }

        private void HandleZoomToElement(Object aobject, EventArgs e)
        {
            // Needs a handler, a FlexTableFormModel and an associated project. The sender and args
            // are ignored, and the id sent is the model's ElementId.
            if (ZoomToElement != null &&
                FormModel is FlexTableFormModel &&
                ((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
            {
                this.ZoomToElement(((FlexTableEditorModel)this.TableModel).ElementId);
            }
        }


        private void HandleQueryAvailableFilter(Object aobject, EventArgs e)
        {
            // The model must derive from TableEditorModelWrapperBase to supply the element type
            // used by the query selector.
            int elementType = ((TableEditorModelWrapperBase)TableModel).ElementTypeID;
            DomainQueryElement queryElement = new DomainQueryElement();
            var filterQuerySelectorFormModel =
                ((FlexTableFormModel)FormModel).NewFilterByQuerySelectorFormModel(elementType, queryElement);
            var filterQuerySelectorForm = new FilterByQuerySelectorForm(filterQuerySelectorFormModel);
            // On OK, the query id chosen in the selector looks up the matching element in the
            // selector's id map.
            if (filterQuerySelectorForm.ShowDialog() == DialogResult.OK)
            {
                int queryId = queryElement.Id;
                DomainQueryElement queryElementInGui =
                    (DomainQueryElement)filterQuerySelectorFormModel.QueryIDToElementMap[queryId];

                ISelectableTableEditorModel selectableModel = (ISelectableTableEditorModel)this.TableModel;

                TableEditorFilterContext[] filterContext = this.GetVisibleFilterContext();

                // For alternative-record tables the query also carries the alternative id and
                // type.
                if (TableModel is AlternativeRecordTableEditorModelBase)
                {
                    // If selecting by query in alts we need to pass info about the alternative
                    AlternativeRecordTableEditorModelBase model = (AlternativeRecordTableEditorModelBase)this.TableModel;
                    queryElementInGui.AlternativeId = model.AlternativeId;
                    queryElementInGui.AlternativeTypeId = model.AlternativeTypeId;
                }

                // The query builder is bound to the table model's context project and its active
                // scenario.
                QueryBuilderFormModel queryBuilderFormModel = new QueryBuilderFormModel(queryElementInGui, null,
                // determining the element type from queryelement is buggy, bypass with this obj.
                            ((FlexTableEditorModel)this.TableModel).ContextProject, ((FlexTableEditorModel)this.TableModel).ContextProject.ScenarioManager.ActiveScenarioID);

                if ((queryBuilderFormModel.QueryElement.SQLStatement != null) &&
                    (queryBuilderFormModel.QueryElement.SQLStatement != "") &&
                    (queryBuilderFormModel.QueryElement.SQLStatement != string.Empty))
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // The filtered model is committed with the SQL statement while the wait cursor
                    // shows.
                    FilteringTableEditorModel filteredFlexTable = new FilteringTableEditorModel(this.TableModel, queryBuilderFormModel.QueryElement.SQLStatement);
                    filteredFlexTable.Commit();
                    Cursor.Current = Cursors.Default;

                    // this statement shouldn't be needed, but seems that the 
                    // filtering events do not register the proper type.  needed
                    // to pass into the UI for visible label update.
                    flexGridControl_ItemsChanged(this,
                        new Syrofen.Framework.Adapting.ItemsChangedEventArgs(ItemChangeType.ItemsReset,
                                                           new ArrayList()));
                }
            }
        }

        #endregion
        /// <summary>
        /// Restores size, position and icon from a FlexTableManagerElement Tag, builds the toolbar
        /// images, fills the selection menus and refreshes the bars for a FlexTableFormModel, hides
        /// zoom without a handler, then runs the base load.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            // set up window icon - override from
            // base for custom windowstates
            Icon = (Icon)GraphicResourceManager.Current["flextable"];

            // for tunnelling the initialization data, this is a bit
            // of a hack, but will setup and save time until the reneovation
            // of form model are addressed. can't tunnel through model, b/c
            // model can't have a refernce to the element itself.
            if (Tag != null &&
                Tag is FlexTableManagerElement)
            {
                // set the window state
                this.Size =
                    new Size(((FlexTableManagerElement)Tag).FormWidth,
                             ((FlexTableManagerElement)Tag).FormHeight);
                this.Location =
                    new Point(((FlexTableManagerElement)Tag).FormLeft,
                              ((FlexTableManagerElement)Tag).FormTop);

                // Non-editable tables get the protected icon.
                if (!((FlexTableManagerElement)Tag).IsEditable)
                {
                    Icon = (Icon)GraphicResourceManager.Current["flextableprotected"];
                }
            }

            if (components == null)
            {
                components = new Container();
            }

            // The ImageList is owned by components, so it is disposed with them. Image order sets
            // the indexes below, with export at 6 for both export buttons and find at 8.
            ImageList ilRight = new ImageList(this.components);
            ilRight.Images.Add((Icon)GraphicResourceManager.Current["copy"]);
            ilRight.Images.Add((Icon)GraphicResourceManager.Current["paste"]);
            ilRight.Images.Add((Icon)GraphicResourceManager.Current["report"]);
            ilRight.Images.Add((Icon)GraphicResourceManager.Current["edit"]);
            ilRight.Images.Add((Icon)GraphicResourceManager.Current["options"]);
            ilRight.Images.Add((Icon)GraphicResourceManager.Current["zoomin"]);
            ilRight.Images.Add((Icon)GraphicResourceManager.Current["export"]);
            ilRight.Images.Add((Icon)GraphicResourceManager.Current["selectindrawing"]);
            ilRight.Images.Add((Icon)GraphicResourceManager.Current["find"]);

            toolBar.ImageList = ilRight;
            toolBarButtonCopy.ImageIndex = 0;
            toolBarButtonPaste.ImageIndex = 1;
            toolBarButtonReport.ImageIndex = 2;
            toolBarButtonEdit.ImageIndex = 3;
            toolBarButtonSelectionSet.ImageIndex = 4;
            toolBarButtonSelection.ImageIndex = 7;
            toolBarButtonZoomTo.ImageIndex = 5;
            toolBarButtonExport.ImageIndex = 6;
            toolBarButtonExportDropDown.ImageIndex = 6;
            toolBarButtonFind.ImageIndex = 8;

            if (this.FormModel is FlexTableFormModel)
            {
                if (this.SupportsEdit)
                {
                    this.toolBarButtonEdit.Visible = true;
                }

                if (this.SupportsSelectionSetOptions)
                {
                    this.toolBarButtonSelectionSet.Visible = true;
                }

                var flexTableFormModel = this.FormModel as FlexTableFormModel;
                // The filled menu must hold at least three items, because items 1 and 2 (add and
                // remove) are disabled by index until a SelectionSet click enables them.
                flexTableFormModel.LoadSelectionSetContextMenu(m_SelectionSetContextMenu);
                this.m_SelectionSetContextMenu.MenuItems[1].Enabled = false;     // Add
                this.m_SelectionSetContextMenu.MenuItems[2].Enabled = false;     // Remove

                this.toolBarButtonSelectionSet.DropDownMenu = this.m_SelectionSetContextMenu;

                // Cleared first so a repeated load does not duplicate the eight entries.
                this.m_SelectionContextMenu.MenuItems.Clear();
                this.m_SelectionContextMenu.MenuItems.Add(TextManager.Current["Selection_SelectInDrawing"], HandleCreateSelection);
                this.m_SelectionContextMenu.MenuItems.Add(TextManager.Current["AddToSelection"], HandleAddToSelection);
                this.m_SelectionContextMenu.MenuItems.Add(TextManager.Current["RemoveFromSelection"], HandleRemoveFromSelection);
                this.m_SelectionContextMenu.MenuItems.Add(TextManager.Current["selectionMenuSelectInCurrentSelection"], HandleSelectInCurrentSelection);
                this.m_SelectionContextMenu.MenuItems.Add(TextManager.Current["selectFromDrawing"], HandleSelectFromDrawing);
                this.m_SelectionContextMenu.MenuItems.Add("-");
                this.m_SelectionContextMenu.MenuItems.Add(TextManager.Current["OpenTableOnSelection"], this.HandleOpenOnSelection);
                this.m_SelectionContextMenu.MenuItems.Add(TextManager.Current["openAllRows"], this.OpenAllRows);

                this.toolBarButtonSelection.DropDownMenu = m_SelectionContextMenu;

                // Bars are refreshed here only for a FlexTableFormModel; other models wait for
                // grid ItemsChanged events.
                this.UpdateStatusBar();
                this.UpdateToolBar();
            }

            // Without a zoom handler, the zoom button and its separator are hidden regardless of
            // SupportsZoomTo.
            if (this.ZoomToElement == null)
            {
                this.toolBarButtonZoomTo.Visible = false;
                this.toolBarButtonSep2.Visible = false;
            }

            // Base load runs after this form's setup.
            base.SyrofenForm_Load(sender, e);
        }

        private void ShowFindForm()
        {
            // A single dialog, owned by this form, is created on first use and seeded with the
            // search history; later calls just activate it.
            if (m_findForm == null)
            {
                FlexGridControlFindFormModel findModel = new FlexGridControlFindFormModel(((FlexTableFormModel)FormModel).FlexTableApplicationModel);
                m_findForm = new FlexGridControlFindForm(findModel, flexGridControl);
                // Each find result is routed to FindGridCell.
                m_findForm.FindCell += new FlexGridControlFindForm.FlexGridControlFindEventHandler(
                    (object s, FlexGridControlFindEventArgs e) => FindGridCell(s, e));
                m_findForm.SetSearchHistory(m_findDialogSearchMemory);
                // Disposal clears the field, so the next request creates a new dialog.
                m_findForm.Disposed += new EventHandler(DisposeFindForm);
                m_findForm.Show(this);
            }
            else
            {
                m_findForm.Activate();
            }
        }

        /// <summary>
        /// The find dialog is singleton form, but only exists when the user is currently 
        /// revealing it. This method is mostly a reset that occurs after the find dialog
        /// is disposed of.
        /// </summary>
        private void DisposeFindForm(object sender, EventArgs e)
        {
            // Without this reset, ShowFindForm would try to activate a disposed dialog.
            m_findForm = null;
        }

        private void HandleMenuItem_ExportToFileTime(object sender, EventArgs e)
        {
            // Exports with time steps; HandleMenuItem_ExportToFile is the variant without them.
            this.ExportToFile(true);
        }

        private void HandleMenuItem_ExportToFile(object sender, EventArgs e)
        {
            this.ExportToFile(false);
        }

        /// <summary>
        /// Event handler for the FlexGridControl's find click event.  Selects
        /// the found coordinates.
        /// </summary>
        /// <param name="aobject">The FlexGridControl</param>
        /// <param name="e">FlexGridControlFindEventArgs containing the grid coordinates of the search.</param>
        void FindGridCell(object aobject, FlexGridControlFindEventArgs e)
        {
            // Selects the found cell, honouring search-in-selection, then records the search text
            // in the history.
            flexGridControl.SelectGridCell(e.findCoordinates.X, e.findCoordinates.Y, e.searchInSelection, true);
            UpdateSearchHistory(e.searchText);
        }

        /// <summary>
        /// Performs logic for updating the search history combobox.
        /// </summary>
        /// <param name="searchText"></param>
        private void UpdateSearchHistory(string searchText)
        {
            // Without an open dialog the history is left unchanged.
            if (m_findForm == null)
            {
                return;
            }

            // We want to make sure that the searches are ordered by recency.
            // The most recent will be the last item.  We will need to reorder the list
            // if the search exists already.  We also lose an item if the search doesn't exist
            // but we are at capacity.

            if (m_findDialogSearchMemory.Contains(searchText))
            {
                // A repeat search moves to the end: ["a","b","c"] searched "a" shifts to
                // ["b","c","c"], then the last slot becomes "a", giving ["b","c","a"].
                int findIndex = m_findDialogSearchMemory.IndexOf(searchText);
                for (int i = findIndex + 1; i < m_findDialogSearchMemory.Count; i++)
                {
                    // Move the value to the left by one.
                    m_findDialogSearchMemory[i - 1] = m_findDialogSearchMemory[i];
                }
                // Put the last search at the end.
                m_findDialogSearchMemory[m_findDialogSearchMemory.Count - 1] = searchText;
            }
            else if (m_findDialogSearchMemory.Count == m_findDialogSearchMemoryCapacity)
            {
                // At capacity the oldest entry drops: ["a","b","c","d","e"] plus "f" gives
                // ["b","c","d","e","f"].
                string[] orderedSearches = m_findDialogSearchMemory.ToArray();
                for (int i = 1; i < m_findDialogSearchMemoryCapacity; i++)
                {
                    // Move the value to the left by one.
                    orderedSearches[i - 1] = orderedSearches[i];
                }
                orderedSearches[m_findDialogSearchMemoryCapacity - 1] = searchText;

                m_findDialogSearchMemory.Clear();
                m_findDialogSearchMemory.AddRange(orderedSearches);
            }
            else
            {
                // We are still in the beginning of the list and can just add the item.
                m_findDialogSearchMemory.Add(searchText);
            }

            // The dialog's history list is refreshed after every change.
            m_findForm.SetSearchHistory(m_findDialogSearchMemory);
        }

        private void XtraReportFlexTableEditorForm_Deactivate(object sender, EventArgs e)
        {
            // Ends any grid edit in progress and commits the model when the window loses focus, so
            // pending edits reach the model before another window works with the data.
            if (TableModel != null)
            {
                flexGridControl.GridEndEdit();
                TableModel.Commit();
            }
        }

        #endregion

        /// <summary>
        /// Empty hook for the export drop-down's flow-arrows item; subclasses implement it.
        /// </summary>
        protected virtual void menuItemExportFlowArrows_Click(object sender, EventArgs e)
        {
        }

        private void menuItemCopy_Click(object sender, EventArgs e)
        {
            // The license check runs first; without permission nothing is copied.
            if (!FormModel.LicensedFeatureSet.AllowCopyToClipboard(this))
            {
                return;
            }
            // Copies the selection without column headers.
            flexGridControl.CopyToClipboard(FlexGridControl.FlexGridControlCopyBehaviors.DontIncludeHeaders);
        }

        private void menuItemCopyWithHeaders_Click(object sender, EventArgs e)
        {
            if (!FormModel.LicensedFeatureSet.AllowCopyToClipboard(this))
            {
                return;
            }
            // Copies the selection with column headers.
            flexGridControl.CopyToClipboard(FlexGridControl.FlexGridControlCopyBehaviors.IncludeHeaders);
        }

        private void toolBar_ButtonDropDown(object sender, ToolBarButtonClickEventArgs e)
        {
            // Only the SelectionSet drop-down is handled here; other buttons show their assigned
            // DropDownMenu.
            switch ((string)e.Button.Tag)
            {
                case "SelectionSet":
                {

                    if (FormModel is FlexTableFormModel &&
                        ((FlexTableFormModel)FormModel).IsCurrentProjectAssociated)
                    {
                        // The relabel item is refreshed and the selected ids are passed to the
                        // menu before it is shown below the button.
                        UpdateOptionsDropDownMenuForRelabel();
                        SetIdsForSelectionSets();

                        ((ContextMenu)e.Button.DropDownMenu).Show(this,new Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));
                    }

                    break;
                }
            }
        }
    }
}
