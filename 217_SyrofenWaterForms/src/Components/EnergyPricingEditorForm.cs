/*
 * Provides a Windows Forms editor for energy pricing elements: a list on the left selects an
 * element, and the right side shows its tariff fields, a pricing-curve grid, a step-wise line
 * chart and a peak demand charge group, all bound to the form model's editor model.
 * InitializeBindings attaches the field controls by name, and InitializeEvents then subscribes to
 * their ValueSet events and to the editor model and grid events. Those handlers all feed into
 * RefreshBoundControls, ValidateInputData and UpdateGraph. The current tariff type decides which
 * curve collection the grid edits and which fields are visible. Two fields carry state between
 * handlers: m_scenarioId, where zero means "take the active scenario", and m_boolIsAdding, which
 * is set by an add and cleared by the next position change.
 */
#region Using Declarations

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Calculations.EnergyCost.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components;

#endregion

namespace Syrofen.Water.Forms.Components {
    /// <summary>
    /// Pricing editor window: field controls show the element selected in
    /// EnergyPricingListViewControl, and edits are written back through the editor model's Commit.
    /// </summary>
    public class EnergyPricingEditorForm : SyrofenForm {
        #region Fields

        /// <summary>
        /// Owns the tooltip and the ImageList built in InitializeVisually, so both are released
        /// when Dispose disposes this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcIncludePeakDemandCharge;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcPeakDemandCharge;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcBillingPeriod;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcStartEnergyPrice;
        private System.Windows.Forms.GroupBox groupBoxPeakDemandCharge;
        private Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl EnergyPricingListViewControl;
        private System.Windows.Forms.Button buttonClose;
        /// <summary>
        /// Grid whose bound collection is replaced by UpdatePricingCollection whenever the tariff
        /// type selects a different curve.
        /// </summary>
        protected Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl cfdcPricing;
        private System.Windows.Forms.ToolTip toolTipManager;
        private System.Windows.Forms.Panel panelTopRight;
        private Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl lineChartControlEnergyPricing;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.StatusBar statusBarMessages;
        private System.Windows.Forms.StatusBarPanel statusBarPanelMessage;
        private System.Windows.Forms.Panel panelOuter;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Panel panelMiddleRight;
        private System.Windows.Forms.Panel panelLowerRight;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcAboveRangeEnergyPrice;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcBillingDemand;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.ToolBar toolBarCollectionEditor;
        private System.Windows.Forms.ToolBarButton toolBarButtonNew;
        private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEnergyPrice;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcUseAdvancedPeaks;
        private System.Windows.Forms.Button buttonEditAdvancedPeakCharges;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTariffType;

        /// <summary>
        /// Zero means no scenario was given; UpdateGraph and ScenarioId then replace it with the
        /// form model's ActiveScenarioId on first use.
        /// </summary>
        private int m_scenarioId;
        /// <summary>
        /// Set when the editor model reports added items and cleared by the following
        /// PositionChanged, so that handler can skip validation for a freshly added element.
        /// </summary>
        private bool m_boolIsAdding;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the controls only; no form model or scenario id is passed in, so m_scenarioId
        /// stays 0.
        /// </summary>
        public EnergyPricingEditorForm() {
            InitializeComponent();
        }

        /// <summary>
        /// A scenarioId of 0 here means the active scenario is used later.
        /// </summary>
        public EnergyPricingEditorForm(SyrofenFormModel aformModel, int scenarioId)
            : base(aformModel) {
            InitializeComponent();
            m_scenarioId = scenarioId;
        }

        #endregion

        #region Methods

        #region Overridden Methods

        /// <summary>
        /// Loads the list view before anything else, because the final UpdateGraph call reads that
        /// list's current position. RefreshTariffType(false) and UpdateGraph(..., false) only lay
        /// out and draw, so no errors appear in the status bar when the form opens.
        /// </summary>
        protected override void InitializeBindings() {
            (EnergyPricingListViewControl).LoadUserControl(
                EnergyPricingFormModel.EnergyPricingListViewControlModel);

            // InitializeEvents casts these FieldDefinition objects to FieldDefinitionBase to
            // subscribe, so every binding must be assigned before it runs.
            fdcIncludePeakDemandCharge.FieldDefinition = EnergyPricingFormModel.
                EnergyPricingEditorModel.BindingFieldDefinitionNamed(
                "EnergyPricing_IncludePeakDemandCharge");

            fdcPeakDemandCharge.FieldDefinition = EnergyPricingFormModel.EnergyPricingEditorModel.
                BindingFieldDefinitionNamed("EnergyPricing_PeakDemandCharge");

            fdcBillingPeriod.FieldDefinition = EnergyPricingFormModel.EnergyPricingEditorModel.
                BindingFieldDefinitionNamed("EnergyPricing_BillingPeriod");

            fdcStartEnergyPrice.FieldDefinition = EnergyPricingFormModel.EnergyPricingEditorModel.
                BindingFieldDefinitionNamed("EnergyPricing_StartEnergyPrice");

            fdcTariffType.FieldDefinition = EnergyPricingFormModel.EnergyPricingEditorModel.
                BindingFieldDefinitionNamed("TariffType");

            fdcAboveRangeEnergyPrice.FieldDefinition = EnergyPricingFormModel.EnergyPricingEditorModel.
                BindingFieldDefinitionNamed("EnergyPricing_AboveRangeEnergyPrice");

            fdcBillingDemand.FieldDefinition = EnergyPricingFormModel.EnergyPricingEditorModel.
                BindingFieldDefinitionNamed("EnergyPricing_BillingDemand");
			
            fdcUseAdvancedPeaks.FieldDefinition = EnergyPricingFormModel.EnergyPricingEditorModel.
                BindingFieldDefinitionNamed("EnergyPricing_UseAdvancedPeakCharges");

            fieldDefinitionControlEnergyPrice.FieldDefinition = EnergyPricingFormModel.
                EnergyPricingEditorModel.BindingFieldDefinitionNamed("EnergyPricing_EnergyPrice");

            // Shows the fields and grid collection that match the element's tariff type; a null
            // tariff counts as time of day.
            RefreshTariffType(false);

            // Attaches the help topic to the help button.
            InitializeHelpEx(this.buttonHelp, "9014");

            // A position of -1, meaning nothing is selected, makes UpdateGraph clear the chart.
            UpdateGraph(EnergyPricingListViewControl.ListViewControl.ListViewModel.Position, false);
        }

