/*
 * A Windows Forms editor for vortex valve elements. The left list selects a valve, and the right
 * tabs edit its head-flow curve in a grid beside a chart, its notes, manufacturer and website
 * fields, and its library synchronization details. InitializeBindings attaches every control to
 * field definitions from the form model. After that, the valve list's Position (-1 when nothing is
 * selected) decides whether the tabs, the curve toolbar and the chart are usable. Position and
 * item events from both the valve list and the curve grid re-run the control refresh, the graph
 * rebuild and the toolbar state. After each chart draw, FreeDraw overlays line segments through
 * the curve points, and the pending edits are committed before the form closes or the list toolbar
 * acts.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Application.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;

using Steema.TeeChart.Styles;
using Steema.TeeChart.Drawing;

namespace Syrofen.StormSewer.Forms.Support
{
    /// <summary>
    /// Every member reaches its model through the VortexValveEditorFormModel property rather than
    /// through base.FormModel directly.
    /// </summary>
    public class VortexValveEditorForm : SyrofenForm
    {
        private IContainer components;
        private SplitContainer splitContainerVertical;
        private SupportElementListViewControl supportElementListViewControlVortexValves;
        private TabControl tabControlVortexValve;
        private TabPage tabPageVortexValve;
        private SplitContainer panelRight;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl cfdcHeadFlow;
        private ToolStripEx toolBarHeadFlowCurve;
        private ToolStripButton toolStripButtonNew;
        private ToolStripButton toolStripButtonDelete;
        private Syrofen.StormSewer.Forms.Components.Hydraulics.AfterDrawLineChartControl lineChartControlHeadFlowCurve;
        private TabPage tabPageNotes;
        private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControl;
        private TabPage tabPageLibrary;
        private ListViewControlEx listViewControlLibrary;
        private Button buttonFocus;
        private Panel notesPanel;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlManufacturer;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlWebsite;

        /// <summary>
        /// Builds the child controls without passing a form model to the base.
        /// </summary>
        public VortexValveEditorForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands the form model to the base first, then builds the child controls that the binding
        /// overrides read.
        /// </summary>
        public VortexValveEditorForm(Syrofen.Framework.Application.SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// The after-draw handler is registered before anything is drawn, so every chart paint,
        /// including the first one below, gets the FreeDraw overlay. Each control is bound to a
        /// field definition looked up by name on the valve editor model, and the "HeadFlowCurve"
        /// definition is cast to a collection definition for the grid.
        /// </summary>
        protected override void InitializeBindings()
        {
            base.InitializeHelpEx(this, "60049");
            this.lineChartControlHeadFlowCurve.SetHandleChartAfterDraw(new GenericOneParameterEventHandler<Graphics3D>(this.FreeDraw));
            this.supportElementListViewControlVortexValves.LoadUserControl(this.VortexValveEditorFormModel.VortexValveListViewControlModel);
            this.cfdcHeadFlow.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.FieldDefinitionNamed("HeadFlowCurve");
            this.notesFieldDefinitionControl.FieldDefinition = this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.BindingFieldDefinitionNamed("Notes");
            this.fieldDefinitionControlManufacturer.FieldDefinition = this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.BindingFieldDefinitionNamed("VortexValve_Manufacturer");
            this.fieldDefinitionControlWebsite.FieldDefinition = this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.BindingFieldDefinitionNamed("VortexValve_Website");

            this.listViewControlLibrary.ListViewModel = this.VortexValveEditorFormModel.VortexValveListViewControlModel.SynchronizableElementEditorModel.SynchronizationDetails;
            this.listViewControlLibrary.BindToListViewModel();

            // This depends on the grid's collection definition assigned above, because it reads
            // that definition's editor model position.
            RefreshGraph(this.cfdcHeadFlow.CollectionDomainFieldDefinition.EditorModel.Position);

            RefreshToolbar();
        }

        protected override void InitializeEvents()
        {
            // Only HelpClicked is wired here; the other handlers are attached in
            // InitializeComponent.
            this.supportElementListViewControlVortexValves.HelpClicked += new EventHandler(this.supportElementListViewControlVortexValves_HelpClicked);
        }

        protected override void DisposeEvents()
        {
            // Removing a freshly created delegate works because delegates compare equal when their
            // target and method match.
            this.supportElementListViewControlVortexValves.HelpClicked -= new EventHandler(this.supportElementListViewControlVortexValves_HelpClicked);
        }
        
        protected override void InitializeVisually()
        {
            this.Icon = (Icon)GraphicResourceManager.Current["vortexvalve"];
            this.listViewControlLibrary.ListViewSmallImageList = this.VortexValveEditorFormModel.VortexValveListViewControlModel.GetSynchronizationImageList(null);
        }

        /// <summary>
        /// Resets to the first tab when no valve is selected, so a disabled tab control never stays
        /// on a detail page. It then refreshes each bound control and recomputes the toolbar state.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            tabControlVortexValve.Enabled = this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.Position > -1;
            if (!tabControlVortexValve.Enabled)
            {
                tabControlVortexValve.SelectedIndex = 0;
            }
            this.cfdcHeadFlow.ForceRefreshBindings();
            this.cfdcHeadFlow.RefeshControls();
            this.notesFieldDefinitionControl.RefreshControls();
            this.fieldDefinitionControlWebsite.RefreshControls();
            this.fieldDefinitionControlManufacturer.RefreshControls();
            RefreshToolbar();
        }
        
        protected override void InitializeText()
        {
            this.Text = TextManager.Current[base.Name];
            this.tabPageVortexValve.Text = TextManager.Current["HeadFlowCurve"];
            this.tabPageNotes.Text = TextManager.Current["tabPageNotes"];
            this.tabPageLibrary.Text = TextManager.Current["tabPageLibrary"];
            this.toolStripButtonNew.ToolTipText = TextManager.Current["newToolBarButton"];
            this.toolStripButtonDelete.ToolTipText = TextManager.Current["deleteToolBarButton"];
        }

        /// <summary>
        /// The position argument is the curve definition's editor model position, and -1 yields no
        /// graph model. In that case the tab control and toolbar are disabled and the chart is
        /// emptied. The panel styling (white, no bevels) is reapplied on every call, after the
        /// refresh.
        /// </summary>
        private void RefreshGraph(int position)
        {
            this.cfdcHeadFlow.ForceRefreshBindings();

            Framework.Adapting.IGraphModel graphModel = null;
            if (position > -1)
            {
                graphModel = ((CollectionElementTableEditorModelBase)this.cfdcHeadFlow.CollectionTableModel).GraphModel();
            }
            else
            {
                graphModel = null;
            }

            tabControlVortexValve.Enabled = graphModel != null;
            toolBarHeadFlowCurve.Enabled = graphModel != null;
            lineChartControlHeadFlowCurve.GraphModel = graphModel;

            lineChartControlHeadFlowCurve.Refresh();

            // The series is cleared only when no graph model is set, so no earlier valve's curve
            // remains, and FreeDraw then exits at its Series.Count check.
            if (lineChartControlHeadFlowCurve.GraphModel == null)
            {
                lineChartControlHeadFlowCurve.Chart.Series.Clear();
            }

            lineChartControlHeadFlowCurve.Chart.Panel.Color = Color.White;
            lineChartControlHeadFlowCurve.Chart.Panel.Bevel.Inner = BevelStyles.None;
            lineChartControlHeadFlowCurve.Chart.Panel.Bevel.Outer = BevelStyles.None;

        }

        /// <summary>
        /// Runs after each chart draw and uses series 0 only to map data values to screen pixels.
        /// It needs at least one series and at least two curve rows. For example, three rows give
        /// segments 0 to 1 and 1 to 2, while a single row draws nothing.
        /// </summary>
        private void FreeDraw(Graphics3D g)
        {
            if (lineChartControlHeadFlowCurve.Chart.Series.Count < 1)
            {
                return;
            }

            // Retrieve the series object.
            Series pSeries = lineChartControlHeadFlowCurve.Chart.Series[0];

            // Set up the drawing objects as you usually do.
            VortexValveTableEditorModel coll = (VortexValveTableEditorModel)this.cfdcHeadFlow.CollectionTableModel;
            Syrofen.Domain.ICollectionFieldListManager collectionListManager = coll.CollectionFieldListManager;

            // Determine the number of points that will be plotted.
            int iNumPoints = collectionListManager.Count;
            if (iNumPoints > 1)
            {
                // Draw the line chart.
                g.Pen.Style = DashStyle.Solid;
                g.Pen.Color = Color.Blue;
                g.Pen.Transparency = 0;
                // The working units are set on both fields before any value is read, so
                // GetDoubleValue returns head and flow in the units the table model reports.
                Syrofen.Domain.IUnitizedField pHeadField = (Syrofen.Domain.IUnitizedField)collectionListManager.Field("HeadFlowCurve_Head");
                pHeadField.WorkingUnitIndex = coll.GetHeadUnit();
                Syrofen.Domain.IUnitizedField pFlowField = (Syrofen.Domain.IUnitizedField)collectionListManager.Field("HeadFlowCurve_Flow");
                pFlowField.WorkingUnitIndex = coll.GetFlowUnit();
                
                // Flow is the horizontal value and head the vertical one. Each point is joined to
                // the previous one in row order, without sorting.
                Point oPreviousPoint = pSeries.ValuePointToScreenPoint(pFlowField.GetDoubleValue(0), pHeadField.GetDoubleValue(0));
                for (int lPoint = 1; lPoint < iNumPoints; lPoint++)
                {
                    Point oCurrentPoint = pSeries.ValuePointToScreenPoint(pFlowField.GetDoubleValue(lPoint), pHeadField.GetDoubleValue(lPoint));
                    g.Line(oPreviousPoint, oCurrentPoint);
                    oPreviousPoint = oCurrentPoint;
                }
            }
        }

        #region Control event handlers
        /// <summary>
        /// This uses an as-cast, so it yields null when the base form model is of another type.
        /// </summary>
        private VortexValveEditorFormModel VortexValveEditorFormModel
        {
            get
            {
                return base.FormModel as VortexValveEditorFormModel;
            }
        }

        /// <summary>
        /// Form settings are loaded before the base load runs. The valve list position is set
        /// afterwards from SelectedElementId, so the list opens on that element.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            this.LoadFormSettings();
            base.SyrofenForm_Load(sender, e);

            this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.Position = this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.InitializePositionFromID(this.VortexValveEditorFormModel.SelectedElementId);
        }

        private void supportElementListViewControlVortexValves_HelpClicked(object sender, EventArgs e)
        {
            base.HtmlHelp.ShowHelp(this, Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.Overview, "60049");
        }

        private void supportElementListViewControlVortexValves_NewClicked(object sender, EventArgs e)
        {
            RefreshToolbar();
        }

        /// <summary>
        /// With no valve selected, this disables the page and the toolbar but leaves the two
        /// buttons' own Enabled flags unchanged. With a valve selected, Delete is enabled whenever
        /// the curve has at least one row (Count &gt; 0). The event handlers instead require a
        /// current curve row (Position &gt; -1).
        /// </summary>
        private void RefreshToolbar()
        {
            bool bEnable = this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.Position > -1;
            tabPageVortexValve.Enabled = bEnable;
            toolBarHeadFlowCurve.Enabled = bEnable;
            if (bEnable)
            {
                this.toolStripButtonNew.Enabled = bEnable;
                this.toolStripButtonDelete.Enabled = bEnable && this.cfdcHeadFlow.CollectionTableModel.Count > 0;
            }
        }

        /// <summary>
        /// Delete needs both a selected valve and a current curve row. The graph is rebuilt because
        /// the curve's editor position may have changed.
        /// </summary>
        private void cfdcHeadFlow_PositionChanged(object aobject, PositionEventArgs apea)
        {
            this.toolStripButtonNew.Enabled = this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.Position > -1;
            this.toolStripButtonDelete.Enabled = this.toolStripButtonNew.Enabled && this.cfdcHeadFlow.CollectionTableModel.Position > -1;
            RefreshGraph(this.cfdcHeadFlow.CollectionDomainFieldDefinition.EditorModel.Position);
        }

        /// <summary>
        /// This repeats RefreshGraph's model selection and enabling, but without forcing bindings,
        /// clearing series or restyling the panel.
        /// </summary>
        private void cfdcHeadFlow_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            this.toolStripButtonNew.Enabled = this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.Position > -1;
            this.toolStripButtonDelete.Enabled = this.toolStripButtonNew.Enabled && this.cfdcHeadFlow.CollectionTableModel.Position > -1;

            Framework.Adapting.IGraphModel graphModel = null;
            if (this.cfdcHeadFlow.CollectionDomainFieldDefinition.EditorModel.Position > -1)
            {
                graphModel = ((CollectionElementTableEditorModelBase)this.cfdcHeadFlow.CollectionTableModel).GraphModel();
            }
            else
            {
                graphModel = null;
            }

            tabControlVortexValve.Enabled = graphModel != null;
            toolBarHeadFlowCurve.Enabled = graphModel != null;
            lineChartControlHeadFlowCurve.GraphModel = graphModel;

            lineChartControlHeadFlowCurve.Refresh();
        }

        private void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            this.cfdcHeadFlow.AddNew();
        }

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            // Deletes every row selected in the grid, not only the current one.
            this.cfdcHeadFlow.FlexGridControl.DeleteSelectedItems();
        }

        /// <summary>
        /// Edits to existing items are ignored here. Only other kinds of change re-evaluate the
        /// buttons and rebind the detail controls.
        /// </summary>
        private void supportElementListViewControlVortexValves_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType != ItemChangeType.ItemsModified)
            {
                this.toolStripButtonNew.Enabled = this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.Position > -1;
                this.toolStripButtonDelete.Enabled = this.toolStripButtonNew.Enabled && this.cfdcHeadFlow.CollectionTableModel.Position > -1;
                this.RefreshBoundControls(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// The order matters: moving focus to buttonFocus takes it out of the grid, HandleLeave
        /// lets the grid finish its edit, and only then is the valve model committed.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            buttonFocus.Select();
            this.cfdcHeadFlow.HandleLeave();
            this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.Commit();
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            // Form settings are saved before the base close handling runs.
            this.SaveFormSettings();
            base.SyrofenForm_Closed(sender, e);
        }

        /// <summary>
        /// This uses the same focus, leave and commit sequence, so grid edits for the current valve
        /// are committed before the list toolbar acts.
        /// </summary>
        private void supportElementListViewControlVortexValves_ToolbarClicked(object sender, EventArgs e)
        {
            buttonFocus.Select();
            this.cfdcHeadFlow.HandleLeave();
            this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.Commit();
        }

        /// <summary>
        /// The stored ElementId is the value SyrofenForm_Load later turns back into a list
        /// position.
        /// </summary>
        private void supportElementListViewControlVortexValves_PositionChanged(object aobject, PositionEventArgs apea)
        {
            this.toolStripButtonNew.Enabled = this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.Position > -1;
            this.toolStripButtonDelete.Enabled = this.toolStripButtonNew.Enabled && this.cfdcHeadFlow.CollectionTableModel.Position > -1;
            this.RefreshBoundControls(this, System.EventArgs.Empty);
            RefreshGraph(this.cfdcHeadFlow.CollectionDomainFieldDefinition.EditorModel.Position);

            // Used in Vortex View
            this.VortexValveEditorFormModel.SelectedElementId = this.VortexValveEditorFormModel.VortexValveListViewControlModel.VortexValveListViewEditorModel.ElementId;
        }

        /// <summary>
        /// After a library synchronization, the bound controls and the graph are rebuilt, and the
        /// grid bindings are forced again at the end.
        /// </summary>
        private void supportElementListViewControlVortexValves_SynchronizationExecuted(object sender, EventArgs e)
        {
            this.RefreshBoundControls(this, System.EventArgs.Empty);
            RefreshGraph(this.cfdcHeadFlow.CollectionDomainFieldDefinition.EditorModel.Position);
            this.cfdcHeadFlow.ForceRefreshBindings();
        }
        #endregion

        #region Windows Forms Designer generated code
        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on explicit disposal; base disposal always
            // runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while each control is created, configured from resources and wired
        /// to its event handlers. It is resumed from the inner containers outward at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VortexValveEditorForm));
            this.splitContainerVertical = new System.Windows.Forms.SplitContainer();
            this.supportElementListViewControlVortexValves = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.buttonFocus = new System.Windows.Forms.Button();
            this.tabControlVortexValve = new System.Windows.Forms.TabControl();
            this.tabPageVortexValve = new System.Windows.Forms.TabPage();
            this.panelRight = new System.Windows.Forms.SplitContainer();
            this.cfdcHeadFlow = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarHeadFlowCurve = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.lineChartControlHeadFlowCurve = new Syrofen.StormSewer.Forms.Components.Hydraulics.AfterDrawLineChartControl();
            this.tabPageNotes = new System.Windows.Forms.TabPage();
            this.notesFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.notesPanel = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlWebsite = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlManufacturer = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageLibrary = new System.Windows.Forms.TabPage();
            this.listViewControlLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.splitContainerVertical.Panel1.SuspendLayout();
            this.splitContainerVertical.Panel2.SuspendLayout();
            this.splitContainerVertical.SuspendLayout();
            this.tabControlVortexValve.SuspendLayout();
            this.tabPageVortexValve.SuspendLayout();
            this.panelRight.Panel1.SuspendLayout();
            this.panelRight.Panel2.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.toolBarHeadFlowCurve.SuspendLayout();
            this.tabPageNotes.SuspendLayout();
            this.notesPanel.SuspendLayout();
            this.tabPageLibrary.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerVertical
            // 
            resources.ApplyResources(this.splitContainerVertical, "splitContainerVertical");
            this.splitContainerVertical.Name = "splitContainerVertical";
            // 
            // splitContainerVertical.Panel1
            // 
            this.splitContainerVertical.Panel1.Controls.Add(this.supportElementListViewControlVortexValves);
            this.splitContainerVertical.Panel1.Controls.Add(this.buttonFocus);
            // 
            // splitContainerVertical.Panel2
            // 
            this.splitContainerVertical.Panel2.Controls.Add(this.tabControlVortexValve);
            // 
            // supportElementListViewControlVortexValves
            // 
            this.supportElementListViewControlVortexValves.CanEditDelegate = null;
            this.supportElementListViewControlVortexValves.ClearContextMenu = true;
            resources.ApplyResources(this.supportElementListViewControlVortexValves, "supportElementListViewControlVortexValves");
            this.supportElementListViewControlVortexValves.SyrofenContainerControlModel = null;
            this.supportElementListViewControlVortexValves.IsDuplicable = true;
            this.supportElementListViewControlVortexValves.IsEditable = false;
            this.supportElementListViewControlVortexValves.IsGraphable = false;
            this.supportElementListViewControlVortexValves.IsReportable = true;
            this.supportElementListViewControlVortexValves.IsSynchronizableObject = true;
            this.supportElementListViewControlVortexValves.Name = "supportElementListViewControlVortexValves";
            this.supportElementListViewControlVortexValves.SupportsBatchLibraryImport = false;
            this.supportElementListViewControlVortexValves.SupportsComputations = false;
            this.supportElementListViewControlVortexValves.SupportsHelpButton = true;
            this.supportElementListViewControlVortexValves.SupportsImport = false;
            this.supportElementListViewControlVortexValves.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.supportElementListViewControlVortexValves_PositionChanged);
            this.supportElementListViewControlVortexValves.ToolbarClicked += new System.EventHandler(this.supportElementListViewControlVortexValves_ToolbarClicked);
            this.supportElementListViewControlVortexValves.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.supportElementListViewControlVortexValves_ItemsChanged);
            this.supportElementListViewControlVortexValves.NewClicked += new System.EventHandler(this.supportElementListViewControlVortexValves_NewClicked);
            this.supportElementListViewControlVortexValves.SynchronizationExecuted += new System.EventHandler(this.supportElementListViewControlVortexValves_SynchronizationExecuted);
            // 
            // buttonFocus
            // 
            resources.ApplyResources(this.buttonFocus, "buttonFocus");
            this.buttonFocus.Name = "buttonFocus";
            this.buttonFocus.UseVisualStyleBackColor = true;
            // 
            // tabControlVortexValve
            // 
            this.tabControlVortexValve.Controls.Add(this.tabPageVortexValve);
            this.tabControlVortexValve.Controls.Add(this.tabPageNotes);
            this.tabControlVortexValve.Controls.Add(this.tabPageLibrary);
            resources.ApplyResources(this.tabControlVortexValve, "tabControlVortexValve");
            this.tabControlVortexValve.Name = "tabControlVortexValve";
            this.tabControlVortexValve.SelectedIndex = 0;
            // 
            // tabPageVortexValve
            // 
            this.tabPageVortexValve.Controls.Add(this.panelRight);
            resources.ApplyResources(this.tabPageVortexValve, "tabPageVortexValve");
            this.tabPageVortexValve.Name = "tabPageVortexValve";
            // 
            // panelRight
            // 
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            // 
            // panelRight.Panel1
            // 
            this.panelRight.Panel1.Controls.Add(this.cfdcHeadFlow);
            this.panelRight.Panel1.Controls.Add(this.toolBarHeadFlowCurve);
            // 
            // panelRight.Panel2
            // 
            this.panelRight.Panel2.Controls.Add(this.lineChartControlHeadFlowCurve);
            // 
            // cfdcHeadFlow
            // 
            this.cfdcHeadFlow.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.cfdcHeadFlow, "cfdcHeadFlow");
            this.cfdcHeadFlow.Name = "cfdcHeadFlow";
            this.cfdcHeadFlow.NoCollectionDisplayText = "<No Collection>";
            this.cfdcHeadFlow.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.cfdcHeadFlow_ItemsChanged);
            this.cfdcHeadFlow.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.cfdcHeadFlow_PositionChanged);
            // 
            // toolBarHeadFlowCurve
            // 
            this.toolBarHeadFlowCurve.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolBarHeadFlowCurve.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete});
            resources.ApplyResources(this.toolBarHeadFlowCurve, "toolBarHeadFlowCurve");
            this.toolBarHeadFlowCurve.Name = "toolBarHeadFlowCurve";
            this.toolBarHeadFlowCurve.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // lineChartControlHeadFlowCurve
            // 
            this.lineChartControlHeadFlowCurve.AllowZoomAndScrollAndDrags = true;
            this.lineChartControlHeadFlowCurve.ClearSeriesOnInitialization = false;
            resources.ApplyResources(this.lineChartControlHeadFlowCurve, "lineChartControlHeadFlowCurve");
            this.lineChartControlHeadFlowCurve.FactorySettingsStream = null;
            this.lineChartControlHeadFlowCurve.GraphModel = null;
            this.lineChartControlHeadFlowCurve.IsComponentGraph = true;
            this.lineChartControlHeadFlowCurve.IsDetailedLabels = false;
            this.lineChartControlHeadFlowCurve.IsLegendVisible = true;
            this.lineChartControlHeadFlowCurve.IsStepWiseFormat = false;
            this.lineChartControlHeadFlowCurve.IsVerticalAxisAlwaysAboveZero = false;
            this.lineChartControlHeadFlowCurve.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
            this.lineChartControlHeadFlowCurve.MergeChart = false;
            this.lineChartControlHeadFlowCurve.Name = "lineChartControlHeadFlowCurve";
            this.lineChartControlHeadFlowCurve.OverrideUserSettings = false;
            this.lineChartControlHeadFlowCurve.SettingsStream = null;
            // 
            // tabPageNotes
            // 
            this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControl);
            this.tabPageNotes.Controls.Add(this.notesPanel);
            resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
            this.tabPageNotes.Name = "tabPageNotes";
            // 
            // notesFieldDefinitionControl
            // 
            resources.ApplyResources(this.notesFieldDefinitionControl, "notesFieldDefinitionControl");
            this.notesFieldDefinitionControl.FieldDefinition = null;
            this.notesFieldDefinitionControl.Name = "notesFieldDefinitionControl";
            // 
            // notesPanel
            // 
            this.notesPanel.BackColor = System.Drawing.SystemColors.Control;
            this.notesPanel.Controls.Add(this.fieldDefinitionControlWebsite);
            this.notesPanel.Controls.Add(this.fieldDefinitionControlManufacturer);
            resources.ApplyResources(this.notesPanel, "notesPanel");
            this.notesPanel.Name = "notesPanel";
            // 
            // fieldDefinitionControlWebsite
            // 
            resources.ApplyResources(this.fieldDefinitionControlWebsite, "fieldDefinitionControlWebsite");
            this.fieldDefinitionControlWebsite.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlWebsite.FieldDefinition = null;
            this.fieldDefinitionControlWebsite.FieldDefinitionName = null;
            this.fieldDefinitionControlWebsite.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlWebsite.Name = "fieldDefinitionControlWebsite";
            this.fieldDefinitionControlWebsite.ReadOnlyDelegate = null;
            this.fieldDefinitionControlWebsite.StandardCheckBox = false;
            this.fieldDefinitionControlWebsite.TabStop = false;
            this.fieldDefinitionControlWebsite.UnitWidth = 0;
            // 
            // fieldDefinitionControlManufacturer
            // 
            resources.ApplyResources(this.fieldDefinitionControlManufacturer, "fieldDefinitionControlManufacturer");
            this.fieldDefinitionControlManufacturer.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlManufacturer.FieldDefinition = null;
            this.fieldDefinitionControlManufacturer.FieldDefinitionName = null;
            this.fieldDefinitionControlManufacturer.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlManufacturer.Name = "fieldDefinitionControlManufacturer";
            this.fieldDefinitionControlManufacturer.ReadOnlyDelegate = null;
            this.fieldDefinitionControlManufacturer.StandardCheckBox = false;
            this.fieldDefinitionControlManufacturer.TabStop = false;
            this.fieldDefinitionControlManufacturer.UnitWidth = 0;
            // 
            // tabPageLibrary
            // 
            this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
            resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
            this.tabPageLibrary.Name = "tabPageLibrary";
            // 
            // listViewControlLibrary
            // 
            this.listViewControlLibrary.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlLibrary, "listViewControlLibrary");
            this.listViewControlLibrary.ListViewLargeImageList = null;
            this.listViewControlLibrary.ListViewModel = null;
            this.listViewControlLibrary.ListViewSmallImageList = null;
            this.listViewControlLibrary.Name = "listViewControlLibrary";
            this.listViewControlLibrary.OverrideDoubleClick = false;
            // 
            // VortexValveEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerVertical);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VortexValveEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.splitContainerVertical.Panel1.ResumeLayout(false);
            this.splitContainerVertical.Panel2.ResumeLayout(false);
            this.splitContainerVertical.ResumeLayout(false);
            this.tabControlVortexValve.ResumeLayout(false);
            this.tabPageVortexValve.ResumeLayout(false);
            this.panelRight.Panel1.ResumeLayout(false);
            this.panelRight.Panel1.PerformLayout();
            this.panelRight.Panel2.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.toolBarHeadFlowCurve.ResumeLayout(false);
            this.toolBarHeadFlowCurve.PerformLayout();
            this.tabPageNotes.ResumeLayout(false);
            this.notesPanel.ResumeLayout(false);
            this.tabPageLibrary.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
