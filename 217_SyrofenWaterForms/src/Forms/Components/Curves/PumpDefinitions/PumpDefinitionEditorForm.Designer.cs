namespace Syrofen.Water.Forms.Forms.Components.Curves.PumpDefinitions
{
    partial class PumpDefinitionEditorForm
    {
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Panel panelOverall;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Splitter splitterVertical;
        private System.Windows.Forms.Panel panelRightTopInput;
        private System.Windows.Forms.Splitter splitterHorizontal;
        private System.Windows.Forms.Panel panelRightBottomGraph;
        private System.Windows.Forms.TabControl tabControlInput;
        private System.Windows.Forms.TabPage tabPageHead;
        private System.Windows.Forms.TabPage tabPageEfficiency;
        private System.Windows.Forms.TabPage tabPageMotor;
        private System.Windows.Forms.TabPage tabPageLibrary;
        private System.Windows.Forms.TabPage tabPageNotes;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPumpDefinitionType;
        private System.Windows.Forms.Panel panelConstantPower;
        private System.Windows.Forms.Panel panelDesignPoint;
        private System.Windows.Forms.Panel panelStandard;
        private System.Windows.Forms.Panel panelStandardExtended;
        private System.Windows.Forms.Panel panelCustomExtended;
        private System.Windows.Forms.Panel panelMultiplePoint;
        private System.Windows.Forms.ToolBar toolBarMultiplePoint;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControDesignPoint;
        private System.Windows.Forms.Button buttonHelp;
        private Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl supportElementListViewControlPumpDefinitions;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConstantPower;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlStandard;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlStandardExtended;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlCustomExtended;
        private Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl lineChartControlPumpCurve;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPumpEfficiency;
        private System.Windows.Forms.Panel panelBestEfficiencyPoint;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlBEPFlow;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlBEPEfficiency;
        private System.Windows.Forms.Panel panelMultipleEfficiencyPoints;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlMotorEfficiciency;
        private System.Windows.Forms.Panel panelMultiplePointEfficiencyCurve;
        private System.Windows.Forms.ToolBar toolBarMultipleEfficiencyCurve;
        private System.Windows.Forms.Panel panelVariableSpeedDrive;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlMultiplePointEfficiencyCurve;
        private System.Windows.Forms.ToolBar toolBarVariableSpeedDrive;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlVariableSpeedDrive;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIsVariableSpeedDrive;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlMultiplePointCurve;
        private System.Windows.Forms.Panel panelConstantEfficiency;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConstantEfficiency;
        private System.Windows.Forms.ToolBarButton toolBarButtonMultiplePointNew;
        private System.Windows.Forms.ToolBarButton toolBarButtonMultiplePointDelete;
        private System.Windows.Forms.ToolBarButton toolBarButtonMultiEfficiencyNew;
        private System.Windows.Forms.ToolBarButton toolBarButtonMultiEfficiencyDelete;
        private System.Windows.Forms.ToolBarButton toolBarButtonVariableSpeedNew;
        private System.Windows.Forms.ToolBarButton toolBarButtonVariableSpeedDelete;
        private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlLibrary;
        private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControl;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIsUserDefinedBEPFlow;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlUserDefinedBEPFlow;
        private System.Windows.Forms.TabPage tabPageHAMMER;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPumpAndMotorInertia;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFullSpeed;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlSpecificSpeed;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlReverseSpinAllowed;
        private System.Windows.Forms.Panel panelPumpFlowDepthCurve;
        private System.Windows.Forms.Panel panelPumpFlowVolumeCurve;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripPumpFlowDepthCurve;
        private System.Windows.Forms.ToolStripButton toolStripButtonPumpFlowDepthCurveNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonPumpFlowDepthCurveDelete;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlPumpFlowDepthCurve;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlPumpFlowVolumeCurve;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripPumpFlowVolumeCurve;
        private System.Windows.Forms.ToolStripButton toolStripButtonPumpFlowVolumeCurveNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonPumpFlowVolumeCurveDelete;
        private System.Windows.Forms.Label labelNoResults;
        private System.Windows.Forms.GroupBox groupBoxVariableSpeedDrive;
        private System.Windows.Forms.TabPage tabPageNPSH;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControlNPSH;
        private System.Windows.Forms.ToolBar toolBarNPSH;
        private System.Windows.Forms.ToolBarButton toolBarButtonNPSHNew;
        private System.Windows.Forms.ToolBarButton toolBarButtonNPSHDelete;
        private System.Windows.Forms.Panel panelNPSH;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDefineNPSH;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNPSHSafetyFactor;
        private System.ComponentModel.Container components = null;

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(m_graphics != null)
                {
                    m_graphics.Dispose();
                }
                m_graphics = null;
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PumpDefinitionEditorForm));
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.panelOverall = new System.Windows.Forms.Panel();
            this.splitterVertical = new System.Windows.Forms.Splitter();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelRightBottomGraph = new System.Windows.Forms.Panel();
            this.labelNoResults = new System.Windows.Forms.Label();
            this.lineChartControlPumpCurve = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
            this.splitterHorizontal = new System.Windows.Forms.Splitter();
            this.panelRightTopInput = new System.Windows.Forms.Panel();
            this.tabControlInput = new System.Windows.Forms.TabControl();
            this.tabPageHead = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlPumpDefinitionType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelMultiplePoint = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlMultiplePointCurve = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarMultiplePoint = new System.Windows.Forms.ToolBar();
            this.toolBarButtonMultiplePointNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonMultiplePointDelete = new System.Windows.Forms.ToolBarButton();
            this.panelConstantPower = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlConstantPower = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelCustomExtended = new System.Windows.Forms.Panel();
            this.flexGridControlCustomExtended = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.panelStandardExtended = new System.Windows.Forms.Panel();
            this.flexGridControlStandardExtended = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.panelStandard = new System.Windows.Forms.Panel();
            this.flexGridControlStandard = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.panelDesignPoint = new System.Windows.Forms.Panel();
            this.flexGridControDesignPoint = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.panelPumpFlowDepthCurve = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlPumpFlowDepthCurve = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolStripPumpFlowDepthCurve = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonPumpFlowDepthCurveNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPumpFlowDepthCurveDelete = new System.Windows.Forms.ToolStripButton();
            this.panelPumpFlowVolumeCurve = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlPumpFlowVolumeCurve = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolStripPumpFlowVolumeCurve = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonPumpFlowVolumeCurveNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPumpFlowVolumeCurveDelete = new System.Windows.Forms.ToolStripButton();
            this.tabPageEfficiency = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlPumpEfficiency = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelBestEfficiencyPoint = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlUserDefinedBEPFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlIsUserDefinedBEPFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlBEPEfficiency = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlBEPFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelConstantEfficiency = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlConstantEfficiency = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelMultiplePointEfficiencyCurve = new System.Windows.Forms.Panel();
            this.toolBarMultipleEfficiencyCurve = new System.Windows.Forms.ToolBar();
            this.toolBarButtonMultiEfficiencyNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonMultiEfficiencyDelete = new System.Windows.Forms.ToolBarButton();
            this.collectionFieldDefinitionControlMultiplePointEfficiencyCurve = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.tabPageNPSH = new System.Windows.Forms.TabPage();
            this.panelNPSH = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlNPSHSafetyFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.collectionFieldDefinitionControlNPSH = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarNPSH = new System.Windows.Forms.ToolBar();
            this.toolBarButtonNPSHNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonNPSHDelete = new System.Windows.Forms.ToolBarButton();
            this.fieldDefinitionControlDefineNPSH = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageMotor = new System.Windows.Forms.TabPage();
            this.groupBoxVariableSpeedDrive = new System.Windows.Forms.GroupBox();
            this.panelVariableSpeedDrive = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlVariableSpeedDrive = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarVariableSpeedDrive = new System.Windows.Forms.ToolBar();
            this.toolBarButtonVariableSpeedNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVariableSpeedDelete = new System.Windows.Forms.ToolBarButton();
            this.fieldDefinitionControlIsVariableSpeedDrive = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMotorEfficiciency = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageHAMMER = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlReverseSpinAllowed = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlSpecificSpeed = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlFullSpeed = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPumpAndMotorInertia = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageLibrary = new System.Windows.Forms.TabPage();
            this.listViewControlLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.tabPageNotes = new System.Windows.Forms.TabPage();
            this.notesFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.supportElementListViewControlPumpDefinitions = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.panelMultipleEfficiencyPoints = new System.Windows.Forms.Panel();
            this.panelOverall.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelRightBottomGraph.SuspendLayout();
            this.panelRightTopInput.SuspendLayout();
            this.tabControlInput.SuspendLayout();
            this.tabPageHead.SuspendLayout();
            this.panelMultiplePoint.SuspendLayout();
            this.panelConstantPower.SuspendLayout();
            this.panelCustomExtended.SuspendLayout();
            this.panelStandardExtended.SuspendLayout();
            this.panelStandard.SuspendLayout();
            this.panelDesignPoint.SuspendLayout();
            this.panelPumpFlowDepthCurve.SuspendLayout();
            this.toolStripPumpFlowDepthCurve.SuspendLayout();
            this.panelPumpFlowVolumeCurve.SuspendLayout();
            this.toolStripPumpFlowVolumeCurve.SuspendLayout();
            this.tabPageEfficiency.SuspendLayout();
            this.panelBestEfficiencyPoint.SuspendLayout();
            this.panelConstantEfficiency.SuspendLayout();
            this.panelMultiplePointEfficiencyCurve.SuspendLayout();
            this.tabPageNPSH.SuspendLayout();
            this.panelNPSH.SuspendLayout();
            this.tabPageMotor.SuspendLayout();
            this.groupBoxVariableSpeedDrive.SuspendLayout();
            this.panelVariableSpeedDrive.SuspendLayout();
            this.tabPageHAMMER.SuspendLayout();
            this.tabPageLibrary.SuspendLayout();
            this.tabPageNotes.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
            // panelOverall
            // 
            resources.ApplyResources(this.panelOverall, "panelOverall");
            this.panelOverall.Controls.Add(this.splitterVertical);
            this.panelOverall.Controls.Add(this.panelRight);
            this.panelOverall.Controls.Add(this.panelLeft);
            this.panelOverall.Name = "panelOverall";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelOverall, ((bool)(resources.GetObject("panelOverall.ShowHelp"))));
            // 
            // splitterVertical
            // 
            resources.ApplyResources(this.splitterVertical, "splitterVertical");
            this.splitterVertical.Name = "splitterVertical";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterVertical, ((bool)(resources.GetObject("splitterVertical.ShowHelp"))));
            this.splitterVertical.TabStop = false;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.panelRightBottomGraph);
            this.panelRight.Controls.Add(this.splitterHorizontal);
            this.panelRight.Controls.Add(this.panelRightTopInput);
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelRight, ((bool)(resources.GetObject("panelRight.ShowHelp"))));
            // 
            // panelRightBottomGraph
            // 
            this.panelRightBottomGraph.Controls.Add(this.labelNoResults);
            this.panelRightBottomGraph.Controls.Add(this.lineChartControlPumpCurve);
            resources.ApplyResources(this.panelRightBottomGraph, "panelRightBottomGraph");
            this.panelRightBottomGraph.Name = "panelRightBottomGraph";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelRightBottomGraph, ((bool)(resources.GetObject("panelRightBottomGraph.ShowHelp"))));
            // 
            // labelNoResults
            // 
            resources.ApplyResources(this.labelNoResults, "labelNoResults");
            this.labelNoResults.Name = "labelNoResults";
            // 
            // lineChartControlPumpCurve
            // 
            this.lineChartControlPumpCurve.AllowOptions = true;
            this.lineChartControlPumpCurve.AllowZoomAndScrollAndDrags = true;
            this.lineChartControlPumpCurve.ClearSeriesOnInitialization = false;
            resources.ApplyResources(this.lineChartControlPumpCurve, "lineChartControlPumpCurve");
            this.lineChartControlPumpCurve.FactorySettingsStream = null;
            this.lineChartControlPumpCurve.GraphModel = null;
            this.lineChartControlPumpCurve.IsAddExtraSpaceToAxis = true;
            this.lineChartControlPumpCurve.IsComponentGraph = true;
            this.lineChartControlPumpCurve.IsDetailedLabels = false;
            this.lineChartControlPumpCurve.IsLegendVisible = true;
            this.lineChartControlPumpCurve.IsStepWiseFormat = false;
            this.lineChartControlPumpCurve.IsVerticalAxisAlwaysAboveZero = false;
            this.lineChartControlPumpCurve.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
            this.lineChartControlPumpCurve.LegendAlwaysOff = false;
            this.lineChartControlPumpCurve.LoadingDefaultChartOptions = false;
            this.lineChartControlPumpCurve.MergeChart = false;
            this.lineChartControlPumpCurve.Name = "lineChartControlPumpCurve";
            this.lineChartControlPumpCurve.OverrideUserSettings = false;
            this.lineChartControlPumpCurve.SettingsStream = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.lineChartControlPumpCurve, ((bool)(resources.GetObject("lineChartControlPumpCurve.ShowHelp"))));
            this.lineChartControlPumpCurve.SpecifyYAxisLimits = false;
            this.lineChartControlPumpCurve.YAxisMaximum = 0;
            this.lineChartControlPumpCurve.YAxisMinimum = 0;
            // 
            // splitterHorizontal
            // 
            resources.ApplyResources(this.splitterHorizontal, "splitterHorizontal");
            this.splitterHorizontal.Name = "splitterHorizontal";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterHorizontal, ((bool)(resources.GetObject("splitterHorizontal.ShowHelp"))));
            this.splitterHorizontal.TabStop = false;
            // 
            // panelRightTopInput
            // 
            this.panelRightTopInput.Controls.Add(this.tabControlInput);
            resources.ApplyResources(this.panelRightTopInput, "panelRightTopInput");
            this.panelRightTopInput.Name = "panelRightTopInput";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelRightTopInput, ((bool)(resources.GetObject("panelRightTopInput.ShowHelp"))));
            // 
            // tabControlInput
            // 
            resources.ApplyResources(this.tabControlInput, "tabControlInput");
            this.tabControlInput.Controls.Add(this.tabPageHead);
            this.tabControlInput.Controls.Add(this.tabPageEfficiency);
            this.tabControlInput.Controls.Add(this.tabPageNPSH);
            this.tabControlInput.Controls.Add(this.tabPageMotor);
            this.tabControlInput.Controls.Add(this.tabPageHAMMER);
            this.tabControlInput.Controls.Add(this.tabPageLibrary);
            this.tabControlInput.Controls.Add(this.tabPageNotes);
            this.tabControlInput.Name = "tabControlInput";
            this.tabControlInput.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlInput, ((bool)(resources.GetObject("tabControlInput.ShowHelp"))));
            this.tabControlInput.SelectedIndexChanged += new System.EventHandler(this.tabControlInput_SelectedIndexChanged);
            // 
            // tabPageHead
            // 
            this.tabPageHead.Controls.Add(this.fieldDefinitionControlPumpDefinitionType);
            this.tabPageHead.Controls.Add(this.panelMultiplePoint);
            this.tabPageHead.Controls.Add(this.panelConstantPower);
            this.tabPageHead.Controls.Add(this.panelCustomExtended);
            this.tabPageHead.Controls.Add(this.panelStandardExtended);
            this.tabPageHead.Controls.Add(this.panelStandard);
            this.tabPageHead.Controls.Add(this.panelDesignPoint);
            this.tabPageHead.Controls.Add(this.panelPumpFlowDepthCurve);
            this.tabPageHead.Controls.Add(this.panelPumpFlowVolumeCurve);
            resources.ApplyResources(this.tabPageHead, "tabPageHead");
            this.tabPageHead.Name = "tabPageHead";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageHead, ((bool)(resources.GetObject("tabPageHead.ShowHelp"))));
            // 
            // fieldDefinitionControlPumpDefinitionType
            // 
            this.fieldDefinitionControlPumpDefinitionType.ControlWidthPercent = 55;
            this.fieldDefinitionControlPumpDefinitionType.FieldDefinition = null;
            this.fieldDefinitionControlPumpDefinitionType.FieldDefinitionName = null;
            this.fieldDefinitionControlPumpDefinitionType.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPumpDefinitionType.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlPumpDefinitionType, "fieldDefinitionControlPumpDefinitionType");
            this.fieldDefinitionControlPumpDefinitionType.ManualSizing = true;
            this.fieldDefinitionControlPumpDefinitionType.Name = "fieldDefinitionControlPumpDefinitionType";
            this.fieldDefinitionControlPumpDefinitionType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPumpDefinitionType, ((bool)(resources.GetObject("fieldDefinitionControlPumpDefinitionType.ShowHelp"))));
            this.fieldDefinitionControlPumpDefinitionType.StandardCheckBox = false;
            this.fieldDefinitionControlPumpDefinitionType.SupportsTooltips = false;
            this.fieldDefinitionControlPumpDefinitionType.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPumpDefinitionType.UnitWidth = 0;
            this.fieldDefinitionControlPumpDefinitionType.UseDropdownButton = false;
            this.fieldDefinitionControlPumpDefinitionType.UseExtraEditButton2 = false;
            this.fieldDefinitionControlPumpDefinitionType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPumpDefinitionType_ComboSelectionCommitted);
            // 
            // panelMultiplePoint
            // 
            resources.ApplyResources(this.panelMultiplePoint, "panelMultiplePoint");
            this.panelMultiplePoint.Controls.Add(this.collectionFieldDefinitionControlMultiplePointCurve);
            this.panelMultiplePoint.Controls.Add(this.toolBarMultiplePoint);
            this.panelMultiplePoint.Name = "panelMultiplePoint";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelMultiplePoint, ((bool)(resources.GetObject("panelMultiplePoint.ShowHelp"))));
            // 
            // collectionFieldDefinitionControlMultiplePointCurve
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlMultiplePointCurve, "collectionFieldDefinitionControlMultiplePointCurve");
            this.collectionFieldDefinitionControlMultiplePointCurve.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlMultiplePointCurve.Name = "collectionFieldDefinitionControlMultiplePointCurve";
            this.collectionFieldDefinitionControlMultiplePointCurve.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlMultiplePointCurve, ((bool)(resources.GetObject("collectionFieldDefinitionControlMultiplePointCurve.ShowHelp"))));
            // 
            // toolBarMultiplePoint
            // 
            resources.ApplyResources(this.toolBarMultiplePoint, "toolBarMultiplePoint");
            this.toolBarMultiplePoint.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonMultiplePointNew,
            this.toolBarButtonMultiplePointDelete});
            this.toolBarMultiplePoint.Divider = false;
            this.toolBarMultiplePoint.Name = "toolBarMultiplePoint";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarMultiplePoint, ((bool)(resources.GetObject("toolBarMultiplePoint.ShowHelp"))));
            this.toolBarMultiplePoint.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarMultiplePoint_ButtonClick);
            // 
            // toolBarButtonMultiplePointNew
            // 
            this.toolBarButtonMultiplePointNew.Name = "toolBarButtonMultiplePointNew";
            this.toolBarButtonMultiplePointNew.Tag = "New";
            // 
            // toolBarButtonMultiplePointDelete
            // 
            resources.ApplyResources(this.toolBarButtonMultiplePointDelete, "toolBarButtonMultiplePointDelete");
            this.toolBarButtonMultiplePointDelete.Name = "toolBarButtonMultiplePointDelete";
            this.toolBarButtonMultiplePointDelete.Tag = "Delete";
            // 
            // panelConstantPower
            // 
            resources.ApplyResources(this.panelConstantPower, "panelConstantPower");
            this.panelConstantPower.Controls.Add(this.fieldDefinitionControlConstantPower);
            this.panelConstantPower.Name = "panelConstantPower";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelConstantPower, ((bool)(resources.GetObject("panelConstantPower.ShowHelp"))));
            // 
            // fieldDefinitionControlConstantPower
            // 
            this.fieldDefinitionControlConstantPower.ControlWidthPercent = 55;
            this.fieldDefinitionControlConstantPower.FieldDefinition = null;
            this.fieldDefinitionControlConstantPower.FieldDefinitionName = null;
            this.fieldDefinitionControlConstantPower.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlConstantPower.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlConstantPower, "fieldDefinitionControlConstantPower");
            this.fieldDefinitionControlConstantPower.ManualSizing = true;
            this.fieldDefinitionControlConstantPower.Name = "fieldDefinitionControlConstantPower";
            this.fieldDefinitionControlConstantPower.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlConstantPower, ((bool)(resources.GetObject("fieldDefinitionControlConstantPower.ShowHelp"))));
            this.fieldDefinitionControlConstantPower.StandardCheckBox = false;
            this.fieldDefinitionControlConstantPower.SupportsTooltips = false;
            this.fieldDefinitionControlConstantPower.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlConstantPower.UseDropdownButton = false;
            this.fieldDefinitionControlConstantPower.UseExtraEditButton2 = false;
            // 
            // panelCustomExtended
            // 
            resources.ApplyResources(this.panelCustomExtended, "panelCustomExtended");
            this.panelCustomExtended.Controls.Add(this.flexGridControlCustomExtended);
            this.panelCustomExtended.Name = "panelCustomExtended";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelCustomExtended, ((bool)(resources.GetObject("panelCustomExtended.ShowHelp"))));
            // 
            // flexGridControlCustomExtended
            // 
            this.flexGridControlCustomExtended.AllowGlobalEdit = true;
            this.flexGridControlCustomExtended.AllowQueryBasedFiltering = false;
            this.flexGridControlCustomExtended.ApplicationModel = null;
            this.flexGridControlCustomExtended.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlCustomExtended.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlCustomExtended, "flexGridControlCustomExtended");
            this.flexGridControlCustomExtended.IsDockingWindow = false;
            this.flexGridControlCustomExtended.ListViewMode = false;
            this.flexGridControlCustomExtended.Name = "flexGridControlCustomExtended";
            this.flexGridControlCustomExtended.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlCustomExtended.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlCustomExtended, ((bool)(resources.GetObject("flexGridControlCustomExtended.ShowHelp"))));
            this.flexGridControlCustomExtended.SupportsColumnTooltips = false;
            this.flexGridControlCustomExtended.TableModel = null;
            // 
            // panelStandardExtended
            // 
            resources.ApplyResources(this.panelStandardExtended, "panelStandardExtended");
            this.panelStandardExtended.Controls.Add(this.flexGridControlStandardExtended);
            this.panelStandardExtended.Name = "panelStandardExtended";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelStandardExtended, ((bool)(resources.GetObject("panelStandardExtended.ShowHelp"))));
            // 
            // flexGridControlStandardExtended
            // 
            this.flexGridControlStandardExtended.AllowGlobalEdit = true;
            this.flexGridControlStandardExtended.AllowQueryBasedFiltering = false;
            this.flexGridControlStandardExtended.ApplicationModel = null;
            this.flexGridControlStandardExtended.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlStandardExtended.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlStandardExtended, "flexGridControlStandardExtended");
            this.flexGridControlStandardExtended.IsDockingWindow = false;
            this.flexGridControlStandardExtended.ListViewMode = false;
            this.flexGridControlStandardExtended.Name = "flexGridControlStandardExtended";
            this.flexGridControlStandardExtended.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlStandardExtended.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlStandardExtended, ((bool)(resources.GetObject("flexGridControlStandardExtended.ShowHelp"))));
            this.flexGridControlStandardExtended.SupportsColumnTooltips = false;
            this.flexGridControlStandardExtended.TableModel = null;
            this.flexGridControlStandardExtended.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlStandardExtended_ItemsChanged);
            // 
            // panelStandard
            // 
            resources.ApplyResources(this.panelStandard, "panelStandard");
            this.panelStandard.Controls.Add(this.flexGridControlStandard);
            this.panelStandard.Name = "panelStandard";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelStandard, ((bool)(resources.GetObject("panelStandard.ShowHelp"))));
            // 
            // flexGridControlStandard
            // 
            this.flexGridControlStandard.AllowGlobalEdit = true;
            this.flexGridControlStandard.AllowQueryBasedFiltering = false;
            this.flexGridControlStandard.ApplicationModel = null;
            this.flexGridControlStandard.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlStandard.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlStandard, "flexGridControlStandard");
            this.flexGridControlStandard.IsDockingWindow = false;
            this.flexGridControlStandard.ListViewMode = false;
            this.flexGridControlStandard.Name = "flexGridControlStandard";
            this.flexGridControlStandard.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlStandard.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlStandard, ((bool)(resources.GetObject("flexGridControlStandard.ShowHelp"))));
            this.flexGridControlStandard.SupportsColumnTooltips = false;
            this.flexGridControlStandard.TableModel = null;
            // 
            // panelDesignPoint
            // 
            resources.ApplyResources(this.panelDesignPoint, "panelDesignPoint");
            this.panelDesignPoint.Controls.Add(this.flexGridControDesignPoint);
            this.panelDesignPoint.Name = "panelDesignPoint";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelDesignPoint, ((bool)(resources.GetObject("panelDesignPoint.ShowHelp"))));
            // 
            // flexGridControDesignPoint
            // 
            this.flexGridControDesignPoint.AllowGlobalEdit = true;
            this.flexGridControDesignPoint.AllowQueryBasedFiltering = false;
            this.flexGridControDesignPoint.ApplicationModel = null;
            this.flexGridControDesignPoint.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControDesignPoint.CausesValidation = false;
            resources.ApplyResources(this.flexGridControDesignPoint, "flexGridControDesignPoint");
            this.flexGridControDesignPoint.IsDockingWindow = false;
            this.flexGridControDesignPoint.ListViewMode = false;
            this.flexGridControDesignPoint.Name = "flexGridControDesignPoint";
            this.flexGridControDesignPoint.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControDesignPoint.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControDesignPoint, ((bool)(resources.GetObject("flexGridControDesignPoint.ShowHelp"))));
            this.flexGridControDesignPoint.SupportsColumnTooltips = false;
            this.flexGridControDesignPoint.TableModel = null;
            // 
            // panelPumpFlowDepthCurve
            // 
            resources.ApplyResources(this.panelPumpFlowDepthCurve, "panelPumpFlowDepthCurve");
            this.panelPumpFlowDepthCurve.Controls.Add(this.collectionFieldDefinitionControlPumpFlowDepthCurve);
            this.panelPumpFlowDepthCurve.Controls.Add(this.toolStripPumpFlowDepthCurve);
            this.panelPumpFlowDepthCurve.Name = "panelPumpFlowDepthCurve";
            // 
            // collectionFieldDefinitionControlPumpFlowDepthCurve
            // 
            this.collectionFieldDefinitionControlPumpFlowDepthCurve.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControlPumpFlowDepthCurve, "collectionFieldDefinitionControlPumpFlowDepthCurve");
            this.collectionFieldDefinitionControlPumpFlowDepthCurve.Name = "collectionFieldDefinitionControlPumpFlowDepthCurve";
            this.collectionFieldDefinitionControlPumpFlowDepthCurve.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlPumpFlowDepthCurve, ((bool)(resources.GetObject("collectionFieldDefinitionControlPumpFlowDepthCurve.ShowHelp"))));
            this.collectionFieldDefinitionControlPumpFlowDepthCurve.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.collectionFieldDefinitionControlPumpFlowDepthCurve_ItemsChanged);
            // 
            // toolStripPumpFlowDepthCurve
            // 
            this.toolStripPumpFlowDepthCurve.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripPumpFlowDepthCurve.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPumpFlowDepthCurveNew,
            this.toolStripButtonPumpFlowDepthCurveDelete});
            resources.ApplyResources(this.toolStripPumpFlowDepthCurve, "toolStripPumpFlowDepthCurve");
            this.toolStripPumpFlowDepthCurve.Name = "toolStripPumpFlowDepthCurve";
            this.toolStripPumpFlowDepthCurve.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripPumpFlowDepthCurve.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripPumpFlowDepthCurve_ItemClicked);
            // 
            // toolStripButtonPumpFlowDepthCurveNew
            // 
            this.toolStripButtonPumpFlowDepthCurveNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPumpFlowDepthCurveNew, "toolStripButtonPumpFlowDepthCurveNew");
            this.toolStripButtonPumpFlowDepthCurveNew.Name = "toolStripButtonPumpFlowDepthCurveNew";
            this.toolStripButtonPumpFlowDepthCurveNew.Tag = "New";
            // 
            // toolStripButtonPumpFlowDepthCurveDelete
            // 
            this.toolStripButtonPumpFlowDepthCurveDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPumpFlowDepthCurveDelete, "toolStripButtonPumpFlowDepthCurveDelete");
            this.toolStripButtonPumpFlowDepthCurveDelete.Name = "toolStripButtonPumpFlowDepthCurveDelete";
            this.toolStripButtonPumpFlowDepthCurveDelete.Tag = "Delete";
            // 
            // panelPumpFlowVolumeCurve
            // 
            resources.ApplyResources(this.panelPumpFlowVolumeCurve, "panelPumpFlowVolumeCurve");
            this.panelPumpFlowVolumeCurve.Controls.Add(this.collectionFieldDefinitionControlPumpFlowVolumeCurve);
            this.panelPumpFlowVolumeCurve.Controls.Add(this.toolStripPumpFlowVolumeCurve);
            this.panelPumpFlowVolumeCurve.Name = "panelPumpFlowVolumeCurve";
            // 
            // collectionFieldDefinitionControlPumpFlowVolumeCurve
            // 
            this.collectionFieldDefinitionControlPumpFlowVolumeCurve.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControlPumpFlowVolumeCurve, "collectionFieldDefinitionControlPumpFlowVolumeCurve");
            this.collectionFieldDefinitionControlPumpFlowVolumeCurve.Name = "collectionFieldDefinitionControlPumpFlowVolumeCurve";
            this.collectionFieldDefinitionControlPumpFlowVolumeCurve.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlPumpFlowVolumeCurve, ((bool)(resources.GetObject("collectionFieldDefinitionControlPumpFlowVolumeCurve.ShowHelp"))));
            this.collectionFieldDefinitionControlPumpFlowVolumeCurve.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.collectionFieldDefinitionControlPumpFlowVolumeCurve_ItemsChanged);
            // 
            // toolStripPumpFlowVolumeCurve
            // 
            this.toolStripPumpFlowVolumeCurve.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripPumpFlowVolumeCurve.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPumpFlowVolumeCurveNew,
            this.toolStripButtonPumpFlowVolumeCurveDelete});
            resources.ApplyResources(this.toolStripPumpFlowVolumeCurve, "toolStripPumpFlowVolumeCurve");
            this.toolStripPumpFlowVolumeCurve.Name = "toolStripPumpFlowVolumeCurve";
            this.toolStripPumpFlowVolumeCurve.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.helpProviderSyrofenForm.SetShowHelp(this.toolStripPumpFlowVolumeCurve, ((bool)(resources.GetObject("toolStripPumpFlowVolumeCurve.ShowHelp"))));
            this.toolStripPumpFlowVolumeCurve.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripPumpFlowVolumeCurve_ItemClicked);
            // 
            // toolStripButtonPumpFlowVolumeCurveNew
            // 
            this.toolStripButtonPumpFlowVolumeCurveNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPumpFlowVolumeCurveNew, "toolStripButtonPumpFlowVolumeCurveNew");
            this.toolStripButtonPumpFlowVolumeCurveNew.Name = "toolStripButtonPumpFlowVolumeCurveNew";
            this.toolStripButtonPumpFlowVolumeCurveNew.Tag = "New";
            // 
            // toolStripButtonPumpFlowVolumeCurveDelete
            // 
            this.toolStripButtonPumpFlowVolumeCurveDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPumpFlowVolumeCurveDelete, "toolStripButtonPumpFlowVolumeCurveDelete");
            this.toolStripButtonPumpFlowVolumeCurveDelete.Name = "toolStripButtonPumpFlowVolumeCurveDelete";
            this.toolStripButtonPumpFlowVolumeCurveDelete.Tag = "Delete";
            // 
            // tabPageEfficiency
            // 
            this.tabPageEfficiency.Controls.Add(this.fieldDefinitionControlPumpEfficiency);
            this.tabPageEfficiency.Controls.Add(this.panelBestEfficiencyPoint);
            this.tabPageEfficiency.Controls.Add(this.panelConstantEfficiency);
            this.tabPageEfficiency.Controls.Add(this.panelMultiplePointEfficiencyCurve);
            resources.ApplyResources(this.tabPageEfficiency, "tabPageEfficiency");
            this.tabPageEfficiency.Name = "tabPageEfficiency";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageEfficiency, ((bool)(resources.GetObject("tabPageEfficiency.ShowHelp"))));
            // 
            // fieldDefinitionControlPumpEfficiency
            // 
            this.fieldDefinitionControlPumpEfficiency.ControlWidthPercent = 55;
            this.fieldDefinitionControlPumpEfficiency.FieldDefinition = null;
            this.fieldDefinitionControlPumpEfficiency.FieldDefinitionName = null;
            this.fieldDefinitionControlPumpEfficiency.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPumpEfficiency.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlPumpEfficiency, "fieldDefinitionControlPumpEfficiency");
            this.fieldDefinitionControlPumpEfficiency.ManualSizing = true;
            this.fieldDefinitionControlPumpEfficiency.Name = "fieldDefinitionControlPumpEfficiency";
            this.fieldDefinitionControlPumpEfficiency.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPumpEfficiency, ((bool)(resources.GetObject("fieldDefinitionControlPumpEfficiency.ShowHelp"))));
            this.fieldDefinitionControlPumpEfficiency.StandardCheckBox = false;
            this.fieldDefinitionControlPumpEfficiency.SupportsTooltips = false;
            this.fieldDefinitionControlPumpEfficiency.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPumpEfficiency.UnitWidth = 0;
            this.fieldDefinitionControlPumpEfficiency.UseDropdownButton = false;
            this.fieldDefinitionControlPumpEfficiency.UseExtraEditButton2 = false;
            this.fieldDefinitionControlPumpEfficiency.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPumpEfficiency_ComboSelectionCommitted);
            // 
            // panelBestEfficiencyPoint
            // 
            resources.ApplyResources(this.panelBestEfficiencyPoint, "panelBestEfficiencyPoint");
            this.panelBestEfficiencyPoint.Controls.Add(this.fieldDefinitionControlUserDefinedBEPFlow);
            this.panelBestEfficiencyPoint.Controls.Add(this.fieldDefinitionControlIsUserDefinedBEPFlow);
            this.panelBestEfficiencyPoint.Controls.Add(this.fieldDefinitionControlBEPEfficiency);
            this.panelBestEfficiencyPoint.Controls.Add(this.fieldDefinitionControlBEPFlow);
            this.panelBestEfficiencyPoint.Name = "panelBestEfficiencyPoint";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelBestEfficiencyPoint, ((bool)(resources.GetObject("panelBestEfficiencyPoint.ShowHelp"))));
            // 
            // fieldDefinitionControlUserDefinedBEPFlow
            // 
            this.fieldDefinitionControlUserDefinedBEPFlow.ControlWidthPercent = 55;
            this.fieldDefinitionControlUserDefinedBEPFlow.FieldDefinition = null;
            this.fieldDefinitionControlUserDefinedBEPFlow.FieldDefinitionName = null;
            this.fieldDefinitionControlUserDefinedBEPFlow.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlUserDefinedBEPFlow.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlUserDefinedBEPFlow, "fieldDefinitionControlUserDefinedBEPFlow");
            this.fieldDefinitionControlUserDefinedBEPFlow.ManualSizing = true;
            this.fieldDefinitionControlUserDefinedBEPFlow.Name = "fieldDefinitionControlUserDefinedBEPFlow";
            this.fieldDefinitionControlUserDefinedBEPFlow.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlUserDefinedBEPFlow, ((bool)(resources.GetObject("fieldDefinitionControlUserDefinedBEPFlow.ShowHelp"))));
            this.fieldDefinitionControlUserDefinedBEPFlow.StandardCheckBox = false;
            this.fieldDefinitionControlUserDefinedBEPFlow.SupportsTooltips = false;
            this.fieldDefinitionControlUserDefinedBEPFlow.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlUserDefinedBEPFlow.UseDropdownButton = false;
            this.fieldDefinitionControlUserDefinedBEPFlow.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlIsUserDefinedBEPFlow
            // 
            this.fieldDefinitionControlIsUserDefinedBEPFlow.ControlWidthPercent = 55;
            this.fieldDefinitionControlIsUserDefinedBEPFlow.FieldDefinition = null;
            this.fieldDefinitionControlIsUserDefinedBEPFlow.FieldDefinitionName = null;
            this.fieldDefinitionControlIsUserDefinedBEPFlow.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlIsUserDefinedBEPFlow.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlIsUserDefinedBEPFlow, "fieldDefinitionControlIsUserDefinedBEPFlow");
            this.fieldDefinitionControlIsUserDefinedBEPFlow.ManualSizing = true;
            this.fieldDefinitionControlIsUserDefinedBEPFlow.Name = "fieldDefinitionControlIsUserDefinedBEPFlow";
            this.fieldDefinitionControlIsUserDefinedBEPFlow.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlIsUserDefinedBEPFlow, ((bool)(resources.GetObject("fieldDefinitionControlIsUserDefinedBEPFlow.ShowHelp"))));
            this.fieldDefinitionControlIsUserDefinedBEPFlow.SupportsTooltips = false;
            this.fieldDefinitionControlIsUserDefinedBEPFlow.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlIsUserDefinedBEPFlow.UseDropdownButton = false;
            this.fieldDefinitionControlIsUserDefinedBEPFlow.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlBEPEfficiency
            // 
            this.fieldDefinitionControlBEPEfficiency.ControlWidthPercent = 55;
            this.fieldDefinitionControlBEPEfficiency.FieldDefinition = null;
            this.fieldDefinitionControlBEPEfficiency.FieldDefinitionName = null;
            this.fieldDefinitionControlBEPEfficiency.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlBEPEfficiency.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlBEPEfficiency, "fieldDefinitionControlBEPEfficiency");
            this.fieldDefinitionControlBEPEfficiency.ManualSizing = true;
            this.fieldDefinitionControlBEPEfficiency.Name = "fieldDefinitionControlBEPEfficiency";
            this.fieldDefinitionControlBEPEfficiency.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlBEPEfficiency, ((bool)(resources.GetObject("fieldDefinitionControlBEPEfficiency.ShowHelp"))));
            this.fieldDefinitionControlBEPEfficiency.StandardCheckBox = false;
            this.fieldDefinitionControlBEPEfficiency.SupportsTooltips = false;
            this.fieldDefinitionControlBEPEfficiency.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlBEPEfficiency.UseDropdownButton = false;
            this.fieldDefinitionControlBEPEfficiency.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlBEPFlow
            // 
            this.fieldDefinitionControlBEPFlow.ControlWidthPercent = 55;
            this.fieldDefinitionControlBEPFlow.FieldDefinition = null;
            this.fieldDefinitionControlBEPFlow.FieldDefinitionName = null;
            this.fieldDefinitionControlBEPFlow.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlBEPFlow.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlBEPFlow, "fieldDefinitionControlBEPFlow");
            this.fieldDefinitionControlBEPFlow.ManualSizing = true;
            this.fieldDefinitionControlBEPFlow.Name = "fieldDefinitionControlBEPFlow";
            this.fieldDefinitionControlBEPFlow.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlBEPFlow, ((bool)(resources.GetObject("fieldDefinitionControlBEPFlow.ShowHelp"))));
            this.fieldDefinitionControlBEPFlow.StandardCheckBox = false;
            this.fieldDefinitionControlBEPFlow.SupportsTooltips = false;
            this.fieldDefinitionControlBEPFlow.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlBEPFlow.UseDropdownButton = false;
            this.fieldDefinitionControlBEPFlow.UseExtraEditButton2 = false;
            // 
            // panelConstantEfficiency
            // 
            this.panelConstantEfficiency.Controls.Add(this.fieldDefinitionControlConstantEfficiency);
            resources.ApplyResources(this.panelConstantEfficiency, "panelConstantEfficiency");
            this.panelConstantEfficiency.Name = "panelConstantEfficiency";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelConstantEfficiency, ((bool)(resources.GetObject("panelConstantEfficiency.ShowHelp"))));
            // 
            // fieldDefinitionControlConstantEfficiency
            // 
            this.fieldDefinitionControlConstantEfficiency.ControlWidthPercent = 55;
            this.fieldDefinitionControlConstantEfficiency.FieldDefinition = null;
            this.fieldDefinitionControlConstantEfficiency.FieldDefinitionName = null;
            this.fieldDefinitionControlConstantEfficiency.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlConstantEfficiency.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlConstantEfficiency, "fieldDefinitionControlConstantEfficiency");
            this.fieldDefinitionControlConstantEfficiency.ManualSizing = true;
            this.fieldDefinitionControlConstantEfficiency.Name = "fieldDefinitionControlConstantEfficiency";
            this.fieldDefinitionControlConstantEfficiency.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlConstantEfficiency, ((bool)(resources.GetObject("fieldDefinitionControlConstantEfficiency.ShowHelp"))));
            this.fieldDefinitionControlConstantEfficiency.StandardCheckBox = false;
            this.fieldDefinitionControlConstantEfficiency.SupportsTooltips = false;
            this.fieldDefinitionControlConstantEfficiency.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlConstantEfficiency.UseDropdownButton = false;
            this.fieldDefinitionControlConstantEfficiency.UseExtraEditButton2 = false;
            // 
            // panelMultiplePointEfficiencyCurve
            // 
            resources.ApplyResources(this.panelMultiplePointEfficiencyCurve, "panelMultiplePointEfficiencyCurve");
            this.panelMultiplePointEfficiencyCurve.Controls.Add(this.toolBarMultipleEfficiencyCurve);
            this.panelMultiplePointEfficiencyCurve.Controls.Add(this.collectionFieldDefinitionControlMultiplePointEfficiencyCurve);
            this.panelMultiplePointEfficiencyCurve.Name = "panelMultiplePointEfficiencyCurve";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelMultiplePointEfficiencyCurve, ((bool)(resources.GetObject("panelMultiplePointEfficiencyCurve.ShowHelp"))));
            // 
            // toolBarMultipleEfficiencyCurve
            // 
            resources.ApplyResources(this.toolBarMultipleEfficiencyCurve, "toolBarMultipleEfficiencyCurve");
            this.toolBarMultipleEfficiencyCurve.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonMultiEfficiencyNew,
            this.toolBarButtonMultiEfficiencyDelete});
            this.toolBarMultipleEfficiencyCurve.Divider = false;
            this.toolBarMultipleEfficiencyCurve.Name = "toolBarMultipleEfficiencyCurve";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarMultipleEfficiencyCurve, ((bool)(resources.GetObject("toolBarMultipleEfficiencyCurve.ShowHelp"))));
            this.toolBarMultipleEfficiencyCurve.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarMultipleEfficiencyCurve_ButtonClick);
            // 
            // toolBarButtonMultiEfficiencyNew
            // 
            this.toolBarButtonMultiEfficiencyNew.Name = "toolBarButtonMultiEfficiencyNew";
            this.toolBarButtonMultiEfficiencyNew.Tag = "New";
            // 
            // toolBarButtonMultiEfficiencyDelete
            // 
            resources.ApplyResources(this.toolBarButtonMultiEfficiencyDelete, "toolBarButtonMultiEfficiencyDelete");
            this.toolBarButtonMultiEfficiencyDelete.Name = "toolBarButtonMultiEfficiencyDelete";
            this.toolBarButtonMultiEfficiencyDelete.Tag = "Delete";
            // 
            // collectionFieldDefinitionControlMultiplePointEfficiencyCurve
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlMultiplePointEfficiencyCurve, "collectionFieldDefinitionControlMultiplePointEfficiencyCurve");
            this.collectionFieldDefinitionControlMultiplePointEfficiencyCurve.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlMultiplePointEfficiencyCurve.Name = "collectionFieldDefinitionControlMultiplePointEfficiencyCurve";
            this.collectionFieldDefinitionControlMultiplePointEfficiencyCurve.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlMultiplePointEfficiencyCurve, ((bool)(resources.GetObject("collectionFieldDefinitionControlMultiplePointEfficiencyCurve.ShowHelp"))));
            // 
            // tabPageNPSH
            // 
            this.tabPageNPSH.Controls.Add(this.panelNPSH);
            this.tabPageNPSH.Controls.Add(this.fieldDefinitionControlDefineNPSH);
            resources.ApplyResources(this.tabPageNPSH, "tabPageNPSH");
            this.tabPageNPSH.Name = "tabPageNPSH";
            // 
            // panelNPSH
            // 
            resources.ApplyResources(this.panelNPSH, "panelNPSH");
            this.panelNPSH.Controls.Add(this.fieldDefinitionControlNPSHSafetyFactor);
            this.panelNPSH.Controls.Add(this.collectionFieldDefinitionControlNPSH);
            this.panelNPSH.Controls.Add(this.toolBarNPSH);
            this.panelNPSH.Name = "panelNPSH";
            // 
            // fieldDefinitionControlNPSHSafetyFactor
            // 
            resources.ApplyResources(this.fieldDefinitionControlNPSHSafetyFactor, "fieldDefinitionControlNPSHSafetyFactor");
            this.fieldDefinitionControlNPSHSafetyFactor.ControlWidthPercent = 50;
            this.fieldDefinitionControlNPSHSafetyFactor.FieldDefinition = null;
            this.fieldDefinitionControlNPSHSafetyFactor.FieldDefinitionName = null;
            this.fieldDefinitionControlNPSHSafetyFactor.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlNPSHSafetyFactor.LabelWidthPercent = 50;
            this.fieldDefinitionControlNPSHSafetyFactor.Name = "fieldDefinitionControlNPSHSafetyFactor";
            this.fieldDefinitionControlNPSHSafetyFactor.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNPSHSafetyFactor, ((bool)(resources.GetObject("fieldDefinitionControlNPSHSafetyFactor.ShowHelp"))));
            this.fieldDefinitionControlNPSHSafetyFactor.SupportsTooltips = false;
            this.fieldDefinitionControlNPSHSafetyFactor.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNPSHSafetyFactor.UnitWidth = 0;
            this.fieldDefinitionControlNPSHSafetyFactor.UseDropdownButton = false;
            this.fieldDefinitionControlNPSHSafetyFactor.UseExtraEditButton2 = false;
            // 
            // collectionFieldDefinitionControlNPSH
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlNPSH, "collectionFieldDefinitionControlNPSH");
            this.collectionFieldDefinitionControlNPSH.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlNPSH.Name = "collectionFieldDefinitionControlNPSH";
            this.collectionFieldDefinitionControlNPSH.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlNPSH, ((bool)(resources.GetObject("collectionFieldDefinitionControlNPSH.ShowHelp"))));
            this.collectionFieldDefinitionControlNPSH.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.collectionFieldDefinitionControlNPSH_PositionChanged);
            // 
            // toolBarNPSH
            // 
            resources.ApplyResources(this.toolBarNPSH, "toolBarNPSH");
            this.toolBarNPSH.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNPSHNew,
            this.toolBarButtonNPSHDelete});
            this.toolBarNPSH.Divider = false;
            this.toolBarNPSH.Name = "toolBarNPSH";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarNPSH, ((bool)(resources.GetObject("toolBarNPSH.ShowHelp"))));
            this.toolBarNPSH.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarNPSH_ButtonClick);
            // 
            // toolBarButtonNPSHNew
            // 
            this.toolBarButtonNPSHNew.Name = "toolBarButtonNPSHNew";
            this.toolBarButtonNPSHNew.Tag = "New";
            // 
            // toolBarButtonNPSHDelete
            // 
            resources.ApplyResources(this.toolBarButtonNPSHDelete, "toolBarButtonNPSHDelete");
            this.toolBarButtonNPSHDelete.Name = "toolBarButtonNPSHDelete";
            this.toolBarButtonNPSHDelete.Tag = "Delete";
            // 
            // fieldDefinitionControlDefineNPSH
            // 
            this.fieldDefinitionControlDefineNPSH.FieldDefinition = null;
            this.fieldDefinitionControlDefineNPSH.FieldDefinitionName = null;
            this.fieldDefinitionControlDefineNPSH.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlDefineNPSH, "fieldDefinitionControlDefineNPSH");
            this.fieldDefinitionControlDefineNPSH.Name = "fieldDefinitionControlDefineNPSH";
            this.fieldDefinitionControlDefineNPSH.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDefineNPSH, ((bool)(resources.GetObject("fieldDefinitionControlDefineNPSH.ShowHelp"))));
            this.fieldDefinitionControlDefineNPSH.SupportsTooltips = false;
            this.fieldDefinitionControlDefineNPSH.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDefineNPSH.UseDropdownButton = false;
            this.fieldDefinitionControlDefineNPSH.UseExtraEditButton2 = false;
            // 
            // tabPageMotor
            // 
            this.tabPageMotor.Controls.Add(this.groupBoxVariableSpeedDrive);
            this.tabPageMotor.Controls.Add(this.fieldDefinitionControlIsVariableSpeedDrive);
            this.tabPageMotor.Controls.Add(this.fieldDefinitionControlMotorEfficiciency);
            resources.ApplyResources(this.tabPageMotor, "tabPageMotor");
            this.tabPageMotor.Name = "tabPageMotor";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageMotor, ((bool)(resources.GetObject("tabPageMotor.ShowHelp"))));
            // 
            // groupBoxVariableSpeedDrive
            // 
            resources.ApplyResources(this.groupBoxVariableSpeedDrive, "groupBoxVariableSpeedDrive");
            this.groupBoxVariableSpeedDrive.Controls.Add(this.panelVariableSpeedDrive);
            this.groupBoxVariableSpeedDrive.Name = "groupBoxVariableSpeedDrive";
            this.groupBoxVariableSpeedDrive.TabStop = false;
            // 
            // panelVariableSpeedDrive
            // 
            this.panelVariableSpeedDrive.Controls.Add(this.collectionFieldDefinitionControlVariableSpeedDrive);
            this.panelVariableSpeedDrive.Controls.Add(this.toolBarVariableSpeedDrive);
            resources.ApplyResources(this.panelVariableSpeedDrive, "panelVariableSpeedDrive");
            this.panelVariableSpeedDrive.Name = "panelVariableSpeedDrive";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelVariableSpeedDrive, ((bool)(resources.GetObject("panelVariableSpeedDrive.ShowHelp"))));
            // 
            // collectionFieldDefinitionControlVariableSpeedDrive
            // 
            resources.ApplyResources(this.collectionFieldDefinitionControlVariableSpeedDrive, "collectionFieldDefinitionControlVariableSpeedDrive");
            this.collectionFieldDefinitionControlVariableSpeedDrive.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlVariableSpeedDrive.Name = "collectionFieldDefinitionControlVariableSpeedDrive";
            this.collectionFieldDefinitionControlVariableSpeedDrive.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlVariableSpeedDrive, ((bool)(resources.GetObject("collectionFieldDefinitionControlVariableSpeedDrive.ShowHelp"))));
            // 
            // toolBarVariableSpeedDrive
            // 
            resources.ApplyResources(this.toolBarVariableSpeedDrive, "toolBarVariableSpeedDrive");
            this.toolBarVariableSpeedDrive.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonVariableSpeedNew,
            this.toolBarButtonVariableSpeedDelete});
            this.toolBarVariableSpeedDrive.Divider = false;
            this.toolBarVariableSpeedDrive.Name = "toolBarVariableSpeedDrive";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarVariableSpeedDrive, ((bool)(resources.GetObject("toolBarVariableSpeedDrive.ShowHelp"))));
            this.toolBarVariableSpeedDrive.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarVariableSpeedDrive_ButtonClick);
            // 
            // toolBarButtonVariableSpeedNew
            // 
            this.toolBarButtonVariableSpeedNew.Name = "toolBarButtonVariableSpeedNew";
            this.toolBarButtonVariableSpeedNew.Tag = "New";
            // 
            // toolBarButtonVariableSpeedDelete
            // 
            this.toolBarButtonVariableSpeedDelete.Name = "toolBarButtonVariableSpeedDelete";
            this.toolBarButtonVariableSpeedDelete.Tag = "Delete";
            // 
            // fieldDefinitionControlIsVariableSpeedDrive
            // 
            this.fieldDefinitionControlIsVariableSpeedDrive.FieldDefinition = null;
            this.fieldDefinitionControlIsVariableSpeedDrive.FieldDefinitionName = null;
            this.fieldDefinitionControlIsVariableSpeedDrive.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlIsVariableSpeedDrive, "fieldDefinitionControlIsVariableSpeedDrive");
            this.fieldDefinitionControlIsVariableSpeedDrive.Name = "fieldDefinitionControlIsVariableSpeedDrive";
            this.fieldDefinitionControlIsVariableSpeedDrive.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlIsVariableSpeedDrive, ((bool)(resources.GetObject("fieldDefinitionControlIsVariableSpeedDrive.ShowHelp"))));
            this.fieldDefinitionControlIsVariableSpeedDrive.SupportsTooltips = false;
            this.fieldDefinitionControlIsVariableSpeedDrive.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlIsVariableSpeedDrive.UseDropdownButton = false;
            this.fieldDefinitionControlIsVariableSpeedDrive.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlMotorEfficiciency
            // 
            this.fieldDefinitionControlMotorEfficiciency.FieldDefinition = null;
            this.fieldDefinitionControlMotorEfficiciency.FieldDefinitionName = null;
            this.fieldDefinitionControlMotorEfficiciency.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlMotorEfficiciency, "fieldDefinitionControlMotorEfficiciency");
            this.fieldDefinitionControlMotorEfficiciency.Name = "fieldDefinitionControlMotorEfficiciency";
            this.fieldDefinitionControlMotorEfficiciency.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMotorEfficiciency, ((bool)(resources.GetObject("fieldDefinitionControlMotorEfficiciency.ShowHelp"))));
            this.fieldDefinitionControlMotorEfficiciency.StandardCheckBox = false;
            this.fieldDefinitionControlMotorEfficiciency.SupportsTooltips = false;
            this.fieldDefinitionControlMotorEfficiciency.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMotorEfficiciency.UseDropdownButton = false;
            this.fieldDefinitionControlMotorEfficiciency.UseExtraEditButton2 = false;
            // 
            // tabPageHAMMER
            // 
            this.tabPageHAMMER.Controls.Add(this.fieldDefinitionControlReverseSpinAllowed);
            this.tabPageHAMMER.Controls.Add(this.fieldDefinitionControlSpecificSpeed);
            this.tabPageHAMMER.Controls.Add(this.fieldDefinitionControlFullSpeed);
            this.tabPageHAMMER.Controls.Add(this.fieldDefinitionControlPumpAndMotorInertia);
            resources.ApplyResources(this.tabPageHAMMER, "tabPageHAMMER");
            this.tabPageHAMMER.Name = "tabPageHAMMER";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageHAMMER, ((bool)(resources.GetObject("tabPageHAMMER.ShowHelp"))));
            // 
            // fieldDefinitionControlReverseSpinAllowed
            // 
            this.fieldDefinitionControlReverseSpinAllowed.FieldDefinition = null;
            this.fieldDefinitionControlReverseSpinAllowed.FieldDefinitionName = null;
            this.fieldDefinitionControlReverseSpinAllowed.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlReverseSpinAllowed, "fieldDefinitionControlReverseSpinAllowed");
            this.fieldDefinitionControlReverseSpinAllowed.Name = "fieldDefinitionControlReverseSpinAllowed";
            this.fieldDefinitionControlReverseSpinAllowed.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlReverseSpinAllowed, ((bool)(resources.GetObject("fieldDefinitionControlReverseSpinAllowed.ShowHelp"))));
            this.fieldDefinitionControlReverseSpinAllowed.SupportsTooltips = false;
            this.fieldDefinitionControlReverseSpinAllowed.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlReverseSpinAllowed.UseDropdownButton = false;
            this.fieldDefinitionControlReverseSpinAllowed.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlSpecificSpeed
            // 
            this.fieldDefinitionControlSpecificSpeed.FieldDefinition = null;
            this.fieldDefinitionControlSpecificSpeed.FieldDefinitionName = null;
            this.fieldDefinitionControlSpecificSpeed.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlSpecificSpeed, "fieldDefinitionControlSpecificSpeed");
            this.fieldDefinitionControlSpecificSpeed.Name = "fieldDefinitionControlSpecificSpeed";
            this.fieldDefinitionControlSpecificSpeed.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSpecificSpeed, ((bool)(resources.GetObject("fieldDefinitionControlSpecificSpeed.ShowHelp"))));
            this.fieldDefinitionControlSpecificSpeed.StandardCheckBox = false;
            this.fieldDefinitionControlSpecificSpeed.SupportsTooltips = false;
            this.fieldDefinitionControlSpecificSpeed.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlSpecificSpeed.UseDropdownButton = false;
            this.fieldDefinitionControlSpecificSpeed.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlFullSpeed
            // 
            this.fieldDefinitionControlFullSpeed.FieldDefinition = null;
            this.fieldDefinitionControlFullSpeed.FieldDefinitionName = null;
            this.fieldDefinitionControlFullSpeed.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlFullSpeed, "fieldDefinitionControlFullSpeed");
            this.fieldDefinitionControlFullSpeed.Name = "fieldDefinitionControlFullSpeed";
            this.fieldDefinitionControlFullSpeed.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlFullSpeed, ((bool)(resources.GetObject("fieldDefinitionControlFullSpeed.ShowHelp"))));
            this.fieldDefinitionControlFullSpeed.StandardCheckBox = false;
            this.fieldDefinitionControlFullSpeed.SupportsTooltips = false;
            this.fieldDefinitionControlFullSpeed.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlFullSpeed.UseDropdownButton = false;
            this.fieldDefinitionControlFullSpeed.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlPumpAndMotorInertia
            // 
            this.fieldDefinitionControlPumpAndMotorInertia.FieldDefinition = null;
            this.fieldDefinitionControlPumpAndMotorInertia.FieldDefinitionName = null;
            this.fieldDefinitionControlPumpAndMotorInertia.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlPumpAndMotorInertia, "fieldDefinitionControlPumpAndMotorInertia");
            this.fieldDefinitionControlPumpAndMotorInertia.Name = "fieldDefinitionControlPumpAndMotorInertia";
            this.fieldDefinitionControlPumpAndMotorInertia.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPumpAndMotorInertia, ((bool)(resources.GetObject("fieldDefinitionControlPumpAndMotorInertia.ShowHelp"))));
            this.fieldDefinitionControlPumpAndMotorInertia.StandardCheckBox = false;
            this.fieldDefinitionControlPumpAndMotorInertia.SupportsTooltips = false;
            this.fieldDefinitionControlPumpAndMotorInertia.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPumpAndMotorInertia.UseDropdownButton = false;
            this.fieldDefinitionControlPumpAndMotorInertia.UseExtraEditButton2 = false;
            // 
            // tabPageLibrary
            // 
            this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
            resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
            this.tabPageLibrary.Name = "tabPageLibrary";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageLibrary, ((bool)(resources.GetObject("tabPageLibrary.ShowHelp"))));
            // 
            // listViewControlLibrary
            // 
            this.listViewControlLibrary.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlLibrary.CanEditDelegate = null;
            resources.ApplyResources(this.listViewControlLibrary, "listViewControlLibrary");
            this.listViewControlLibrary.IncludeEditContextMenuItem = true;
            this.listViewControlLibrary.ListViewLargeImageList = null;
            this.listViewControlLibrary.ListViewModel = null;
            this.listViewControlLibrary.ListViewSmallImageList = null;
            this.listViewControlLibrary.Name = "listViewControlLibrary";
            this.listViewControlLibrary.OverrideDoubleClick = false;
            this.listViewControlLibrary.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlLibrary, ((bool)(resources.GetObject("listViewControlLibrary.ShowHelp"))));
            // 
            // tabPageNotes
            // 
            this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControl);
            resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
            this.tabPageNotes.Name = "tabPageNotes";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNotes, ((bool)(resources.GetObject("tabPageNotes.ShowHelp"))));
            // 
            // notesFieldDefinitionControl
            // 
            resources.ApplyResources(this.notesFieldDefinitionControl, "notesFieldDefinitionControl");
            this.notesFieldDefinitionControl.FieldDefinition = null;
            this.notesFieldDefinitionControl.Name = "notesFieldDefinitionControl";
            this.notesFieldDefinitionControl.NotesLabel = "<label>";
            this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControl, ((bool)(resources.GetObject("notesFieldDefinitionControl.ShowHelp"))));
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.supportElementListViewControlPumpDefinitions);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelLeft, ((bool)(resources.GetObject("panelLeft.ShowHelp"))));
            // 
            // supportElementListViewControlPumpDefinitions
            // 
            this.supportElementListViewControlPumpDefinitions.CanEditDelegate = null;
            this.supportElementListViewControlPumpDefinitions.ClearContextMenu = true;
            resources.ApplyResources(this.supportElementListViewControlPumpDefinitions, "supportElementListViewControlPumpDefinitions");
            this.supportElementListViewControlPumpDefinitions.SyrofenContainerControlModel = null;
            this.supportElementListViewControlPumpDefinitions.IncludeEditContextMenuItem = true;
            this.supportElementListViewControlPumpDefinitions.IsDuplicable = true;
            this.supportElementListViewControlPumpDefinitions.IsEditable = true;
            this.supportElementListViewControlPumpDefinitions.IsGraphable = false;
            this.supportElementListViewControlPumpDefinitions.IsReportable = true;
            this.supportElementListViewControlPumpDefinitions.IsSynchronizableObject = true;
            this.supportElementListViewControlPumpDefinitions.Name = "supportElementListViewControlPumpDefinitions";
            this.helpProviderSyrofenForm.SetShowHelp(this.supportElementListViewControlPumpDefinitions, ((bool)(resources.GetObject("supportElementListViewControlPumpDefinitions.ShowHelp"))));
            this.supportElementListViewControlPumpDefinitions.SupportsBatchLibraryImport = true;
            this.supportElementListViewControlPumpDefinitions.SupportsComputations = false;
            this.supportElementListViewControlPumpDefinitions.SupportsHelpButton = false;
            this.supportElementListViewControlPumpDefinitions.SupportsImport = false;
            // 
            // panelMultipleEfficiencyPoints
            // 
            resources.ApplyResources(this.panelMultipleEfficiencyPoints, "panelMultipleEfficiencyPoints");
            this.panelMultipleEfficiencyPoints.Name = "panelMultipleEfficiencyPoints";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelMultipleEfficiencyPoints, ((bool)(resources.GetObject("panelMultipleEfficiencyPoints.ShowHelp"))));
            // 
            // PumpDefinitionEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.panelOverall);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PumpDefinitionEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.panelOverall.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelRightBottomGraph.ResumeLayout(false);
            this.panelRightTopInput.ResumeLayout(false);
            this.tabControlInput.ResumeLayout(false);
            this.tabPageHead.ResumeLayout(false);
            this.panelMultiplePoint.ResumeLayout(false);
            this.panelMultiplePoint.PerformLayout();
            this.panelConstantPower.ResumeLayout(false);
            this.panelCustomExtended.ResumeLayout(false);
            this.panelStandardExtended.ResumeLayout(false);
            this.panelStandard.ResumeLayout(false);
            this.panelDesignPoint.ResumeLayout(false);
            this.panelPumpFlowDepthCurve.ResumeLayout(false);
            this.panelPumpFlowDepthCurve.PerformLayout();
            this.toolStripPumpFlowDepthCurve.ResumeLayout(false);
            this.toolStripPumpFlowDepthCurve.PerformLayout();
            this.panelPumpFlowVolumeCurve.ResumeLayout(false);
            this.panelPumpFlowVolumeCurve.PerformLayout();
            this.toolStripPumpFlowVolumeCurve.ResumeLayout(false);
            this.toolStripPumpFlowVolumeCurve.PerformLayout();
            this.tabPageEfficiency.ResumeLayout(false);
            this.panelBestEfficiencyPoint.ResumeLayout(false);
            this.panelConstantEfficiency.ResumeLayout(false);
            this.panelMultiplePointEfficiencyCurve.ResumeLayout(false);
            this.panelMultiplePointEfficiencyCurve.PerformLayout();
            this.tabPageNPSH.ResumeLayout(false);
            this.panelNPSH.ResumeLayout(false);
            this.panelNPSH.PerformLayout();
            this.tabPageMotor.ResumeLayout(false);
            this.groupBoxVariableSpeedDrive.ResumeLayout(false);
            this.panelVariableSpeedDrive.ResumeLayout(false);
            this.panelVariableSpeedDrive.PerformLayout();
            this.tabPageHAMMER.ResumeLayout(false);
            this.tabPageLibrary.ResumeLayout(false);
            this.tabPageNotes.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