        /// <summary>
        /// Button captions are looked up with the control's Name as the key; the title and group
        /// box use fixed keys.
        /// </summary>
        protected override void InitializeText() {
            this.Text = TextManager.Current["Idaho.Forms.Support.EnergyPricingEditorForm.Title"];
            buttonClose.Text = TextManager.Current[buttonClose.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];
            buttonEditAdvancedPeakCharges.Text = TextManager.Current[buttonEditAdvancedPeakCharges.Name];
            groupBoxPeakDemandCharge.Text = TextManager.Current["H.I.F.S.EnergyPricingEditorForm.PeakDemandChargeGroupBoxText"];
            toolBarButtonNew.ToolTipText = TextManager.Current["tooltipAdd"]; ;
            toolBarButtonDelete.ToolTipText = TextManager.Current["tooltipDelete"]; ;
        }

        /// <summary>
        /// The collection toolbar is enabled only when the editor model holds at least one element.
        /// Images are added in the order new, then delete, giving indexes 0 and 1 in the toolbar's
        /// image list.
        /// </summary>
        protected override void InitializeVisually() {
            base.InitializeVisually();
            Icon = (Icon)GraphicResourceManager.Current["energypricing"];
            toolBarCollectionEditor.Enabled = EnergyPricingFormModel.EnergyPricingEditorModel.Count > 0 ;
            statusBarPanelMessage.Icon = (Icon)GraphicResourceManager.Current["blankicon"];
            statusBarPanelMessage.Text = string.Empty;
            statusBarPanelMessage.ToolTipText = string.Empty;
            ImageList imageList = new ImageList(components);
            imageList.Images.Add(
                (Icon)GraphicResourceManager.Current["new"]);

            imageList.Images.Add(
                (Icon)GraphicResourceManager.Current["delete"]);
            toolBarCollectionEditor.ImageList = imageList;

            // Without energy management support, the advanced peak charge checkbox and its edit
            // button are hidden.
            if (!EnergyPricingFormModel.WaterApplicationModel.EnergyCostMetaData.SupportsEnergyManagement) {
                this.fdcUseAdvancedPeaks.Visible = false;
                this.buttonEditAdvancedPeakCharges.Visible = false;
            }

            // Sets the edit button's enabled state from the current peak charge values.
            UpdateEditAdvancedButtonStatus();
        }

        /// <summary>
        /// Peak and billing-period fields only refresh the controls when set; the three price
        /// fields also revalidate so the status bar tracks their values. Each subscription here has
        /// a matching removal in DisposeEvents.
        /// </summary>
        protected override void InitializeEvents() {
            EnergyPricingFormModel.EnergyPricingEditorModel.ItemsChanged +=
                EnergyPricingEditorModel_ItemsChanged;

            EnergyPricingFormModel.EnergyPricingEditorModel.PositionChanged +=
                EnergyPricingEditorModel_PositionChanged;

            ((FieldDefinitionBase)fdcIncludePeakDemandCharge.FieldDefinition).ValueSet +=
                RefreshControls_ValueSet;

            ((FieldDefinitionBase)fdcUseAdvancedPeaks.FieldDefinition).ValueSet +=
                RefreshControls_ValueSet;

            ((FieldDefinitionBase)fdcBillingPeriod.FieldDefinition).ValueSet +=
                RefreshControls_ValueSet;

            ((FieldDefinitionBase)fdcPeakDemandCharge.FieldDefinition).ValueSet +=
                RefreshControls_ValueSet;

            ((FieldDefinitionBase)fdcStartEnergyPrice.FieldDefinition).ValueSet +=
                RefreshControlsAndValidateInput_ValueSet;

            ((FieldDefinitionBase)fieldDefinitionControlEnergyPrice.FieldDefinition).ValueSet +=
                RefreshControlsAndValidateInput_ValueSet;

            ((FieldDefinitionBase)fdcAboveRangeEnergyPrice.FieldDefinition).ValueSet +=
                RefreshControlsAndValidateInput_ValueSet;

            EnergyPricingFormModel.EnergyPricingEditorModel.FormatChanged +=
                EnergyPricingEditorModel_FormatChanged;

            cfdcPricing.PositionChanged +=
                collectionFieldDefinitionControlPricing_PositionChanged;

            cfdcPricing.ItemsChanged +=
                collectionFieldDefinitionControlPricing_ItemsChanged;
        }

        /// <summary>
        /// Removes exactly the handlers added in InitializeEvents; a handler added there but not
        /// removed here would stay attached to the model after the form closes.
        /// </summary>
        protected override void DisposeEvents() {
            EnergyPricingFormModel.EnergyPricingEditorModel.ItemsChanged -=
                EnergyPricingEditorModel_ItemsChanged;

            EnergyPricingFormModel.EnergyPricingEditorModel.PositionChanged -=
                EnergyPricingEditorModel_PositionChanged;

            ((FieldDefinitionBase)fdcIncludePeakDemandCharge.FieldDefinition).ValueSet -=
                RefreshControls_ValueSet;

            ((FieldDefinitionBase)fdcUseAdvancedPeaks.FieldDefinition).ValueSet -=
                RefreshControls_ValueSet;

            ((FieldDefinitionBase)fdcBillingPeriod.FieldDefinition).ValueSet -=
                RefreshControls_ValueSet;

            ((FieldDefinitionBase)fdcPeakDemandCharge.FieldDefinition).ValueSet -=
                RefreshControls_ValueSet;

            ((FieldDefinitionBase)fdcStartEnergyPrice.FieldDefinition).ValueSet -=
                RefreshControlsAndValidateInput_ValueSet;

            ((FieldDefinitionBase)fieldDefinitionControlEnergyPrice.FieldDefinition).ValueSet -=
                RefreshControlsAndValidateInput_ValueSet;

            ((FieldDefinitionBase)fdcAboveRangeEnergyPrice.FieldDefinition).ValueSet -=
                RefreshControlsAndValidateInput_ValueSet;

            EnergyPricingFormModel.EnergyPricingEditorModel.FormatChanged -=
                EnergyPricingEditorModel_FormatChanged;

            cfdcPricing.PositionChanged -=
                collectionFieldDefinitionControlPricing_PositionChanged;

            cfdcPricing.ItemsChanged -=
                collectionFieldDefinitionControlPricing_ItemsChanged;

        }

