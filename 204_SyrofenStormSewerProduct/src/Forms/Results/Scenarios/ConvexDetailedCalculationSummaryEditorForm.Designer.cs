using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Syrofen.Domain;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Results.Scenarios;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using EngineSummaryStatus = Syrofen.Calculations.StormSewer.Domain.EngineSummaryStatus;

namespace Syrofen.StormSewerProduct.Forms.Results.Scenarios
{
	public class ConvexDetailedCalculationSummaryEditorForm : SyrofenModelessForm
	{
		#region WindowsForms Designer Region
		private System.Windows.Forms.ToolBarButton toolBarButtonHelp;
		private System.Windows.Forms.ToolBarButton toolBarButtonReport;
		private System.Windows.Forms.ToolBar toolBarDetailedCalculationSummary;
		private System.Windows.Forms.TabControl tabControlDetailedCalculationSummary;
		private System.Windows.Forms.TabPage tabPageCalculationOptions;
		private System.Windows.Forms.TabPage tabPagePressureSummary;
		private System.Windows.Forms.TabPage tabPagePipeReport;
		private System.Windows.Forms.TabPage tabPageNodeReport;
		private System.Windows.Forms.TabPage tabPageExecutiveSummary;
		private System.Windows.Forms.GroupBox groupBoxComputationSummary;
		private System.Windows.Forms.RichTextBox richTextBoxSummary;
		private System.Windows.Forms.GroupBox groupBoxActiveScenario;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlActiveScenarioLabel;
		private System.Windows.Forms.Label labelDummy;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPipeSubnetwork;
		private System.Windows.Forms.Panel panelNodeSubnetwork;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNodeSubnetwork;
		private System.Windows.Forms.Panel panelPipeSubnetwork;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlPipeReport;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlNodeReport;
		private Syrofen.Framework.Windows.Forms.Components.PropertyGridControl propertyGridControlCalcOptions;
		private System.Windows.Forms.ErrorProvider statusProvider;
        private Syrofen.Water.Forms.UserControls.Scenarios.PressureCalculationSummaryUserControl pressureCalculationSummaryUserControl;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPressureSubnetworkID;
        private ToolTip toolTip;
        private TabPage tabPagePondReport;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlPondReport;
        private Panel panelPondSubnetwork;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPondSubnetwork;
        private CheckBox checkBoxShowOnCompute;
        private System.ComponentModel.IContainer components;
		#endregion
	
        #region Fields

        private bool m_boolComputedHandled;
        private bool m_boolPressureInitialized;
        private bool m_boolInitialized;
        private bool m_boolPressureSummaryLoaded;
        #endregion

