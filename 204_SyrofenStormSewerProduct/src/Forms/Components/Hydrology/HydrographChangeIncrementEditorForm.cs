/*
 * A modal dialog for editing three hydrograph values, a new start time, increment and end time,
 * through a form model. The constructor builds the controls and then opens the model session with
 * Begin. Each field control is bound to a named field definition from the editor model and is
 * refreshed whenever that model raises FormatChanged. OK hands the edit to the model, and the
 * dialog closes only if the model leaves CancelClose false. End is called on the model only when a
 * close is not cancelled.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Components.Hydrology;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.StormSewerProduct.Forms.Components.Hydrology
{
    public class HydrographChangeIncrementEditorForm : SyrofenForm
    {
        #region Private Member Variables

        private IContainer components;
        private FieldDefinitionControl fieldDefinitionControlEndTime;
        private FieldDefinitionControl fieldDefinitionControlIncrement;
        private FieldDefinitionControl fieldDefinitionControlStartTime;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonHelp;

        #endregion

        #region Constructor 

        public HydrographChangeIncrementEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
            // Begin runs after InitializeComponent, so the controls already exist when the session
            // starts. It is paired with the End call in SyrofenForm_Closing.
            formModel.Begin();
        }

        #endregion

        #region Public Methods

        #endregion

        #region Protected Methods

        protected override void InitializeBindings()
        {
            InitializeHelpEx(buttonHelp, "60010");

            // The lookup names must match the field definitions the editor model exposes, because
            // each control edits and displays only the definition it is given here.
            this.fieldDefinitionControlStartTime.FieldDefinition = ChangeIncrementFormModel.ChangeIncrementEditorModel.BindingFieldDefinitionNamed("Hydrographs_NewStartTime");
            this.fieldDefinitionControlIncrement.FieldDefinition = ChangeIncrementFormModel.ChangeIncrementEditorModel.BindingFieldDefinitionNamed("Hydrographs_NewIncrement");
            this.fieldDefinitionControlEndTime.FieldDefinition = ChangeIncrementFormModel.ChangeIncrementEditorModel.BindingFieldDefinitionNamed("Hydrographs_NewEndTime");            
        }

        protected override void InitializeEvents()
        {
            ChangeIncrementFormModel.ChangeIncrementEditorModel.FormatChanged += new FormatChangeHandler(ChangeIncrementEditorModel_FormatChanged);
        }

        protected override void InitializeText()
        {
            this.Text = TextManager.Current["HydrographChangeIncrementEditorForm"];
            buttonCancel.Text = TextManager.Current["buttonCancel"];
            buttonHelp.Text = TextManager.Current["buttonHelp"];
            buttonOK.Text = TextManager.Current["buttonChange"];
        }

        protected override void DisposeEvents()
        {
            // A fresh delegate with the same target and method compares equal to the one added in
            // InitializeEvents. The -= therefore removes that subscription and the model no longer
            // holds a reference to this form.
            ChangeIncrementFormModel.ChangeIncrementEditorModel.FormatChanged -= new FormatChangeHandler(ChangeIncrementEditorModel_FormatChanged);
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlStartTime.RefreshControls();
            fieldDefinitionControlIncrement.RefreshControls();
            fieldDefinitionControlEndTime.RefreshControls();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The 'as' cast yields null for any other model type, so every member that uses this
        /// property depends on the form being built with a
        /// HydrographChangeIncrementEditorFormModel.
        /// </summary>
        private HydrographChangeIncrementEditorFormModel ChangeIncrementFormModel
        {
            get { return FormModel as HydrographChangeIncrementEditorFormModel; }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// A format change, such as different units, alters how the stored values are shown, so all
        /// three controls are redrawn.
        /// </summary>
        private void ChangeIncrementEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls(this, EventArgs.Empty);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            FormModel.Ok();

            // A true CancelClose after Ok means the model did not accept the edit. The dialog then
            // stays open so the user can correct the values.
            if (ChangeIncrementFormModel.CancelClose == false)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // Abort is the signal to SyrofenForm_Closing that this close must be cancelled,
                // should anything try to close the form.
                this.DialogResult = DialogResult.Abort;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // Cancel is set before the base handler runs, so the base sees a close that is already
            // cancelled.
            if (this.DialogResult == DialogResult.Abort)
            {
                e.Cancel = true;
            }

            base.SyrofenForm_Closing(sender, e);

            // End is skipped on a cancelled close, which keeps the model session open for another
            // OK attempt.
            if (e.Cancel == false)
            {
                FormModel.End();
            }
        }
     
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HydrographChangeIncrementEditorForm));
            this.fieldDefinitionControlEndTime = new FieldDefinitionControl();
            this.fieldDefinitionControlIncrement = new FieldDefinitionControl();
            this.fieldDefinitionControlStartTime = new FieldDefinitionControl();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.buttonHelp = new Button();
            this.SuspendLayout();
            // 
            // fieldDefinitionControlEndTime
            // 
            this.fieldDefinitionControlEndTime.FieldDefinition = null;
            this.fieldDefinitionControlEndTime.FieldDefinitionName = null;
            this.fieldDefinitionControlEndTime.HighReadOnlyColor = false;
            this.fieldDefinitionControlEndTime.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlEndTime, "fieldDefinitionControlEndTime");
            this.fieldDefinitionControlEndTime.Name = "fieldDefinitionControlEndTime";
            this.fieldDefinitionControlEndTime.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlEndTime.OverrideExtraEditButton = false;
            this.fieldDefinitionControlEndTime.ReadOnlyDelegate = null;
            this.fieldDefinitionControlEndTime.StandardCheckBox = false;
            this.fieldDefinitionControlEndTime.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlIncrement
            // 
            this.fieldDefinitionControlIncrement.FieldDefinition = null;
            this.fieldDefinitionControlIncrement.FieldDefinitionName = null;
            this.fieldDefinitionControlIncrement.HighReadOnlyColor = false;
            this.fieldDefinitionControlIncrement.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlIncrement, "fieldDefinitionControlIncrement");
            this.fieldDefinitionControlIncrement.Name = "fieldDefinitionControlIncrement";
            this.fieldDefinitionControlIncrement.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlIncrement.OverrideExtraEditButton = false;
            this.fieldDefinitionControlIncrement.ReadOnlyDelegate = null;
            this.fieldDefinitionControlIncrement.StandardCheckBox = false;
            this.fieldDefinitionControlIncrement.UnitsContextMenu = true;
            // 
            // fieldDefinitionControlStartTime
            // 
            this.fieldDefinitionControlStartTime.FieldDefinition = null;
            this.fieldDefinitionControlStartTime.FieldDefinitionName = null;
            this.fieldDefinitionControlStartTime.HighReadOnlyColor = false;
            this.fieldDefinitionControlStartTime.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlStartTime, "fieldDefinitionControlStartTime");
            this.fieldDefinitionControlStartTime.Name = "fieldDefinitionControlStartTime";
            this.fieldDefinitionControlStartTime.OverrideExtraEdit2Button = false;
            this.fieldDefinitionControlStartTime.OverrideExtraEditButton = false;
            this.fieldDefinitionControlStartTime.ReadOnlyDelegate = null;
            this.fieldDefinitionControlStartTime.StandardCheckBox = false;
            this.fieldDefinitionControlStartTime.UnitsContextMenu = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // HydrographChangeIncrementEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.fieldDefinitionControlEndTime);
            this.Controls.Add(this.fieldDefinitionControlIncrement);
            this.Controls.Add(this.fieldDefinitionControlStartTime);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HydrographChangeIncrementEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
