/*
 * Dialog for editing a storm event curve's label, return event, start, increment and end times,
 * and an optional snow catch factor. Each input control is bound to a named field of the form
 * model's time settings editor model. When that model raises a format change, the shown controls
 * are refreshed. OK closes the dialog only if the model's Validate returns null; otherwise a
 * warning appears and the dialog stays open. Cancel closes it without that check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.StormEvents
{
	/// <summary>
	/// Summary description for StormEventCurveTimeSettingsElementEditorForm.
	/// </summary>
	public class StormEventCurveTimeSettingsElementEditorForm : SyrofenForm
	{
		#region Private Methods

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The designer leaves each FieldDefinitionControl's FieldDefinition null;
		/// InitializeBindings assigns the real ones.
		/// </summary>
		private FieldDefinitionControl fieldDefinitionControlLabel;
		private FieldDefinitionControl fieldDefinitionControlReturnEvent;
		private FieldDefinitionControl fieldDefinitionControlStartTime;
		private FieldDefinitionControl fieldDefinitionControlIncrement;
		private FieldDefinitionControl fieldDefinitionControlEndTime;
		private GroupBox groupBoxCurveSettings;
		private GroupBox groupBoxTimeSettings;
		private Button buttonOK;
		private Button buttonCancel;
		private Button buttonHelp;
		/// <summary>
		/// Sits directly on the form rather than in a group box, and is shown only when the model
		/// supports a snow catch factor.
		/// </summary>
		private FieldDefinitionControl fieldDefinitionControlSnowCatchFactor;

        public StormEventCurveTimeSettingsElementEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        protected override void InitializeBindings()
        {
            // The names passed here must match binding field names in the time settings editor
            // model, or the control gets no usable field.
            fieldDefinitionControlLabel.FieldDefinition =
                StormEventCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.BindingFieldDefinitionNamed("Label");
            fieldDefinitionControlReturnEvent.FieldDefinition =
                StormEventCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.BindingFieldDefinitionNamed("ReturnEvent");
            fieldDefinitionControlStartTime.FieldDefinition =
                StormEventCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.BindingFieldDefinitionNamed("StartTime");
            fieldDefinitionControlIncrement.FieldDefinition =
                StormEventCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.BindingFieldDefinitionNamed("Increment");
            fieldDefinitionControlEndTime.FieldDefinition =
                StormEventCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.BindingFieldDefinitionNamed("EndTime");
			fieldDefinitionControlSnowCatchFactor.FieldDefinition =
				StormEventCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.BindingFieldDefinitionNamed("SnowCatchFactor");
            // Connects the help button to a fixed help identifier.
            InitializeHelpEx(buttonHelp, "60002");
        }

        protected override void InitializeEvents()
        {
            // Paired with the removal in DisposeEvents, because the subscribed model keeps a
            // reference to this form's handler.
            StormEventCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.FormatChanged +=
                TimeSettingsEditorModel_FormatChanged;
        }

        protected override void DisposeEvents()
        {
            StormEventCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.FormatChanged -=
                TimeSettingsEditorModel_FormatChanged;
        }

        protected override void InitializeText()
        {
            // The window title comes from the model; every other caption is looked up in
            // TextManager by control name.
            Text = FormModel.Label;
			groupBoxCurveSettings.Text = TextManager.Current["groupBoxCurveSettings"];
			groupBoxTimeSettings.Text = TextManager.Current["groupBoxTimeSettings"];
            buttonOK.Text = TextManager.Current["buttonOK"];
            buttonCancel.Text = TextManager.Current["buttonCancel"];
            buttonHelp.Text = TextManager.Current["buttonHelp"];
        }

        protected override void InitializeVisually()
        {
            // Hiding the control here also stops RefreshBoundControls from refreshing it.
            fieldDefinitionControlSnowCatchFactor.Visible = StormEventCurveTimeSettingsElementEditorFormModel.SupportsSnowCatchFactor;
        }

        private StormEventCurveTimeSettingsElementEditorFormModel StormEventCurveTimeSettingsElementEditorFormModel
        {
            // The "as" cast yields null if FormModel is some other type, and each member access
            // through this property would then throw.
            get { return FormModel as StormEventCurveTimeSettingsElementEditorFormModel; }
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlLabel.RefreshControls();
            fieldDefinitionControlReturnEvent.RefreshControls();
            fieldDefinitionControlStartTime.RefreshControls();
            fieldDefinitionControlIncrement.RefreshControls();
            fieldDefinitionControlEndTime.RefreshControls();
            // Hidden when SupportsSnowCatchFactor is false, so it is skipped; for example, an
            // unsupported model refreshes five controls, not six.
            if (fieldDefinitionControlSnowCatchFactor.Visible)
            {
                fieldDefinitionControlSnowCatchFactor.RefreshControls();
            }
        }

        private void TimeSettingsEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            // Reuses the general refresh so that every visible control redraws its value in the
            // new format.
            RefreshBoundControls(this, afea);
        }
        #endregion

        #region Event Handlers
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Close raises the Closing event, where validation can still cancel the close despite
            // the OK result.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The designer also makes this the form's CancelButton, so Escape gives the same
            // result.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // Validate runs on every close, but its message is used only for OK.
            string error = StormEventCurveTimeSettingsElementEditorFormModel.Validate();
            // For example, if OK is pressed and Validate returns a message, the close is cancelled
            // and the message is shown. With a null result, or with Cancel, the form closes.
            if (DialogResult == DialogResult.OK && error != null)
            {
                e.Cancel = true;
				MessageBoxLibrary.ShowWarning(this, error, FormModel.ApplicationDescription.Label);
            }

            // Called after e.Cancel may have been set, so the base handler sees the cancellation.
            base.SyrofenForm_Closing(sender, e);
        }
        #endregion

        #region Clean up
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check covers the case where the components container was never created.
                if (components != null) components.Dispose();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StormEventCurveTimeSettingsElementEditorForm));
            this.fieldDefinitionControlLabel = new FieldDefinitionControl();
            this.fieldDefinitionControlReturnEvent = new FieldDefinitionControl();
            this.fieldDefinitionControlStartTime = new FieldDefinitionControl();
            this.fieldDefinitionControlIncrement = new FieldDefinitionControl();
            this.fieldDefinitionControlEndTime = new FieldDefinitionControl();
            this.groupBoxCurveSettings = new System.Windows.Forms.GroupBox();
            this.groupBoxTimeSettings = new System.Windows.Forms.GroupBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.fieldDefinitionControlSnowCatchFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxCurveSettings.SuspendLayout();
            this.groupBoxTimeSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // fieldDefinitionControlLabel
            // 
            this.fieldDefinitionControlLabel.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlLabel.FieldDefinition = null;
            this.fieldDefinitionControlLabel.FieldDefinitionName = null;
            this.fieldDefinitionControlLabel.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlLabel, "fieldDefinitionControlLabel");
            this.fieldDefinitionControlLabel.Name = "fieldDefinitionControlLabel";
            this.fieldDefinitionControlLabel.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlReturnEvent
            // 
            this.fieldDefinitionControlReturnEvent.FieldDefinition = null;
            this.fieldDefinitionControlReturnEvent.FieldDefinitionName = null;
            this.fieldDefinitionControlReturnEvent.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlReturnEvent, "fieldDefinitionControlReturnEvent");
            this.fieldDefinitionControlReturnEvent.Name = "fieldDefinitionControlReturnEvent";
            this.fieldDefinitionControlReturnEvent.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlStartTime
            // 
            this.fieldDefinitionControlStartTime.FieldDefinition = null;
            this.fieldDefinitionControlStartTime.FieldDefinitionName = null;
            this.fieldDefinitionControlStartTime.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlStartTime, "fieldDefinitionControlStartTime");
            this.fieldDefinitionControlStartTime.Name = "fieldDefinitionControlStartTime";
            this.fieldDefinitionControlStartTime.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlIncrement
            // 
            this.fieldDefinitionControlIncrement.FieldDefinition = null;
            this.fieldDefinitionControlIncrement.FieldDefinitionName = null;
            this.fieldDefinitionControlIncrement.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlIncrement, "fieldDefinitionControlIncrement");
            this.fieldDefinitionControlIncrement.Name = "fieldDefinitionControlIncrement";
            this.fieldDefinitionControlIncrement.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlEndTime
            // 
            this.fieldDefinitionControlEndTime.FieldDefinition = null;
            this.fieldDefinitionControlEndTime.FieldDefinitionName = null;
            this.fieldDefinitionControlEndTime.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlEndTime, "fieldDefinitionControlEndTime");
            this.fieldDefinitionControlEndTime.Name = "fieldDefinitionControlEndTime";
            this.fieldDefinitionControlEndTime.ReadOnlyDelegate = null;
            // 
            // groupBoxCurveSettings
            // 
            this.groupBoxCurveSettings.Controls.Add(this.fieldDefinitionControlLabel);
            this.groupBoxCurveSettings.Controls.Add(this.fieldDefinitionControlReturnEvent);
            resources.ApplyResources(this.groupBoxCurveSettings, "groupBoxCurveSettings");
            this.groupBoxCurveSettings.Name = "groupBoxCurveSettings";
            this.groupBoxCurveSettings.TabStop = false;
            // 
            // groupBoxTimeSettings
            // 
            this.groupBoxTimeSettings.Controls.Add(this.fieldDefinitionControlStartTime);
            this.groupBoxTimeSettings.Controls.Add(this.fieldDefinitionControlIncrement);
            this.groupBoxTimeSettings.Controls.Add(this.fieldDefinitionControlEndTime);
            resources.ApplyResources(this.groupBoxTimeSettings, "groupBoxTimeSettings");
            this.groupBoxTimeSettings.Name = "groupBoxTimeSettings";
            this.groupBoxTimeSettings.TabStop = false;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // fieldDefinitionControlSnowCatchFactor
            // 
            this.fieldDefinitionControlSnowCatchFactor.FieldDefinition = null;
            this.fieldDefinitionControlSnowCatchFactor.FieldDefinitionName = null;
            this.fieldDefinitionControlSnowCatchFactor.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlSnowCatchFactor, "fieldDefinitionControlSnowCatchFactor");
            this.fieldDefinitionControlSnowCatchFactor.Name = "fieldDefinitionControlSnowCatchFactor";
            this.fieldDefinitionControlSnowCatchFactor.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSnowCatchFactor, ((bool)(resources.GetObject("fieldDefinitionControlSnowCatchFactor.ShowHelp"))));
            // 
            // StormEventCurveTimeSettingsElementEditorForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.fieldDefinitionControlSnowCatchFactor);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBoxTimeSettings);
            this.Controls.Add(this.groupBoxCurveSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.FormHelpButton = this.buttonHelp;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StormEventCurveTimeSettingsElementEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.groupBoxCurveSettings.ResumeLayout(false);
            this.groupBoxTimeSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
