/*
 * Shows a fixed modal dialog that edits catchment delineation settings held by a form model. Each
 * field control is bound by name to a field definition on the editor model, and it is redrawn when
 * that model raises FormatChanged or ItemsChanged. OK asks the model's setting manager to validate
 * the data: on failure it shows a warning and keeps the dialog open, and on success it closes with
 * OK. Closing with Cancel rolls the model back, while Reset to Defaults edits the model in place.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.StormSewerProduct.Forms.Components.DTM
{
    public class CatchmentDelineationSettingEditorForm : SyrofenForm
    {
        /// <summary>
        /// Holds designer-created components, and Dispose releases it. It stays null unless the
        /// designer adds a component to it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private FieldDefinitionControl fieldDefinitionControlGapTolerance;
        private FieldDefinitionControl fieldDefinitionControlRunSimplifyBoundary;
        private FieldDefinitionControl fieldDefinitionControlMaxPerpendicularDistance;
        private FieldDefinitionControl fieldDefinitionControlBendAngleToReduceStep;
        private FieldDefinitionControl fieldDefinitionControlMinimumLowPointDepth;
        private FieldDefinitionControl fieldDefinitionControlDistanceToStopSearch;
        private FieldDefinitionControl fieldDefinitionControlAngleStep;
        private FieldDefinitionControl fieldDefinitionControlSearchStep;
        private Button buttonCancel;
        private Button buttonHelp;
        private Button buttonOK;
        private Button buttonResetToDefaults;
        private GroupHeaderUserControl groupHeaderAccuracy;
        private GroupHeaderUserControl groupHeaderUserControlSimplify;
        private GroupHeaderUserControl groupHeaderUserControlCommands;

        /// <summary>
        /// Builds the dialog without a form model and without calling Begin, unlike the model
        /// constructor. The default result is set to Cancel before the controls are built.
        /// </summary>
        public CatchmentDelineationSettingEditorForm()
        {
            base.DialogResult = DialogResult.Cancel;

            InitializeComponent();
        }

        public CatchmentDelineationSettingEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            // Opens the edit session that Cancel in SyrofenForm_Closed rolls back. OK leaves the
            // session as edited.
            formModel.Begin();

            InitializeComponent();
        }

        protected override void InitializeBindings()
        {
            fieldDefinitionControlSearchStep.FieldDefinition = CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.BindingFieldDefinitionNamed("SearchStep");
            fieldDefinitionControlAngleStep.FieldDefinition = CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.BindingFieldDefinitionNamed("AngleStep");
            fieldDefinitionControlDistanceToStopSearch.FieldDefinition = CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.BindingFieldDefinitionNamed("DistanceDifferenceToStopSearch");
            fieldDefinitionControlBendAngleToReduceStep.FieldDefinition = CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.BindingFieldDefinitionNamed("CatchmentDelineationMinimumLowPointDepth");
            fieldDefinitionControlMinimumLowPointDepth.FieldDefinition = CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.BindingFieldDefinitionNamed("BendAngleToReduceStep");
            fieldDefinitionControlMaxPerpendicularDistance.FieldDefinition = CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.BindingFieldDefinitionNamed("MaxPerpendicularDistanceInSimplifyBoundary");
            fieldDefinitionControlRunSimplifyBoundary.FieldDefinition = CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.BindingFieldDefinitionNamed("RunBoundarySimplify");
            // The cast throws InvalidCastException if this field's input control is not a
            // CheckBox. With AutoSize on, the checkbox takes the width of its text, and the
            // wrapper is then given that width, because its label column is set to 0 percent.
            CheckBox tempControl = (CheckBox)fieldDefinitionControlRunSimplifyBoundary.ActiveInputControl;
            tempControl.AutoSize = true;
            fieldDefinitionControlRunSimplifyBoundary.Width = fieldDefinitionControlRunSimplifyBoundary.ActiveInputControl.Width;
            fieldDefinitionControlGapTolerance.FieldDefinition = CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.BindingFieldDefinitionNamed("GapTolerance");
            // Links the Help button to a help topic key through the base form's help support.
            InitializeHelpEx(buttonHelp, "81400");
        }

        /// <summary>
        /// Makes every bound control reread its value from the model. The checkbox width is set
        /// again after its RefreshControls, so the wrapper keeps the checkbox's current auto-sized
        /// width.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlSearchStep.RefreshControls();
            fieldDefinitionControlAngleStep.RefreshControls();
            fieldDefinitionControlDistanceToStopSearch.RefreshControls();
            fieldDefinitionControlBendAngleToReduceStep.RefreshControls();
            fieldDefinitionControlMinimumLowPointDepth.RefreshControls();
            fieldDefinitionControlMaxPerpendicularDistance.RefreshControls();

            fieldDefinitionControlRunSimplifyBoundary.RefreshControls();
            CheckBox tempControl = (CheckBox)fieldDefinitionControlRunSimplifyBoundary.ActiveInputControl;
            tempControl.AutoSize = true;
            fieldDefinitionControlRunSimplifyBoundary.Width = fieldDefinitionControlRunSimplifyBoundary.ActiveInputControl.Width;

            fieldDefinitionControlGapTolerance.RefreshControls();
        }

        /// <summary>
        /// Each button caption and the accuracy header are looked up by the control's Name, so
        /// renaming a control in the designer changes its text key. The Simplify and Commands
        /// headers keep the empty labels set in InitializeComponent.
        /// </summary>
        protected override void InitializeText()
        {
            this.Text = FormModel.Label;

            //actions
            buttonOK.Text = Syrofen.Support.Support.TextManager.Current[buttonOK.Name];
            buttonCancel.Text = Syrofen.Support.Support.TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = Syrofen.Support.Support.TextManager.Current[buttonHelp.Name];
            buttonResetToDefaults.Text = Syrofen.Support.Support.TextManager.Current[buttonResetToDefaults.Name];
            groupHeaderAccuracy.GroupLabel = Syrofen.Support.Support.TextManager.Current[groupHeaderAccuracy.Name];
        }

        protected override void InitializeVisually()
        {
            Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["catchment"];
        }

        /// <summary>
        /// Each handler added here has a matching removal in DisposeEvents. Removal works with a
        /// new delegate because delegates compare equal when their target and method match.
        /// </summary>
        protected override void InitializeEvents()
        {
            CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(HandleFormatChanged);
            CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(CatchmentDelineationSettingEditorModel_ItemsChanged);
        }

        protected override void DisposeEvents()
        {
            CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(HandleFormatChanged);
            CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler(CatchmentDelineationSettingEditorModel_ItemsChanged);
        }

        /// <summary>
        /// Casts the base FormModel on every access. It throws InvalidCastException if the form was
        /// built with a different model type.
        /// </summary>
        private Syrofen.StormSewerProduct.Application.Components.DTM.CatchmentDelineationSettingEditorFormModel CatchmentDelineationSettingEditorFormModel
        {
            get
            {
                return (Syrofen.StormSewerProduct.Application.Components.DTM.CatchmentDelineationSettingEditorFormModel)FormModel;
            }
        }

        /// <summary>
        /// Responds to any format change with a full refresh of the controls, so shown values are
        /// redrawn in the new format.
        /// </summary>
        private void HandleFormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
        {
            RefreshBoundControls(aobject, new EventArgs());
        }

        /// <summary>
        /// Validation runs on the setting manager, which reports its reason through the out
        /// message. On failure, the warning uses the application label as its caption, and the
        /// dialog and its edit session stay open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            string sErrorMessage;
            if (!CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.DTMSettingElementManager.ValidatingCatchmentDelineationSettingData(out sErrorMessage))
            {
                MessageBoxLibrary.ShowWarning(this, sErrorMessage, CatchmentDelineationSettingEditorFormModel.ApplicationDescription.Label);
                return;
            }

            // Set before Close so that SyrofenForm_Closed sees OK and does not cancel the session.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Runs on every close. With the Cancel button, the Esc key through CancelButton and the
        /// title-bar close, the result stays Cancel for this modal dialog, and the model is rolled
        /// back. Only the OK path avoids Cancel.
        /// </summary>
        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            if (DialogResult == DialogResult.Cancel)
            {
                CatchmentDelineationSettingEditorFormModel.Cancel();
            }
        }

        /// <summary>
        /// Resets the values inside the open session, so Cancel afterwards still rolls the reset
        /// back. Any ItemsChanged event the model raises then refreshes the controls.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            CatchmentDelineationSettingEditorFormModel.CatchmentDelineationSettingEditorModel.ResetToDefaults();
        }

        /// <summary>
        /// Refreshes using this form as the sender, whatever object raised the event.
        /// </summary>
        private void CatchmentDelineationSettingEditorModel_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            RefreshBoundControls(this, new EventArgs());
        }

        /// <summary>
        /// Releases designer components before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout, sizes and positions come from the form's resources through ApplyResources.
        /// AcceptButton sends Enter to the OK validation path, and CancelButton maps Esc to the
        /// Cancel button.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatchmentDelineationSettingEditorForm));
            this.groupHeaderAccuracy = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
            this.buttonResetToDefaults = new System.Windows.Forms.Button();
            this.fieldDefinitionControlGapTolerance = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlRunSimplifyBoundary = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMaxPerpendicularDistance = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlBendAngleToReduceStep = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlMinimumLowPointDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlDistanceToStopSearch = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlAngleStep = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlSearchStep = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupHeaderUserControlSimplify = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
            this.groupHeaderUserControlCommands = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
            this.SuspendLayout();
            // 
            // groupHeaderAccuracy
            // 
            resources.ApplyResources(this.groupHeaderAccuracy, "groupHeaderAccuracy");
            this.groupHeaderAccuracy.GroupLabel = "[Catchment Boundary Scan Accuracy]";
            this.groupHeaderAccuracy.Name = "groupHeaderAccuracy";
            // 
            // buttonResetToDefaults
            // 
            resources.ApplyResources(this.buttonResetToDefaults, "buttonResetToDefaults");
            this.buttonResetToDefaults.Name = "buttonResetToDefaults";
            this.buttonResetToDefaults.UseVisualStyleBackColor = true;
            this.buttonResetToDefaults.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // fieldDefinitionControlGapTolerance
            // 
            this.fieldDefinitionControlGapTolerance.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlGapTolerance.ControlWidthPercent = 45;
            this.fieldDefinitionControlGapTolerance.FieldDefinition = null;
            this.fieldDefinitionControlGapTolerance.FieldDefinitionName = null;
            this.fieldDefinitionControlGapTolerance.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlGapTolerance.LabelWidthPercent = 55;
            resources.ApplyResources(this.fieldDefinitionControlGapTolerance, "fieldDefinitionControlGapTolerance");
            this.fieldDefinitionControlGapTolerance.ManualSizing = true;
            this.fieldDefinitionControlGapTolerance.Name = "fieldDefinitionControlGapTolerance";
            this.fieldDefinitionControlGapTolerance.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGapTolerance, ((bool)(resources.GetObject("fieldDefinitionControlGapTolerance.ShowHelp"))));
            this.fieldDefinitionControlGapTolerance.SupportsTooltips = false;
            this.fieldDefinitionControlGapTolerance.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGapTolerance.UseDropdownButton = false;
            this.fieldDefinitionControlGapTolerance.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlRunSimplifyBoundary
            // 
            this.fieldDefinitionControlRunSimplifyBoundary.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlRunSimplifyBoundary.ControlWidthPercent = 100;
            this.fieldDefinitionControlRunSimplifyBoundary.FieldDefinition = null;
            this.fieldDefinitionControlRunSimplifyBoundary.FieldDefinitionName = null;
            this.fieldDefinitionControlRunSimplifyBoundary.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlRunSimplifyBoundary.LabelWidthPercent = 0;
            resources.ApplyResources(this.fieldDefinitionControlRunSimplifyBoundary, "fieldDefinitionControlRunSimplifyBoundary");
            this.fieldDefinitionControlRunSimplifyBoundary.ManualSizing = true;
            this.fieldDefinitionControlRunSimplifyBoundary.Name = "fieldDefinitionControlRunSimplifyBoundary";
            this.fieldDefinitionControlRunSimplifyBoundary.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlRunSimplifyBoundary, ((bool)(resources.GetObject("fieldDefinitionControlRunSimplifyBoundary.ShowHelp"))));
            this.fieldDefinitionControlRunSimplifyBoundary.SupportsTooltips = false;
            this.fieldDefinitionControlRunSimplifyBoundary.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlRunSimplifyBoundary.UnitsContextMenu = false;
            this.fieldDefinitionControlRunSimplifyBoundary.UnitWidth = 0;
            this.fieldDefinitionControlRunSimplifyBoundary.UseDropdownButton = false;
            this.fieldDefinitionControlRunSimplifyBoundary.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlMaxPerpendicularDistance
            // 
            this.fieldDefinitionControlMaxPerpendicularDistance.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlMaxPerpendicularDistance.ControlWidthPercent = 45;
            this.fieldDefinitionControlMaxPerpendicularDistance.FieldDefinition = null;
            this.fieldDefinitionControlMaxPerpendicularDistance.FieldDefinitionName = null;
            this.fieldDefinitionControlMaxPerpendicularDistance.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlMaxPerpendicularDistance.LabelWidthPercent = 55;
            resources.ApplyResources(this.fieldDefinitionControlMaxPerpendicularDistance, "fieldDefinitionControlMaxPerpendicularDistance");
            this.fieldDefinitionControlMaxPerpendicularDistance.ManualSizing = true;
            this.fieldDefinitionControlMaxPerpendicularDistance.Name = "fieldDefinitionControlMaxPerpendicularDistance";
            this.fieldDefinitionControlMaxPerpendicularDistance.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMaxPerpendicularDistance, ((bool)(resources.GetObject("fieldDefinitionControlMaxPerpendicularDistance.ShowHelp"))));
            this.fieldDefinitionControlMaxPerpendicularDistance.SupportsTooltips = false;
            this.fieldDefinitionControlMaxPerpendicularDistance.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMaxPerpendicularDistance.UseDropdownButton = false;
            this.fieldDefinitionControlMaxPerpendicularDistance.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlBendAngleToReduceStep
            // 
            this.fieldDefinitionControlBendAngleToReduceStep.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlBendAngleToReduceStep.ControlWidthPercent = 45;
            this.fieldDefinitionControlBendAngleToReduceStep.FieldDefinition = null;
            this.fieldDefinitionControlBendAngleToReduceStep.FieldDefinitionName = null;
            this.fieldDefinitionControlBendAngleToReduceStep.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlBendAngleToReduceStep.LabelWidthPercent = 55;
            resources.ApplyResources(this.fieldDefinitionControlBendAngleToReduceStep, "fieldDefinitionControlBendAngleToReduceStep");
            this.fieldDefinitionControlBendAngleToReduceStep.ManualSizing = true;
            this.fieldDefinitionControlBendAngleToReduceStep.Name = "fieldDefinitionControlBendAngleToReduceStep";
            this.fieldDefinitionControlBendAngleToReduceStep.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlBendAngleToReduceStep, ((bool)(resources.GetObject("fieldDefinitionControlBendAngleToReduceStep.ShowHelp"))));
            this.fieldDefinitionControlBendAngleToReduceStep.SupportsTooltips = false;
            this.fieldDefinitionControlBendAngleToReduceStep.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlBendAngleToReduceStep.UseDropdownButton = false;
            this.fieldDefinitionControlBendAngleToReduceStep.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlMinimumLowPointDepth
            // 
            this.fieldDefinitionControlMinimumLowPointDepth.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlMinimumLowPointDepth.ControlWidthPercent = 45;
            this.fieldDefinitionControlMinimumLowPointDepth.FieldDefinition = null;
            this.fieldDefinitionControlMinimumLowPointDepth.FieldDefinitionName = null;
            this.fieldDefinitionControlMinimumLowPointDepth.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlMinimumLowPointDepth.LabelWidthPercent = 55;
            resources.ApplyResources(this.fieldDefinitionControlMinimumLowPointDepth, "fieldDefinitionControlMinimumLowPointDepth");
            this.fieldDefinitionControlMinimumLowPointDepth.ManualSizing = true;
            this.fieldDefinitionControlMinimumLowPointDepth.Name = "fieldDefinitionControlMinimumLowPointDepth";
            this.fieldDefinitionControlMinimumLowPointDepth.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlMinimumLowPointDepth, ((bool)(resources.GetObject("fieldDefinitionControlMinimumLowPointDepth.ShowHelp"))));
            this.fieldDefinitionControlMinimumLowPointDepth.SupportsTooltips = false;
            this.fieldDefinitionControlMinimumLowPointDepth.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlMinimumLowPointDepth.UseDropdownButton = false;
            this.fieldDefinitionControlMinimumLowPointDepth.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlDistanceToStopSearch
            // 
            this.fieldDefinitionControlDistanceToStopSearch.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlDistanceToStopSearch.ControlWidthPercent = 45;
            this.fieldDefinitionControlDistanceToStopSearch.FieldDefinition = null;
            this.fieldDefinitionControlDistanceToStopSearch.FieldDefinitionName = null;
            this.fieldDefinitionControlDistanceToStopSearch.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlDistanceToStopSearch.LabelWidthPercent = 55;
            resources.ApplyResources(this.fieldDefinitionControlDistanceToStopSearch, "fieldDefinitionControlDistanceToStopSearch");
            this.fieldDefinitionControlDistanceToStopSearch.ManualSizing = true;
            this.fieldDefinitionControlDistanceToStopSearch.Name = "fieldDefinitionControlDistanceToStopSearch";
            this.fieldDefinitionControlDistanceToStopSearch.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDistanceToStopSearch, ((bool)(resources.GetObject("fieldDefinitionControlDistanceToStopSearch.ShowHelp"))));
            this.fieldDefinitionControlDistanceToStopSearch.SupportsTooltips = false;
            this.fieldDefinitionControlDistanceToStopSearch.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDistanceToStopSearch.UseDropdownButton = false;
            this.fieldDefinitionControlDistanceToStopSearch.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlAngleStep
            // 
            this.fieldDefinitionControlAngleStep.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlAngleStep.ControlWidthPercent = 45;
            this.fieldDefinitionControlAngleStep.FieldDefinition = null;
            this.fieldDefinitionControlAngleStep.FieldDefinitionName = null;
            this.fieldDefinitionControlAngleStep.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlAngleStep.LabelWidthPercent = 55;
            resources.ApplyResources(this.fieldDefinitionControlAngleStep, "fieldDefinitionControlAngleStep");
            this.fieldDefinitionControlAngleStep.ManualSizing = true;
            this.fieldDefinitionControlAngleStep.Name = "fieldDefinitionControlAngleStep";
            this.fieldDefinitionControlAngleStep.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlAngleStep, ((bool)(resources.GetObject("fieldDefinitionControlAngleStep.ShowHelp"))));
            this.fieldDefinitionControlAngleStep.SupportsTooltips = false;
            this.fieldDefinitionControlAngleStep.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlAngleStep.UseDropdownButton = false;
            this.fieldDefinitionControlAngleStep.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlSearchStep
            // 
            this.fieldDefinitionControlSearchStep.BackColor = System.Drawing.SystemColors.Control;
            this.fieldDefinitionControlSearchStep.ControlWidthPercent = 45;
            this.fieldDefinitionControlSearchStep.FieldDefinition = null;
            this.fieldDefinitionControlSearchStep.FieldDefinitionName = null;
            this.fieldDefinitionControlSearchStep.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlSearchStep.LabelWidthPercent = 55;
            resources.ApplyResources(this.fieldDefinitionControlSearchStep, "fieldDefinitionControlSearchStep");
            this.fieldDefinitionControlSearchStep.ManualSizing = true;
            this.fieldDefinitionControlSearchStep.Name = "fieldDefinitionControlSearchStep";
            this.fieldDefinitionControlSearchStep.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSearchStep, ((bool)(resources.GetObject("fieldDefinitionControlSearchStep.ShowHelp"))));
            this.fieldDefinitionControlSearchStep.SupportsTooltips = false;
            this.fieldDefinitionControlSearchStep.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlSearchStep.UseDropdownButton = false;
            this.fieldDefinitionControlSearchStep.UseExtraEditButton2 = false;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // groupHeaderUserControlSimplify
            // 
            resources.ApplyResources(this.groupHeaderUserControlSimplify, "groupHeaderUserControlSimplify");
            this.groupHeaderUserControlSimplify.GroupLabel = "";
            this.groupHeaderUserControlSimplify.Name = "groupHeaderUserControlSimplify";
            // 
            // groupHeaderUserControlCommands
            // 
            resources.ApplyResources(this.groupHeaderUserControlCommands, "groupHeaderUserControlCommands");
            this.groupHeaderUserControlCommands.GroupLabel = "";
            this.groupHeaderUserControlCommands.Name = "groupHeaderUserControlCommands";
            // 
            // CatchmentDelineationSettingEditorForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupHeaderUserControlCommands);
            this.Controls.Add(this.buttonResetToDefaults);
            this.Controls.Add(this.groupHeaderAccuracy);
            this.Controls.Add(this.fieldDefinitionControlGapTolerance);
            this.Controls.Add(this.fieldDefinitionControlRunSimplifyBoundary);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.fieldDefinitionControlMaxPerpendicularDistance);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.fieldDefinitionControlBendAngleToReduceStep);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.fieldDefinitionControlDistanceToStopSearch);
            this.Controls.Add(this.fieldDefinitionControlMinimumLowPointDepth);
            this.Controls.Add(this.fieldDefinitionControlSearchStep);
            this.Controls.Add(this.fieldDefinitionControlAngleStep);
            this.Controls.Add(this.groupHeaderUserControlSimplify);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CatchmentDelineationSettingEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