        /// <summary>
        /// Re-reads every bound field control and recomputes the toolbar state. Delete is enabled
        /// only when the grid has a table model with at least one row, so a null table model, which
        /// UpdatePricingCollection sets just before rebinding, disables it.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea) {
            fdcIncludePeakDemandCharge.RefreshControls();
            fdcPeakDemandCharge.RefreshControls();
            fdcBillingPeriod.RefreshControls();
            fdcStartEnergyPrice.RefreshControls();
            fieldDefinitionControlEnergyPrice.RefreshControls();
            fdcTariffType.RefreshControls();
            fdcAboveRangeEnergyPrice.RefreshControls();

            toolBarCollectionEditor.Enabled = EnergyPricingFormModel.EnergyPricingEditorModel.Count > 0;
            if (cfdcPricing.FlexGridControl.TableModel != null) {
                toolBarButtonDelete.Enabled =
                    cfdcPricing.FlexGridControl.TableModel.Count > 0;
            } else {
                toolBarButtonDelete.Enabled = false;
            }

            fdcUseAdvancedPeaks.RefreshControls();
            // Runs after fdcUseAdvancedPeaks is refreshed, so the button reflects the latest
            // checkbox value.
            UpdateEditAdvancedButtonStatus();
        }

        /// <summary>
        /// HandleLeave pushes any grid cell still being edited into the model, and Commit saves it
        /// before the base class closes the form.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            cfdcPricing.HandleLeave();
            EnergyPricingFormModel.EnergyPricingEditorModel.Commit();
            base.SyrofenForm_Closing(sender, e);
        }

        /// <summary>
        /// Disposes the components container (ImageList, tooltip) before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Used by the peak and billing-period fields: the controls are refreshed with no
        /// validation.
        /// </summary>
        private void RefreshControls_ValueSet(object sender, EventArgs e) {
            RefreshBoundControls(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Used by the price fields: after refreshing, the status bar is revalidated against the
        /// new value.
        /// </summary>
        private void RefreshControlsAndValidateInput_ValueSet(object sender, EventArgs e) {
            RefreshBoundControls(this, e);
            ValidateInputData();
        }

        /// <summary>
        /// The status bar is blanked first. Removal refreshes and revalidates, modification only
        /// refreshes, and addition only validates and marks m_boolIsAdding so the next position
        /// change skips validation while laying out.
        /// </summary>
        private void EnergyPricingEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e) {
            statusBarPanelMessage.Icon = (Icon)GraphicResourceManager.Current["blankicon"];
            statusBarPanelMessage.Text = string.Empty;
            statusBarPanelMessage.ToolTipText = string.Empty;

            if (e.ItemChangeType == ItemChangeType.ItemsRemoved) {
                RefreshBoundControls(this, EventArgs.Empty);
                ValidateInputData();
            } else if (e.ItemChangeType == ItemChangeType.ItemsModified) {
                RefreshBoundControls(this, EventArgs.Empty);
            } else if (e.ItemChangeType == ItemChangeType.ItemsAdded) {
                m_boolIsAdding = true;
                ValidateInputData();
            }
        }

        /// <summary>
        /// After an add, RefreshTariffType runs with validate false and the flag is reset. In every
        /// case the controls are then refreshed and ValidateInputData runs once.
        /// </summary>
        private void EnergyPricingEditorModel_PositionChanged(object aobject, PositionEventArgs apea) {
            RefreshTariffType(!m_boolIsAdding);
            m_boolIsAdding = false;
            RefreshBoundControls(aobject, EventArgs.Empty);
            ValidateInputData();
        }

        /// <summary>
        /// A format change, such as different units, only needs the displayed values redrawn.
        /// </summary>
        private void EnergyPricingEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea) {
            RefreshBoundControls(aobject, EventArgs.Empty);
        }

        /// <summary>
        /// Moving focus to the next control first makes the active editor leave, so its pending
        /// value is handled before rows change. The action comes from the button Tag, "New" or
        /// "Delete", set in InitializeComponent; any other tag does nothing.
        /// </summary>
        private void toolBarCollectionEditor_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
            SelectNextControl(this, true, true, false, true);
            string actionDescriptor = (string)e.Button.Tag;

            switch (actionDescriptor) {
                // The grid's table model must implement IOrderedEditorModel for this cast to
                // succeed.
                case "New":
                    ((IOrderedEditorModel)cfdcPricing.FlexGridControl.TableModel).InsertNew();
                    break;
                case "Delete":
                    cfdcPricing.FlexGridControl.DeleteSelectedItems();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds a child form model from the current editor model and shows the advanced peak
        /// charge editor as a modal dialog owned by this form.
        /// </summary>
        private void buttonEditAdvancedPeakCharges_Click(object sender, EventArgs e) {
            SyrofenFormModel formModel =
                ((EnergyPricingFormModel)(FormModel)).NewAdvancedPeakChargeEditorFormModel(
                    EnergyPricingFormModel.EnergyPricingEditorModel);

            SyrofenForm form = new AdvancedPeakChargeEditorForm(formModel);
            FormLibrary.ShowDialog(form, this, true);
        }

        /// <summary>
        /// Only removals matter here, because RefreshBoundControls recomputes whether the delete
        /// button still has rows to act on.
        /// </summary>
        private void collectionFieldDefinitionControlPricing_ItemsChanged(object aobject, ItemsChangedEventArgs e) {
            if (e.ItemChangeType == ItemChangeType.ItemsRemoved) {
                RefreshBoundControls(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A new grid row commits pending edits and redraws the chart with validation, then focus
        /// returns to the grid.
        /// </summary>
        private void collectionFieldDefinitionControlPricing_PositionChanged(object aobject, PositionEventArgs apea) {
            UpdateGraph(true);
            cfdcPricing.Focus();
        }

        /// <summary>
        /// Commit stores the newly chosen tariff, the list view is refreshed so it shows the stored
        /// value, and the layout is rebuilt with validation.
        /// </summary>
        private void fdcTariffType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e) {
            EnergyPricingFormModel.EnergyPricingEditorModel.Commit();
            EnergyPricingListViewControl.RefreshUserControl();
            RefreshTariffType(true);
        }

        /// <summary>
        /// Returns the chart object of the pricing line chart.
        /// </summary>
        private object GetGraphImage() {
            return (lineChartControlEnergyPricing.Chart); ;
        }

        /// <summary>
        /// Flushes and commits grid edits before redrawing, so the chart reflects what the user
        /// just typed.
        /// </summary>
        private void UpdateGraph(bool validate) {
            cfdcPricing.HandleLeave();
            EnergyPricingFormModel.EnergyPricingEditorModel.Commit();
            UpdateGraph(EnergyPricingListViewControl.ListViewControl.ListViewModel.Position, validate);
        }

        /// <summary>
        /// Switches the layout by tariff. Time of day edits "EnergyPriceCurve" with a start price
        /// and billing period. Constant shows one energy price with no grid or chart. Block rate
        /// edits "BlockRateCurve" with an above-range price. Block rate by demand also shows
        /// billing demand. Tariff values not listed leave the layout unchanged.
        /// </summary>
        private void RefreshTariffType(bool validate) {
            TariffType currTariffType = GetCurrentTariffType();
            switch (currTariffType) {
                case TariffType.TimeOfDayType:
                    UpdatePricingCollection("EnergyPriceCurve", validate);
                    toolBarCollectionEditor.Visible = true;
                    panelMiddleRight.Visible = true;
                    fdcStartEnergyPrice.Visible = true;
                    fieldDefinitionControlEnergyPrice.Visible = false;
                    fdcAboveRangeEnergyPrice.Visible = false;
                    fdcBillingDemand.Visible = false;
                    fdcBillingPeriod.Visible = true;
                    break;
                // cfdcPricing is hidden explicitly here, because UpdatePricingCollection is the
                // only place that shows it again.
                case TariffType.ConstantType:
                    fdcStartEnergyPrice.Visible = false;
                    fieldDefinitionControlEnergyPrice.Visible = true;
                    toolBarCollectionEditor.Visible = false;
                    cfdcPricing.Visible = false;
                    panelMiddleRight.Visible = false;
                    fdcAboveRangeEnergyPrice.Visible = false;
                    fdcBillingDemand.Visible = false;
                    fdcBillingPeriod.Visible = true;
                    break;
                case TariffType.BlockRateType:
                    fdcAboveRangeEnergyPrice.Visible = true;
                    UpdatePricingCollection("BlockRateCurve", validate);
                    toolBarCollectionEditor.Visible = true;
                    panelMiddleRight.Visible = true;
                    fdcStartEnergyPrice.Visible = false;
                    fieldDefinitionControlEnergyPrice.Visible = false;
                    fdcBillingDemand.Visible = false;
                    fdcBillingPeriod.Visible = false;
                    break;
                case TariffType.BlockRateBasedOnDemandType:
                    fdcBillingDemand.Visible = true;
                    fdcAboveRangeEnergyPrice.Visible = true;
                    UpdatePricingCollection("BlockRateBasedOnDemandCurve", validate);
                    toolBarCollectionEditor.Visible = true;
                    panelMiddleRight.Visible = true;
                    fdcStartEnergyPrice.Visible = false;
                    fieldDefinitionControlEnergyPrice.Visible = false;
                    fdcBillingPeriod.Visible = false;
                    break;
			}
        }

        /// <summary>
        /// The name must match a collection field definition on the editor model, or the cast
        /// fails. The table model is cleared so ForceRefreshBindings rebinds the grid to the new
        /// collection instead of keeping rows from the old one.
        /// </summary>
        private void UpdatePricingCollection(string collectionName, bool validate) {
            cfdcPricing.Visible = true;
            cfdcPricing.CollectionDomainFieldDefinition =
                (CollectionDomainFieldDefinition)EnergyPricingFormModel.EnergyPricingEditorModel.FieldDefinitionNamed(
                    collectionName);

            cfdcPricing.FlexGridControl.TableModel = null;
            cfdcPricing.ForceRefreshBindings();
            UpdateGraph(validate);
        }

        /// <summary>
        /// Error text for the selected element; an empty string means no errors.
        /// </summary>
        private string ValidateForErrors() {
            return EnergyPricingFormModel.ValidateForErrors(
                EnergyPricingFormModel.EnergyPricingEditorModel.ElementId);
        }

        /// <summary>
        /// Warning text for the selected element within the scenario resolved by ScenarioId.
        /// </summary>
        private string ValidateForWarnings() {
            return EnergyPricingFormModel.ValidateForWarnings(
                EnergyPricingFormModel.EnergyPricingEditorModel.ElementId, ScenarioId);
        }

        /// <summary>
        /// With validate false the data is treated as valid. Position -1 or failed validation
        /// clears the graph model and its series and stops. Otherwise the graph model is built for
        /// the list position and scenario, and layout is suspended on both right panels until the
        /// finally block resumes it.
        /// </summary>
        private void UpdateGraph(int position, bool validate) {
            lineChartControlEnergyPricing.ClearSeriesOnInitialization = true;
            lineChartControlEnergyPricing.OverrideUserSettings = true;
            lineChartControlEnergyPricing.IsStepWiseFormat = true;
            bool validateData = false;
            if (validate) {
                validateData = ValidateInputData();
            } else {
                validateData = true;
            }

            if (position == -1 || !validateData) {
                lineChartControlEnergyPricing.GraphModel = null;
                lineChartControlEnergyPricing.Refresh();
                lineChartControlEnergyPricing.Chart.Series.Clear();
                return;
            }

            try {
                panelMiddleRight.SuspendLayout();
                panelTopRight.SuspendLayout();
                // Same lazy fallback as ScenarioId: a zero id becomes the active scenario id and
                // is kept for later calls.
                if (m_scenarioId == 0) {
                    m_scenarioId = EnergyPricingFormModel.ActiveScenarioId;
                }

                if (position > -1) {
                    lineChartControlEnergyPricing.GraphModel =
                        EnergyPricingFormModel.EnergyPricingListViewControlModel.NewEnergyPricingGraphModel(position, m_scenarioId);
                } else {
                    lineChartControlEnergyPricing.GraphModel = null;
                }

                lineChartControlEnergyPricing.Chart.BackColor = Color.White;
                lineChartControlEnergyPricing.Chart.Legend.Visible = false;
                lineChartControlEnergyPricing.Chart.Header.Text =
                    EnergyPricingFormModel.EnergyPricingListViewControlModel.GraphTitle;

                // With no series the method stops before Refresh and the axis tuning, while the
                // finally block still resumes layout.
                if (lineChartControlEnergyPricing.GraphModel.GraphSeriesModels.Count == 0) {
                    return;
                }

                // Axis maxima are only read after Refresh has applied the new graph model to the
                // chart.
                lineChartControlEnergyPricing.Refresh();
                // An axis whose maximum is at most 1.0, for example prices that peak at 0.12, has
                // its increment recalculated by the axis itself.
                if (lineChartControlEnergyPricing.Chart.Axes.Left.Maximum <= 1.0) {
                    lineChartControlEnergyPricing.Chart.Axes.Left.Increment =
                        lineChartControlEnergyPricing.Chart.Axes.Left.CalcXYIncrement(5);
                }

                if (lineChartControlEnergyPricing.Chart.Axes.Bottom.Maximum <= 1.0) {
                    lineChartControlEnergyPricing.Chart.Axes.Bottom.Increment =
                        lineChartControlEnergyPricing.Chart.Axes.Bottom.CalcXYIncrement(5);
                }
            } finally {
                panelMiddleRight.ResumeLayout();
                panelTopRight.ResumeLayout();
            }
        }

        /// <summary>
        /// Errors take precedence: warnings are checked only when there are no errors, and the
        /// status bar shows one message. With position -1 no check runs and the bar is blanked. The
        /// result is true unless errors exist, so a warning alone still counts as valid.
        /// </summary>
        private bool ValidateInputData() {
            const string cmsEMPTY = "";
            string errors = cmsEMPTY;
            int position = EnergyPricingListViewControl.ListViewControl.ListViewModel.Position;

            // We only want to validate if there are items
            if (position > -1) {
                errors = ValidateForErrors();
            }

            if (errors != cmsEMPTY) {
                statusBarPanelMessage.Icon = (Icon)GraphicResourceManager.Current["error"];
                statusBarPanelMessage.Text = errors;
                statusBarPanelMessage.ToolTipText = errors;
            } else {
                string warnings = cmsEMPTY;
                // We only want to validate if there are items
                if (position > -1) {
                    warnings = ValidateForWarnings();
                }
                if (warnings != cmsEMPTY) {
                    statusBarPanelMessage.Icon = (Icon)GraphicResourceManager.Current["warning"];
                    statusBarPanelMessage.Text = warnings;
                    statusBarPanelMessage.ToolTipText = warnings;
                } else {
                    statusBarPanelMessage.Icon = (Icon)GraphicResourceManager.Current["blankicon"];
                    statusBarPanelMessage.Text = string.Empty;
                    statusBarPanelMessage.ToolTipText = string.Empty;
                }
            }

            return string.IsNullOrEmpty(errors);
        }

        /// <summary>
        /// A null value counts as false, meaning no peak demand charge.
        /// </summary>
        private bool GetCurrentIncludePeakDemandCharge() {
            object val = EnergyPricingFormModel.EnergyPricingEditorModel.BindingFieldDefinitionNamed("EnergyPricing_IncludePeakDemandCharge").Value;
            if (val == null) {
                val = false;
            }
            return (bool)(val);
        }

        /// <summary>
        /// A null value counts as false, meaning advanced peak charges are off.
        /// </summary>
        private bool GetCurrentUseAdvancedPeakCharges() {
            object val = EnergyPricingFormModel.EnergyPricingEditorModel.BindingFieldDefinitionNamed("EnergyPricing_UseAdvancedPeakCharges").Value;
            if (val == null) {
                val = false;
            }
            return (bool)(val);
        }

        /// <summary>
        /// A null tariff defaults to time of day, matching the first case in RefreshTariffType.
        /// </summary>
        private TariffType GetCurrentTariffType() {
            object val = EnergyPricingFormModel.EnergyPricingEditorModel.BindingFieldDefinitionNamed("TariffType").Value;
            if (val == null) {
                val = TariffType.TimeOfDayType;
            }
            return (TariffType)(val);
        }

        /// <summary>
        /// The button is enabled only when both values are true. Include false disables it
        /// regardless of the advanced flag, and include true with advanced false also disables it.
        /// </summary>
        private void UpdateEditAdvancedButtonStatus() {
            bool includePeakDemandCharge = GetCurrentIncludePeakDemandCharge();
            if (!includePeakDemandCharge) {
                buttonEditAdvancedPeakCharges.Enabled = false;
                return;
            }

            bool useAdvancedPeakCharges = GetCurrentUseAdvancedPeakCharges();
            if (useAdvancedPeakCharges) {
                buttonEditAdvancedPeakCharges.Enabled = true;
                return;
            }
            buttonEditAdvancedPeakCharges.Enabled = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Typed view of the base FormModel; a form model of another type fails this cast.
        /// </summary>
        private EnergyPricingFormModel EnergyPricingFormModel {
            get {
                return (EnergyPricingFormModel)(FormModel);
            }
        }

        /// <summary>
        /// Resolves a zero scenario id to the active scenario on first read and stores it in
        /// m_scenarioId.
        /// </summary>
        private int ScenarioId {
            get {
                if (m_scenarioId == 0) {
                    m_scenarioId = EnergyPricingFormModel.ActiveScenarioId;
                }
                return m_scenarioId;
            }
        }
        #endregion

        /// <summary>
        /// Builds the control tree: the list view in panelLeft; the tariff, price fields, toolbar
        /// and grid in panelTopRight; the chart in panelMiddleRight; and the peak group in
        /// panelLowerRight, divided by two splitters. The click, toolbar and tariff combo handlers
        /// are wired here, not in InitializeEvents, so DisposeEvents never removes them.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnergyPricingEditorForm));
            this.fdcIncludePeakDemandCharge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcPeakDemandCharge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcBillingPeriod = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcStartEnergyPrice = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxPeakDemandCharge = new System.Windows.Forms.GroupBox();
            this.buttonEditAdvancedPeakCharges = new System.Windows.Forms.Button();
            this.fdcUseAdvancedPeaks = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.cfdcPricing = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarCollectionEditor = new System.Windows.Forms.ToolBar();
            this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.fdcAboveRangeEnergyPrice = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcBillingDemand = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlEnergyPrice = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcTariffType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.EnergyPricingListViewControl = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.toolTipManager = new System.Windows.Forms.ToolTip(this.components);
            this.statusBarMessages = new System.Windows.Forms.StatusBar();
            this.statusBarPanelMessage = new System.Windows.Forms.StatusBarPanel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.lineChartControlEnergyPricing = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
            this.panelTopRight = new System.Windows.Forms.Panel();
            this.panelOuter = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelMiddleRight = new System.Windows.Forms.Panel();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.panelLowerRight = new System.Windows.Forms.Panel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.groupBoxPeakDemandCharge.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMessage)).BeginInit();
            this.panelTopRight.SuspendLayout();
            this.panelOuter.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelMiddleRight.SuspendLayout();
            this.panelLowerRight.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // fdcIncludePeakDemandCharge
            // 
            this.fdcIncludePeakDemandCharge.FieldDefinition = null;
            this.fdcIncludePeakDemandCharge.FieldDefinitionName = null;
            this.fdcIncludePeakDemandCharge.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcIncludePeakDemandCharge, "fdcIncludePeakDemandCharge");
            this.fdcIncludePeakDemandCharge.Name = "fdcIncludePeakDemandCharge";
            this.fdcIncludePeakDemandCharge.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcIncludePeakDemandCharge, ((bool)(resources.GetObject("fdcIncludePeakDemandCharge.ShowHelp"))));
            this.fdcIncludePeakDemandCharge.SupportsTooltips = false;
            this.fdcIncludePeakDemandCharge.TooltipAutoPopDelay = 0;
            this.fdcIncludePeakDemandCharge.UseDropdownButton = false;
            this.fdcIncludePeakDemandCharge.UseExtraEditButton2 = false;
            // 
            // fdcPeakDemandCharge
            // 
            this.fdcPeakDemandCharge.FieldDefinition = null;
            this.fdcPeakDemandCharge.FieldDefinitionName = null;
            this.fdcPeakDemandCharge.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcPeakDemandCharge, "fdcPeakDemandCharge");
            this.fdcPeakDemandCharge.Name = "fdcPeakDemandCharge";
            this.fdcPeakDemandCharge.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcPeakDemandCharge, ((bool)(resources.GetObject("fdcPeakDemandCharge.ShowHelp"))));
            this.fdcPeakDemandCharge.SupportsTooltips = false;
            this.fdcPeakDemandCharge.TooltipAutoPopDelay = 0;
            this.fdcPeakDemandCharge.UseDropdownButton = false;
            this.fdcPeakDemandCharge.UseExtraEditButton2 = false;
            // 
            // fdcBillingPeriod
            // 
            this.fdcBillingPeriod.FieldDefinition = null;
            this.fdcBillingPeriod.FieldDefinitionName = null;
            this.fdcBillingPeriod.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcBillingPeriod, "fdcBillingPeriod");
            this.fdcBillingPeriod.Name = "fdcBillingPeriod";
            this.fdcBillingPeriod.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcBillingPeriod, ((bool)(resources.GetObject("fdcBillingPeriod.ShowHelp"))));
            this.fdcBillingPeriod.SupportsTooltips = false;
            this.fdcBillingPeriod.TooltipAutoPopDelay = 0;
            this.fdcBillingPeriod.UseDropdownButton = false;
            this.fdcBillingPeriod.UseExtraEditButton2 = false;
            // 
            // fdcStartEnergyPrice
            // 
            resources.ApplyResources(this.fdcStartEnergyPrice, "fdcStartEnergyPrice");
            this.fdcStartEnergyPrice.FieldDefinition = null;
            this.fdcStartEnergyPrice.FieldDefinitionName = null;
            this.fdcStartEnergyPrice.InputBackColor = System.Drawing.Color.Empty;
            this.fdcStartEnergyPrice.Name = "fdcStartEnergyPrice";
            this.fdcStartEnergyPrice.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcStartEnergyPrice, ((bool)(resources.GetObject("fdcStartEnergyPrice.ShowHelp"))));
            this.fdcStartEnergyPrice.SupportsTooltips = false;
            this.fdcStartEnergyPrice.TooltipAutoPopDelay = 0;
            this.fdcStartEnergyPrice.UseDropdownButton = false;
            this.fdcStartEnergyPrice.UseExtraEditButton2 = false;
            // 
            // groupBoxPeakDemandCharge
            // 
            resources.ApplyResources(this.groupBoxPeakDemandCharge, "groupBoxPeakDemandCharge");
            this.groupBoxPeakDemandCharge.Controls.Add(this.buttonEditAdvancedPeakCharges);
            this.groupBoxPeakDemandCharge.Controls.Add(this.fdcUseAdvancedPeaks);
            this.groupBoxPeakDemandCharge.Controls.Add(this.fdcIncludePeakDemandCharge);
            this.groupBoxPeakDemandCharge.Controls.Add(this.fdcBillingPeriod);
            this.groupBoxPeakDemandCharge.Controls.Add(this.fdcPeakDemandCharge);
            this.groupBoxPeakDemandCharge.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxPeakDemandCharge.Name = "groupBoxPeakDemandCharge";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxPeakDemandCharge, ((bool)(resources.GetObject("groupBoxPeakDemandCharge.ShowHelp"))));
            this.groupBoxPeakDemandCharge.TabStop = false;
            // 
            // buttonEditAdvancedPeakCharges
            // 
            resources.ApplyResources(this.buttonEditAdvancedPeakCharges, "buttonEditAdvancedPeakCharges");
            this.buttonEditAdvancedPeakCharges.Name = "buttonEditAdvancedPeakCharges";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonEditAdvancedPeakCharges, ((bool)(resources.GetObject("buttonEditAdvancedPeakCharges.ShowHelp"))));
            this.buttonEditAdvancedPeakCharges.Click += new System.EventHandler(this.buttonEditAdvancedPeakCharges_Click);
            // 
            // fdcUseAdvancedPeaks
            // 
            this.fdcUseAdvancedPeaks.FieldDefinition = null;
            this.fdcUseAdvancedPeaks.FieldDefinitionName = null;
            this.fdcUseAdvancedPeaks.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcUseAdvancedPeaks, "fdcUseAdvancedPeaks");
            this.fdcUseAdvancedPeaks.Name = "fdcUseAdvancedPeaks";
            this.fdcUseAdvancedPeaks.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcUseAdvancedPeaks, ((bool)(resources.GetObject("fdcUseAdvancedPeaks.ShowHelp"))));
            this.fdcUseAdvancedPeaks.SupportsTooltips = false;
            this.fdcUseAdvancedPeaks.TooltipAutoPopDelay = 0;
            this.fdcUseAdvancedPeaks.UseDropdownButton = false;
            this.fdcUseAdvancedPeaks.UseExtraEditButton2 = false;
            // 
            // cfdcPricing
            // 
            this.cfdcPricing.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.cfdcPricing, "cfdcPricing");
            this.cfdcPricing.Name = "cfdcPricing";
            this.cfdcPricing.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.cfdcPricing, ((bool)(resources.GetObject("cfdcPricing.ShowHelp"))));
            // 
            // toolBarCollectionEditor
            // 
            this.toolBarCollectionEditor.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonDelete});
            resources.ApplyResources(this.toolBarCollectionEditor, "toolBarCollectionEditor");
            this.toolBarCollectionEditor.Name = "toolBarCollectionEditor";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarCollectionEditor, ((bool)(resources.GetObject("toolBarCollectionEditor.ShowHelp"))));
            this.toolBarCollectionEditor.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarCollectionEditor_ButtonClick);
            // 
            // toolBarButtonNew
            // 
            resources.ApplyResources(this.toolBarButtonNew, "toolBarButtonNew");
            this.toolBarButtonNew.Name = "toolBarButtonNew";
            this.toolBarButtonNew.Tag = "New";
            // 
            // toolBarButtonDelete
            // 
            resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
            this.toolBarButtonDelete.Name = "toolBarButtonDelete";
            this.toolBarButtonDelete.Tag = "Delete";
            // 
            // fdcAboveRangeEnergyPrice
            // 
            resources.ApplyResources(this.fdcAboveRangeEnergyPrice, "fdcAboveRangeEnergyPrice");
            this.fdcAboveRangeEnergyPrice.FieldDefinition = null;
            this.fdcAboveRangeEnergyPrice.FieldDefinitionName = null;
            this.fdcAboveRangeEnergyPrice.InputBackColor = System.Drawing.Color.Empty;
            this.fdcAboveRangeEnergyPrice.Name = "fdcAboveRangeEnergyPrice";
            this.fdcAboveRangeEnergyPrice.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcAboveRangeEnergyPrice, ((bool)(resources.GetObject("fdcAboveRangeEnergyPrice.ShowHelp"))));
            this.fdcAboveRangeEnergyPrice.SupportsTooltips = false;
            this.fdcAboveRangeEnergyPrice.TooltipAutoPopDelay = 0;
            this.fdcAboveRangeEnergyPrice.UseDropdownButton = false;
            this.fdcAboveRangeEnergyPrice.UseExtraEditButton2 = false;
            // 
            // fdcBillingDemand
            // 
            resources.ApplyResources(this.fdcBillingDemand, "fdcBillingDemand");
            this.fdcBillingDemand.FieldDefinition = null;
            this.fdcBillingDemand.FieldDefinitionName = null;
            this.fdcBillingDemand.InputBackColor = System.Drawing.Color.Empty;
            this.fdcBillingDemand.Name = "fdcBillingDemand";
            this.fdcBillingDemand.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcBillingDemand, ((bool)(resources.GetObject("fdcBillingDemand.ShowHelp"))));
            this.fdcBillingDemand.SupportsTooltips = false;
            this.fdcBillingDemand.TooltipAutoPopDelay = 0;
            this.fdcBillingDemand.UseDropdownButton = false;
            this.fdcBillingDemand.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlEnergyPrice
            // 
            resources.ApplyResources(this.fieldDefinitionControlEnergyPrice, "fieldDefinitionControlEnergyPrice");
            this.fieldDefinitionControlEnergyPrice.FieldDefinition = null;
            this.fieldDefinitionControlEnergyPrice.FieldDefinitionName = null;
            this.fieldDefinitionControlEnergyPrice.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlEnergyPrice.Name = "fieldDefinitionControlEnergyPrice";
            this.fieldDefinitionControlEnergyPrice.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlEnergyPrice, ((bool)(resources.GetObject("fieldDefinitionControlEnergyPrice.ShowHelp"))));
            this.fieldDefinitionControlEnergyPrice.SupportsTooltips = false;
            this.fieldDefinitionControlEnergyPrice.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlEnergyPrice.UseDropdownButton = false;
            this.fieldDefinitionControlEnergyPrice.UseExtraEditButton2 = false;
            // 
            // fdcTariffType
            // 
            resources.ApplyResources(this.fdcTariffType, "fdcTariffType");
            this.fdcTariffType.ExpandInputControlOverUnitLabel = true;
            this.fdcTariffType.FieldDefinition = null;
            this.fdcTariffType.FieldDefinitionName = null;
            this.fdcTariffType.InputBackColor = System.Drawing.Color.Empty;
            this.fdcTariffType.Name = "fdcTariffType";
            this.fdcTariffType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcTariffType, ((bool)(resources.GetObject("fdcTariffType.ShowHelp"))));
            this.fdcTariffType.SupportsTooltips = false;
            this.fdcTariffType.TooltipAutoPopDelay = 0;
            this.fdcTariffType.UnitWidth = 0;
            this.fdcTariffType.UseDropdownButton = false;
            this.fdcTariffType.UseExtraEditButton2 = false;
            this.fdcTariffType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fdcTariffType_ComboSelectionCommitted);
            // 
            // EnergyPricingListViewControl
            // 
            this.EnergyPricingListViewControl.CanEditDelegate = null;
            this.EnergyPricingListViewControl.ClearContextMenu = true;
            resources.ApplyResources(this.EnergyPricingListViewControl, "EnergyPricingListViewControl");
            this.EnergyPricingListViewControl.SyrofenContainerControlModel = null;
            this.EnergyPricingListViewControl.IncludeEditContextMenuItem = true;
            this.EnergyPricingListViewControl.IsDuplicable = false;
            this.EnergyPricingListViewControl.IsEditable = false;
            this.EnergyPricingListViewControl.IsGraphable = false;
            this.EnergyPricingListViewControl.IsReportable = false;
            this.EnergyPricingListViewControl.IsSynchronizableObject = false;
            this.EnergyPricingListViewControl.Name = "EnergyPricingListViewControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.EnergyPricingListViewControl, ((bool)(resources.GetObject("EnergyPricingListViewControl.ShowHelp"))));
            this.EnergyPricingListViewControl.SupportsBatchLibraryImport = false;
            this.EnergyPricingListViewControl.SupportsComputations = false;
            this.EnergyPricingListViewControl.SupportsHelpButton = false;
            this.EnergyPricingListViewControl.SupportsImport = false;
            // 
            // statusBarMessages
            // 
            resources.ApplyResources(this.statusBarMessages, "statusBarMessages");
            this.statusBarMessages.Name = "statusBarMessages";
            this.statusBarMessages.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelMessage});
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarMessages, ((bool)(resources.GetObject("statusBarMessages.ShowHelp"))));
            this.statusBarMessages.ShowPanels = true;
            // 
            // statusBarPanelMessage
            // 
            this.statusBarPanelMessage.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            resources.ApplyResources(this.statusBarPanelMessage, "statusBarPanelMessage");
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // lineChartControlEnergyPricing
            // 
            this.lineChartControlEnergyPricing.AllowOptions = true;
            this.lineChartControlEnergyPricing.AllowZoomAndScrollAndDrags = true;
            this.lineChartControlEnergyPricing.ClearSeriesOnInitialization = false;
            resources.ApplyResources(this.lineChartControlEnergyPricing, "lineChartControlEnergyPricing");
            this.lineChartControlEnergyPricing.FactorySettingsStream = null;
            this.lineChartControlEnergyPricing.GraphModel = null;
            this.lineChartControlEnergyPricing.IsAddExtraSpaceToAxis = true;
            this.lineChartControlEnergyPricing.IsComponentGraph = true;
            this.lineChartControlEnergyPricing.IsDetailedLabels = false;
            this.lineChartControlEnergyPricing.IsLegendVisible = true;
            this.lineChartControlEnergyPricing.IsStepWiseFormat = true;
            this.lineChartControlEnergyPricing.IsVerticalAxisAlwaysAboveZero = false;
            this.lineChartControlEnergyPricing.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
            this.lineChartControlEnergyPricing.LegendAlwaysOff = false;
            this.lineChartControlEnergyPricing.LoadingDefaultChartOptions = false;
            this.lineChartControlEnergyPricing.MergeChart = false;
            this.lineChartControlEnergyPricing.Name = "lineChartControlEnergyPricing";
            this.lineChartControlEnergyPricing.OverrideUserSettings = false;
            this.lineChartControlEnergyPricing.SettingsStream = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.lineChartControlEnergyPricing, ((bool)(resources.GetObject("lineChartControlEnergyPricing.ShowHelp"))));
            // 
            // panelTopRight
            // 
            this.panelTopRight.Controls.Add(this.cfdcPricing);
            this.panelTopRight.Controls.Add(this.toolBarCollectionEditor);
            this.panelTopRight.Controls.Add(this.fdcAboveRangeEnergyPrice);
            this.panelTopRight.Controls.Add(this.fdcBillingDemand);
            this.panelTopRight.Controls.Add(this.fieldDefinitionControlEnergyPrice);
            this.panelTopRight.Controls.Add(this.fdcStartEnergyPrice);
            this.panelTopRight.Controls.Add(this.fdcTariffType);
            resources.ApplyResources(this.panelTopRight, "panelTopRight");
            this.panelTopRight.Name = "panelTopRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopRight, ((bool)(resources.GetObject("panelTopRight.ShowHelp"))));
            // 
            // panelOuter
            // 
            resources.ApplyResources(this.panelOuter, "panelOuter");
            this.panelOuter.Controls.Add(this.splitter1);
            this.panelOuter.Controls.Add(this.panelRight);
            this.panelOuter.Controls.Add(this.panelLeft);
            this.panelOuter.Name = "panelOuter";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelOuter, ((bool)(resources.GetObject("panelOuter.ShowHelp"))));
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitter1, ((bool)(resources.GetObject("splitter1.ShowHelp"))));
            this.splitter1.TabStop = false;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.panelMiddleRight);
            this.panelRight.Controls.Add(this.splitter2);
            this.panelRight.Controls.Add(this.panelTopRight);
            this.panelRight.Controls.Add(this.panelLowerRight);
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelRight, ((bool)(resources.GetObject("panelRight.ShowHelp"))));
            // 
            // panelMiddleRight
            // 
            this.panelMiddleRight.Controls.Add(this.lineChartControlEnergyPricing);
            resources.ApplyResources(this.panelMiddleRight, "panelMiddleRight");
            this.panelMiddleRight.Name = "panelMiddleRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelMiddleRight, ((bool)(resources.GetObject("panelMiddleRight.ShowHelp"))));
            // 
            // splitter2
            // 
            this.splitter2.Cursor = System.Windows.Forms.Cursors.HSplit;
            resources.ApplyResources(this.splitter2, "splitter2");
            this.splitter2.Name = "splitter2";
            this.splitter2.TabStop = false;
            // 
            // panelLowerRight
            // 
            this.panelLowerRight.Controls.Add(this.groupBoxPeakDemandCharge);
            resources.ApplyResources(this.panelLowerRight, "panelLowerRight");
            this.panelLowerRight.Name = "panelLowerRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelLowerRight, ((bool)(resources.GetObject("panelLowerRight.ShowHelp"))));
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.EnergyPricingListViewControl);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelLeft, ((bool)(resources.GetObject("panelLeft.ShowHelp"))));
            // 
            // EnergyPricingEditorForm
            // 
            this.AcceptButton = this.buttonClose;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelOuter);
            this.Controls.Add(this.statusBarMessages);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.MinimizeBox = false;
            this.Name = "EnergyPricingEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.groupBoxPeakDemandCharge.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMessage)).EndInit();
            this.panelTopRight.ResumeLayout(false);
            this.panelTopRight.PerformLayout();
            this.panelOuter.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelMiddleRight.ResumeLayout(false);
            this.panelLowerRight.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
