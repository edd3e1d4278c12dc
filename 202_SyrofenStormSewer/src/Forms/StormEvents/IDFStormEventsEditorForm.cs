/*
 * Edits groups of storm events: a tree of event nodes sits on the left, a tab set with input,
 * library and notes pages sits upper right, and a line chart of the curves sits lower right. When
 * a group node is selected, RefreshUI commits the outgoing editor and loads the event into the
 * form model. It then has RefreshActiveControlModelGivenActiveNode pick one of eleven stacked
 * editor controls by node type, and that control becomes ActiveEditorControl. The editors raise
 * GraphRefreshed, which either RefreshGraph or the depth and intensity handlers turn into chart
 * updates. The synchronization handlers set the ForceReload flag around RefreshUI, and closing
 * commits the active editor before calling Ok on the form model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Calculations.Support;
using Syrofen.DesignStandards.Calculations;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Network;
using Syrofen.NetworkBuilder;
using Syrofen.ProjectWiseFacade;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.Components.StormEvents;
using Syrofen.StormSewer.Forms.StormEvents;
using Syrofen.Mapping;

namespace Syrofen.StormSewer.Forms.StormEvents
{
    ///<summary>
    ///IDF Storm Events Editor form.
    ///</summary>
    public class IDFStormEventsEditorForm : SyrofenForm
    {
        #region UI Elements

        /// <summary>
        /// The two buttons are docked by the form itself; the help button gets its help topic in
        /// InitializeBindings.
        /// </summary>
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonHelp;

        private System.Windows.Forms.Panel panelStormEvents;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Splitter splitterVertical;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Panel panelRightTop;
        private System.Windows.Forms.Splitter splitterHorizontal;
        private System.Windows.Forms.Panel panelRightBottom;
        /// <summary>
        /// Single chart shared by every editor type; each redraw replaces its GraphModel rather
        /// than adding to it.
        /// </summary>
        protected Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl lineChartControlIDFCurves;

        private Syrofen.StormSewer.Components.StormEvents.IDFTableUserControl idfTableUserControl;
        /// <summary>
        /// The tree drives the form: its selection, removal, import, report, commit and
        /// synchronization events are all handled below.
        /// </summary>
        protected Syrofen.StormSewer.Components.StormEvents.IDFStormEventsTreeViewControl idfStormEventsTreeViewControl;
        private Syrofen.StormSewer.Components.StormEvents.IDFHydro35TableUserControl idfHydro35TableUserControl;
        private Syrofen.StormSewer.Components.StormEvents.TableEquationUserControl tableEquationUserControl;
        private Syrofen.StormSewer.Components.StormEvents.IDFCurveEquationUserControl idfCurveEquationUserControl;
        /// <summary>
        /// Editor for log polynomial nodes; the trailing 1 is part of the field name and is used as
        /// is in handlers and properties.
        /// </summary>
        private Syrofen.StormSewer.Components.StormEvents.IDFLogPolynomialEquationUserControl idfLogPolynomialEquationUserControl1;
        protected System.Windows.Forms.TabControl tabControlIDFStormEvents;
        protected Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinition;
        protected System.Windows.Forms.TabPage tabPageIDFInput;
        private System.Windows.Forms.TabPage tabPageLibrary;
        private System.Windows.Forms.TabPage tabPageNotes;
        private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlStormEventGroupLibrary;
        /// <summary>
        /// Not one of the stacked input editors: it sits beside the tab control and is loaded once
        /// with the default form model.
        /// </summary>
        private Syrofen.StormSewer.Components.StormEvents.IDFStormEventUserControl idfStormEventUserControl;
        private Syrofen.StormSewer.Components.StormEvents.DepthStormEventUserControl depthStormEventUserControl;
        private Syrofen.StormSewer.Components.StormEvents.IntensityStormEventUserControl intensityStormEventUserControl;
        private Syrofen.StormSewer.Components.StormEvents.RainFileStormEventUserControl rainFileStormEventUserControl;
        /// <summary>
        /// Editor for UK standard nodes; the matching property is UKStandardIDFUserControl.
        /// </summary>
        private Syrofen.StormSewer.Components.StormEvents.MelrevikUKStandardIDFUserControl ukStandardIDFUserControl;
        /// <summary>
        /// A second IDFTableUserControl instance, used for Australian rainfall nodes; it has no
        /// toolbar and cannot add durations or return periods.
        /// </summary>
        private Syrofen.StormSewer.Components.StormEvents.IDFTableUserControl idfTableUserControlAustralia;
        /// <summary>
        /// Editor for flood estimation nodes; it shares the GraphRefreshed, ReturnEventAdded and
        /// ReturnEventRemoved handlers of other editors.
        /// </summary>
        private Syrofen.StormSewer.Components.StormEvents.FloodEstimationUKUserControl floodEstimationUKUserControl;
        
        #endregion
        
        #region Other class members
        
        /// <summary>
        /// The editor that matches the selected group node, or null when no group is selected;
        /// RefreshUI and RefreshActiveControlModelGivenActiveNode are the only places that change
        /// it.
        /// </summary>
        private Syrofen.StormSewer.Components.StormEvents.IDFStormEventUserControlBase m_activeEditorControl;
        /// <summary>
        /// True only while a synchronization handler is running RefreshUI; RefreshUI then refreshes
        /// an already loaded editor with CommitData turned off.
        /// </summary>
        private bool m_boolForceReload = false;
        /// <summary>
        /// Container created up front so Dispose can release it even if no component was added to
        /// it.
        /// </summary>
        private System.ComponentModel.Container components = new System.ComponentModel.Container();

        #endregion Other class members

        #region Construction/Destruction

        /// <summary>
        /// Create an IDFStormEventsEditorForm.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(MSGroup.Microsoft_Design, MSCheckId.CA1062_ValidateArgumentsOfPublicMethods)]
        public IDFStormEventsEditorForm()
            : base()
        {
        }

        /// <summary>
        /// Create an IDFStormEventsEditorForm using the specified form model.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="1")]
        public IDFStormEventsEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            // Controls must exist before the model gets this form as its message handler, because
            // the handler can be used once it is registered.
            InitializeComponent();

            // A null model skips handler registration; any model that is not an
            // IDFStormEventsEditorFormModel makes the cast below throw InvalidCastException.
            if (formModel != null)
            {
                IDFStormEventsEditorFormModel idfStormEventsEditorFormModel = (IDFStormEventsEditorFormModel)formModel;
                idfStormEventsEditorFormModel.SetMessageHandler(this);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on the explicit Dispose path, never from the
            // finalizer path where disposing is false.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // The base form is disposed on both paths, after this form's own container.
            base.Dispose(disposing);
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Builds the layout. panelStormEvents holds the left tree panel, a vertical splitter and
        /// the right panel, and the right panel splits into the tab area above and the chart below.
        /// All eleven input editors are stacked on the input tab, and only the active one is made
        /// visible at run time. Layout is suspended while children are added and resumed at the
        /// end, so sizing runs once. Each editor's GraphRefreshed and return event handlers and
        /// every tree event are wired here, and some editors share a handler with another editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(MSGroup.Microsoft_Maintainability, MSCheckId.CA1506_AvoidExcessiveClassCoupling)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(MSGroup.Microsoft_Maintainability, MSCheckId.CA1502_AvoidExcessiveComplexity)]
        protected virtual void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IDFStormEventsEditorForm));
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.panelStormEvents = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelRightBottom = new System.Windows.Forms.Panel();
            this.lineChartControlIDFCurves = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
            this.splitterHorizontal = new System.Windows.Forms.Splitter();
            this.panelRightTop = new System.Windows.Forms.Panel();
            this.tabControlIDFStormEvents = new System.Windows.Forms.TabControl();
            this.tabPageIDFInput = new System.Windows.Forms.TabPage();
            this.floodEstimationUKUserControl = new Syrofen.StormSewer.Components.StormEvents.FloodEstimationUKUserControl();
            this.idfTableUserControlAustralia = new Syrofen.StormSewer.Components.StormEvents.IDFTableUserControl();
            this.ukStandardIDFUserControl = new Syrofen.StormSewer.Components.StormEvents.MelrevikUKStandardIDFUserControl();
            this.rainFileStormEventUserControl = new Syrofen.StormSewer.Components.StormEvents.RainFileStormEventUserControl();
            this.idfLogPolynomialEquationUserControl1 = new Syrofen.StormSewer.Components.StormEvents.IDFLogPolynomialEquationUserControl();
            this.idfCurveEquationUserControl = new Syrofen.StormSewer.Components.StormEvents.IDFCurveEquationUserControl();
            this.tableEquationUserControl = new Syrofen.StormSewer.Components.StormEvents.TableEquationUserControl();
            this.idfHydro35TableUserControl = new Syrofen.StormSewer.Components.StormEvents.IDFHydro35TableUserControl();
            this.depthStormEventUserControl = new Syrofen.StormSewer.Components.StormEvents.DepthStormEventUserControl();
            this.intensityStormEventUserControl = new Syrofen.StormSewer.Components.StormEvents.IntensityStormEventUserControl();
            this.idfTableUserControl = new Syrofen.StormSewer.Components.StormEvents.IDFTableUserControl();
            this.tabPageLibrary = new System.Windows.Forms.TabPage();
            this.listViewControlStormEventGroupLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.tabPageNotes = new System.Windows.Forms.TabPage();
            this.notesFieldDefinition = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.idfStormEventUserControl = new Syrofen.StormSewer.Components.StormEvents.IDFStormEventUserControl();
            this.splitterVertical = new System.Windows.Forms.Splitter();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.idfStormEventsTreeViewControl = new Syrofen.StormSewer.Components.StormEvents.IDFStormEventsTreeViewControl();
            this.panelStormEvents.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelRightBottom.SuspendLayout();
            this.panelRightTop.SuspendLayout();
            this.tabControlIDFStormEvents.SuspendLayout();
            this.tabPageIDFInput.SuspendLayout();
            this.tabPageLibrary.SuspendLayout();
            this.tabPageNotes.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // panelStormEvents
            // 
            resources.ApplyResources(this.panelStormEvents, "panelStormEvents");
            this.panelStormEvents.Controls.Add(this.panelRight);
            this.panelStormEvents.Controls.Add(this.splitterVertical);
            this.panelStormEvents.Controls.Add(this.panelLeft);
            this.panelStormEvents.Name = "panelStormEvents";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelStormEvents, ((bool)(resources.GetObject("panelStormEvents.ShowHelp"))));
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.panelRightBottom);
            this.panelRight.Controls.Add(this.splitterHorizontal);
            this.panelRight.Controls.Add(this.panelRightTop);
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelRight, ((bool)(resources.GetObject("panelRight.ShowHelp"))));
            // 
            // panelRightBottom
            // 
            this.panelRightBottom.Controls.Add(this.lineChartControlIDFCurves);
            resources.ApplyResources(this.panelRightBottom, "panelRightBottom");
            this.panelRightBottom.Name = "panelRightBottom";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelRightBottom, ((bool)(resources.GetObject("panelRightBottom.ShowHelp"))));
            // 
            // lineChartControlIDFCurves
            // 
            this.lineChartControlIDFCurves.AllowOptions = true;
            this.lineChartControlIDFCurves.AllowZoomAndScrollAndDrags = true;
            this.lineChartControlIDFCurves.ClearSeriesOnInitialization = true;
            resources.ApplyResources(this.lineChartControlIDFCurves, "lineChartControlIDFCurves");
            this.lineChartControlIDFCurves.FactorySettingsStream = null;
            this.lineChartControlIDFCurves.GraphModel = null;
            this.lineChartControlIDFCurves.IsAddExtraSpaceToAxis = true;
            this.lineChartControlIDFCurves.IsComponentGraph = true;
            this.lineChartControlIDFCurves.IsDetailedLabels = false;
            this.lineChartControlIDFCurves.IsLegendVisible = true;
            this.lineChartControlIDFCurves.IsStepWiseFormat = false;
            this.lineChartControlIDFCurves.IsVerticalAxisAlwaysAboveZero = true;
            this.lineChartControlIDFCurves.LegendAlignment = Steema.TeeChart.LegendAlignments.Top;
            this.lineChartControlIDFCurves.LegendAlwaysOff = false;
            this.lineChartControlIDFCurves.LoadingDefaultChartOptions = false;
            this.lineChartControlIDFCurves.MergeChart = false;
            this.lineChartControlIDFCurves.Name = "lineChartControlIDFCurves";
            this.lineChartControlIDFCurves.OverrideUserSettings = false;
            this.lineChartControlIDFCurves.SettingsStream = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.lineChartControlIDFCurves, ((bool)(resources.GetObject("lineChartControlIDFCurves.ShowHelp"))));
            this.lineChartControlIDFCurves.SpecifyYAxisLimits = false;
            this.lineChartControlIDFCurves.YAxisMaximum = 0;
            this.lineChartControlIDFCurves.YAxisMinimum = 0;
            // 
            // splitterHorizontal
            // 
            resources.ApplyResources(this.splitterHorizontal, "splitterHorizontal");
            this.splitterHorizontal.Name = "splitterHorizontal";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterHorizontal, ((bool)(resources.GetObject("splitterHorizontal.ShowHelp"))));
            this.splitterHorizontal.TabStop = false;
            // 
            // panelRightTop
            // 
            this.panelRightTop.Controls.Add(this.tabControlIDFStormEvents);
            this.panelRightTop.Controls.Add(this.idfStormEventUserControl);
            resources.ApplyResources(this.panelRightTop, "panelRightTop");
            this.panelRightTop.Name = "panelRightTop";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelRightTop, ((bool)(resources.GetObject("panelRightTop.ShowHelp"))));
            // 
            // tabControlIDFStormEvents
            // 
            this.tabControlIDFStormEvents.Controls.Add(this.tabPageIDFInput);
            this.tabControlIDFStormEvents.Controls.Add(this.tabPageLibrary);
            this.tabControlIDFStormEvents.Controls.Add(this.tabPageNotes);
            resources.ApplyResources(this.tabControlIDFStormEvents, "tabControlIDFStormEvents");
            this.tabControlIDFStormEvents.Name = "tabControlIDFStormEvents";
            this.tabControlIDFStormEvents.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlIDFStormEvents, ((bool)(resources.GetObject("tabControlIDFStormEvents.ShowHelp"))));
            // 
            // tabPageIDFInput
            // 
            this.tabPageIDFInput.Controls.Add(this.floodEstimationUKUserControl);
            this.tabPageIDFInput.Controls.Add(this.idfTableUserControlAustralia);
            this.tabPageIDFInput.Controls.Add(this.ukStandardIDFUserControl);
            this.tabPageIDFInput.Controls.Add(this.rainFileStormEventUserControl);
            this.tabPageIDFInput.Controls.Add(this.idfLogPolynomialEquationUserControl1);
            this.tabPageIDFInput.Controls.Add(this.idfCurveEquationUserControl);
            this.tabPageIDFInput.Controls.Add(this.tableEquationUserControl);
            this.tabPageIDFInput.Controls.Add(this.idfHydro35TableUserControl);
            this.tabPageIDFInput.Controls.Add(this.depthStormEventUserControl);
            this.tabPageIDFInput.Controls.Add(this.intensityStormEventUserControl);
            this.tabPageIDFInput.Controls.Add(this.idfTableUserControl);
            resources.ApplyResources(this.tabPageIDFInput, "tabPageIDFInput");
            this.tabPageIDFInput.Name = "tabPageIDFInput";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageIDFInput, ((bool)(resources.GetObject("tabPageIDFInput.ShowHelp"))));
            // 
            // floodEstimationUKUserControl
            // 
            this.floodEstimationUKUserControl.CommitData = true;
            resources.ApplyResources(this.floodEstimationUKUserControl, "floodEstimationUKUserControl");
            this.floodEstimationUKUserControl.ForceFullRefresh = false;
            this.floodEstimationUKUserControl.SyrofenContainerControlModel = null;
            this.floodEstimationUKUserControl.Name = "floodEstimationUKUserControl";
            this.floodEstimationUKUserControl.RefreshNode = false;
            this.floodEstimationUKUserControl.GraphRefreshed += new Syrofen.StormSewer.Components.StormEvents.GraphRefreshedDelegate(this.tableEquationUserControl_GraphRefreshed);
            this.floodEstimationUKUserControl.ReturnEventAdded += new Syrofen.StormSewer.Components.StormEvents.ReturnEventAddedDelegate(this.idfTableUserControl_ReturnEventAdded);
            this.floodEstimationUKUserControl.ReturnEventRemoved += new System.EventHandler(this.idfTableUserControl_ReturnEventRemoved);
            // 
            // idfTableUserControlAustralia
            // 
            this.idfTableUserControlAustralia.CommitData = true;
            resources.ApplyResources(this.idfTableUserControlAustralia, "idfTableUserControlAustralia");
            this.idfTableUserControlAustralia.ForceFullRefresh = false;
            this.idfTableUserControlAustralia.SyrofenContainerControlModel = null;
            this.idfTableUserControlAustralia.Name = "idfTableUserControlAustralia";
            this.idfTableUserControlAustralia.RefreshNode = false;
            this.idfTableUserControlAustralia.ShowToolbar = false;
            this.idfTableUserControlAustralia.SupportsAddRemoveDurations = false;
            this.idfTableUserControlAustralia.SupportsAddRemoveReturnPeriods = false;
            this.idfTableUserControlAustralia.SupportsRemoveReturnPeriods = true;
            this.idfTableUserControlAustralia.GraphRefreshed += new Syrofen.StormSewer.Components.StormEvents.GraphRefreshedDelegate(this.idfTableUserControl_GraphRefreshed);
            // 
            // ukStandardIDFUserControl
            // 
            this.ukStandardIDFUserControl.CommitData = true;
            resources.ApplyResources(this.ukStandardIDFUserControl, "ukStandardIDFUserControl");
            this.ukStandardIDFUserControl.ForceFullRefresh = false;
            this.ukStandardIDFUserControl.SyrofenContainerControlModel = null;
            this.ukStandardIDFUserControl.Name = "ukStandardIDFUserControl";
            this.ukStandardIDFUserControl.RefreshNode = false;
            this.ukStandardIDFUserControl.GraphRefreshed += new Syrofen.StormSewer.Components.StormEvents.GraphRefreshedDelegate(this.ukStandardIDFUserControl_GraphRefreshed);
            // 
            // rainFileStormEventUserControl
            // 
            this.rainFileStormEventUserControl.CommitData = true;
            resources.ApplyResources(this.rainFileStormEventUserControl, "rainFileStormEventUserControl");
            this.rainFileStormEventUserControl.ForceFullRefresh = false;
            this.rainFileStormEventUserControl.SyrofenContainerControlModel = null;
            this.rainFileStormEventUserControl.Name = "rainFileStormEventUserControl";
            this.rainFileStormEventUserControl.RefreshNode = false;
            this.rainFileStormEventUserControl.GraphRefreshed += new Syrofen.StormSewer.Components.StormEvents.GraphRefreshedDelegate(this.rainFileStormEventUserControl_GraphRefreshed);
            // 
            // idfLogPolynomialEquationUserControl1
            // 
            this.idfLogPolynomialEquationUserControl1.CommitData = true;
            resources.ApplyResources(this.idfLogPolynomialEquationUserControl1, "idfLogPolynomialEquationUserControl1");
            this.idfLogPolynomialEquationUserControl1.ForceFullRefresh = false;
            this.idfLogPolynomialEquationUserControl1.SyrofenContainerControlModel = null;
            this.idfLogPolynomialEquationUserControl1.Name = "idfLogPolynomialEquationUserControl1";
            this.idfLogPolynomialEquationUserControl1.RefreshNode = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.idfLogPolynomialEquationUserControl1, ((bool)(resources.GetObject("idfLogPolynomialEquationUserControl1.ShowHelp"))));
            this.idfLogPolynomialEquationUserControl1.GraphRefreshed += new Syrofen.StormSewer.Components.StormEvents.GraphRefreshedDelegate(this.idfLogPolynomialEquationUserControl1_GraphRefreshed);
            this.idfLogPolynomialEquationUserControl1.ReturnEventAdded += new Syrofen.StormSewer.Components.StormEvents.ReturnEventAddedDelegate(this.idfLogPolynomialEquationUserControl1_ReturnEventAdded);
            // 
            // idfCurveEquationUserControl
            // 
            this.idfCurveEquationUserControl.CommitData = true;
            resources.ApplyResources(this.idfCurveEquationUserControl, "idfCurveEquationUserControl");
            this.idfCurveEquationUserControl.ForceFullRefresh = false;
            this.idfCurveEquationUserControl.SyrofenContainerControlModel = null;
            this.idfCurveEquationUserControl.Name = "idfCurveEquationUserControl";
            this.idfCurveEquationUserControl.RefreshNode = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.idfCurveEquationUserControl, ((bool)(resources.GetObject("idfCurveEquationUserControl.ShowHelp"))));
            this.idfCurveEquationUserControl.GraphRefreshed += new Syrofen.StormSewer.Components.StormEvents.GraphRefreshedDelegate(this.idfCurveEquationUserControl_GraphRefreshed);
            // 
            // tableEquationUserControl
            // 
            this.tableEquationUserControl.CommitData = true;
            resources.ApplyResources(this.tableEquationUserControl, "tableEquationUserControl");
            this.tableEquationUserControl.ForceFullRefresh = false;
            this.tableEquationUserControl.SyrofenContainerControlModel = null;
            this.tableEquationUserControl.Name = "tableEquationUserControl";
            this.tableEquationUserControl.RefreshNode = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.tableEquationUserControl, ((bool)(resources.GetObject("tableEquationUserControl.ShowHelp"))));
            this.tableEquationUserControl.GraphRefreshed += new Syrofen.StormSewer.Components.StormEvents.GraphRefreshedDelegate(this.tableEquationUserControl_GraphRefreshed);
            // 
            // idfHydro35TableUserControl
            // 
            this.idfHydro35TableUserControl.CommitData = true;
            resources.ApplyResources(this.idfHydro35TableUserControl, "idfHydro35TableUserControl");
            this.idfHydro35TableUserControl.ForceFullRefresh = false;
            this.idfHydro35TableUserControl.SyrofenContainerControlModel = null;
            this.idfHydro35TableUserControl.Name = "idfHydro35TableUserControl";
            this.idfHydro35TableUserControl.RefreshNode = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.idfHydro35TableUserControl, ((bool)(resources.GetObject("idfHydro35TableUserControl.ShowHelp"))));
            this.idfHydro35TableUserControl.GraphRefreshed += new Syrofen.StormSewer.Components.StormEvents.GraphRefreshedDelegate(this.idfHydro35TableUserControl_GraphRefreshed);
            // 
            // depthStormEventUserControl
            // 
            this.depthStormEventUserControl.CommitData = true;
            resources.ApplyResources(this.depthStormEventUserControl, "depthStormEventUserControl");
            this.depthStormEventUserControl.ForceFullRefresh = false;
            this.depthStormEventUserControl.SyrofenContainerControlModel = null;
            this.depthStormEventUserControl.Name = "depthStormEventUserControl";
            this.depthStormEventUserControl.RefreshNode = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.depthStormEventUserControl, ((bool)(resources.GetObject("depthStormEventUserControl.ShowHelp"))));
            this.depthStormEventUserControl.GraphRefreshed += new Syrofen.StormSewer.Components.StormEvents.GraphRefreshedDelegate(this.depthStormEventUserControl_GraphRefreshed);
            this.depthStormEventUserControl.ReturnEventAdded += new Syrofen.StormSewer.Components.StormEvents.ReturnEventAddedDelegate(this.depthStormEventUserControl_ReturnEventAdded);
            this.depthStormEventUserControl.ReturnEventRemoved += new System.EventHandler(this.depthStormEventUserControl_ReturnEventRemoved);
            // 
            // intensityStormEventUserControl
            // 
            this.intensityStormEventUserControl.CommitData = true;
            resources.ApplyResources(this.intensityStormEventUserControl, "intensityStormEventUserControl");
            this.intensityStormEventUserControl.ForceFullRefresh = false;
            this.intensityStormEventUserControl.SyrofenContainerControlModel = null;
            this.intensityStormEventUserControl.Name = "intensityStormEventUserControl";
            this.intensityStormEventUserControl.RefreshNode = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.intensityStormEventUserControl, ((bool)(resources.GetObject("intensityStormEventUserControl.ShowHelp"))));
            this.intensityStormEventUserControl.GraphRefreshed += new Syrofen.StormSewer.Components.StormEvents.GraphRefreshedDelegate(this.intensityStormEventUserControl_GraphRefreshed);
            this.intensityStormEventUserControl.ReturnEventAdded += new Syrofen.StormSewer.Components.StormEvents.ReturnEventAddedDelegate(this.intensityStormEventUserControl_ReturnEventAdded);
            this.intensityStormEventUserControl.ReturnEventRemoved += new System.EventHandler(this.intensityStormEventUserControl_ReturnEventRemoved);
            // 
            // idfTableUserControl
            // 
            this.idfTableUserControl.CommitData = true;
            resources.ApplyResources(this.idfTableUserControl, "idfTableUserControl");
            this.idfTableUserControl.ForceFullRefresh = false;
            this.idfTableUserControl.SyrofenContainerControlModel = null;
            this.idfTableUserControl.Name = "idfTableUserControl";
            this.idfTableUserControl.RefreshNode = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.idfTableUserControl, ((bool)(resources.GetObject("idfTableUserControl.ShowHelp"))));
            this.idfTableUserControl.ShowToolbar = true;
            this.idfTableUserControl.SupportsAddRemoveDurations = true;
            this.idfTableUserControl.SupportsAddRemoveReturnPeriods = true;
            this.idfTableUserControl.SupportsRemoveReturnPeriods = true;
            this.idfTableUserControl.UIRefreshed += new System.EventHandler(this.idfTableUserControl_UIRefreshed);
            this.idfTableUserControl.GraphRefreshed += new Syrofen.StormSewer.Components.StormEvents.GraphRefreshedDelegate(this.idfTableUserControl_GraphRefreshed);
            this.idfTableUserControl.ReturnEventAdded += new Syrofen.StormSewer.Components.StormEvents.ReturnEventAddedDelegate(this.idfTableUserControl_ReturnEventAdded);
            this.idfTableUserControl.ReturnEventRemoved += new System.EventHandler(this.idfTableUserControl_ReturnEventRemoved);
            // 
            // tabPageLibrary
            // 
            this.tabPageLibrary.Controls.Add(this.listViewControlStormEventGroupLibrary);
            resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
            this.tabPageLibrary.Name = "tabPageLibrary";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageLibrary, ((bool)(resources.GetObject("tabPageLibrary.ShowHelp"))));
            // 
            // listViewControlStormEventGroupLibrary
            // 
            this.listViewControlStormEventGroupLibrary.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlStormEventGroupLibrary.CanEditDelegate = null;
            resources.ApplyResources(this.listViewControlStormEventGroupLibrary, "listViewControlStormEventGroupLibrary");
            this.listViewControlStormEventGroupLibrary.IncludeEditContextMenuItem = true;
            this.listViewControlStormEventGroupLibrary.ListViewLargeImageList = null;
            this.listViewControlStormEventGroupLibrary.ListViewModel = null;
            this.listViewControlStormEventGroupLibrary.ListViewSmallImageList = null;
            this.listViewControlStormEventGroupLibrary.Name = "listViewControlStormEventGroupLibrary";
            this.listViewControlStormEventGroupLibrary.OverrideDoubleClick = false;
            this.listViewControlStormEventGroupLibrary.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlStormEventGroupLibrary, ((bool)(resources.GetObject("listViewControlStormEventGroupLibrary.ShowHelp"))));
            // 
            // tabPageNotes
            // 
            this.tabPageNotes.Controls.Add(this.notesFieldDefinition);
            resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
            this.tabPageNotes.Name = "tabPageNotes";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNotes, ((bool)(resources.GetObject("tabPageNotes.ShowHelp"))));
            // 
            // notesFieldDefinition
            // 
            resources.ApplyResources(this.notesFieldDefinition, "notesFieldDefinition");
            this.notesFieldDefinition.FieldDefinition = null;
            this.notesFieldDefinition.Name = "notesFieldDefinition";
            this.notesFieldDefinition.NotesLabel = "<label>";
            this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinition, ((bool)(resources.GetObject("notesFieldDefinition.ShowHelp"))));
            // 
            // idfStormEventUserControl
            // 
            this.idfStormEventUserControl.CommitData = true;
            resources.ApplyResources(this.idfStormEventUserControl, "idfStormEventUserControl");
            this.idfStormEventUserControl.ForceFullRefresh = false;
            this.idfStormEventUserControl.SyrofenContainerControlModel = null;
            this.idfStormEventUserControl.Name = "idfStormEventUserControl";
            this.idfStormEventUserControl.RefreshNode = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.idfStormEventUserControl, ((bool)(resources.GetObject("idfStormEventUserControl.ShowHelp"))));
            // 
            // splitterVertical
            // 
            resources.ApplyResources(this.splitterVertical, "splitterVertical");
            this.splitterVertical.Name = "splitterVertical";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterVertical, ((bool)(resources.GetObject("splitterVertical.ShowHelp"))));
            this.splitterVertical.TabStop = false;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.idfStormEventsTreeViewControl);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelLeft, ((bool)(resources.GetObject("panelLeft.ShowHelp"))));
            // 
            // idfStormEventsTreeViewControl
            // 
            resources.ApplyResources(this.idfStormEventsTreeViewControl, "idfStormEventsTreeViewControl");
            this.idfStormEventsTreeViewControl.SyrofenContainerControlModel = null;
            this.idfStormEventsTreeViewControl.Name = "idfStormEventsTreeViewControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.idfStormEventsTreeViewControl, ((bool)(resources.GetObject("idfStormEventsTreeViewControl.ShowHelp"))));
            this.idfStormEventsTreeViewControl.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.idfStormEventsTreeViewControl1_TreeNodeSelectionChanged);
            this.idfStormEventsTreeViewControl.TreeNodeRemoved += new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(this.idfStormEventsTreeViewControl_TreeNodeRemoved);
            this.idfStormEventsTreeViewControl.TreeNodeReported += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.idfStormEventsTreeViewControl_TreeNodeReported);
            this.idfStormEventsTreeViewControl.HasResults += new Syrofen.StormSewer.Components.StormEvents.HasResultsDelegate(this.idfStormEventsTreeViewControl_HasResults);
            this.idfStormEventsTreeViewControl.BeforeSynchronization += new Syrofen.StormSewer.Support.StormEvents.BeforeSynchronizationDelegate(this.idfStormEventsTreeViewControl_BeforeSynchronization);
            this.idfStormEventsTreeViewControl.AfterSynchronization += new System.EventHandler(this.idfStormEventsTreeViewControl_AfterSynchronization);
            this.idfStormEventsTreeViewControl.SynchronizationCompleted += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.idfStormEventsTreeViewControl_SynchronizationCompleted);
            this.idfStormEventsTreeViewControl.TreeNodeImported += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.idfStormEventsTreeViewControl_TreeNodeImported);
            this.idfStormEventsTreeViewControl.TreeNodeCommitRequested += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.idfStormEventsTreeViewControl_TreeNodeCommitRequested);
            this.idfStormEventsTreeViewControl.ToolbarClicked += new System.EventHandler(this.idfStormEventsTreeViewControl_ToolbarClicked);
            // 
            // IDFStormEventsEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelStormEvents);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IDFStormEventsEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.panelStormEvents.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelRightBottom.ResumeLayout(false);
            this.panelRightTop.ResumeLayout(false);
            this.tabControlIDFStormEvents.ResumeLayout(false);
            this.tabPageIDFInput.ResumeLayout(false);
            this.tabPageLibrary.ResumeLayout(false);
            this.tabPageNotes.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        
        /// <summary>
        /// Binds the form's pieces to the form model once the model is available: the notes field,
        /// the tree, the library list and the default event control.
        /// </summary>
        protected override void InitializeBindings()
        {
            //Notes Feild
            notesFieldDefinition.FieldDefinition = IDFStormEventsEditorFormModel.StormEventGroupEditorModel.BindingFieldDefinitionNamed("Notes");

            // The tree is loaded with its own control model; selecting a node in it is what later
            // drives RefreshUI.
            this.idfStormEventsTreeViewControl.LoadUserControl(IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel);
            
            // The null check keeps the list view from being rebound when bindings run more than
            // once; RefreshBoundControls uses the same guard.
            if (listViewControlStormEventGroupLibrary.ListViewModel == null)
            {
                listViewControlStormEventGroupLibrary.ListViewModel = IDFStormEventsEditorFormModel.StormEventGroupEditorModel.SynchronizationDetails;
                listViewControlStormEventGroupLibrary.BindToListViewModel();
            }

            // This control is loaded once with the default form model and kept visible for the
            // life of the form, unlike the stacked input editors.
            this.idfStormEventUserControl.LoadUserControl(IDFStormEventsEditorFormModel.DefaultFormModel);
            this.idfStormEventUserControl.Visible = true;

            // Attaches context help to the help button under the given topic identifier.
            base.InitializeHelpEx(this.buttonHelp, "45007");
        }

        /// <summary>
        /// Both handlers keep the notes and library list in step with the storm event group model;
        /// ItemsChanged also marks the form model dirty.
        /// </summary>
        protected override void InitializeEvents()
        {
            IDFStormEventsEditorFormModel.StormEventGroupEditorModel.PositionChanged += StormEventGroupEditorModel_PositionChanged;
            IDFStormEventsEditorFormModel.StormEventGroupEditorModel.ItemsChanged += StormEventGroupEditorModel_ItemsChanged;
        }

        /// <summary>
        /// Removes exactly the two handlers added in InitializeEvents, so the form model keeps no
        /// reference to this form's methods afterwards.
        /// </summary>
        protected override void DisposeEvents()
        {
            IDFStormEventsEditorFormModel.StormEventGroupEditorModel.PositionChanged -= StormEventGroupEditorModel_PositionChanged;
            IDFStormEventsEditorFormModel.StormEventGroupEditorModel.ItemsChanged -= StormEventGroupEditorModel_ItemsChanged;
        }

        /// <summary>
        /// Each text comes from TextManager under the control's key; for each tab page the same key
        /// supplies both the caption and the tooltip.
        /// </summary>
        protected override void InitializeText()
        {
            this.Text = TextManager.Current[this.Name, new string[0]];
            
            this.buttonClose.Text = TextManager.Current["buttonClose", new string[0]];
            this.buttonHelp.Text = TextManager.Current["buttonHelp", new string[0]];

            this.tabPageIDFInput.ToolTipText = TextManager.Current["tabPageIDFInput", new string[0]];
            this.tabPageIDFInput.Text = TextManager.Current["tabPageIDFInput", new string[0]];
            this.tabPageLibrary.ToolTipText = TextManager.Current["tabPageLibrary", new string[0]];
            this.tabPageLibrary.Text = TextManager.Current["tabPageLibrary", new string[0]];
            this.tabPageNotes.ToolTipText = TextManager.Current["tabPageNotes", new string[0]];
            this.tabPageNotes.Text = TextManager.Current["tabPageNotes", new string[0]];
        }

        /// <summary>
        /// Zooming and panning are turned off here even though the designer enabled zoom, scroll
        /// and drag on the chart control.
        /// </summary>
        protected override void InitializeVisually()
        {
            this.Icon = (Icon)GraphicResourceManager.Current["rainfallcurve"];
            this.lineChartControlIDFCurves.Chart.Zoom.Allow = false;
            this.lineChartControlIDFCurves.Chart.Panning.Allow = Steema.TeeChart.ScrollModes.None;
        }

        /// <summary>
        /// Lazily binds the notes field and library list if InitializeBindings has not yet done so,
        /// then refreshes the library list. The cast throws if the list view holds any model other
        /// than SynchronizationDetailListViewEditorModel.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            if (notesFieldDefinition.FieldDefinition == null)
            {
                notesFieldDefinition.FieldDefinition = IDFStormEventsEditorFormModel.StormEventGroupEditorModel.BindingFieldDefinitionNamed("Notes");
            }
            if (listViewControlStormEventGroupLibrary.ListViewModel == null)
            {
                listViewControlStormEventGroupLibrary.ListViewModel = IDFStormEventsEditorFormModel.StormEventGroupEditorModel.SynchronizationDetails;
                listViewControlStormEventGroupLibrary.BindToListViewModel();
            }

            ((SynchronizationDetailListViewEditorModel)listViewControlStormEventGroupLibrary.ListViewModel).Refresh();
            // Any exception from refreshing the notes controls is traced at informational level
            // and swallowed, so a notes failure never stops the rest of the UI refresh.
            try
            {
                notesFieldDefinition.RefreshControls();
            }
            catch (Exception exc)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "RefreshBoundControls", exc);
            }
        }

        /// <summary>
        /// Reads the tree's current selection and refreshes it; the cast throws if the selection is
        /// not an IDFStormEventTreeNodeModelBase.
        /// </summary>
        protected void RefreshSelectedNode()
        {
            IDFStormEventTreeNodeModelBase node = (IDFStormEventTreeNodeModelBase)IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.SelectedNodeModel;
            RefreshSelectedNode(node);
        }

        #endregion Initialization
        
        #region Properties
        
        /// <summary>
        /// The protected properties expose the stacked editors and the tree to derived forms, which
        /// can override RefreshActiveControlModelGivenActiveNode.
        /// </summary>
        protected IDFTableUserControl IDFTableUserControl
        {
            get { return idfTableUserControl; }
        }
        
        protected Syrofen.StormSewer.Components.StormEvents.IDFStormEventsTreeViewControl IDFStormEventsTreeViewControl
        {
          get { return idfStormEventsTreeViewControl; }
        }

        protected MelrevikUKStandardIDFUserControl UKStandardIDFUserControl
        {
            get { return ukStandardIDFUserControl; }
        }

        protected IDFHydro35TableUserControl IDFHydro35TableUserControl
        {
            get { return idfHydro35TableUserControl; }
        }

        protected TableEquationUserControl TableEquationUserControl
        {
            get { return tableEquationUserControl; }
        }

        protected IDFCurveEquationUserControl IDFCurveEquationUserControl
        {
            get { return idfCurveEquationUserControl; }
        }

        protected IDFLogPolynomialEquationUserControl IDFLogPolynomialEquationUserControl
        {
            get { return idfLogPolynomialEquationUserControl1; }
        }

        /// <summary>
        /// Casts FormModel on every access, so every use throws if the form was built with a model
        /// of another type.
        /// </summary>
        protected IDFStormEventsEditorFormModel IDFStormEventsEditorFormModel
        {
            get { return (IDFStormEventsEditorFormModel)FormModel; }
        }

        protected DepthStormEventUserControl DepthStormEventUserControl
        {
            get { return depthStormEventUserControl; }
        }

        protected IntensityStormEventUserControl IntensityStormEventUserControl
        {
            get { return intensityStormEventUserControl; }
        }

        /// <summary>
        /// Returns the rain file editor; the property name and the field name differ.
        /// </summary>
        protected RainFileStormEventUserControl RainfallStormEventUserControl
        {
            get { return rainFileStormEventUserControl; }
        }


        /// <summary>
        /// Set only by RefreshUI and RefreshActiveControlModelGivenActiveNode; read by most
        /// handlers below.
        /// </summary>
        protected IDFStormEventUserControlBase ActiveEditorControl
        {
            get { return m_activeEditorControl; }
            set { m_activeEditorControl = value; }
        }

        #endregion Properties
        
        #region UI Delegates

        /// <summary>
        /// Asks the tree editor model to redraw the given node with every change type, so its label
        /// and children reflect edits made in an editor.
        /// </summary>
        private void RefreshSelectedNode(ITreeNodeModel node)
        {
            IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.Refresh(node, TreeNodeChangedType.All);
        }

        /// <summary>
        /// Redraws the chart for a collection sent by an editor. A null collection clears and hides
        /// the chart, and a non-null one builds a new graph model from the form model, the selected
        /// node and the unit indexes. The redraw is skipped when the collection's group type
        /// differs from the selected node's type, unless the collection is a rain file. For
        /// example, if the selected node is Hydro35 and an event arrives with a UKStandard
        /// collection, the chart keeps its old model, but the axis minimum is still reset, the node
        /// is still refreshed if asked and the chart is repainted.
        /// </summary>
        protected void RefreshGraph(IIDFCollectionFieldListManager idfCollection, bool refreshNode, Syrofen.Support.Units.UnitConversionManager.UnitIndex durationUnitIndex, Syrofen.Support.Units.UnitConversionManager.UnitIndex intensityUnitIndex)
        {
            bool shouldUpdateGraph = true;            
            // The chart is shown for any non-null collection, including one whose redraw is then
            // skipped by the type check below.
            if (idfCollection != null)
            {
                this.lineChartControlIDFCurves.Visible = true;

                if (this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.SelectedNodeModel != null)
                {
                    IDFStormEventTreeNodeModelBase idfEventModel = (IDFStormEventTreeNodeModelBase)this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.SelectedNodeModel;
                    // Rain file collections are exempt from the type match and always redraw.
                    if (idfEventModel != null && idfCollection.StormEventGroupType != IDFStormEventTreeNodeType.RainFile && idfEventModel.NodeType != idfCollection.StormEventGroupType)
                    {
                        shouldUpdateGraph = false;
                    }
                }
            }

            // Traces the node flag and unit indexes for each call, including calls whose redraw is
            // skipped.
            TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Informational, this, "RefreshGraph", refreshNode + ", " + durationUnitIndex + ", " + intensityUnitIndex);

            if (shouldUpdateGraph)
            {
                // A non-null collection gets a fresh graph model tied to the currently selected
                // node and the given units.
                if ((idfCollection != null) & shouldUpdateGraph)
                {
                    this.lineChartControlIDFCurves.GraphModel = IDFStormEventsEditorFormModel.NewGraphModel(this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.SelectedNodeModel, idfCollection, durationUnitIndex, intensityUnitIndex);
                    this.lineChartControlIDFCurves.Refresh();
                    // With no series the left axis would scale automatically; pinning its minimum
                    // at zero gives an empty chart a fixed bottom.
                    if (this.lineChartControlIDFCurves.GraphModel.GraphSeriesModels.Count < 1)
                    {
                        this.lineChartControlIDFCurves.Chart.Axes.Left.AutomaticMinimum = false;
                        this.lineChartControlIDFCurves.Chart.Axes.Left.Minimum = 0;
                    }
                }
                else
                {
                    // The null collection path drops the model, clears every series and hides the
                    // chart, which is how RefreshUI blanks it when no group is selected.
                    this.lineChartControlIDFCurves.GraphModel = null;
                    this.lineChartControlIDFCurves.Refresh();
                    this.lineChartControlIDFCurves.Chart.Series.Clear();
                    this.lineChartControlIDFCurves.Visible = false;
                }
                // The white background, plain panel and legend style are reapplied after every
                // redraw.
                this.lineChartControlIDFCurves.Chart.BackColor = Color.White;
                this.lineChartControlIDFCurves.Chart.Panel.Color = Color.White;

                this.lineChartControlIDFCurves.Chart.Panel.Shadow.Visible = false;
                this.lineChartControlIDFCurves.Chart.Panel.Bevel.Inner = Steema.TeeChart.Drawing.BevelStyles.None;
                this.lineChartControlIDFCurves.Chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;

                // The chart header follows the selected node's label, or is blank when nothing is
                // selected.
                IDFStormEventTreeNodeModelBase selectedNode = (IDFStormEventTreeNodeModelBase)this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.SelectedNodeModel;
                if (selectedNode != null)
                {
                    this.lineChartControlIDFCurves.Chart.Header.Text = selectedNode.Label;
                }
                else
                {
                    this.lineChartControlIDFCurves.Chart.Header.Text = string.Empty;
                }
                this.lineChartControlIDFCurves.Chart.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Values;
                this.lineChartControlIDFCurves.Chart.Legend.Alignment = Steema.TeeChart.LegendAlignments.Right;
            }

            // Applied on every call, including calls whose redraw was skipped by the type check.
            this.lineChartControlIDFCurves.Chart.Axes.Left.Minimum = 0;

            // Node refresh happens after the chart work, so the tree reflects any values the
            // editor changed while producing this graph.
            if (refreshNode)
            {
                this.RefreshSelectedNode();
            }

            // A final repaint picks up the axis and header changes made above.
            this.lineChartControlIDFCurves.Refresh();
        }

        /// <summary>
        /// Switches the form to the node in the event. With no group node it hides and unloads
        /// every editor. Otherwise it commits the visible editor, loads the event into the form
        /// model, picks and, if needed, loads the matching editor, then refreshes that editor in
        /// one of three ways depending on whether it was just loaded. The synchronization handlers
        /// also call it, with ForceReload set.
        /// </summary>
        private void RefreshUI(Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
        {
            IDFStormEventTreeNodeModelBase node = (IDFStormEventTreeNodeModelBase)e.Selection;
            // Only group nodes have an editor; a root, any other node type or a null selection is
            // treated as no selection.
            if (!(node is IDFStormEventGroupTreeNodeModel))
            {
                node = null;
            }

            bool justLoaded = false;
            bool shouldCompute = false;
            
            // With no group selected, every stacked editor is hidden and the group model is
            // committed before RefreshStormEvent and RefreshStormEventGroup are called with -1 in
            // place of a node identifier. The chart is then blanked through the null collection
            // path and the tabs are hidden. Bound controls are refreshed both before and after the
            // tabs are hidden.
            if (node == null)
            {
                for (int i = 0; i < this.tabPageIDFInput.Controls.Count; i++)
                {
                    this.tabPageIDFInput.Controls[i].Visible = false;
                }

                this.IDFStormEventsEditorFormModel.StormEventGroupEditorModel.Commit();
                this.IDFStormEventsEditorFormModel.RefreshStormEvent(-1);
                this.IDFStormEventsEditorFormModel.StormEventGroupEditorModel.Commit();
                this.IDFStormEventsEditorFormModel.RefreshStormEventGroup(-1);
                RefreshGraph(null, false, 0, 0);
                RefreshBoundControls(this, EventArgs.Empty);
                this.tabControlIDFStormEvents.Visible = false;
                RefreshBoundControls(this, EventArgs.Empty);

                // The outgoing editor is unloaded, so selecting a node of its type later goes
                // through the first load path in RefreshActiveControlModelGivenActiveNode again.
                if (this.ActiveEditorControl != null)
                {
                    this.ActiveEditorControl.UnloadUserControl();
                }
                this.ActiveEditorControl = null;
                return;
            }
            
            // The outgoing editor's edits are committed before it is hidden and before the form
            // model moves to the new event; an editor that is already hidden is not committed.
            if (this.ActiveEditorControl != null && this.ActiveEditorControl.Visible)
            {
                this.ActiveEditorControl.Commit();
                this.ActiveEditorControl.Visible = false;
            }
            // The form model moves to the new event before any editor refreshes, so editors read
            // the new node's data.
            this.IDFStormEventsEditorFormModel.RefreshStormEvent((int)node.Identifier);
            // A non-null collection object sends RefreshGraph down its drawing branch, so the
            // chart stays visible and gets a model for the new selection instead of being hidden.
            RefreshGraph(new NullIDFCollectionFieldListManager(), false, 0, 0);

            bool refreshNode = false;
            // The picker reports through the ref flags whether the editor was loaded just now,
            // whether it should compute and whether the tree node needs a redraw.
            this.RefreshActiveControlModelGivenActiveNode(node, ref justLoaded, ref shouldCompute, ref refreshNode);

            if (this.ActiveEditorControl != null)
            {
                if (!this.tabControlIDFStormEvents.Visible)
                {
                    this.tabControlIDFStormEvents.Visible = true;
                }
                // An editor that was hidden gets a full refresh when it becomes visible; the flag
                // is cleared again after its refresh.
                if (!this.ActiveEditorControl.Visible)
                {
                    this.ActiveEditorControl.ForceFullRefresh = true;
                    this.ActiveEditorControl.Visible = true;
                }
                // An editor that was already loaded is refreshed with CommitData turned off while
                // ForceReload is set. An editor loaded just now is refreshed without committing
                // only if the chart has no model, and otherwise computes if its type asks for it.
                // For example, a first IdfTable selection with a chart model set by the earlier
                // RefreshGraph call takes neither later branch, because IdfTable never sets
                // shouldCompute, so its only refresh was the one made before LoadUserControl.
                if (!justLoaded)
                {
                    this.ActiveEditorControl.CommitData = !ForceReload;
                    this.ActiveEditorControl.Refresh((int)node.Identifier);
                    this.ActiveEditorControl.ForceFullRefresh = false;
                }
                else if (justLoaded && this.lineChartControlIDFCurves.GraphModel == null)
                {
                    this.ActiveEditorControl.CommitData = false;
                    this.ActiveEditorControl.ForceFullRefresh = false;
                    this.ActiveEditorControl.Refresh((int)node.Identifier);
                }
                else if (justLoaded && this.lineChartControlIDFCurves.GraphModel != null & shouldCompute)
                {
                    this.ActiveEditorControl.Compute();
                }
                // Only the Hydro35, table equation, depth, intensity and rain file types ask for a
                // node refresh, and only on their first load.
                if (refreshNode)
                {
                    this.RefreshSelectedNode();
                }
                // CommitData is always left true after the refresh, whatever value the branches
                // above used.
                this.ActiveEditorControl.CommitData = true;
            }
            RefreshBoundControls(this, EventArgs.Empty);
            this.idfStormEventUserControl.Visible = true;
            this.ActiveEditorControl.ForceFullRefresh = false;
        }

        /// <summary>
        /// Resets the layout so the chart is shown, then sets ActiveEditorControl to the editor for
        /// the node's type. An editor not yet loaded is first refreshed with the node identifier
        /// and then loaded with its control model from the form model, and justLoaded is set.
        /// shouldCompute is set on first load for every type except IdfTable and RainFile. A node
        /// type with no case here leaves ActiveEditorControl unchanged.
        /// </summary>
        protected virtual void RefreshActiveControlModelGivenActiveNode(IDFStormEventTreeNodeModelBase node, ref bool justLoaded, ref bool shouldCompute, ref bool refreshNode)
        {
            // This reset runs before the switch because the rain file case changes the layout;
            // without it, leaving a rain file node would keep the chart hidden.
            this.panelRightTop.Dock = DockStyle.Top;
            this.panelRightBottom.Visible = true;

            switch (node.NodeType)
            {
                case IDFStormEventTreeNodeType.UKStandard:
                    this.ActiveEditorControl = this.ukStandardIDFUserControl;
                    if (!ukStandardIDFUserControl.IsLoaded)
                    {
                        // On first use the refresh with the node identifier comes before
                        // LoadUserControl, and every case below keeps this order.
                        this.ActiveEditorControl.Refresh((int)node.Identifier);
                        ukStandardIDFUserControl.LoadUserControl(IDFStormEventsEditorFormModel.UKStandardUserControlModel);
                        justLoaded = true;
                        shouldCompute = true;
                    }
                    break;

                case IDFStormEventTreeNodeType.AustralianRainfall:
                    this.ActiveEditorControl = this.idfTableUserControlAustralia;
                    if (!idfTableUserControlAustralia.IsLoaded)
                    {
                        this.ActiveEditorControl.Refresh((int)node.Identifier);
                        idfTableUserControlAustralia.LoadUserControl(IDFStormEventsEditorFormModel.AustraliaRainfallIDFUserControlModel);
                        justLoaded = true;
                        shouldCompute = true;
                    }
                    break;

                case IDFStormEventTreeNodeType.FloodEstimationUK:
                    this.ActiveEditorControl = this.floodEstimationUKUserControl;
                    if (!floodEstimationUKUserControl.IsLoaded)
                    {
                        this.ActiveEditorControl.Refresh((int)node.Identifier);
                        floodEstimationUKUserControl.LoadUserControl(IDFStormEventsEditorFormModel.FloodEstimationUKControlModel);
                        justLoaded = true;
                        shouldCompute = true;
                    }
                    break;

                case IDFStormEventTreeNodeType.Hydro35:
                    this.ActiveEditorControl = this.idfHydro35TableUserControl;
                    if (!idfHydro35TableUserControl.IsLoaded)
                    {
                        this.ActiveEditorControl.Refresh((int)node.Identifier);
                        idfHydro35TableUserControl.LoadUserControl(IDFStormEventsEditorFormModel.IDFHydro35UserControlModel);
                        justLoaded = true;
                        shouldCompute = true;
                        refreshNode = true;
                    }
                    break;
                
                case IDFStormEventTreeNodeType.IdfCurveEquation:
                    this.ActiveEditorControl = this.idfCurveEquationUserControl;
                    if (!idfCurveEquationUserControl.IsLoaded)
                    {
                        this.ActiveEditorControl.Refresh((int)node.Identifier);
                        idfCurveEquationUserControl.LoadUserControl(IDFStormEventsEditorFormModel.IDFCurveEquationUserControlModel);
                        justLoaded = true;
                        shouldCompute = true;
                    }
                    break;
                
                case IDFStormEventTreeNodeType.IdfLogPolynomial:
                    this.ActiveEditorControl = this.idfLogPolynomialEquationUserControl1;
                    if (!idfLogPolynomialEquationUserControl1.IsLoaded)
                    {
                        this.ActiveEditorControl.Refresh((int)node.Identifier);
                        idfLogPolynomialEquationUserControl1.LoadUserControl(IDFStormEventsEditorFormModel.IDFLogPolynomialEquationUserControlModel);
                        justLoaded = true;
                        shouldCompute = true;
                    }
                    break;
                
                case IDFStormEventTreeNodeType.IdfTable:
                    this.ActiveEditorControl = this.idfTableUserControl;
                    if (!idfTableUserControl.IsLoaded)
                    {
                        // IdfTable is the only first load that sets neither shouldCompute nor
                        // refreshNode.
                        this.ActiveEditorControl.Refresh((int)node.Identifier);
                        idfTableUserControl.LoadUserControl(IDFStormEventsEditorFormModel.IDFTableUserControlModel);
                        justLoaded = true;
                    }
                    break;
                
                case IDFStormEventTreeNodeType.TableEquation:
                    this.ActiveEditorControl = this.tableEquationUserControl;
                    if (!tableEquationUserControl.IsLoaded)
                    {
                        this.ActiveEditorControl.Refresh((int)node.Identifier);
                        tableEquationUserControl.LoadUserControl(IDFStormEventsEditorFormModel.TableEquationUserControlModel);
                        justLoaded = true;
                        shouldCompute = true;
                        refreshNode = true;
                    }
                    break;
                
                case IDFStormEventTreeNodeType.Depth:
                    this.ActiveEditorControl = this.DepthStormEventUserControl;
                    if (!DepthStormEventUserControl.IsLoaded)
                    {
                        this.ActiveEditorControl.Refresh((int)node.Identifier);
                        DepthStormEventUserControl.LoadUserControl(IDFStormEventsEditorFormModel.DepthStormEventUserControlModel);
                        justLoaded = true;
                        shouldCompute = true;
                        refreshNode = true;
                    }
                    break;

                case IDFStormEventTreeNodeType.Intensity:
                    this.ActiveEditorControl = this.IntensityStormEventUserControl;
                    if (!IntensityStormEventUserControl.IsLoaded)
                    {
                        this.ActiveEditorControl.Refresh((int)node.Identifier);
                        IntensityStormEventUserControl.LoadUserControl(IDFStormEventsEditorFormModel.IntensityStormEventUserControlModel);
                        justLoaded = true;
                        shouldCompute = true;
                        refreshNode = true;
                    }
                    break;

                case IDFStormEventTreeNodeType.RainFile:
                    this.ActiveEditorControl = this.RainfallStormEventUserControl;
                    if (!RainfallStormEventUserControl.IsLoaded)
                    {
                        this.ActiveEditorControl.Refresh((int)node.Identifier);
                        RainfallStormEventUserControl.LoadUserControl(IDFStormEventsEditorFormModel.RainFileUserControlModel);
                        justLoaded = true;
                        refreshNode = true;
                    }

                    // Rain file nodes have no chart: the bottom panel is hidden and the input area
                    // fills the right side. This runs on every rain file selection, not only on
                    // first load.
                    this.panelRightBottom.Visible = false;
                    this.panelRightTop.Dock = DockStyle.Fill;

                    break;
            }
        }

        #endregion UI Delegates
        
        #region Event Handlers
        
        /// <summary>
        /// Set by the synchronization handlers around RefreshUI and always cleared in their finally
        /// blocks.
        /// </summary>
        private bool ForceReload
        {
            get { return m_boolForceReload; }
            set { m_boolForceReload = value; }
        }

        /// <summary>
        /// Moves focus into the outgoing editor and then out of it through Unfocus before RefreshUI
        /// commits that editor.
        /// </summary>
        private void idfStormEventsTreeViewControl1_TreeNodeSelectionChanged(object aobject, Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
        {
            Control currentlyActiveControl = this.ActiveControl;
            if (this.ActiveEditorControl != null)
            {
                this.ActiveEditorControl.Select();
                ActiveEditorControl.Unfocus();
            }
            RefreshUI(e);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Returns a new identifier without adding anything to the tree model; the flood estimation
        /// editor shares this handler.
        /// </summary>
        private Guid idfTableUserControl_ReturnEventAdded(string returnEvent)
        {
            return Guid.NewGuid();
        }
        
        /// <summary>
        /// Parses the return event text as a double with the current culture, adds it to the tree
        /// model and returns the identifier the model assigns. Non-numeric text makes double.Parse
        /// throw FormatException.
        /// </summary>
        private Guid intensityStormEventUserControl_ReturnEventAdded(string returnEvent)
        {
            return this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.AddReturnEvent(double.Parse(returnEvent));
        }

        /// <summary>
        /// Same as the intensity handler: parse with the current culture, add to the tree model,
        /// return the model's identifier.
        /// </summary>
        private Guid depthStormEventUserControl_ReturnEventAdded(string returnEvent)
        {
            return this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.AddReturnEvent(double.Parse(returnEvent));
        }

        /// <summary>
        /// Shared by the flood estimation editor; redraws the selected tree node after a return
        /// event is removed.
        /// </summary>
        private void idfTableUserControl_ReturnEventRemoved(object sender, EventArgs e)
        {
            this.RefreshSelectedNode();
        }

        /// <summary>
        /// Saved form settings are loaded before the base load runs, and the tree selects the
        /// model's chosen element only after the base load.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            base.LoadFormSettings();
            base.SyrofenForm_Load(sender, e);

            this.idfStormEventsTreeViewControl.SelectNodeByID(IDFStormEventsEditorFormModel.SelectedElementId);
        }

        /// <summary>
        /// Closing commits the active editor with CommitData forced true, then clears the tree
        /// selection and calls Ok on the form model. Ok is called even when no editor is active,
        /// and the CancelEventArgs is not checked before these steps.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (ActiveEditorControl != null)
            {
                this.ActiveEditorControl.CommitData = true;
                this.ActiveEditorControl.Commit();
            }

            // The tree selection is cleared before Ok is called on the form model.
            this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.SelectedNodeModel = null;
            this.IDFStormEventsEditorFormModel.Ok();
            
            base.SaveFormSettings();
            base.SyrofenForm_Closing(sender, e);
        }

        /// <summary>
        /// Forwards the event's collection, node flag and unit indexes to RefreshGraph; the
        /// Australian table editor shares this handler.
        /// </summary>
        private void idfTableUserControl_GraphRefreshed(object sender, Syrofen.StormSewer.Support.StormEvents.GraphRefreshedEventArgs e)
        {
            this.RefreshGraph(e.IDFCollection, e.RefreshNode, e.DurationUnitIndex, e.IntensityUnitIndex);
        }

        /// <summary>
        /// Forwards to RefreshGraph exactly as the table handler does.
        /// </summary>
        private void idfHydro35TableUserControl_GraphRefreshed(object sender, Syrofen.StormSewer.Support.StormEvents.GraphRefreshedEventArgs e)
        {
            this.RefreshGraph(e.IDFCollection, e.RefreshNode, e.DurationUnitIndex, e.IntensityUnitIndex);
        }

        /// <summary>
        /// Forwards to RefreshGraph exactly as the table handler does.
        /// </summary>
        private void ukStandardIDFUserControl_GraphRefreshed(object sender, Syrofen.StormSewer.Support.StormEvents.GraphRefreshedEventArgs e)
        {
            this.RefreshGraph(e.IDFCollection, e.RefreshNode, e.DurationUnitIndex, e.IntensityUnitIndex);
        }

        /// <summary>
        /// Forwards to RefreshGraph; the flood estimation editor shares this handler.
        /// </summary>
        private void tableEquationUserControl_GraphRefreshed(object sender, Syrofen.StormSewer.Support.StormEvents.GraphRefreshedEventArgs e)
        {
            this.RefreshGraph(e.IDFCollection, e.RefreshNode, e.DurationUnitIndex, e.IntensityUnitIndex);
        }

        /// <summary>
        /// Forwards to RefreshGraph exactly as the table handler does.
        /// </summary>
        private void idfCurveEquationUserControl_GraphRefreshed(object sender, Syrofen.StormSewer.Support.StormEvents.GraphRefreshedEventArgs e)
        {
            this.RefreshGraph(e.IDFCollection, e.RefreshNode, e.DurationUnitIndex, e.IntensityUnitIndex);
        }

        /// <summary>
        /// Forwards to RefreshGraph exactly as the table handler does.
        /// </summary>
        private void idfLogPolynomialEquationUserControl1_GraphRefreshed(object sender, Syrofen.StormSewer.Support.StormEvents.GraphRefreshedEventArgs e)
        {
            this.RefreshGraph(e.IDFCollection, e.RefreshNode, e.DurationUnitIndex, e.IntensityUnitIndex);
        }

        /// <summary>
        /// Redraws the selected tree node after the depth editor removes a return event.
        /// </summary>
        private void depthStormEventUserControl_ReturnEventRemoved(object sender, EventArgs e)
        {
            this.RefreshSelectedNode();
        }

        /// <summary>
        /// Depth events carry a ready graph model, so this skips RefreshGraph's type check and
        /// NewGraphModel and shows the model directly. A null model clears the series but, unlike
        /// RefreshGraph, leaves the chart visible, and the legend alignment is not changed.
        /// </summary>
        private void depthStormEventUserControl_GraphRefreshed(object sender, Syrofen.StormSewer.Support.StormEvents.GraphRefreshedEventArgs e)
        {
            if (e.GraphModel != null)
            {
                this.lineChartControlIDFCurves.GraphModel = e.GraphModel;
                this.lineChartControlIDFCurves.Refresh();
                // An empty series list pins the left axis at zero, as RefreshGraph does.
                if (this.lineChartControlIDFCurves.GraphModel.GraphSeriesModels.Count < 1)
                {
                    this.lineChartControlIDFCurves.Chart.Axes.Left.AutomaticMinimum = false;
                    this.lineChartControlIDFCurves.Chart.Axes.Left.Minimum = 0;
                }
            }
            else
            {
                this.lineChartControlIDFCurves.GraphModel = null;
                this.lineChartControlIDFCurves.Refresh();
                this.lineChartControlIDFCurves.Chart.Series.Clear();
            }
            this.lineChartControlIDFCurves.Chart.BackColor = Color.White;
            this.lineChartControlIDFCurves.Chart.Panel.Color = Color.White;

            this.lineChartControlIDFCurves.Chart.Panel.Shadow.Visible = false;
            this.lineChartControlIDFCurves.Chart.Panel.Bevel.Inner = Steema.TeeChart.Drawing.BevelStyles.None;
            this.lineChartControlIDFCurves.Chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;

            IDFStormEventTreeNodeModelBase selectedNode = (IDFStormEventTreeNodeModelBase)this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.SelectedNodeModel;
            if (selectedNode != null)
            {
                this.lineChartControlIDFCurves.Chart.Header.Text = selectedNode.Label;
            }
            else
            {
                this.lineChartControlIDFCurves.Chart.Header.Text = string.Empty;
            }
            this.lineChartControlIDFCurves.Chart.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Values;
            
            // The node is redrawn only when the editor asks for it.
            if (e.RefreshNode)
            {
                this.RefreshSelectedNode();
            }
        }

        /// <summary>
        /// Redraws the selected tree node after the intensity editor removes a return event.
        /// </summary>
        private void intensityStormEventUserControl_ReturnEventRemoved(object sender, EventArgs e)
        {
            this.RefreshSelectedNode();
        }

        /// <summary>
        /// Same steps as the depth handler: the event's own graph model is shown directly, a null
        /// model clears the series without hiding the chart, and the node is redrawn only on
        /// request.
        /// </summary>
        private void intensityStormEventUserControl_GraphRefreshed(object sender, Syrofen.StormSewer.Support.StormEvents.GraphRefreshedEventArgs e)
        {
            if (e.GraphModel != null)
            {
                this.lineChartControlIDFCurves.GraphModel = e.GraphModel;
                this.lineChartControlIDFCurves.Refresh();
                if (this.lineChartControlIDFCurves.GraphModel.GraphSeriesModels.Count < 1)
                {
                    this.lineChartControlIDFCurves.Chart.Axes.Left.AutomaticMinimum = false;
                    this.lineChartControlIDFCurves.Chart.Axes.Left.Minimum = 0;
                }
            }
            else
            {
                this.lineChartControlIDFCurves.GraphModel = null;
                this.lineChartControlIDFCurves.Refresh();
                this.lineChartControlIDFCurves.Chart.Series.Clear();
            }
            this.lineChartControlIDFCurves.Chart.BackColor = Color.White;
            this.lineChartControlIDFCurves.Chart.Panel.Color = Color.White;

            this.lineChartControlIDFCurves.Chart.Panel.Shadow.Visible = false;
            this.lineChartControlIDFCurves.Chart.Panel.Bevel.Inner = Steema.TeeChart.Drawing.BevelStyles.None;
            this.lineChartControlIDFCurves.Chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;

            IDFStormEventTreeNodeModelBase selectedNode = (IDFStormEventTreeNodeModelBase)this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.SelectedNodeModel;
            if (selectedNode != null)
            {
                this.lineChartControlIDFCurves.Chart.Header.Text = selectedNode.Label;
            }
            else
            {
                this.lineChartControlIDFCurves.Chart.Header.Text = string.Empty;
            }
            this.lineChartControlIDFCurves.Chart.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Values;
            
            if (e.RefreshNode)
            {
                this.RefreshSelectedNode();
            }
        }

        /// <summary>
        /// Runs after the tree removes a node and works from the selection that remains. If a
        /// non-root node is still selected, an editor is active and the tree still has nodes, that
        /// editor is fully refreshed for the selected node. Otherwise the editors and tabs are
        /// hidden and the group model is committed. With no selection or the root selected, nothing
        /// changes.
        /// </summary>
        private void idfStormEventsTreeViewControl_TreeNodeRemoved(object aobject, Syrofen.Framework.Adapting.TreeNodeRemovedEventArgs e)
        {
            IDFStormEventTreeNodeModelBase node = (IDFStormEventTreeNodeModelBase)this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.SelectedNodeModel;
            if (node != null && !(node is IDFStormEventRootTreeNodeModel))
            {
                if (ActiveEditorControl != null && this.idfStormEventsTreeViewControl.HasNodes())
                {
                    this.ActiveEditorControl.ForceFullRefresh = true;
                    this.ActiveEditorControl.Visible = true;
                    // A non-null collection keeps the chart visible while the editor refreshes for
                    // the newly selected node.
                    this.RefreshGraph(new NullIDFCollectionFieldListManager(), false, 0, 0);                  
                    this.ActiveEditorControl.Refresh((int)node.Identifier);
                    this.ActiveEditorControl.ForceFullRefresh = false;
                }
                else
                {
                    for (int i = 0; i < this.tabPageIDFInput.Controls.Count; i++)
                    {
                        this.tabPageIDFInput.Controls[i].Visible = false;
                    }

                    // Unlike RefreshUI's empty path, only the group is reset with -1, and the
                    // chart gets a non-null collection, so it stays visible rather than hidden.
                    this.IDFStormEventsEditorFormModel.StormEventGroupEditorModel.Commit();
                    this.IDFStormEventsEditorFormModel.RefreshStormEventGroup(-1);
                    RefreshGraph(new NullIDFCollectionFieldListManager(), false, 0, 0);
                    RefreshBoundControls(this,EventArgs.Empty);
                    this.tabControlIDFStormEvents.Visible = false;
                }
            }
        }

        /// <summary>
        /// Builds the report model for a node type from the chart's current graph model and the
        /// active editor's tables, so it assumes ActiveEditorControl matches nodeType. The eight
        /// calculated types need HasResults to be true, while depth, intensity and rain file always
        /// build a report. A type without results, or one with no case, returns null.
        /// </summary>
        protected IReportModel GetReportModelForActiveTreeNode(IDFStormEventTreeNodeType nodeType)
        {
            IReportModel reportModel = null;
            switch (nodeType)
            {                
                case IDFStormEventTreeNodeType.UKStandard:
                    if (this.IDFStormEventsEditorFormModel.UKStandardUserControlModel.HasResults())
                    {
                        reportModel = this.IDFStormEventsEditorFormModel.UKStandardUserControlModel.NewReportModel(this.lineChartControlIDFCurves.GraphModel, this.ActiveEditorControl.ActiveInputTableModel, this.ActiveEditorControl.ActiveTableEditorModel);
                    }
                    break;

                case IDFStormEventTreeNodeType.AustralianRainfall:
                    if (this.IDFStormEventsEditorFormModel.AustraliaRainfallIDFUserControlModel.HasResults())
                    {
                        reportModel = this.IDFStormEventsEditorFormModel.AustraliaRainfallIDFUserControlModel.NewReportModel(this.lineChartControlIDFCurves.GraphModel, this.ActiveEditorControl.ActiveInputTableModel, this.ActiveEditorControl.ActiveTableEditorModel);
                    }
                    break;

                case IDFStormEventTreeNodeType.FloodEstimationUK:
                    if (this.IDFStormEventsEditorFormModel.FloodEstimationUKControlModel.HasResults())
                    {
                        reportModel = this.IDFStormEventsEditorFormModel.FloodEstimationUKControlModel.NewReportModel(this.lineChartControlIDFCurves.GraphModel, this.ActiveEditorControl.ActiveInputTableModel, this.ActiveEditorControl.ActiveTableEditorModel);
                    }
                    break;

                case IDFStormEventTreeNodeType.Hydro35:
                    if (this.IDFStormEventsEditorFormModel.IDFHydro35UserControlModel.HasResults())
                    {
                        reportModel = this.IDFStormEventsEditorFormModel.IDFHydro35UserControlModel.NewReportModel(this.lineChartControlIDFCurves.GraphModel, this.ActiveEditorControl.ActiveInputTableModel, this.ActiveEditorControl.ActiveTableEditorModel);
                    }
                    break;

                case IDFStormEventTreeNodeType.IdfCurveEquation:
                    if (this.IDFStormEventsEditorFormModel.IDFCurveEquationUserControlModel.HasResults())
                    {
                        reportModel = this.IDFStormEventsEditorFormModel.IDFCurveEquationUserControlModel.NewReportModel(this.lineChartControlIDFCurves.GraphModel, this.ActiveEditorControl.ActiveInputTableModel, this.ActiveEditorControl.ActiveTableEditorModel);
                    }
                    break;

                case IDFStormEventTreeNodeType.IdfLogPolynomial:
                    if (this.IDFStormEventsEditorFormModel.IDFLogPolynomialEquationUserControlModel.HasResults())
                    {
                        reportModel = this.IDFStormEventsEditorFormModel.IDFLogPolynomialEquationUserControlModel.NewReportModel(this.lineChartControlIDFCurves.GraphModel, this.ActiveEditorControl.ActiveInputTableModel, this.ActiveEditorControl.ActiveTableEditorModel);
                    }
                    break;

                case IDFStormEventTreeNodeType.IdfTable:
                    if (this.IDFStormEventsEditorFormModel.IDFTableUserControlModel.HasResults())
                    {
                        reportModel = this.IDFStormEventsEditorFormModel.IDFTableUserControlModel.NewReportModel(this.lineChartControlIDFCurves.GraphModel, this.ActiveEditorControl.ActiveInputTableModel, this.ActiveEditorControl.ActiveTableEditorModel);
                    }
                    break;

                case IDFStormEventTreeNodeType.TableEquation:
                    if (this.IDFStormEventsEditorFormModel.TableEquationUserControlModel.HasResults())
                    {
                        reportModel = this.IDFStormEventsEditorFormModel.TableEquationUserControlModel.NewReportModel(this.lineChartControlIDFCurves.GraphModel, this.ActiveEditorControl.ActiveInputTableModel, this.ActiveEditorControl.ActiveTableEditorModel);
                    }
                    break;

                case IDFStormEventTreeNodeType.Depth:
                    // Depth, intensity and rain file reports take only the editor's result table,
                    // not an input table.
                    reportModel = this.IDFStormEventsEditorFormModel.DepthStormEventUserControlModel.NewReportModel(this.lineChartControlIDFCurves.GraphModel, this.ActiveEditorControl.ActiveTableEditorModel);
                    break;

                case IDFStormEventTreeNodeType.Intensity:
                    reportModel = this.IDFStormEventsEditorFormModel.IntensityStormEventUserControlModel.NewReportModel(this.lineChartControlIDFCurves.GraphModel, this.ActiveEditorControl.ActiveTableEditorModel);
                    break;

                case IDFStormEventTreeNodeType.RainFile:
                    // The rain file editor is committed first, so its report reads the latest
                    // edits.
                    this.ActiveEditorControl.Commit();
                    reportModel = this.IDFStormEventsEditorFormModel.RainFileUserControlModel.NewReportModel(this.lineChartControlIDFCurves.GraphModel, this.ActiveEditorControl.ActiveTableEditorModel);
                    break;
            }
            return reportModel;
        }

        /// <summary>
        /// Builds and opens a report for the reported node. A model that is not an
        /// XtraGenericReportModel throws InvalidCastException. Under a test run the report preview
        /// is shown instead of opened, and the no-data warning is suppressed. A using statement on
        /// a null reference disposes nothing, so the null report path still reaches the warning.
        /// </summary>
        protected void idfStormEventsTreeViewControl_TreeNodeReported(object aobject, Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
        {
            if (e.Selection != null)
            {
                IDFStormEventTreeNodeModelBase node = (IDFStormEventTreeNodeModelBase)e.Selection;
                // The node's Type is cast to the enum; the node's NodeType is not used here.
                IReportModel reportModel = GetReportModelForActiveTreeNode((IDFStormEventTreeNodeType)node.Type);
                
                using (reportModel)
                {
                    if (reportModel != null)
                    {
                        if (!(reportModel is XtraGenericReportModel))
                        {
                            throw new InvalidCastException("ReportModel must be an XtraGenericReportModel.");
                        }
                        
                        XtraGenericReportModel reportModelX = (XtraGenericReportModel)reportModel;
                        EyeCandyProgressForm ecpf = new EyeCandyProgressForm(reportModelX, this);
                        // The graphics object lives only inside this block, so the measuring
                        // delegate set below is valid only while the report runs.
                        using (Graphics graphics = this.CreateGraphics())
                        {
                            try
                            {
                                reportModelX.MeasureStringDelegate = graphics.MeasureString;
                                // The report is opened or previewed only when RunReport returns
                                // true.
                                if (reportModelX.RunReport())
                                {
                                    if (!TestUnitPermission.IsTestUnitRunning())
                                    {
                                        reportModelX.OpenReport();
                                    }
                                    else
                                    {
                                        reportModelX.XtraReport.ShowPreview();
                                    }
                                }
                            }
                            finally
                            {
                                // Runs whether the report succeeds, fails or throws: the preview
                                // form is refreshed and closed, then every form managed by
                                // FormManager is closed.
                                reportModelX.XtraReport.PrintingSystem.PreviewFormEx.Refresh();
                                reportModelX.XtraReport.PrintingSystem.PreviewFormEx.Close();
                                FormManager.Current.CloseAll();
                             }
                        }
                        
                        // Returning here skips the no-data warning meant for a null report model.
                        return;
                    }

                    if (!TestUnitPermission.IsTestUnitRunning())
                    {
                        this.ShowWarning(TextManager.Current["StormEvents_NoDataForReport", new string[0]]);
                    }
                }
            }
        }

        /// <summary>
        /// Answers the tree's results query for the selected node; only the eight calculated types
        /// can report true, and depth, intensity, rain file, root and null selections give false.
        /// </summary>
        private bool idfStormEventsTreeViewControl_HasResults()
        {
            IDFStormEventTreeNodeModelBase node = (IDFStormEventTreeNodeModelBase)this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.SelectedNodeModel;
            if (node != null && !(node is IDFStormEventRootTreeNodeModel))
            {
                switch (node.NodeType)
                {
                    case IDFStormEventTreeNodeType.Hydro35:
                        return this.IDFStormEventsEditorFormModel.IDFHydro35UserControlModel.HasResults();
                    
                    case IDFStormEventTreeNodeType.UKStandard:
                        return this.IDFStormEventsEditorFormModel.UKStandardUserControlModel.HasResults();
                    
                    case IDFStormEventTreeNodeType.AustralianRainfall:
                        return this.IDFStormEventsEditorFormModel.AustraliaRainfallIDFUserControlModel.HasResults();
                    
                    case IDFStormEventTreeNodeType.FloodEstimationUK:
                        return this.IDFStormEventsEditorFormModel.FloodEstimationUKControlModel.HasResults();
                    
                    case IDFStormEventTreeNodeType.IdfCurveEquation:
                        return this.IDFStormEventsEditorFormModel.IDFCurveEquationUserControlModel.HasResults();

                    case IDFStormEventTreeNodeType.IdfLogPolynomial:
                        return this.IDFStormEventsEditorFormModel.IDFLogPolynomialEquationUserControlModel.HasResults();

                    case IDFStormEventTreeNodeType.IdfTable:
                        return this.IDFStormEventsEditorFormModel.IDFTableUserControlModel.HasResults();

                    case IDFStormEventTreeNodeType.TableEquation:
                        return this.IDFStormEventsEditorFormModel.TableEquationUserControlModel.HasResults();
                }
            }
            return false;
        }

        /// <summary>
        /// A position change in the group model only refreshes the notes and library list.
        /// </summary>
        private void StormEventGroupEditorModel_PositionChanged(object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea)
        {
            RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only added or removed items refresh the bound controls and mark the form model dirty;
        /// other change types are ignored.
        /// </summary>
        private void StormEventGroupEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.ItemsAdded || e.ItemChangeType == Syrofen.Framework.Adapting.ItemChangeType.ItemsRemoved)
            {
                RefreshBoundControls(this, EventArgs.Empty);
                this.IDFStormEventsEditorFormModel.MakeDirty();
            }
        }
        
        /// <summary>
        /// Before the tree synchronizes, the active editor's edits are committed with CommitData
        /// forced true, and the editor's own CommitData value is then restored. Import is allowed
        /// in every case.
        /// </summary>
        private void idfStormEventsTreeViewControl_BeforeSynchronization(object sender, Syrofen.StormSewer.Support.StormEvents.BeforeSynchronizationEventArgs e)
        {
            if (this.ActiveEditorControl != null)
            {
                bool originalCommit = ActiveEditorControl.CommitData;

                this.ActiveEditorControl.CommitData = true;
                this.ActiveEditorControl.Commit();
                
                ActiveEditorControl.CommitData = originalCommit;
            }
            e.AllowImport = true;
        }

        /// <summary>
        /// After synchronization, RefreshUI is rerun on the current selection with ForceReload set
        /// and the active editor asked to reload in full, then the node is redrawn. The finally
        /// block clears both flags even if a refresh throws, so a failure never leaves later
        /// refreshes without commits.
        /// </summary>
        private void idfStormEventsTreeViewControl_AfterSynchronization(object sender, EventArgs e)
        {
            try
            {
                this.ForceReload = true;

                // The event args carry the current tree selection as the new selection and null as
                // the previous one.
                Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs ea = new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs(this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.SelectedNodeModel, null);

                if (this.ActiveEditorControl != null)
                {
                    this.ActiveEditorControl.ForceFullRefresh = true;
                    this.ActiveEditorControl.ForceReload();
                }

                RefreshUI(ea);
                RefreshSelectedNode();
            }
            finally
            {
                this.ForceReload = false;
                if (this.ActiveEditorControl != null)
                {
                    this.ActiveEditorControl.ForceFullRefresh = false;
                }
            }
        }

        /// <summary>
        /// Reruns RefreshUI on the completed selection with ForceReload set, then refreshes the
        /// library list; the cast throws if the list holds another model type.
        /// </summary>
        private void idfStormEventsTreeViewControl_SynchronizationCompleted(object aobject, Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
        {
            this.ForceReload = true;
            try
            {
                RefreshUI(e);
                ((SynchronizationDetailListViewEditorModel)listViewControlStormEventGroupLibrary.ListViewModel).Refresh();
            }
            finally
            {
                this.ForceReload = false;
            }
        }

        /// <summary>
        /// Imports a file into a table or depth node. With no selection a new IdfTable element is
        /// added, and a node without a parent is added with its own type; in both cases the tree's
        /// selection after the add is used and the node is marked for removal on failure. For
        /// example, with nothing selected, answering No, cancelling the file dialog or a failed
        /// import removes the new IdfTable node again. A node that already had a parent is never
        /// removed.
        /// </summary>
        private void idfStormEventsTreeViewControl_TreeNodeImported(object aobject, Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
        {
            ITreeNodeModel node = e.Selection;
            bool removeNodeOnFailure = false;
            
            if (node == null)
            {
                this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.AddElement(null, (int)IDFStormEventTreeNodeType.IdfTable);
                node = this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.SelectedNodeModel;
                e = new TreeNodeSelectionChangedEventArgs(node, e.Selection);
                removeNodeOnFailure = true;
            }
            else if (node != null && ((IDFStormEventTreeNodeModelBase)node).Parent == null)
            {
                this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.AddElement(node, node.Type);
                node = this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.SelectedNodeModel;
                e = new TreeNodeSelectionChangedEventArgs(node, e.Selection);
                removeNodeOnFailure = true;
            }

            if (node != null)
            {

                // Only table and depth nodes import; any other type ends here without a prompt and
                // without removing a node added above.
                if (node.Type == (int)IDFStormEventTreeNodeType.IdfTable
                    || node.Type == (int)IDFStormEventTreeNodeType.Depth)
                {
                    // The question defaults to the second button, so pressing Enter does not start
                    // an import.
                    if (MessageBoxLibrary.ShowQuestion(this,
                        TextManager.Current["ImportQuestion", new string[0]],
                        TextManager.Current["ImportCaption", new string[0]],
                        MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        using (OpenFileWrapper fileWrapper = new OpenFileWrapper())
                        {
                            fileWrapper.AddExtension = true;
                            fileWrapper.CheckFileExists = true;
                            fileWrapper.CheckPathExists = true;
                            // Table nodes accept text, CSV and .IDF files; depth nodes accept CSV
                            // only.
                            if (node.Type == (int)IDFStormEventTreeNodeType.IdfTable)
                            {
                                fileWrapper.DefaultExt = "txt";
                                fileWrapper.Filter = TextManager.Current["IDFImportFilter", new string[0]] + " (*.txt, *.csv)|*.txt;*.csv|" + TextManager.Current["InRoadsIDFFilter", new string[0]] + " (*.IDF)|*.IDF";
                            }
                            else
                            {
                                fileWrapper.DefaultExt = "csv";
                                fileWrapper.Filter = TextManager.Current["IDFImportFilter", new string[0]] + " (*.csv)|*.csv";
                            }
                            fileWrapper.Multiselect = false;
                            fileWrapper.ReadOnlyChecked = false;
                            fileWrapper.ShowHelp = false;
                            fileWrapper.ShowReadOnly = false;
                            fileWrapper.Title = TextManager.Current["IDFImportTitle", new string[0]];

                            if (fileWrapper.ShowPrompt(this, false) == DialogResult.OK)
                            {
                                // The file goes to whatever editor is active at this point, and
                                // RefreshUI then reruns for the node before the result is checked.
                                bool importSuccessful = this.ActiveEditorControl.Import(fileWrapper.FileProxy.LocalFileName);
                                RefreshUI(e);
                                RefreshSelectedNode();

                                // The single & evaluates both operands; the node is removed only
                                // when the import failed and the node was added here.
                                if (!(importSuccessful) & removeNodeOnFailure)
                                {
                                    this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.RemoveElement(node);
                                }
                            }
                            else if (removeNodeOnFailure)
                            {
                                this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.RemoveElement(node);
                            }
                        }
                    }
                    else if (removeNodeOnFailure)
                    {
                        this.IDFStormEventsEditorFormModel.IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.RemoveElement(node);
                    }
                }
            }
        }

        /// <summary>
        /// Commits the active editor first, then the group model, so the group commit includes the
        /// editor's values.
        /// </summary>
        private void idfStormEventsTreeViewControl_TreeNodeCommitRequested(object aobject, Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
        {
            if (this.ActiveEditorControl != null)
            {
                this.ActiveEditorControl.Commit();
            }
            this.IDFStormEventsEditorFormModel.StormEventGroupEditorModel.Commit();
        }

        /// <summary>
        /// Redraws the selected tree node whenever the table editor reports a UI refresh.
        /// </summary>
        private void idfTableUserControl_UIRefreshed(object sender, EventArgs e)
        {
            this.RefreshSelectedNode();
        }

        /// <summary>
        /// Returns a new identifier without adding anything to the tree model, like the table
        /// handler.
        /// </summary>
        private Guid idfLogPolynomialEquationUserControl1_ReturnEventAdded(string returnEvent)
        {
            return System.Guid.NewGuid();
        }  

        /// <summary>
        /// When an editor is active, focus moves to the help button, out of the editor, before the
        /// group model is committed.
        /// </summary>
        private void idfStormEventsTreeViewControl_ToolbarClicked(object sender, EventArgs e)
        {
            if (this.ActiveEditorControl != null)
            {
                this.buttonHelp.Select();
            }
            this.IDFStormEventsEditorFormModel.StormEventGroupEditorModel.Commit();
        }
        
        /// <summary>
        /// The chart is not touched here; its panel is hidden while a rain file node is active, so
        /// only the optional node redraw is done.
        /// </summary>
        private void rainFileStormEventUserControl_GraphRefreshed(object sender, Syrofen.StormSewer.Support.StormEvents.GraphRefreshedEventArgs e)
        {
            if (e.RefreshNode)
            {
                this.RefreshSelectedNode();
            }
        }
        
    }

        #endregion

}