        #region Constructors
        public ConvexDetailedCalculationSummaryEditorForm(SyrofenFormModel formModel) : base(formModel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
        #endregion

		#region Dispose
        protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
                if(components != null)
                {
                    components.Dispose();
                }
			}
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvexDetailedCalculationSummaryEditorForm));
            this.flexGridControlPipeReport = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonReport = new System.Windows.Forms.ToolBarButton();
            this.toolBarDetailedCalculationSummary = new System.Windows.Forms.ToolBar();
            this.tabControlDetailedCalculationSummary = new System.Windows.Forms.TabControl();
            this.tabPageExecutiveSummary = new System.Windows.Forms.TabPage();
            this.labelDummy = new System.Windows.Forms.Label();
            this.groupBoxComputationSummary = new System.Windows.Forms.GroupBox();
            this.richTextBoxSummary = new System.Windows.Forms.RichTextBox();
            this.groupBoxActiveScenario = new System.Windows.Forms.GroupBox();
            this.fieldDefinitionControlActiveScenarioLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageCalculationOptions = new System.Windows.Forms.TabPage();
            this.propertyGridControlCalcOptions = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
            this.tabPagePressureSummary = new System.Windows.Forms.TabPage();
            this.fieldDefinitionControlPressureSubnetworkID = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.pressureCalculationSummaryUserControl = new Syrofen.Water.Forms.UserControls.Scenarios.PressureCalculationSummaryUserControl();
            this.tabPagePipeReport = new System.Windows.Forms.TabPage();
            this.panelPipeSubnetwork = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlPipeSubnetwork = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageNodeReport = new System.Windows.Forms.TabPage();
            this.flexGridControlNodeReport = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.panelNodeSubnetwork = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlNodeSubnetwork = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPagePondReport = new System.Windows.Forms.TabPage();
            this.flexGridControlPondReport = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.panelPondSubnetwork = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlPondSubnetwork = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.statusProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.checkBoxShowOnCompute = new System.Windows.Forms.CheckBox();
            this.panelTopLevelClientArea.SuspendLayout();
            this.tabControlDetailedCalculationSummary.SuspendLayout();
            this.tabPageExecutiveSummary.SuspendLayout();
            this.groupBoxComputationSummary.SuspendLayout();
            this.groupBoxActiveScenario.SuspendLayout();
            this.tabPageCalculationOptions.SuspendLayout();
            this.tabPagePressureSummary.SuspendLayout();
            this.tabPagePipeReport.SuspendLayout();
            this.panelPipeSubnetwork.SuspendLayout();
            this.tabPageNodeReport.SuspendLayout();
            this.panelNodeSubnetwork.SuspendLayout();
            this.tabPagePondReport.SuspendLayout();
            this.panelPondSubnetwork.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.checkBoxShowOnCompute);
            this.panelTopLevelClientArea.Controls.Add(this.tabControlDetailedCalculationSummary);
            this.panelTopLevelClientArea.Controls.Add(this.toolBarDetailedCalculationSummary);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
            // 
            // flexGridControlPipeReport
            // 
            this.flexGridControlPipeReport.AllowGlobalEdit = true;
            this.flexGridControlPipeReport.AllowQueryBasedFiltering = false;
            this.flexGridControlPipeReport.ApplicationModel = null;
            this.flexGridControlPipeReport.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlPipeReport.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlPipeReport, "flexGridControlPipeReport");
            this.flexGridControlPipeReport.IsDockingWindow = false;
            this.flexGridControlPipeReport.ListViewMode = false;
            this.flexGridControlPipeReport.Name = "flexGridControlPipeReport";
            this.flexGridControlPipeReport.QueryModelingElementType = Syrofen.Domain.ModelingElementType.CalculationOptions;
            this.flexGridControlPipeReport.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlPipeReport, ((bool)(resources.GetObject("flexGridControlPipeReport.ShowHelp"))));
            this.flexGridControlPipeReport.SupportsColumnTooltips = false;
            this.flexGridControlPipeReport.TableModel = null;
            // 
            // toolBarButtonHelp
            // 
            this.toolBarButtonHelp.Name = "toolBarButtonHelp";
            this.toolBarButtonHelp.Tag = "Help";
            resources.ApplyResources(this.toolBarButtonHelp, "toolBarButtonHelp");
            // 
            // toolBarButtonReport
            // 
            this.toolBarButtonReport.Name = "toolBarButtonReport";
            this.toolBarButtonReport.Tag = "Report";
            resources.ApplyResources(this.toolBarButtonReport, "toolBarButtonReport");
            // 
            // toolBarDetailedCalculationSummary
            // 
            resources.ApplyResources(this.toolBarDetailedCalculationSummary, "toolBarDetailedCalculationSummary");
            this.toolBarDetailedCalculationSummary.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonReport,
            this.toolBarButtonHelp});
            this.toolBarDetailedCalculationSummary.Divider = false;
            this.toolBarDetailedCalculationSummary.Name = "toolBarDetailedCalculationSummary";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarDetailedCalculationSummary, ((bool)(resources.GetObject("toolBarDetailedCalculationSummary.ShowHelp"))));
            this.toolBarDetailedCalculationSummary.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarDetailedCalculationSummary_ButtonClick);
            // 
            // tabControlDetailedCalculationSummary
            // 
            resources.ApplyResources(this.tabControlDetailedCalculationSummary, "tabControlDetailedCalculationSummary");
            this.tabControlDetailedCalculationSummary.Controls.Add(this.tabPageExecutiveSummary);
            this.tabControlDetailedCalculationSummary.Controls.Add(this.tabPageCalculationOptions);
            this.tabControlDetailedCalculationSummary.Controls.Add(this.tabPagePressureSummary);
            this.tabControlDetailedCalculationSummary.Controls.Add(this.tabPagePipeReport);
            this.tabControlDetailedCalculationSummary.Controls.Add(this.tabPageNodeReport);
            this.tabControlDetailedCalculationSummary.Controls.Add(this.tabPagePondReport);
            this.tabControlDetailedCalculationSummary.Name = "tabControlDetailedCalculationSummary";
            this.tabControlDetailedCalculationSummary.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlDetailedCalculationSummary, ((bool)(resources.GetObject("tabControlDetailedCalculationSummary.ShowHelp"))));
            this.tabControlDetailedCalculationSummary.SelectedIndexChanged += new System.EventHandler(this.tabControlDetailedCalculationSummary_SelectedIndexChanged);
            // 
            // tabPageExecutiveSummary
            // 
            this.tabPageExecutiveSummary.Controls.Add(this.labelDummy);
            this.tabPageExecutiveSummary.Controls.Add(this.groupBoxComputationSummary);
            this.tabPageExecutiveSummary.Controls.Add(this.groupBoxActiveScenario);
            resources.ApplyResources(this.tabPageExecutiveSummary, "tabPageExecutiveSummary");
            this.tabPageExecutiveSummary.Name = "tabPageExecutiveSummary";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageExecutiveSummary, ((bool)(resources.GetObject("tabPageExecutiveSummary.ShowHelp"))));
            // 
            // labelDummy
            // 
            resources.ApplyResources(this.labelDummy, "labelDummy");
            this.labelDummy.Name = "labelDummy";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelDummy, ((bool)(resources.GetObject("labelDummy.ShowHelp"))));
            // 
            // groupBoxComputationSummary
            // 
            resources.ApplyResources(this.groupBoxComputationSummary, "groupBoxComputationSummary");
            this.groupBoxComputationSummary.Controls.Add(this.richTextBoxSummary);
            this.groupBoxComputationSummary.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxComputationSummary.Name = "groupBoxComputationSummary";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxComputationSummary, ((bool)(resources.GetObject("groupBoxComputationSummary.ShowHelp"))));
            this.groupBoxComputationSummary.TabStop = false;
            // 
            // richTextBoxSummary
            // 
            this.richTextBoxSummary.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.richTextBoxSummary, "richTextBoxSummary");
            this.richTextBoxSummary.Name = "richTextBoxSummary";
            this.richTextBoxSummary.ReadOnly = true;
            this.helpProviderSyrofenForm.SetShowHelp(this.richTextBoxSummary, ((bool)(resources.GetObject("richTextBoxSummary.ShowHelp"))));
            // 
            // groupBoxActiveScenario
            // 
            this.groupBoxActiveScenario.Controls.Add(this.fieldDefinitionControlActiveScenarioLabel);
            this.groupBoxActiveScenario.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxActiveScenario, "groupBoxActiveScenario");
            this.groupBoxActiveScenario.Name = "groupBoxActiveScenario";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxActiveScenario, ((bool)(resources.GetObject("groupBoxActiveScenario.ShowHelp"))));
            this.groupBoxActiveScenario.TabStop = false;
            // 
            // fieldDefinitionControlActiveScenarioLabel
            // 
            resources.ApplyResources(this.fieldDefinitionControlActiveScenarioLabel, "fieldDefinitionControlActiveScenarioLabel");
            this.fieldDefinitionControlActiveScenarioLabel.ControlWidthPercent = 80;
            this.fieldDefinitionControlActiveScenarioLabel.FieldDefinition = null;
            this.fieldDefinitionControlActiveScenarioLabel.FieldDefinitionName = null;
            this.fieldDefinitionControlActiveScenarioLabel.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlActiveScenarioLabel.LabelWidthPercent = 20;
            this.fieldDefinitionControlActiveScenarioLabel.ManualSizing = true;
            this.fieldDefinitionControlActiveScenarioLabel.Name = "fieldDefinitionControlActiveScenarioLabel";
            this.fieldDefinitionControlActiveScenarioLabel.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlActiveScenarioLabel, ((bool)(resources.GetObject("fieldDefinitionControlActiveScenarioLabel.ShowHelp"))));
            this.fieldDefinitionControlActiveScenarioLabel.SupportsTooltips = false;
            this.fieldDefinitionControlActiveScenarioLabel.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlActiveScenarioLabel.UnitWidth = 0;
            this.fieldDefinitionControlActiveScenarioLabel.UseDropdownButton = false;
            this.fieldDefinitionControlActiveScenarioLabel.UseExtraEditButton2 = false;
            // 
            // tabPageCalculationOptions
            // 
            this.tabPageCalculationOptions.Controls.Add(this.propertyGridControlCalcOptions);
            resources.ApplyResources(this.tabPageCalculationOptions, "tabPageCalculationOptions");
            this.tabPageCalculationOptions.Name = "tabPageCalculationOptions";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageCalculationOptions, ((bool)(resources.GetObject("tabPageCalculationOptions.ShowHelp"))));
            // 
            // propertyGridControlCalcOptions
            // 
            this.propertyGridControlCalcOptions.AllowModelChange = true;
            this.propertyGridControlCalcOptions.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
            resources.ApplyResources(this.propertyGridControlCalcOptions, "propertyGridControlCalcOptions");
            this.propertyGridControlCalcOptions.ElementEditorModel = null;
            this.propertyGridControlCalcOptions.HasUserDefinedAmbiguousSelectionLabel = false;
            this.propertyGridControlCalcOptions.IgnoreEqualCheck = true;
            this.propertyGridControlCalcOptions.Name = "propertyGridControlCalcOptions";
            this.propertyGridControlCalcOptions.PropertyGridHelpVisible = true;
            this.propertyGridControlCalcOptions.PropertyGridToolbarVisible = true;
            this.propertyGridControlCalcOptions.ShowCustomizations = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.propertyGridControlCalcOptions, ((bool)(resources.GetObject("propertyGridControlCalcOptions.ShowHelp"))));
            this.propertyGridControlCalcOptions.ShowToolbar = false;
            // 
            // tabPagePressureSummary
            // 
            this.tabPagePressureSummary.Controls.Add(this.fieldDefinitionControlPressureSubnetworkID);
            this.tabPagePressureSummary.Controls.Add(this.pressureCalculationSummaryUserControl);
            resources.ApplyResources(this.tabPagePressureSummary, "tabPagePressureSummary");
            this.tabPagePressureSummary.Name = "tabPagePressureSummary";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPagePressureSummary, ((bool)(resources.GetObject("tabPagePressureSummary.ShowHelp"))));
            // 
            // fieldDefinitionControlPressureSubnetworkID
            // 
            this.fieldDefinitionControlPressureSubnetworkID.FieldDefinition = null;
            this.fieldDefinitionControlPressureSubnetworkID.FieldDefinitionName = null;
            this.fieldDefinitionControlPressureSubnetworkID.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlPressureSubnetworkID, "fieldDefinitionControlPressureSubnetworkID");
            this.fieldDefinitionControlPressureSubnetworkID.ManualSizing = true;
            this.fieldDefinitionControlPressureSubnetworkID.Name = "fieldDefinitionControlPressureSubnetworkID";
            this.fieldDefinitionControlPressureSubnetworkID.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPressureSubnetworkID, ((bool)(resources.GetObject("fieldDefinitionControlPressureSubnetworkID.ShowHelp"))));
            this.fieldDefinitionControlPressureSubnetworkID.SupportsTooltips = false;
            this.fieldDefinitionControlPressureSubnetworkID.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPressureSubnetworkID.UnitWidth = 0;
            this.fieldDefinitionControlPressureSubnetworkID.UseDropdownButton = false;
            this.fieldDefinitionControlPressureSubnetworkID.UseExtraEditButton2 = false;
            this.fieldDefinitionControlPressureSubnetworkID.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPressureSubnetworkID_ComboSelectionCommitted);
            // 
            // pressureCalculationSummaryUserControl
            // 
            resources.ApplyResources(this.pressureCalculationSummaryUserControl, "pressureCalculationSummaryUserControl");
            this.pressureCalculationSummaryUserControl.DisplayHelp = true;
            this.pressureCalculationSummaryUserControl.SyrofenContainerControlModel = null;
            this.pressureCalculationSummaryUserControl.Name = "pressureCalculationSummaryUserControl";
            // 
            // tabPagePipeReport
            // 
            this.tabPagePipeReport.Controls.Add(this.flexGridControlPipeReport);
            this.tabPagePipeReport.Controls.Add(this.panelPipeSubnetwork);
            resources.ApplyResources(this.tabPagePipeReport, "tabPagePipeReport");
            this.tabPagePipeReport.Name = "tabPagePipeReport";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPagePipeReport, ((bool)(resources.GetObject("tabPagePipeReport.ShowHelp"))));
            // 
            // panelPipeSubnetwork
            // 
            this.panelPipeSubnetwork.Controls.Add(this.fieldDefinitionControlPipeSubnetwork);
            resources.ApplyResources(this.panelPipeSubnetwork, "panelPipeSubnetwork");
            this.panelPipeSubnetwork.Name = "panelPipeSubnetwork";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelPipeSubnetwork, ((bool)(resources.GetObject("panelPipeSubnetwork.ShowHelp"))));
            // 
            // fieldDefinitionControlPipeSubnetwork
            // 
            this.fieldDefinitionControlPipeSubnetwork.FieldDefinition = null;
            this.fieldDefinitionControlPipeSubnetwork.FieldDefinitionName = null;
            this.fieldDefinitionControlPipeSubnetwork.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlPipeSubnetwork, "fieldDefinitionControlPipeSubnetwork");
            this.fieldDefinitionControlPipeSubnetwork.ManualSizing = true;
            this.fieldDefinitionControlPipeSubnetwork.Name = "fieldDefinitionControlPipeSubnetwork";
            this.fieldDefinitionControlPipeSubnetwork.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPipeSubnetwork, ((bool)(resources.GetObject("fieldDefinitionControlPipeSubnetwork.ShowHelp"))));
            this.fieldDefinitionControlPipeSubnetwork.SupportsTooltips = false;
            this.fieldDefinitionControlPipeSubnetwork.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPipeSubnetwork.UnitWidth = 0;
            this.fieldDefinitionControlPipeSubnetwork.UseDropdownButton = false;
            this.fieldDefinitionControlPipeSubnetwork.UseExtraEditButton2 = false;
            this.fieldDefinitionControlPipeSubnetwork.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPipeSubnetwork_ComboSelectionCommitted);
            // 
            // tabPageNodeReport
            // 
            this.tabPageNodeReport.Controls.Add(this.flexGridControlNodeReport);
            this.tabPageNodeReport.Controls.Add(this.panelNodeSubnetwork);
            resources.ApplyResources(this.tabPageNodeReport, "tabPageNodeReport");
            this.tabPageNodeReport.Name = "tabPageNodeReport";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNodeReport, ((bool)(resources.GetObject("tabPageNodeReport.ShowHelp"))));
            // 
            // flexGridControlNodeReport
            // 
            this.flexGridControlNodeReport.AllowGlobalEdit = true;
            this.flexGridControlNodeReport.AllowQueryBasedFiltering = false;
            this.flexGridControlNodeReport.ApplicationModel = null;
            this.flexGridControlNodeReport.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlNodeReport.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlNodeReport, "flexGridControlNodeReport");
            this.flexGridControlNodeReport.IsDockingWindow = false;
            this.flexGridControlNodeReport.ListViewMode = false;
            this.flexGridControlNodeReport.Name = "flexGridControlNodeReport";
            this.flexGridControlNodeReport.QueryModelingElementType = Syrofen.Domain.ModelingElementType.CalculationOptions;
            this.flexGridControlNodeReport.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlNodeReport, ((bool)(resources.GetObject("flexGridControlNodeReport.ShowHelp"))));
            this.flexGridControlNodeReport.SupportsColumnTooltips = false;
            this.flexGridControlNodeReport.TableModel = null;
            // 
            // panelNodeSubnetwork
            // 
            this.panelNodeSubnetwork.Controls.Add(this.fieldDefinitionControlNodeSubnetwork);
            resources.ApplyResources(this.panelNodeSubnetwork, "panelNodeSubnetwork");
            this.panelNodeSubnetwork.Name = "panelNodeSubnetwork";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelNodeSubnetwork, ((bool)(resources.GetObject("panelNodeSubnetwork.ShowHelp"))));
            // 
            // fieldDefinitionControlNodeSubnetwork
            // 
            this.fieldDefinitionControlNodeSubnetwork.FieldDefinition = null;
            this.fieldDefinitionControlNodeSubnetwork.FieldDefinitionName = "NodeReportFilter";
            this.fieldDefinitionControlNodeSubnetwork.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlNodeSubnetwork, "fieldDefinitionControlNodeSubnetwork");
            this.fieldDefinitionControlNodeSubnetwork.ManualSizing = true;
            this.fieldDefinitionControlNodeSubnetwork.Name = "fieldDefinitionControlNodeSubnetwork";
            this.fieldDefinitionControlNodeSubnetwork.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNodeSubnetwork, ((bool)(resources.GetObject("fieldDefinitionControlNodeSubnetwork.ShowHelp"))));
            this.fieldDefinitionControlNodeSubnetwork.SupportsTooltips = false;
            this.fieldDefinitionControlNodeSubnetwork.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNodeSubnetwork.UnitWidth = 0;
            this.fieldDefinitionControlNodeSubnetwork.UseDropdownButton = false;
            this.fieldDefinitionControlNodeSubnetwork.UseExtraEditButton2 = false;
            this.fieldDefinitionControlNodeSubnetwork.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlNodeSubnetwork_ComboSelectionCommitted);
            // 
            // tabPagePondReport
            // 
            this.tabPagePondReport.Controls.Add(this.flexGridControlPondReport);
            this.tabPagePondReport.Controls.Add(this.panelPondSubnetwork);
            resources.ApplyResources(this.tabPagePondReport, "tabPagePondReport");
            this.tabPagePondReport.Name = "tabPagePondReport";
            // 
            // flexGridControlPondReport
            // 
            this.flexGridControlPondReport.AllowGlobalEdit = true;
            this.flexGridControlPondReport.AllowQueryBasedFiltering = false;
            this.flexGridControlPondReport.ApplicationModel = null;
            this.flexGridControlPondReport.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlPondReport.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlPondReport, "flexGridControlPondReport");
            this.flexGridControlPondReport.IsDockingWindow = false;
            this.flexGridControlPondReport.ListViewMode = false;
            this.flexGridControlPondReport.Name = "flexGridControlPondReport";
            this.flexGridControlPondReport.QueryModelingElementType = Syrofen.Domain.ModelingElementType.CalculationOptions;
            this.flexGridControlPondReport.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlPondReport, ((bool)(resources.GetObject("flexGridControlPondReport.ShowHelp"))));
            this.flexGridControlPondReport.SupportsColumnTooltips = false;
            this.flexGridControlPondReport.TableModel = null;
            // 
            // panelPondSubnetwork
            // 
            this.panelPondSubnetwork.Controls.Add(this.fieldDefinitionControlPondSubnetwork);
            resources.ApplyResources(this.panelPondSubnetwork, "panelPondSubnetwork");
            this.panelPondSubnetwork.Name = "panelPondSubnetwork";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelPondSubnetwork, ((bool)(resources.GetObject("panelPondSubnetwork.ShowHelp"))));
            // 
            // fieldDefinitionControlPondSubnetwork
            // 
            this.fieldDefinitionControlPondSubnetwork.FieldDefinition = null;
            this.fieldDefinitionControlPondSubnetwork.FieldDefinitionName = "NodeReportFilter";
            this.fieldDefinitionControlPondSubnetwork.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlPondSubnetwork, "fieldDefinitionControlPondSubnetwork");
            this.fieldDefinitionControlPondSubnetwork.ManualSizing = true;
            this.fieldDefinitionControlPondSubnetwork.Name = "fieldDefinitionControlPondSubnetwork";
            this.fieldDefinitionControlPondSubnetwork.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPondSubnetwork, ((bool)(resources.GetObject("fieldDefinitionControlPondSubnetwork.ShowHelp"))));
            this.fieldDefinitionControlPondSubnetwork.SupportsTooltips = false;
            this.fieldDefinitionControlPondSubnetwork.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPondSubnetwork.UnitWidth = 0;
            this.fieldDefinitionControlPondSubnetwork.UseDropdownButton = false;
            this.fieldDefinitionControlPondSubnetwork.UseExtraEditButton2 = false;
            this.fieldDefinitionControlPondSubnetwork.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPondSubnetwork_ComboSelectionCommitted);
            // 
            // statusProvider
            // 
            this.statusProvider.ContainerControl = this;
            resources.ApplyResources(this.statusProvider, "statusProvider");
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            this.toolTip.StripAmpersands = true;
            this.toolTip.UseAnimation = false;
            this.toolTip.UseFading = false;
            // 
            // checkBoxShowOnCompute
            // 
            resources.ApplyResources(this.checkBoxShowOnCompute, "checkBoxShowOnCompute");
            this.checkBoxShowOnCompute.Name = "checkBoxShowOnCompute";
            this.checkBoxShowOnCompute.UseVisualStyleBackColor = true;
            // 
            // ConvexDetailedCalculationSummaryEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.MaximizeBox = false;
            this.Name = "ConvexDetailedCalculationSummaryEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.panelTopLevelClientArea.PerformLayout();
            this.tabControlDetailedCalculationSummary.ResumeLayout(false);
            this.tabPageExecutiveSummary.ResumeLayout(false);
            this.tabPageExecutiveSummary.PerformLayout();
            this.groupBoxComputationSummary.ResumeLayout(false);
            this.groupBoxActiveScenario.ResumeLayout(false);
            this.tabPageCalculationOptions.ResumeLayout(false);
            this.tabPagePressureSummary.ResumeLayout(false);
            this.tabPagePipeReport.ResumeLayout(false);
            this.panelPipeSubnetwork.ResumeLayout(false);
            this.tabPageNodeReport.ResumeLayout(false);
            this.panelNodeSubnetwork.ResumeLayout(false);
            this.tabPagePondReport.ResumeLayout(false);
            this.panelPondSubnetwork.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusProvider)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        #region SyrofenForm Overrides
        protected override void InitializeBindings()
        {
            InitializeHelpEx(this, "9005");

            // Binding for the PressureSubnetworkID fieldDefinitionControlPressureSubnetworkID - also changes the PressureCalculationSummaryUserControl
            fieldDefinitionControlPressureSubnetworkID.FieldDefinition = DetailedCalculationSummaryFormModel.ZendadexExecutiveCalculationSummaryEditorModel.BindingFieldDefinitionNamed("PressureSubnetworkID");            
            if (!this.PressureInitialized)
            {
                DetailedCalculationSummaryFormModel.SetPressureSubnetworkID((int)fieldDefinitionControlPressureSubnetworkID.FieldDefinition.Value);
                fieldDefinitionControlPressureSubnetworkID.ExtraEditButton.Text = string.Empty;
                fieldDefinitionControlPressureSubnetworkID.ExtraEditButton.FlatStyle = FlatStyle.Standard;
				ImageList pressureHighlightImageList = new ImageList();
				pressureHighlightImageList.Images.Add(
					((Icon)GraphicResourceManager.Current["afterdraw"]));
				fieldDefinitionControlPressureSubnetworkID.ExtraEditButton.ImageList = pressureHighlightImageList;
				fieldDefinitionControlPressureSubnetworkID.ExtraEditButton.ImageIndex = 0;
				this.toolTip.SetToolTip(fieldDefinitionControlPressureSubnetworkID.ExtraEditButton,
					TextManager.Current["PressureSubnetworkHighlight"]);

				this.PressureInitialized = true;
            }

            // Binding for the scenario title fieldDefinitionControlActiveScenarioLabel
            fieldDefinitionControlActiveScenarioLabel.FieldDefinition = DetailedCalculationSummaryFormModel.ZendadexExecutiveCalculationSummaryEditorModel.BindingFieldDefinitionNamed("Label");
			
			// Bind the calc options grid
			AutoBind(DetailedCalculationSummaryFormModel.CalculationOptionsResultsEditorModel.FieldDefinitions);

            // Quick hack to get the default value of IsEditable to be the desired value.
			// Restoring custom table cell adaptors gets the state of the visible columns from the IsEditable property.
            BendAngleBendLossCurveCollectionTableEditorModel.IsEditable = false;
			
			// Subnetwork filters
			fieldDefinitionControlPipeSubnetwork.FieldDefinition = DetailedCalculationSummaryFormModel.ZendadexExecutiveCalculationSummaryEditorModel.BindingFieldDefinitionNamed("PipeReportFilter");
            fieldDefinitionControlNodeSubnetwork.FieldDefinition = DetailedCalculationSummaryFormModel.ZendadexExecutiveCalculationSummaryEditorModel.BindingFieldDefinitionNamed("NodeReportFilter");
            fieldDefinitionControlPondSubnetwork.FieldDefinition = DetailedCalculationSummaryFormModel.ZendadexExecutiveCalculationSummaryEditorModel.BindingFieldDefinitionNamed("PondReportFilter");

			// Pipe Report page
			flexGridControlPipeReport.TableModel = DetailedCalculationSummaryFormModel.PipeReportTableModel;
			DetailedCalculationSummaryFormModel.PipeReportTableModel.Filter((int)fieldDefinitionControlPipeSubnetwork.FieldDefinition.Value);

			// Node Report page
			flexGridControlNodeReport.TableModel = DetailedCalculationSummaryFormModel.NodeReportTableModel;
			DetailedCalculationSummaryFormModel.NodeReportTableModel.Filter((int) fieldDefinitionControlNodeSubnetwork.FieldDefinition.Value);

			// Pond Report page
			flexGridControlPondReport.TableModel = DetailedCalculationSummaryFormModel.PondReportTableModel;
			DetailedCalculationSummaryFormModel.PondReportTableModel.Filter((int) fieldDefinitionControlPondSubnetwork.FieldDefinition.Value);

			InitializePropertyGrid();

            // Executive summary
            richTextBoxSummary.Text = (string)DetailedCalculationSummaryFormModel.ZendadexExecutiveCalculationSummaryEditorModel.BindingFieldDefinitionNamed("SubnetworkResults").Value;
            richTextBoxSummary.Enabled = true;

            IBindingFieldDefinition statusFieldDefinition = DetailedCalculationSummaryFormModel.ZendadexExecutiveCalculationSummaryEditorModel.BindingFieldDefinitionNamed("EngineSummaryStatus");

            statusProvider.SetError(labelDummy, " ");
            statusProvider.SetIconAlignment(labelDummy, ErrorIconAlignment.MiddleRight);
            statusProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            switch((EngineSummaryStatus) statusFieldDefinition.Value)
            {
                case EngineSummaryStatus.SummaryNoProblem:
                    statusProvider.Icon = ((Icon) GraphicResourceManager.Current["success"]);
                    statusProvider.SetError(labelDummy, TextManager.Current["enginesummarystatus_summarynoproblemstype"]);
                    break;
                case EngineSummaryStatus.SummaryWarningsGenerated:
                    statusProvider.Icon = ((Icon) GraphicResourceManager.Current["warning"]);
                    statusProvider.SetError(labelDummy, TextManager.Current["enginesummarystatus_summarywarningsgeneratedtype"]);
                    break;
                case EngineSummaryStatus.SummaryErrorsGenerated:
                    statusProvider.Icon = ((Icon) GraphicResourceManager.Current["error"]);
                    statusProvider.SetError(labelDummy, TextManager.Current["enginesummarystatus_summaryerrorsgeneratedtype"]);
                    break;
                default:
                    statusProvider.Icon = ((Icon) GraphicResourceManager.Current["error"]);
                    statusProvider.SetError(labelDummy, TextManager.Current["enginesummarystatus_noresults"]);
                    break;
            }

			checkBoxShowOnCompute.Checked = FormModel.LazyGlobalUserOptions.CalculationSummary;

        }

		protected override void InitializeEvents()
		{
			DetailedCalculationSummaryFormModel.ProjectEventChannel.ProjectOpened += HandleProjectOpened;
			DetailedCalculationSummaryFormModel.ProjectEventChannel.ProjectChanged += HandleProjectChanged;
			DetailedCalculationSummaryFormModel.ProjectEventChannel.ProjectClosing += HandleProjectClosing;
			DetailedCalculationSummaryFormModel.ProjectEventChannel.ProjectClosed += HandleProjectClosed;
			DetailedCalculationSummaryFormModel.ScenarioEventChannel.ScenarioChanged += HandleScenarioChanged;
			AutoEvent(DetailedCalculationSummaryFormModel.CalculationOptionsResultsEditorModel);

			checkBoxShowOnCompute.CheckedChanged +=new EventHandler(checkBoxShowOnCompute_CheckedChanged);

			Initialized = true;
		}

		protected override void DisposeEvents()
		{
            if (!Initialized)
            {
                return;
            }

            base.DisposeEvents();

			DetailedCalculationSummaryFormModel.ProjectEventChannel.ProjectOpened -= HandleProjectOpened;
			DetailedCalculationSummaryFormModel.ProjectEventChannel.ProjectChanged -= HandleProjectChanged;
			DetailedCalculationSummaryFormModel.ProjectEventChannel.ProjectClosing -= HandleProjectClosing;
			DetailedCalculationSummaryFormModel.ProjectEventChannel.ProjectClosed -= HandleProjectClosed;
			DetailedCalculationSummaryFormModel.ScenarioEventChannel.ScenarioChanged -= HandleScenarioChanged;

			if (DetailedCalculationSummaryFormModel.IsOpen)
			{
				DetailedCalculationSummaryFormModel.CalculationOptionsResultsEditorModel.ItemsChanged -= HandleItemsChanged;
			}

			Initialized = false;
		}

		protected override void InitializeVisually()
        {
            Icon = (Icon) GraphicResourceManager.Current["executivesummary"];
            ImageList toolBarImageList = new ImageList();
            toolBarImageList.Images.Add(((Icon) GraphicResourceManager.Current["report"]));
            toolBarImageList.Images.Add(((Icon)GraphicResourceManager.Current["help"]));

            toolBarDetailedCalculationSummary.ImageList = toolBarImageList;
            toolBarButtonReport.ImageIndex = 0;
            toolBarButtonHelp.ImageIndex = 1;
        }

		/// <summary>
		/// Initializes all of the control text.
		/// </summary>
		protected override void InitializeText()
		{
			// Window Title
			Text = DetailedCalculationSummaryFormModel.Label;
			
			// Tab Titles
			tabPageExecutiveSummary.Text = TextManager.Current["tabPageExecutiveSummary"];
			tabPageCalculationOptions.Text = TextManager.Current["tabPageCalculationOptions"];
			tabPageNodeReport.Text = TextManager.Current["tabPageNodeReport"];
			tabPagePipeReport.Text = TextManager.Current["tabPagePipeReport"];
			tabPagePressureSummary.Text = TextManager.Current["tabPagePressureSummary"];


			// Group box captions
			groupBoxActiveScenario.Text = TextManager.Current["groupBoxActiveScenario"];
			groupBoxComputationSummary.Text = TextManager.Current["groupBoxComputationSummary"];

			// Toolbar tool tips
			toolBarButtonReport.ToolTipText = TextManager.Current["toolBarButtonReport"];
			toolBarButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp"];

			checkBoxShowOnCompute.Text = TextManager.Current[checkBoxShowOnCompute.Name];

		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			switch(tabControlDetailedCalculationSummary.SelectedIndex)
			{
				case 0: // ExecutiveSummary
					fieldDefinitionControlActiveScenarioLabel.RefreshControls();
					break;
				case 1: // CalculationOptions
					propertyGridControlCalcOptions.RefreshControls();
					break;
                case 2: // Pressure Summary
                    LoadPressureSummary();
					break;
				case 3: // PipeReport
					fieldDefinitionControlPipeSubnetwork.RefreshControls();
					flexGridControlPipeReport.FullRefresh();
					break;
				case 4: // NodeReport
					fieldDefinitionControlNodeSubnetwork.RefreshControls();
					flexGridControlNodeReport.FullRefresh();
					break;
				case 5: // Pond Report
					fieldDefinitionControlPondSubnetwork.RefreshControls();
					flexGridControlPondReport.FullRefresh();
					break;
			}
		}

        private void LoadPressureSummary()
        {
            if (!PressureSummaryLoaded)
            {
                pressureCalculationSummaryUserControl.LoadUserControl(DetailedCalculationSummaryFormModel.PressureCalculationSummaryControlModel);
                this.PressureSummaryLoaded = true;
            }
            else
            {
                pressureCalculationSummaryUserControl.UpdateCalculationSummary(DetailedCalculationSummaryFormModel.PressureCalculationSummaryControlModel.ActiveScenarioId, DetailedCalculationSummaryFormModel.PressureCalculationSummaryControlModel.PressureSubnetworkID, new int[] { DetailedCalculationSummaryFormModel.PressureCalculationSummaryControlModel.PressureCalcSummaryEditorModel.Position });
            }
        }

		private void InitializePropertyGrid()
		{
			// Need to force the editor model that this thing wraps to
			// be treated as a element editor model, because strangely,
			// the controls field definitions that make the editor model
			// more extensive are used in checking the equality of editor models.
			// So if I don't do this, trouble ensues. :P
			if (propertyGridControlCalcOptions.ElementEditorModel == null)
			{
				propertyGridControlCalcOptions.ElementEditorModel = DetailedCalculationSummaryFormModel.CalculationOptionsResultsEditorModel;
			}
		}

		private void ResetFieldDefinitionControls()
		{
			fieldDefinitionControlActiveScenarioLabel.FieldDefinition = null;
			fieldDefinitionControlPipeSubnetwork.FieldDefinition = null;
			flexGridControlPipeReport.TableModel = null;
			fieldDefinitionControlNodeSubnetwork.FieldDefinition = null;
			flexGridControlNodeReport.TableModel = null;
			fieldDefinitionControlPondSubnetwork.FieldDefinition = null;
			flexGridControlPondReport.TableModel = null;
		}

		/// <summary>
		/// Binds each field definition control of the form that is named after one of the given
		/// field definitions to that definition.
		/// </summary>
		private void AutoBind(System.Collections.IList fieldDefinitions)
		{
			foreach (object item in fieldDefinitions)
			{
				IBindingFieldDefinition fieldDefinition = item as IBindingFieldDefinition;
				if (fieldDefinition == null)
				{
					continue;
				}
				foreach (Control control in Controls.Find(fieldDefinition.Name, true))
				{
					Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControl = control as Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl;
					if (fieldDefinitionControl != null)
					{
						fieldDefinitionControl.FieldDefinition = fieldDefinition;
					}
				}
			}
		}

		/// <summary>
		/// Refreshes the bound controls whenever the editor model's items change (DisposeEvents
		/// takes the handler off again).
		/// </summary>
		private void AutoEvent(IEditorModel editorModel)
		{
			editorModel.ItemsChanged += HandleItemsChanged;
		}

		#endregion

		#region Properties
		private ConvexDetailedCalculationSummaryEditorFormModel DetailedCalculationSummaryFormModel
		{
			get
			{
				return FormModel as ConvexDetailedCalculationSummaryEditorFormModel;
			}
		}

        private bool Initialized
        {
            get
            {
                return m_boolInitialized;
            }
            set
            {
                m_boolInitialized = value;
            }
        }

        private bool PressureSummaryLoaded
        {
            get
            {
                return this.m_boolPressureSummaryLoaded;
            }
            set
            {
                m_boolPressureSummaryLoaded = value;
            }
        }

        private bool PressureInitialized
        {
            get
            {
                return m_boolPressureInitialized;
            }
            set
            {
                m_boolPressureInitialized = value;
            }
        }

        private bool ComputedHandled
        {
            get
            {
                return m_boolComputedHandled;
            }
            set
            {
                m_boolComputedHandled = value;
            }
        }
		#endregion

		#region Event Handling
        protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			LoadFormSettings();
			base.SyrofenForm_Load(sender, e);
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// If we're in a modal state, cancel closing or unloading the window.
			if (Enabled == false)
				e.Cancel = true;

			if (e.Cancel == false)
			{
				SaveFormSettings();
				base.SyrofenForm_Closing(sender, e);
				DetailedCalculationSummaryFormModel.ClearHighlight();
			}
		}

		private void HandleProjectOpened(object aobject, ProjectEventArgs apea)
		{
			bool lockdown = (apea.Project != null && apea.Project.IsOpen);
			this.LockDownForm(lockdown);
			DetailedCalculationSummaryFormModel.HandleProjectOpened(apea);

			InitializeBindings();
			InitializeText();
			RefreshBoundControls(this, EventArgs.Empty);
			
        }

		private void HandleProjectChanged(object aobject, ProjectEventArgs apea)
		{
			bool lockdown = (apea.Project != null && apea.Project.IsOpen);
			this.LockDownForm(lockdown);

			DetailedCalculationSummaryFormModel.HandleProjectChanged(apea);
			if (apea.Project != null && apea.Project.IsOpen)
			{
                pressureCalculationSummaryUserControl.UnloadUserControl();
            
				propertyGridControlCalcOptions.ElementEditorModel = null;
				PressureSummaryLoaded = false;
				InitializeBindings();

				RefreshBoundControls(this, EventArgs.Empty);
				InitializeText();

                DetailedCalculationSummaryFormModel.PressureCalculationSummaryControlModel.HandleProjectChanged(apea);
                LoadPressureSummary();
				RefreshBoundControls(this, EventArgs.Empty);

                fieldDefinitionControlPressureSubnetworkID_ComboSelectionCommitted(this, new ComboSelectionCommittedEventArgs(fieldDefinitionControlPressureSubnetworkID.FieldDefinition.Value));             
			}
		}

		private void HandleProjectClosing(object aobject, ProjectEventArgs apea)
		{
			LockDownForm(false);

			InitializeText();

			ResetFieldDefinitionControls();
			DetailedCalculationSummaryFormModel.HandleProjectClosing(apea);
		}

		private void HandleProjectClosed(object aobject, ProjectEventArgs apea)
		{
			IProjectManager projectManager = DetailedCalculationSummaryFormModel.ProjectEventChannel as IProjectManager;
			
			// If the only open project is the one who is closing. Close this form.
			if (projectManager != null && projectManager.Count <= 1)
			{
				Close();
			}
		}

		private void HandleScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
			switch (e.ScenarioChangeType)
			{
				// New scenario after a computation has been done.
                case ScenarioChangeType.Computed:

					// Bind Calc options grid
                    if (!this.ComputedHandled)
                    {
                        propertyGridControlCalcOptions.ElementEditorModel = null;
                        DetailedCalculationSummaryFormModel.HandleScenarioChanged(e);
                    }
                    else
                    {
                        this.ComputedHandled = false;
                    }
					break;
				// New active scenario
                case ScenarioChangeType.SetCurrent:
					propertyGridControlCalcOptions.ElementEditorModel = null;
					DetailedCalculationSummaryFormModel.HandleScenarioChanged(e);
					break;
				case ScenarioChangeType.CurrentReset:
				case ScenarioChangeType.AlternativeUpdated:
					DetailedCalculationSummaryFormModel.HandleScenarioChanged(e);
					InitializeText();
					propertyGridControlCalcOptions.ElementEditorModel = null;
					ResetFieldDefinitionControls();
					DetailedCalculationSummaryFormModel.HandleScenarioChanged(e);
					InitializeBindings();
					RefreshBoundControls(this, EventArgs.Empty);
					fieldDefinitionControlNodeSubnetwork_ComboSelectionCommitted(this, new ComboSelectionCommittedEventArgs(fieldDefinitionControlNodeSubnetwork.FieldDefinition.Value));
					fieldDefinitionControlPipeSubnetwork_ComboSelectionCommitted(this, new ComboSelectionCommittedEventArgs(fieldDefinitionControlPipeSubnetwork.FieldDefinition.Value));
                    fieldDefinitionControlPressureSubnetworkID_ComboSelectionCommitted(this, new ComboSelectionCommittedEventArgs(fieldDefinitionControlPressureSubnetworkID.FieldDefinition.Value));
                    this.ComputedHandled = true;

                    break;
				case ScenarioChangeType.Deleted:
				case ScenarioChangeType.Renamed:
					break;
			}
		}

		private void HandleItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}
		
		private void tabControlDetailedCalculationSummary_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}

		private void tabControlCalculationOptions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}
        private void fieldDefinitionControlNodeSubnetwork_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			DetailedCalculationSummaryFormModel.NodeReportTableModel.Filter((int)e.Value);
		}

        private void fieldDefinitionControlPondSubnetwork_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			DetailedCalculationSummaryFormModel.PondReportTableModel.Filter((int)e.Value);
		}

        private void fieldDefinitionControlPipeSubnetwork_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			DetailedCalculationSummaryFormModel.PipeReportTableModel.Filter((int)e.Value);
		}		
		
        private void fieldDefinitionControlPressureSubnetworkID_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            bool boolUnhighlight = false;
            if (this.DetailedCalculationSummaryFormModel.IsHighlighted())
            {
                boolUnhighlight = true;
                this.DetailedCalculationSummaryFormModel.ClearHighlight();
            }

            int pressureSubnetworkId = (int)e.Value;
            this.DetailedCalculationSummaryFormModel.PressureCalculationSummaryControlModel.SetPressureSubnetworkID(pressureSubnetworkId);
            AnimationFormManager.Current.StartAnimation(TextManager.Current["RefreshingResults", TextManager.Current["PressureSubnetworkLabel", pressureSubnetworkId.ToString()]], this);
            try
            {
                this.LoadPressureSummary();
                pressureCalculationSummaryUserControl.RefreshUserControl();

                pressureCalculationSummaryUserControl.RefreshPressureSummary(pressureSubnetworkId);
            }
            finally
            {
                AnimationFormManager.Current.StopAnimation(); 
            }

            if (boolUnhighlight)
            {
                this.DetailedCalculationSummaryFormModel.HighlightSubnetwork();
            }

        }

        private void toolBarDetailedCalculationSummary_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch((string)e.Button.Tag)
			{
				case "Report":
					Graphics oGraphics = CreateGraphics();
					try
					{
						Enabled = false;
						DetailedCalculationSummaryFormModel.OpenReport(Text, 
							oGraphics.MeasureString
							);
					}
					finally
					{
						Enabled = true;
						oGraphics.Dispose();
					}
					break;
				case "Help":
					HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.PopupWindow, "9005");
					break;
			}
		}
        
		#endregion 

		private void checkBoxShowOnCompute_CheckedChanged(object sender, EventArgs e)
		{
			base.FormModel.LazyGlobalUserOptions.CalculationSummary = checkBoxShowOnCompute.Checked;
		}		
	}
}
