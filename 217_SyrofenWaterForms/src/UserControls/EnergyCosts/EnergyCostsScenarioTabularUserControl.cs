/*
 * Shows a scenario's energy-cost results as tabs: a summary tab with bound field controls and a
 * grid, plus one grid tab for each element type the model's metadata supports. LoadUserControl
 * first adds or removes tabs according to that metadata. It then builds _ControlDataMap, which
 * pairs each tab's grid with a table editor model, and resets every grid's editor model.
 * RefreshUserControl resets the grids again and refreshes the bound fields. It runs when the
 * summary tab is selected and after the summary grid's units menu item is used. A format change on
 * the summary editor model refreshes only the bound fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Library;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application.Analysis.EnergyCosts;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.UserControls.EnergyCosts
{
    public class EnergyCostsScenarioTabularUserControl : SyrofenUserControl
    {
        /// <summary>
        /// Null until InitializeControlData runs, so ResetFlexGridEditorModels and
        /// RefreshUserControl need LoadUserControl to have run first. Entry 0 is always the summary
        /// (ANALYSIS_OPTIONS) entry; each later entry is a supported type that the switch in
        /// InitializeControlData recognises.
        /// </summary>
        private List<EnergyCostsUserControlData> _ControlDataMap;

        /// <summary>
        /// Its pages are added or removed at load by ApplyTabs, so the visible set can be smaller
        /// than the five pages the designer creates.
        /// </summary>
        private System.Windows.Forms.TabControl tabControlScenarioEnergyCosts;

        private System.Windows.Forms.TabPage tabPagePump;
        private System.Windows.Forms.TabPage tabPageTank;
        private System.Windows.Forms.TabPage tabPageSummary;
        private FieldDefinitionControl fdcAnalysisDuration;
        private FieldDefinitionControl fdcPumpEnergyUsed;
        private FieldDefinitionControl fdcVolumeStored;
        private FieldDefinitionControl fdcVolumeUnitPrice;
        private FieldDefinitionControl fdcPumpCost;
        private FieldDefinitionControl fdcStorageCost;
        private FieldDefinitionControl fdcUsageCost;
        private FieldDefinitionControl fdcEnergyUsageDailyCost;
        private FieldDefinitionControl fdcPeakDemandDailyCost;
        private FieldDefinitionControl fdcTotalDailyCost;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlTank;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlPump;
        private FieldDefinitionControl fdcVolumePumped;
        private TabPage tabPageVSPB;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlVSPB;
        private FieldDefinitionControl fdcEnergyUse;
        private FieldDefinitionControl fdcUnitCost;
        private TabPage tabPageTurbine;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlTurbine;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlSummary;
        private IContainer components = null;

        
        public EnergyCostsScenarioTabularUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter always returns false and the setter ignores the given value and forces the
        /// base to false, so drag and drop cannot be turned on for this control.
        /// </summary>
        public override bool AllowDrop
        {
            get
            {
                return false;
            }
            set
            {
                base.AllowDrop = false;
            }
        }

        /// <summary>
        /// The three steps run after base.LoadUserControl because they read
        /// EnergyCostsScenarioTabularUserControlModel, which casts UserControlModel.
        /// InitializeControlData must come before ResetFlexGridEditorModels, which walks the list
        /// it builds.
        /// </summary>
        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);

            ApplyTabs();
            InitializeControlData();
            ResetFlexGridEditorModels();
        }

        /// <summary>
        /// The summary page is always shown. The other pages depend on metadata support. Calling
        /// this again is harmless because add and remove both check Contains first, but a page that
        /// is re-added goes to the end of the tab strip.
        /// </summary>
        private void ApplyTabs()
        {
            ApplyTabPage(tabPageSummary);
            ApplyTabForDomainElement(DomainElementType.StandardPumpElementManager, tabPagePump);
            ApplyTabForDomainElement(DomainElementType.IdahoTankElementManager, tabPageTank);
            ApplyTabForDomainElement(DomainElementType.VariableSpeedPumpBatteryElementManager, tabPageVSPB);
            ApplyTabForDomainElement(DomainElementType.TurbineElementManager, tabPageTurbine);
        }

        /// <summary>
        /// Metadata support decides whether a page is shown. For example, a type that isSupported
        /// rejects has its page removed even if the designer added it.
        /// </summary>
        private void ApplyTabForDomainElement(DomainElementType domType, TabPage page)
        {
            if (EnergyCostsScenarioTabularUserControlModel.EnergyCostMetaData.isSupported(domType))
            {
                ApplyTabPage(page);
            }
            else
            {
                RemoveTabPage(page);
            }
        }

        /// <summary>
        /// The Contains check keeps a page from being added twice when ApplyTabs runs again.
        /// </summary>
        private void ApplyTabPage(TabPage page)
        {
            if (!tabControlScenarioEnergyCosts.TabPages.Contains(page))
            {
                tabControlScenarioEnergyCosts.TabPages.Add(page);
            }
        }

        /// <summary>
        /// The Contains check skips pages that are already gone.
        /// </summary>
        private void RemoveTabPage(TabPage page)
        {
            if (tabControlScenarioEnergyCosts.TabPages.Contains(page))
            {
                tabControlScenarioEnergyCosts.TabPages.Remove(page);
            }
        }

        /// <summary>
        /// Grid editor models are reset first so that the summary entry points at the model's
        /// current summary editor model before the fields are redrawn.
        /// </summary>
        public override void RefreshUserControl()
        {
            ResetFlexGridEditorModels();

            RefreshBoundControls();
        }

        /// <summary>
        /// Write-only; it only stores the id on the model and does not refresh the control itself.
        /// </summary>
        public int ScenarioId
        {
            set
            {
                EnergyCostsScenarioTabularUserControlModel.ScenarioId = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// Hooks tab selection and summary format changes. DisposeEvents removes the same two
        /// handlers.
        /// </summary>
        protected override void InitializeEvents()
        {
            tabControlScenarioEnergyCosts.SelectedIndexChanged += new System.EventHandler(tabControlScenarioEnergyCosts_SelectedIndexChanged);

            EnergyCostsScenarioSummaryTableEditorModel.FormatChanged += new FormatChangeHandler(EnergyCostsScenarioSummaryEditorModel_FormatChanged);
        }

        /// <summary>
        /// Removing with a new delegate instance works because delegates compare equal when target
        /// and method match.
        /// </summary>
        protected override void DisposeEvents()
        {
            tabControlScenarioEnergyCosts.SelectedIndexChanged -= new System.EventHandler(tabControlScenarioEnergyCosts_SelectedIndexChanged);

            EnergyCostsScenarioSummaryTableEditorModel.FormatChanged -= new FormatChangeHandler(EnergyCostsScenarioSummaryEditorModel_FormatChanged);
        }

        /// <summary>
        /// Each tab's caption and tooltip come from the same text key.
        /// </summary>
        protected override void InitializeText()
        {
            base.InitializeText();

            tabPagePump.Text = TextManager.Current["tabPageLabelPump"];
            tabPagePump.ToolTipText = TextManager.Current["tabPageLabelPump"];
            tabPageSummary.Text = TextManager.Current["tabPageLabelSummary"];
            tabPageSummary.ToolTipText = TextManager.Current["tabPageLabelSummary"];
            tabPageTank.Text = TextManager.Current["tabPageLabelTank"];
            tabPageTank.ToolTipText = TextManager.Current["tabPageLabelTank"];
            tabPageVSPB.Text = TextManager.Current["tabPageLabelVSPB"];
            tabPageVSPB.ToolTipText = TextManager.Current["tabPageLabelVSPB"];
            tabPageTurbine.Text = TextManager.Current["tabPageLabelTurbine"];
            tabPageTurbine.ToolTipText = TextManager.Current["tabPageLabelTurbine"];
        }

        protected override void InitializeVisually()
        {
            base.InitializeVisually();
        }

        /// <summary>
        /// Each field control gets its field definition by name from the summary editor model. This
        /// happens before the base binding step runs.
        /// </summary>
        protected override void InitializeBindings()
        {
            fdcAnalysisDuration.FieldDefinition = EnergyCostsScenarioSummaryTableEditorModel.BindingFieldDefinitionNamed("EpsType_Duration");
            fdcPumpEnergyUsed.FieldDefinition = EnergyCostsScenarioSummaryTableEditorModel.BindingFieldDefinitionNamed("HmiScenarioResultRecord_PumpEnergyUsed");
            fdcVolumePumped.FieldDefinition = EnergyCostsScenarioSummaryTableEditorModel.BindingFieldDefinitionNamed("HmiScenarioResultRecord_VolumePumped");
            fdcVolumeStored.FieldDefinition = EnergyCostsScenarioSummaryTableEditorModel.BindingFieldDefinitionNamed("HmiScenarioResultRecord_VolumeStored");
            fdcVolumeUnitPrice.FieldDefinition = EnergyCostsScenarioSummaryTableEditorModel.BindingFieldDefinitionNamed("HmiScenarioResultRecord_VolumeUnitPrice");
            fdcPumpCost.FieldDefinition = EnergyCostsScenarioSummaryTableEditorModel.BindingFieldDefinitionNamed("HmiScenarioResultRecord_TotalPumpCost");
            fdcStorageCost.FieldDefinition = EnergyCostsScenarioSummaryTableEditorModel.BindingFieldDefinitionNamed("HmiScenarioResultRecord_TotalStorageCost");
            fdcUsageCost.FieldDefinition = EnergyCostsScenarioSummaryTableEditorModel.BindingFieldDefinitionNamed("HmiScenarioResultRecord_UsageCost");
            fdcEnergyUsageDailyCost.FieldDefinition = EnergyCostsScenarioSummaryTableEditorModel.BindingFieldDefinitionNamed("HmiScenarioResultRecord_EnergyUsageDailyCost");
            fdcPeakDemandDailyCost.FieldDefinition = EnergyCostsScenarioSummaryTableEditorModel.BindingFieldDefinitionNamed("HmiScenarioResultRecord_PeakDemandDailyCost");
            fdcTotalDailyCost.FieldDefinition = EnergyCostsScenarioSummaryTableEditorModel.BindingFieldDefinitionNamed("HmiScenarioResultRecord_TotalDailyCost");
            fdcEnergyUse.FieldDefinition = EnergyCostsScenarioSummaryTableEditorModel.BindingFieldDefinitionNamed("HmiScenarioResultRecord_OverallEnergyUse");
            fdcUnitCost.FieldDefinition = EnergyCostsScenarioSummaryTableEditorModel.BindingFieldDefinitionNamed("HmiScenarioResultRecord_OverallUnitCost");

            base.InitializeBindings();
        }

        /// <summary>
        /// Refreshes every summary field control, then the base bound controls.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            fdcAnalysisDuration.RefreshControls();
            fdcPumpEnergyUsed.RefreshControls();
            fdcVolumePumped.RefreshControls();
            fdcVolumeStored.RefreshControls();
            fdcVolumeUnitPrice.RefreshControls();
            fdcPumpCost.RefreshControls();
            fdcStorageCost.RefreshControls();
            fdcUsageCost.RefreshControls();
            fdcEnergyUsageDailyCost.RefreshControls();
            fdcPeakDemandDailyCost.RefreshControls();
            fdcTotalDailyCost.RefreshControls();
            fdcEnergyUse.RefreshControls();
            fdcUnitCost.RefreshControls();

            base.RefreshBoundControls();
        }

        /// <summary>
        /// Only the ANALYSIS_OPTIONS entry is re-pointed here, to whatever summary editor model the
        /// control model returns now. This matters because ChangeDisplayUnit resets that model. For
        /// example, after a unit change, entry 0 takes the current summary editor model before its
        /// grid is reset. The pump, tank, VSPB and turbine entries keep the editor models captured
        /// in InitializeControlData.
        /// </summary>
        private void ResetFlexGridEditorModels()
        {
            for (int i = 0; i < _ControlDataMap.Count; i++)
            {
                EnergyCostsUserControlData data = _ControlDataMap[i];
                DomainElementType type = data.DomType;
                if (type == DomainElementType.ANALYSIS_OPTIONS)
                {
                    data.SourceEditorModel = EnergyCostsScenarioTabularUserControlModel.EnergyCostsScenarioSummaryTableEditorModel;
                }
            }

            // Every entry, summary included, rebuilds its grid from its source editor model.
            _ControlDataMap.ForEach(data => data.ResetFlexGridEditorModel());
        }

        /// <summary>
        /// Capacity is the supported-type count plus one for the summary entry. Types the switch
        /// does not list are skipped. For example, if metadata returns StandardPump and Turbine,
        /// the list becomes summary, pump, turbine, and the tank and VSPB grids get no entry.
        /// </summary>
        private void InitializeControlData()
        {
            DomainElementType[] typeArray = EnergyCostsScenarioTabularUserControlModel.EnergyCostMetaData.GetSupportDomainElementTypes();
            _ControlDataMap = new List<EnergyCostsUserControlData>(typeArray.Length + 1);
            _ControlDataMap.Add(new EnergyCostsUserControlData(DomainElementType.ANALYSIS_OPTIONS, flexGridControlSummary, EnergyCostsScenarioTabularUserControlModel.EnergyCostsScenarioSummaryTableEditorModel));

            foreach (DomainElementType type in typeArray)
            {
                switch (type)
                {
                    case DomainElementType.StandardPumpElementManager:
                        _ControlDataMap.Add(new EnergyCostsUserControlData(type, flexGridControlPump, EnergyCostsScenarioTabularUserControlModel.EnergyCostsScenarioPumpTableEditorModel));
                        break;
                    case DomainElementType.VariableSpeedPumpBatteryElementManager:
                        _ControlDataMap.Add(new EnergyCostsUserControlData(type, flexGridControlVSPB, EnergyCostsScenarioTabularUserControlModel.EnergyCostsScenarioVspbTableEditorModel));
                        break;
                    case DomainElementType.TurbineElementManager:
                        _ControlDataMap.Add(new EnergyCostsUserControlData(type, flexGridControlTurbine, EnergyCostsScenarioTabularUserControlModel.EnergyCostsScenarioTurbineTableEditorModel));
                        break;
                    case DomainElementType.IdahoTankElementManager:
                        _ControlDataMap.Add(new EnergyCostsUserControlData(type, flexGridControlTank, EnergyCostsScenarioTabularUserControlModel.EnergyCostsScenarioTankTableEditorModel));
                        break;
                }
            }
        }

        /// <summary>
        /// Only selecting the summary tab triggers a refresh. RefreshUserControl then calls
        /// RefreshBoundControls again after resetting the grids.
        /// </summary>
        private void tabControlScenarioEnergyCosts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tabControlScenarioEnergyCosts.SelectedTab == this.tabPageSummary)
            {
                this.RefreshBoundControls();
    
                this.RefreshUserControl();
            }
        }

        /// <summary>
        /// A format change affects only how the bound fields display, so the grids are not reset
        /// here.
        /// </summary>
        private void EnergyCostsScenarioSummaryEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Casts the base model. It throws InvalidCastException if the control was loaded with a
        /// model of another type.
        /// </summary>
        public EnergyCostsScenarioTabularUserControlModel EnergyCostsScenarioTabularUserControlModel
        {
            get
            {
                return (EnergyCostsScenarioTabularUserControlModel)UserControlModel;
            }
        }

        /// <summary>
        /// Read each time, so callers see the summary editor model the control model currently
        /// holds.
        /// </summary>
        public EnergyCostsScenarioSummaryResultsTableEditorModel EnergyCostsScenarioSummaryTableEditorModel
        {
            get
            {
                return EnergyCostsScenarioTabularUserControlModel.EnergyCostsScenarioSummaryTableEditorModel;
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnergyCostsScenarioTabularUserControl));
            this.tabControlScenarioEnergyCosts = new System.Windows.Forms.TabControl();
            this.tabPageSummary = new System.Windows.Forms.TabPage();
            this.flexGridControlSummary = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.fdcUnitCost = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcEnergyUse = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcTotalDailyCost = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcPeakDemandDailyCost = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcEnergyUsageDailyCost = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcUsageCost = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcStorageCost = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcPumpCost = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcVolumeUnitPrice = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcVolumePumped = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcVolumeStored = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcPumpEnergyUsed = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcAnalysisDuration = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPagePump = new System.Windows.Forms.TabPage();
            this.flexGridControlPump = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPageTank = new System.Windows.Forms.TabPage();
            this.flexGridControlTank = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPageVSPB = new System.Windows.Forms.TabPage();
            this.flexGridControlVSPB = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPageTurbine = new System.Windows.Forms.TabPage();
            this.flexGridControlTurbine = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabControlScenarioEnergyCosts.SuspendLayout();
            this.tabPageSummary.SuspendLayout();
            this.tabPagePump.SuspendLayout();
            this.tabPageTank.SuspendLayout();
            this.tabPageVSPB.SuspendLayout();
            this.tabPageTurbine.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlScenarioEnergyCosts
            // 
            resources.ApplyResources(this.tabControlScenarioEnergyCosts, "tabControlScenarioEnergyCosts");
            this.tabControlScenarioEnergyCosts.Controls.Add(this.tabPageSummary);
            this.tabControlScenarioEnergyCosts.Controls.Add(this.tabPagePump);
            this.tabControlScenarioEnergyCosts.Controls.Add(this.tabPageTank);
            this.tabControlScenarioEnergyCosts.Controls.Add(this.tabPageVSPB);
            this.tabControlScenarioEnergyCosts.Controls.Add(this.tabPageTurbine);
            this.tabControlScenarioEnergyCosts.Name = "tabControlScenarioEnergyCosts";
            this.tabControlScenarioEnergyCosts.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlScenarioEnergyCosts, ((bool)(resources.GetObject("tabControlScenarioEnergyCosts.ShowHelp"))));
            // 
            // tabPageSummary
            // 
            this.tabPageSummary.Controls.Add(this.flexGridControlSummary);
            this.tabPageSummary.Controls.Add(this.fdcUnitCost);
            this.tabPageSummary.Controls.Add(this.fdcEnergyUse);
            this.tabPageSummary.Controls.Add(this.fdcTotalDailyCost);
            this.tabPageSummary.Controls.Add(this.fdcPeakDemandDailyCost);
            this.tabPageSummary.Controls.Add(this.fdcEnergyUsageDailyCost);
            this.tabPageSummary.Controls.Add(this.fdcUsageCost);
            this.tabPageSummary.Controls.Add(this.fdcStorageCost);
            this.tabPageSummary.Controls.Add(this.fdcPumpCost);
            this.tabPageSummary.Controls.Add(this.fdcVolumeUnitPrice);
            this.tabPageSummary.Controls.Add(this.fdcVolumePumped);
            this.tabPageSummary.Controls.Add(this.fdcVolumeStored);
            this.tabPageSummary.Controls.Add(this.fdcPumpEnergyUsed);
            this.tabPageSummary.Controls.Add(this.fdcAnalysisDuration);
            resources.ApplyResources(this.tabPageSummary, "tabPageSummary");
            this.tabPageSummary.Name = "tabPageSummary";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageSummary, ((bool)(resources.GetObject("tabPageSummary.ShowHelp"))));
            // 
            // flexGridControlSummary
            // 
            this.flexGridControlSummary.AllowGlobalEdit = true;
            this.flexGridControlSummary.AllowQueryBasedFiltering = false;
            this.flexGridControlSummary.ApplicationModel = null;
            this.flexGridControlSummary.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlSummary.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlSummary, "flexGridControlSummary");
            this.flexGridControlSummary.IsDockingWindow = false;
            this.flexGridControlSummary.Name = "flexGridControlSummary";
            this.flexGridControlSummary.QueryModelingElementType = Syrofen.Domain.ModelingElementType.All;
            this.flexGridControlSummary.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlSummary, ((bool)(resources.GetObject("flexGridControlSummary.ShowHelp"))));
            this.flexGridControlSummary.SupportsColumnTooltips = false;
            this.flexGridControlSummary.TableModel = null;
            this.flexGridControlSummary.FlexGridRowMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridRowMenuRequestedHandler(this.flexGridControlSummary_FlexGridRowMenuRequested);
            // 
            // fdcUnitCost
            // 
            this.fdcUnitCost.FieldDefinition = null;
            this.fdcUnitCost.FieldDefinitionName = null;
            this.fdcUnitCost.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcUnitCost, "fdcUnitCost");
            this.fdcUnitCost.Name = "fdcUnitCost";
            this.fdcUnitCost.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcUnitCost, ((bool)(resources.GetObject("fdcUnitCost.ShowHelp"))));
            this.fdcUnitCost.StandardCheckBox = false;
            this.fdcUnitCost.SupportsTooltips = false;
            this.fdcUnitCost.TooltipAutoPopDelay = 0;
            this.fdcUnitCost.UseDropdownButton = false;
            this.fdcUnitCost.UseExtraEditButton2 = false;
            // 
            // fdcEnergyUse
            // 
            this.fdcEnergyUse.FieldDefinition = null;
            this.fdcEnergyUse.FieldDefinitionName = null;
            this.fdcEnergyUse.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcEnergyUse, "fdcEnergyUse");
            this.fdcEnergyUse.Name = "fdcEnergyUse";
            this.fdcEnergyUse.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcEnergyUse, ((bool)(resources.GetObject("fdcEnergyUse.ShowHelp"))));
            this.fdcEnergyUse.StandardCheckBox = false;
            this.fdcEnergyUse.SupportsTooltips = false;
            this.fdcEnergyUse.TooltipAutoPopDelay = 0;
            this.fdcEnergyUse.UseDropdownButton = false;
            this.fdcEnergyUse.UseExtraEditButton2 = false;
            // 
            // fdcTotalDailyCost
            // 
            this.fdcTotalDailyCost.FieldDefinition = null;
            this.fdcTotalDailyCost.FieldDefinitionName = null;
            this.fdcTotalDailyCost.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcTotalDailyCost, "fdcTotalDailyCost");
            this.fdcTotalDailyCost.Name = "fdcTotalDailyCost";
            this.fdcTotalDailyCost.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcTotalDailyCost, ((bool)(resources.GetObject("fdcTotalDailyCost.ShowHelp"))));
            this.fdcTotalDailyCost.StandardCheckBox = false;
            this.fdcTotalDailyCost.SupportsTooltips = false;
            this.fdcTotalDailyCost.TooltipAutoPopDelay = 0;
            this.fdcTotalDailyCost.UseDropdownButton = false;
            this.fdcTotalDailyCost.UseExtraEditButton2 = false;
            // 
            // fdcPeakDemandDailyCost
            // 
            this.fdcPeakDemandDailyCost.FieldDefinition = null;
            this.fdcPeakDemandDailyCost.FieldDefinitionName = null;
            this.fdcPeakDemandDailyCost.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcPeakDemandDailyCost, "fdcPeakDemandDailyCost");
            this.fdcPeakDemandDailyCost.Name = "fdcPeakDemandDailyCost";
            this.fdcPeakDemandDailyCost.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcPeakDemandDailyCost, ((bool)(resources.GetObject("fdcPeakDemandDailyCost.ShowHelp"))));
            this.fdcPeakDemandDailyCost.StandardCheckBox = false;
            this.fdcPeakDemandDailyCost.SupportsTooltips = false;
            this.fdcPeakDemandDailyCost.TooltipAutoPopDelay = 0;
            this.fdcPeakDemandDailyCost.UseDropdownButton = false;
            this.fdcPeakDemandDailyCost.UseExtraEditButton2 = false;
            // 
            // fdcEnergyUsageDailyCost
            // 
            this.fdcEnergyUsageDailyCost.FieldDefinition = null;
            this.fdcEnergyUsageDailyCost.FieldDefinitionName = null;
            this.fdcEnergyUsageDailyCost.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcEnergyUsageDailyCost, "fdcEnergyUsageDailyCost");
            this.fdcEnergyUsageDailyCost.Name = "fdcEnergyUsageDailyCost";
            this.fdcEnergyUsageDailyCost.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcEnergyUsageDailyCost, ((bool)(resources.GetObject("fdcEnergyUsageDailyCost.ShowHelp"))));
            this.fdcEnergyUsageDailyCost.StandardCheckBox = false;
            this.fdcEnergyUsageDailyCost.SupportsTooltips = false;
            this.fdcEnergyUsageDailyCost.TooltipAutoPopDelay = 0;
            this.fdcEnergyUsageDailyCost.UseDropdownButton = false;
            this.fdcEnergyUsageDailyCost.UseExtraEditButton2 = false;
            // 
            // fdcUsageCost
            // 
            this.fdcUsageCost.FieldDefinition = null;
            this.fdcUsageCost.FieldDefinitionName = null;
            this.fdcUsageCost.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcUsageCost, "fdcUsageCost");
            this.fdcUsageCost.Name = "fdcUsageCost";
            this.fdcUsageCost.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcUsageCost, ((bool)(resources.GetObject("fdcUsageCost.ShowHelp"))));
            this.fdcUsageCost.StandardCheckBox = false;
            this.fdcUsageCost.SupportsTooltips = false;
            this.fdcUsageCost.TooltipAutoPopDelay = 0;
            this.fdcUsageCost.UseDropdownButton = false;
            this.fdcUsageCost.UseExtraEditButton2 = false;
            // 
            // fdcStorageCost
            // 
            this.fdcStorageCost.FieldDefinition = null;
            this.fdcStorageCost.FieldDefinitionName = null;
            this.fdcStorageCost.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcStorageCost, "fdcStorageCost");
            this.fdcStorageCost.Name = "fdcStorageCost";
            this.fdcStorageCost.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcStorageCost, ((bool)(resources.GetObject("fdcStorageCost.ShowHelp"))));
            this.fdcStorageCost.StandardCheckBox = false;
            this.fdcStorageCost.SupportsTooltips = false;
            this.fdcStorageCost.TooltipAutoPopDelay = 0;
            this.fdcStorageCost.UseDropdownButton = false;
            this.fdcStorageCost.UseExtraEditButton2 = false;
            // 
            // fdcPumpCost
            // 
            this.fdcPumpCost.FieldDefinition = null;
            this.fdcPumpCost.FieldDefinitionName = null;
            this.fdcPumpCost.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcPumpCost, "fdcPumpCost");
            this.fdcPumpCost.Name = "fdcPumpCost";
            this.fdcPumpCost.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcPumpCost, ((bool)(resources.GetObject("fdcPumpCost.ShowHelp"))));
            this.fdcPumpCost.StandardCheckBox = false;
            this.fdcPumpCost.SupportsTooltips = false;
            this.fdcPumpCost.TooltipAutoPopDelay = 0;
            this.fdcPumpCost.UseDropdownButton = false;
            this.fdcPumpCost.UseExtraEditButton2 = false;
            // 
            // fdcVolumeUnitPrice
            // 
            this.fdcVolumeUnitPrice.FieldDefinition = null;
            this.fdcVolumeUnitPrice.FieldDefinitionName = null;
            this.fdcVolumeUnitPrice.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcVolumeUnitPrice, "fdcVolumeUnitPrice");
            this.fdcVolumeUnitPrice.Name = "fdcVolumeUnitPrice";
            this.fdcVolumeUnitPrice.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcVolumeUnitPrice, ((bool)(resources.GetObject("fdcVolumeUnitPrice.ShowHelp"))));
            this.fdcVolumeUnitPrice.StandardCheckBox = false;
            this.fdcVolumeUnitPrice.SupportsTooltips = false;
            this.fdcVolumeUnitPrice.TooltipAutoPopDelay = 0;
            this.fdcVolumeUnitPrice.UseDropdownButton = false;
            this.fdcVolumeUnitPrice.UseExtraEditButton2 = false;
            // 
            // fdcVolumePumped
            // 
            this.fdcVolumePumped.FieldDefinition = null;
            this.fdcVolumePumped.FieldDefinitionName = null;
            this.fdcVolumePumped.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcVolumePumped, "fdcVolumePumped");
            this.fdcVolumePumped.Name = "fdcVolumePumped";
            this.fdcVolumePumped.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcVolumePumped, ((bool)(resources.GetObject("fdcVolumePumped.ShowHelp"))));
            this.fdcVolumePumped.StandardCheckBox = false;
            this.fdcVolumePumped.SupportsTooltips = false;
            this.fdcVolumePumped.TooltipAutoPopDelay = 0;
            this.fdcVolumePumped.UseDropdownButton = false;
            this.fdcVolumePumped.UseExtraEditButton2 = false;
            // 
            // fdcVolumeStored
            // 
            this.fdcVolumeStored.FieldDefinition = null;
            this.fdcVolumeStored.FieldDefinitionName = null;
            this.fdcVolumeStored.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcVolumeStored, "fdcVolumeStored");
            this.fdcVolumeStored.Name = "fdcVolumeStored";
            this.fdcVolumeStored.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcVolumeStored, ((bool)(resources.GetObject("fdcVolumeStored.ShowHelp"))));
            this.fdcVolumeStored.StandardCheckBox = false;
            this.fdcVolumeStored.SupportsTooltips = false;
            this.fdcVolumeStored.TooltipAutoPopDelay = 0;
            this.fdcVolumeStored.UseDropdownButton = false;
            this.fdcVolumeStored.UseExtraEditButton2 = false;
            // 
            // fdcPumpEnergyUsed
            // 
            this.fdcPumpEnergyUsed.FieldDefinition = null;
            this.fdcPumpEnergyUsed.FieldDefinitionName = null;
            this.fdcPumpEnergyUsed.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcPumpEnergyUsed, "fdcPumpEnergyUsed");
            this.fdcPumpEnergyUsed.Name = "fdcPumpEnergyUsed";
            this.fdcPumpEnergyUsed.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcPumpEnergyUsed, ((bool)(resources.GetObject("fdcPumpEnergyUsed.ShowHelp"))));
            this.fdcPumpEnergyUsed.StandardCheckBox = false;
            this.fdcPumpEnergyUsed.SupportsTooltips = false;
            this.fdcPumpEnergyUsed.TooltipAutoPopDelay = 0;
            this.fdcPumpEnergyUsed.UseDropdownButton = false;
            this.fdcPumpEnergyUsed.UseExtraEditButton2 = false;
            // 
            // fdcAnalysisDuration
            // 
            this.fdcAnalysisDuration.FieldDefinition = null;
            this.fdcAnalysisDuration.FieldDefinitionName = null;
            this.fdcAnalysisDuration.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcAnalysisDuration, "fdcAnalysisDuration");
            this.fdcAnalysisDuration.Name = "fdcAnalysisDuration";
            this.fdcAnalysisDuration.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcAnalysisDuration, ((bool)(resources.GetObject("fdcAnalysisDuration.ShowHelp"))));
            this.fdcAnalysisDuration.StandardCheckBox = false;
            this.fdcAnalysisDuration.SupportsTooltips = false;
            this.fdcAnalysisDuration.TooltipAutoPopDelay = 0;
            this.fdcAnalysisDuration.UseDropdownButton = false;
            this.fdcAnalysisDuration.UseExtraEditButton2 = false;
            // 
            // tabPagePump
            // 
            this.tabPagePump.Controls.Add(this.flexGridControlPump);
            resources.ApplyResources(this.tabPagePump, "tabPagePump");
            this.tabPagePump.Name = "tabPagePump";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPagePump, ((bool)(resources.GetObject("tabPagePump.ShowHelp"))));
            // 
            // flexGridControlPump
            // 
            this.flexGridControlPump.AllowGlobalEdit = true;
            this.flexGridControlPump.AllowQueryBasedFiltering = false;
            this.flexGridControlPump.ApplicationModel = null;
            this.flexGridControlPump.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlPump.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlPump, "flexGridControlPump");
            this.flexGridControlPump.IsDockingWindow = false;
            this.flexGridControlPump.Name = "flexGridControlPump";
            this.flexGridControlPump.QueryModelingElementType = Syrofen.Domain.ModelingElementType.All;
            this.flexGridControlPump.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlPump, ((bool)(resources.GetObject("flexGridControlPump.ShowHelp"))));
            this.flexGridControlPump.SupportsColumnTooltips = false;
            this.flexGridControlPump.TableModel = null;
            // 
            // tabPageTank
            // 
            this.tabPageTank.Controls.Add(this.flexGridControlTank);
            resources.ApplyResources(this.tabPageTank, "tabPageTank");
            this.tabPageTank.Name = "tabPageTank";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageTank, ((bool)(resources.GetObject("tabPageTank.ShowHelp"))));
            // 
            // flexGridControlTank
            // 
            this.flexGridControlTank.AllowGlobalEdit = true;
            this.flexGridControlTank.AllowQueryBasedFiltering = false;
            this.flexGridControlTank.ApplicationModel = null;
            this.flexGridControlTank.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlTank.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlTank, "flexGridControlTank");
            this.flexGridControlTank.IsDockingWindow = false;
            this.flexGridControlTank.Name = "flexGridControlTank";
            this.flexGridControlTank.QueryModelingElementType = Syrofen.Domain.ModelingElementType.All;
            this.flexGridControlTank.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlTank, ((bool)(resources.GetObject("flexGridControlTank.ShowHelp"))));
            this.flexGridControlTank.SupportsColumnTooltips = false;
            this.flexGridControlTank.TableModel = null;
            // 
            // tabPageVSPB
            // 
            this.tabPageVSPB.Controls.Add(this.flexGridControlVSPB);
            resources.ApplyResources(this.tabPageVSPB, "tabPageVSPB");
            this.tabPageVSPB.Name = "tabPageVSPB";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageVSPB, ((bool)(resources.GetObject("tabPageVSPB.ShowHelp"))));
            // 
            // flexGridControlVSPB
            // 
            this.flexGridControlVSPB.AllowGlobalEdit = true;
            this.flexGridControlVSPB.AllowQueryBasedFiltering = false;
            this.flexGridControlVSPB.ApplicationModel = null;
            this.flexGridControlVSPB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlVSPB.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlVSPB, "flexGridControlVSPB");
            this.flexGridControlVSPB.IsDockingWindow = false;
            this.flexGridControlVSPB.Name = "flexGridControlVSPB";
            this.flexGridControlVSPB.QueryModelingElementType = Syrofen.Domain.ModelingElementType.All;
            this.flexGridControlVSPB.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlVSPB, ((bool)(resources.GetObject("flexGridControlVSPB.ShowHelp"))));
            this.flexGridControlVSPB.SupportsColumnTooltips = false;
            this.flexGridControlVSPB.TableModel = null;
            // 
            // tabPageTurbine
            // 
            this.tabPageTurbine.Controls.Add(this.flexGridControlTurbine);
            resources.ApplyResources(this.tabPageTurbine, "tabPageTurbine");
            this.tabPageTurbine.Name = "tabPageTurbine";
            // 
            // flexGridControlTurbine
            // 
            this.flexGridControlTurbine.AllowGlobalEdit = true;
            this.flexGridControlTurbine.AllowQueryBasedFiltering = false;
            this.flexGridControlTurbine.ApplicationModel = null;
            this.flexGridControlTurbine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlTurbine.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlTurbine, "flexGridControlTurbine");
            this.flexGridControlTurbine.IsDockingWindow = false;
            this.flexGridControlTurbine.Name = "flexGridControlTurbine";
            this.flexGridControlTurbine.QueryModelingElementType = Syrofen.Domain.ModelingElementType.All;
            this.flexGridControlTurbine.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlTurbine, ((bool)(resources.GetObject("flexGridControlTurbine.ShowHelp"))));
            this.flexGridControlTurbine.SupportsColumnTooltips = false;
            this.flexGridControlTurbine.TableModel = null;
            // 
            // EnergyCostsScenarioTabularUserControl
            // 
            this.Controls.Add(this.tabControlScenarioEnergyCosts);
            this.Name = "EnergyCostsScenarioTabularUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.tabControlScenarioEnergyCosts.ResumeLayout(false);
            this.tabPageSummary.ResumeLayout(false);
            this.tabPagePump.ResumeLayout(false);
            this.tabPageTank.ResumeLayout(false);
            this.tabPageVSPB.ResumeLayout(false);
            this.tabPageTurbine.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Adds a units item to the summary grid's row menu on every request. The lambda passes the
        /// grid's event args e rather than the click args e2, so ChangeDisplayUnit knows which row
        /// was clicked.
        /// </summary>
        private void flexGridControlSummary_FlexGridRowMenuRequested(object aobject, Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridMenuEventArgs e)
        {
            MenuItem mi_changeUnit = new MenuItem(TextManager.Current["unitsContextMenuItem"], (s, e2) => ChangeDisplayUnit(s, e));
            e.ContextMenu.MenuItems.Add(mi_changeUnit);
        }

        /// <summary>
        /// Looks up the numeric formatter name for the clicked row and wraps it in an editor model
        /// tied to the model's numeric presentation manager. It then shows the formatter form with
        /// the undo manager, owned by Parent.
        /// </summary>
        private void ChangeDisplayUnit(object aobject, Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridMenuEventArgs e)
        {
            string numericFormatterName = EnergyCostsScenarioTabularUserControlModel.EnergyCostsScenarioSummaryTableEditorModel.GetNumericFormatterForRow(e.Row);
            NumericFormatterEditorModel numericFormatterEditorModel = FrameworkHelperLibrary.NewNumericFormatterEditorModel(numericFormatterName, EnergyCostsScenarioTabularUserControlModel.NumericPresentationManager);
            NumericFormatterFormModel formModel = new NumericFormatterFormModel(EnergyCostsScenarioTabularUserControlModel.GetApplicationModel(), numericFormatterEditorModel, EnergyCostsScenarioTabularUserControlModel.UndoManager);
            Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowNumericFormatterEditorForm(formModel, Parent);
            // Once the show call returns, the summary editor model is reset, and
            // RefreshUserControl re-points map entry 0 at it so the grid and fields show the
            // chosen units.
            EnergyCostsScenarioTabularUserControlModel.ResetResultsSummaryEditorModel();

            RefreshUserControl();
        }
    }
}
