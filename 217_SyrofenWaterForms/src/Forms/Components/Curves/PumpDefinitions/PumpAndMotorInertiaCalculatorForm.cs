/*
 * A modal dialog for editing two values, brake horsepower at BEP and rotational speed, through
 * field definition controls bound to an editor model that it reaches via the form model passed to
 * the constructor. It overrides the base form's hooks to bind the fields, refresh the controls,
 * and attach or detach the editor model's FormatChanged handler. On OK it asks the form model to
 * validate, shows a message beside each failing field through its own error provider, and keeps
 * the dialog open while any check fails.
 */
namespace Syrofen.Water.Forms.Forms.Components.Curves.PumpDefinitions
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Syrofen.Support.User;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.Framework.Windows.Forms.Components;
    using Syrofen.Water.Forms.Application.Components.Curves.PumpDefinitions;
    using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Adapting;

    #endregion

    public class PumpAndMotorInertiaCalculatorForm : SyrofenForm
    {
        #region Constructors

        public PumpAndMotorInertiaCalculatorForm(PumpAndMotorInertiaCalculatorFormModel formModel) : base(formModel)
        {
            InitializeComponent();
            InitializeHelpEx(buttonHelp, FormModel.HelpId);

        }

        #endregion //Constructors

        #region Overridden Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Field definitions are looked up by name in the editor model, so these strings must match
        /// names it defines.
        /// </summary>
        protected override void InitializeBindings()
        {
            //Binding Properties
            fdcBrakeHorsepowerAtBEP.FieldDefinition = (IBindingFieldDefinition)PumpAndMotorInertiaCalculatorSingleElementEditorModel.FieldDefinitionNamed("BrakeHorsepowerAtBEP");
            fdcRotationalSpeed.FieldDefinition = (IBindingFieldDefinition)PumpAndMotorInertiaCalculatorSingleElementEditorModel.FieldDefinitionNamed("RotationalSpeed");

            InitializeHelpEx(buttonHelp, "14138");
        }

        /// <summary>
        /// Both controls are redrawn from their bound definitions; the FormatChanged handler also
        /// calls this so new formatting is displayed.
        /// </summary>
        protected override void RefreshBoundControls(Object sender, EventArgs e)
        {
            fdcBrakeHorsepowerAtBEP.RefreshControls();
            fdcRotationalSpeed.RefreshControls();
        }

        protected override void InitializeEvents()
        {
            PumpAndMotorInertiaCalculatorSingleElementEditorModel.FormatChanged += PumpAndMotorInertiaCalculatorSingleElementEditorModel_FormatChanged;
        }

        /// <summary>
        /// Detaches the handler added in InitializeEvents; otherwise the editor model would keep a
        /// reference to this form after it closes.
        /// </summary>
        protected override void DisposeEvents()
        {
            PumpAndMotorInertiaCalculatorSingleElementEditorModel.FormatChanged -= PumpAndMotorInertiaCalculatorSingleElementEditorModel_FormatChanged;
        }

        #endregion //OverriddenMethods

        #region Properties

        /// <summary>
        /// The cast holds because the constructor only accepts this form model type.
        /// </summary>
        private PumpAndMotorInertiaCalculatorFormModel PumpAndMotorInertiaCalculatorFormModel
        {
            get { return (PumpAndMotorInertiaCalculatorFormModel)FormModel; }
        }

        private PumpAndMotorInertiaCalculatorSingleElementEditorModel PumpAndMotorInertiaCalculatorSingleElementEditorModel
        {
            get { return PumpAndMotorInertiaCalculatorFormModel.PumpAndMotorInertiaCalculatorSingleElementEditorModel; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Error providers are updated even when validation passes, so messages from an earlier
        /// failed attempt are cleared.
        /// </summary>
        private bool ValidateInput()
        {
            PumpAndMotorInertiaCalculatorFormModel.ErrorCode[] errorCodes;
            bool noErrors = PumpAndMotorInertiaCalculatorFormModel.ValidateInput(out errorCodes);
            UpdateErrorProviders(errorCodes);

            return noErrors;
        }

        /// <summary>
        /// An empty message clears a provider's error, so each field is reset unless its code is
        /// present. For example, codes {BadRotationalSpeed} clear the horsepower field and show the
        /// rotational speed message.
        /// </summary>
        private void UpdateErrorProviders(PumpAndMotorInertiaCalculatorFormModel.ErrorCode[] errorCodes)
        {
            string brakeHorsepowerAtBEPErrorMessage = string.Empty;
            if (Array.IndexOf(errorCodes, PumpAndMotorInertiaCalculatorFormModel.ErrorCode.BadBrakeHorsepowerAtBEP) >= 0)
            {
                brakeHorsepowerAtBEPErrorMessage = PumpAndMotorInertiaCalculatorFormModel.GetMessageForErrorCode(PumpAndMotorInertiaCalculatorFormModel.ErrorCode.BadBrakeHorsepowerAtBEP);
            }
            errorProviderBrakeHorsepowerAtBEP.SetError(fdcBrakeHorsepowerAtBEP, brakeHorsepowerAtBEPErrorMessage);

            string rotationalSpeedErrorMessage = string.Empty;
            if (Array.IndexOf(errorCodes, PumpAndMotorInertiaCalculatorFormModel.ErrorCode.BadRotationalSpeed) >= 0)
            {
                rotationalSpeedErrorMessage = PumpAndMotorInertiaCalculatorFormModel.GetMessageForErrorCode(PumpAndMotorInertiaCalculatorFormModel.ErrorCode.BadRotationalSpeed);
            }
            errorProviderRotationalSpeed.SetError(fdcRotationalSpeed, rotationalSpeedErrorMessage);
        }

        #endregion Private Methods

        #region Event Handlers

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (!ValidateInput())
            {
                // buttonOK has DialogResult.OK, which would close the dialog; resetting it to None
                // keeps the form open so the user can correct the input.
                DialogResult = DialogResult.None;
            }
        }

        private void PumpAndMotorInertiaCalculatorSingleElementEditorModel_FormatChanged(object sender, FormatChangeEventArgs e)
        {
            RefreshBoundControls(this, EventArgs.Empty);
        }

        #endregion //Event Handlers


        #region WindowsFormDesigner generated code

        /// <summary>
        /// Each error provider is contained in the field control it reports on, and both are
        /// created inside the components container.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PumpAndMotorInertiaCalculatorForm));
            this.fdcBrakeHorsepowerAtBEP = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcRotationalSpeed = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.errorProviderBrakeHorsepowerAtBEP = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProviderRotationalSpeed = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderBrakeHorsepowerAtBEP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderRotationalSpeed)).BeginInit();
            this.SuspendLayout();
            // 
            // fdcBrakeHorsepowerAtBEP
            // 
            this.fdcBrakeHorsepowerAtBEP.FieldDefinition = null;
            this.fdcBrakeHorsepowerAtBEP.FieldDefinitionName = null;
            this.fdcBrakeHorsepowerAtBEP.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcBrakeHorsepowerAtBEP, "fdcBrakeHorsepowerAtBEP");
            this.fdcBrakeHorsepowerAtBEP.Name = "fdcBrakeHorsepowerAtBEP";
            this.fdcBrakeHorsepowerAtBEP.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcBrakeHorsepowerAtBEP, ((bool)(resources.GetObject("fdcBrakeHorsepowerAtBEP.ShowHelp"))));
            this.fdcBrakeHorsepowerAtBEP.SupportsTooltips = false;
            this.fdcBrakeHorsepowerAtBEP.TooltipAutoPopDelay = 0;
            this.fdcBrakeHorsepowerAtBEP.UseDropdownButton = false;
            this.fdcBrakeHorsepowerAtBEP.UseExtraEditButton2 = false;
            // 
            // fdcRotationalSpeed
            // 
            this.fdcRotationalSpeed.FieldDefinition = null;
            this.fdcRotationalSpeed.FieldDefinitionName = null;
            this.fdcRotationalSpeed.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcRotationalSpeed, "fdcRotationalSpeed");
            this.fdcRotationalSpeed.Name = "fdcRotationalSpeed";
            this.fdcRotationalSpeed.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcRotationalSpeed, ((bool)(resources.GetObject("fdcRotationalSpeed.ShowHelp"))));
            this.fdcRotationalSpeed.SupportsTooltips = false;
            this.fdcRotationalSpeed.TooltipAutoPopDelay = 0;
            this.fdcRotationalSpeed.UseDropdownButton = false;
            this.fdcRotationalSpeed.UseExtraEditButton2 = false;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // errorProviderBrakeHorsepowerAtBEP
            // 
            this.errorProviderBrakeHorsepowerAtBEP.ContainerControl = this.fdcBrakeHorsepowerAtBEP;
            resources.ApplyResources(this.errorProviderBrakeHorsepowerAtBEP, "errorProviderBrakeHorsepowerAtBEP");
            // 
            // errorProviderRotationalSpeed
            // 
            this.errorProviderRotationalSpeed.ContainerControl = this.fdcRotationalSpeed;
            resources.ApplyResources(this.errorProviderRotationalSpeed, "errorProviderRotationalSpeed");
            // 
            // PumpAndMotorInertiaCalculatorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.fdcBrakeHorsepowerAtBEP);
            this.Controls.Add(this.fdcRotationalSpeed);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PumpAndMotorInertiaCalculatorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderBrakeHorsepowerAtBEP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderRotationalSpeed)).EndInit();
            this.ResumeLayout(false);

        }
        private FieldDefinitionControl fdcBrakeHorsepowerAtBEP;
        private FieldDefinitionControl fdcRotationalSpeed;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonOK;
        private ErrorProvider errorProviderBrakeHorsepowerAtBEP;
        private ErrorProvider errorProviderRotationalSpeed;
        /// <summary>
        /// Owns the error providers and is disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion
    }
}
