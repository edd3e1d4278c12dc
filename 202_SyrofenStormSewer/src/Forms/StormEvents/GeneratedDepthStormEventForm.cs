/*
 * Provides a fixed-size dialog for editing a generated-depth storm event, in which each
 * FieldDefinitionControl is bound to the field of the form model's editor model that has the same
 * name. SyrofenForm supplies the hooks this class overrides: binding, event wiring, text,
 * visibility and closing. Whenever the editor model raises FormatChanged, every bound control is
 * refreshed. Pressing OK closes the form only when the model's Validate returns null; otherwise a
 * warning is shown and the dialog stays open. The depth type control is hidden for intensity
 * curves, and the snow catch factor control appears only when the model supports it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.StormEvents;
using Support = Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.StormEvents
{
    /// <summary>
    /// Requires a GeneratedDepthStormEventFormModel as its form model, because every override reads
    /// its members through the typed property below.
    /// </summary>
    public class GeneratedDepthStormEventForm : SyrofenForm
    {
        private IContainer components;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonOK;
        private System.Windows.Forms.GroupBox groupBoxTimeSettings;
        private FieldDefinitionControl fieldDefinitionControlStartTime;
        private FieldDefinitionControl fieldDefinitionControlNewDuration;
        private FieldDefinitionControl fieldDefinitionControlDuration;
        private System.Windows.Forms.GroupBox groupBoxCurveSettings;
        private FieldDefinitionControl fieldDefinitionControlStormEventDepthType;
        private FieldDefinitionControl fieldDefinitionControlLabel;
        private FieldDefinitionControl fieldDefinitionControlReturnEvent;
        private System.Windows.Forms.GroupBox groupBoxDepthSettings;
        private FieldDefinitionControl fieldDefinitionControlDepth;
        private FieldDefinitionControl fieldDefinitionControlNewDepth;
        private FieldDefinitionControl fieldDefinitionControlSnowCatchFactor;

        public GeneratedDepthStormEventForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            this.InitializeComponent();
        }

        protected override void InitializeBindings()
        {
            // InitializeComponent leaves each FieldDefinition null, so the controls stay empty
            // until this point; each string must match a binding field name in the editor model.
            this.fieldDefinitionControlLabel.FieldDefinition = this.GeneratedDepthStormEventFormModel.EditorModel.BindingFieldDefinitionNamed("Label");
            this.fieldDefinitionControlReturnEvent.FieldDefinition = this.GeneratedDepthStormEventFormModel.EditorModel.BindingFieldDefinitionNamed("ReturnEvent");
            this.fieldDefinitionControlStormEventDepthType.FieldDefinition = this.GeneratedDepthStormEventFormModel.EditorModel.BindingFieldDefinitionNamed("StormEventDepthType");
            this.fieldDefinitionControlNewDepth.FieldDefinition = this.GeneratedDepthStormEventFormModel.EditorModel.BindingFieldDefinitionNamed("NewDepth");
            this.fieldDefinitionControlDepth.FieldDefinition = this.GeneratedDepthStormEventFormModel.EditorModel.BindingFieldDefinitionNamed("Depth");
            this.fieldDefinitionControlStartTime.FieldDefinition = this.GeneratedDepthStormEventFormModel.EditorModel.BindingFieldDefinitionNamed("StartTime");
            this.fieldDefinitionControlNewDuration.FieldDefinition = this.GeneratedDepthStormEventFormModel.EditorModel.BindingFieldDefinitionNamed("NewDuration");
            this.fieldDefinitionControlDuration.FieldDefinition = this.GeneratedDepthStormEventFormModel.EditorModel.BindingFieldDefinitionNamed("Duration");
            // Hiding the control does not unbind it, and RefreshBoundControls still refreshes it
            // while it is hidden.
            if (this.GeneratedDepthStormEventFormModel.IsIntensityCurve)
            {
                this.fieldDefinitionControlStormEventDepthType.Visible = false;
            }

            // The snow catch factor field is bound whether or not it is supported;
            // InitializeVisually decides whether the control is shown.
            this.fieldDefinitionControlSnowCatchFactor.FieldDefinition = this.GeneratedDepthStormEventFormModel.EditorModel.BindingFieldDefinitionNamed("SnowCatchFactor");

            this.InitializeHelpEx(this.buttonHelp, @"60000");
        }

        protected override void InitializeEvents()
        {
            // DisposeEvents removes this handler with a new delegate for the same method and
            // target, which equals this one, so the two calls must stay paired. Otherwise the
            // editor model keeps a reference to the closed form.
            this.GeneratedDepthStormEventFormModel.EditorModel.FormatChanged += new FormatChangeHandler(this.EditorModel_FormatChanged);
        }

        protected override void DisposeEvents()
        {
            this.GeneratedDepthStormEventFormModel.EditorModel.FormatChanged -= new FormatChangeHandler(this.EditorModel_FormatChanged);
        }

        protected override void InitializeText()
        {
            // The title comes from the model label, while the group boxes and buttons take
            // localized text looked up by their control names.
            this.Text = this.FormModel.Label;
            this.groupBoxCurveSettings.Text = Syrofen.Support.Support.TextManager.Current["groupBoxCurveSettings"];
            this.groupBoxDepthSettings.Text = Syrofen.Support.Support.TextManager.Current["groupBoxDepthSettings"];
            this.groupBoxTimeSettings.Text = Syrofen.Support.Support.TextManager.Current["groupBoxTimeSettings"];
            this.buttonOK.Text = Syrofen.Support.Support.TextManager.Current["buttonOK"];
            this.buttonCancel.Text = Syrofen.Support.Support.TextManager.Current["buttonCancel"];
            this.buttonHelp.Text = Syrofen.Support.Support.TextManager.Current["buttonHelp"];
        }

        protected override void InitializeVisually()
        {
            // The Visible flag set here also decides whether RefreshBoundControls refreshes this
            // control.
            this.fieldDefinitionControlSnowCatchFactor.Visible = this.GeneratedDepthStormEventFormModel.SupportsSnowCatchFactor;
        }

        private GeneratedDepthStormEventFormModel GeneratedDepthStormEventFormModel
        {
            // The as-cast yields null when the form model is of another type, and any use of this
            // property then throws NullReferenceException.
            get { return this.FormModel as GeneratedDepthStormEventFormModel; }
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            this.fieldDefinitionControlLabel.RefreshControls();
            this.fieldDefinitionControlReturnEvent.RefreshControls();
            this.fieldDefinitionControlStormEventDepthType.RefreshControls();
            this.fieldDefinitionControlNewDepth.RefreshControls();
            this.fieldDefinitionControlDepth.RefreshControls();
            this.fieldDefinitionControlStartTime.RefreshControls();
            this.fieldDefinitionControlNewDuration.RefreshControls();
            this.fieldDefinitionControlDuration.RefreshControls();
            // Only the snow catch factor control is skipped while hidden, which keeps an
            // unsupported field from being refreshed.
            if (this.fieldDefinitionControlSnowCatchFactor.Visible)
            {
                this.fieldDefinitionControlSnowCatchFactor.RefreshControls();
            }
        }

        private void EditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            // The format change arguments are passed on as the refresh arguments, so any format
            // change redraws every bound control.
            this.RefreshBoundControls(this, afea);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Closing here raises SyrofenForm_Closing, which may cancel the close when validation
            // fails while DialogResult stays OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Because the condition in SyrofenForm_Closing requires OK, this path closes without a
            // validation warning.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #region Form Validation

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // Validate runs on every close, including Cancel and the window close box, but its
            // message matters only for OK. A null result means the values are valid.
            string message = this.GeneratedDepthStormEventFormModel.Validate();

            if (this.DialogResult == DialogResult.OK && message != null)
            {
                // Cancelling the close keeps the entered values in place so the user can correct
                // them after reading the warning, which is titled with the application label.
                e.Cancel = true;
                MessageBoxLibrary.ShowWarning(this, message, this.FormModel.ApplicationDescription.Label);
            }

            // The base handler is always called, even after a cancelled close, so it sees the
            // e.Cancel value set above.
            base.SyrofenForm_Closing(sender, e);
        }

        #endregion
      
        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when it exists and only during explicit
            // disposal, not during finalization.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions, sizes and the help flags are read from the form's resources by control name.
        /// Cancel and Escape are tied to buttonCancel, and Enter is tied to buttonOK.
        /// </summary>
        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneratedDepthStormEventForm));
          this.buttonHelp = new System.Windows.Forms.Button();
          this.buttonCancel = new System.Windows.Forms.Button();
          this.buttonOK = new System.Windows.Forms.Button();
          this.groupBoxTimeSettings = new System.Windows.Forms.GroupBox();
          this.fieldDefinitionControlStartTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
          this.fieldDefinitionControlNewDuration = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
          this.fieldDefinitionControlDuration = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
          this.groupBoxCurveSettings = new System.Windows.Forms.GroupBox();
          this.fieldDefinitionControlStormEventDepthType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
          this.fieldDefinitionControlLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
          this.fieldDefinitionControlReturnEvent = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
          this.groupBoxDepthSettings = new System.Windows.Forms.GroupBox();
          this.fieldDefinitionControlNewDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
          this.fieldDefinitionControlDepth = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
          this.fieldDefinitionControlSnowCatchFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
          this.groupBoxTimeSettings.SuspendLayout();
          this.groupBoxCurveSettings.SuspendLayout();
          this.groupBoxDepthSettings.SuspendLayout();
          this.SuspendLayout();
          // 
          // buttonHelp
          // 
          resources.ApplyResources(this.buttonHelp, "buttonHelp");
          this.buttonHelp.Name = "buttonHelp";
          this.buttonHelp.UseVisualStyleBackColor = true;
          // 
          // buttonCancel
          // 
          resources.ApplyResources(this.buttonCancel, "buttonCancel");
          this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.buttonCancel.Name = "buttonCancel";
          this.buttonCancel.UseVisualStyleBackColor = true;
          this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
          // 
          // buttonOK
          // 
          resources.ApplyResources(this.buttonOK, "buttonOK");
          this.buttonOK.Name = "buttonOK";
          this.buttonOK.UseVisualStyleBackColor = true;
          this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
          // 
          // groupBoxTimeSettings
          // 
          this.groupBoxTimeSettings.Controls.Add(this.fieldDefinitionControlStartTime);
          this.groupBoxTimeSettings.Controls.Add(this.fieldDefinitionControlNewDuration);
          this.groupBoxTimeSettings.Controls.Add(this.fieldDefinitionControlDuration);
          resources.ApplyResources(this.groupBoxTimeSettings, "groupBoxTimeSettings");
          this.groupBoxTimeSettings.Name = "groupBoxTimeSettings";
          this.groupBoxTimeSettings.TabStop = false;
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
          // fieldDefinitionControlNewDuration
          // 
          this.fieldDefinitionControlNewDuration.FieldDefinition = null;
          this.fieldDefinitionControlNewDuration.FieldDefinitionName = null;
          this.fieldDefinitionControlNewDuration.InputBackColor = System.Drawing.Color.Empty;
          resources.ApplyResources(this.fieldDefinitionControlNewDuration, "fieldDefinitionControlNewDuration");
          this.fieldDefinitionControlNewDuration.Name = "fieldDefinitionControlNewDuration";
          this.fieldDefinitionControlNewDuration.ReadOnlyDelegate = null;
          // 
          // fieldDefinitionControlDuration
          // 
          this.fieldDefinitionControlDuration.FieldDefinition = null;
          this.fieldDefinitionControlDuration.FieldDefinitionName = null;
          this.fieldDefinitionControlDuration.InputBackColor = System.Drawing.Color.Empty;
          resources.ApplyResources(this.fieldDefinitionControlDuration, "fieldDefinitionControlDuration");
          this.fieldDefinitionControlDuration.Name = "fieldDefinitionControlDuration";
          this.fieldDefinitionControlDuration.ReadOnlyDelegate = null;
          // 
          // groupBoxCurveSettings
          // 
          this.groupBoxCurveSettings.Controls.Add(this.fieldDefinitionControlStormEventDepthType);
          this.groupBoxCurveSettings.Controls.Add(this.fieldDefinitionControlLabel);
          this.groupBoxCurveSettings.Controls.Add(this.fieldDefinitionControlReturnEvent);
          resources.ApplyResources(this.groupBoxCurveSettings, "groupBoxCurveSettings");
          this.groupBoxCurveSettings.Name = "groupBoxCurveSettings";
          this.groupBoxCurveSettings.TabStop = false;
          // 
          // fieldDefinitionControlStormEventDepthType
          // 
          this.fieldDefinitionControlStormEventDepthType.ExpandInputControlOverUnitLabel = true;
          this.fieldDefinitionControlStormEventDepthType.FieldDefinition = null;
          this.fieldDefinitionControlStormEventDepthType.FieldDefinitionName = null;
          this.fieldDefinitionControlStormEventDepthType.InputBackColor = System.Drawing.Color.Empty;
          resources.ApplyResources(this.fieldDefinitionControlStormEventDepthType, "fieldDefinitionControlStormEventDepthType");
          this.fieldDefinitionControlStormEventDepthType.Name = "fieldDefinitionControlStormEventDepthType";
          this.fieldDefinitionControlStormEventDepthType.ReadOnlyDelegate = null;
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
          // groupBoxDepthSettings
          // 
          this.groupBoxDepthSettings.Controls.Add(this.fieldDefinitionControlNewDepth);
          this.groupBoxDepthSettings.Controls.Add(this.fieldDefinitionControlDepth);
          resources.ApplyResources(this.groupBoxDepthSettings, "groupBoxDepthSettings");
          this.groupBoxDepthSettings.Name = "groupBoxDepthSettings";
          this.groupBoxDepthSettings.TabStop = false;
          // 
          // fieldDefinitionControlNewDepth
          // 
          this.fieldDefinitionControlNewDepth.FieldDefinition = null;
          this.fieldDefinitionControlNewDepth.FieldDefinitionName = null;
          this.fieldDefinitionControlNewDepth.InputBackColor = System.Drawing.Color.Empty;
          resources.ApplyResources(this.fieldDefinitionControlNewDepth, "fieldDefinitionControlNewDepth");
          this.fieldDefinitionControlNewDepth.Name = "fieldDefinitionControlNewDepth";
          this.fieldDefinitionControlNewDepth.ReadOnlyDelegate = null;
          // 
          // fieldDefinitionControlDepth
          // 
          this.fieldDefinitionControlDepth.FieldDefinition = null;
          this.fieldDefinitionControlDepth.FieldDefinitionName = null;
          this.fieldDefinitionControlDepth.InputBackColor = System.Drawing.Color.Empty;
          resources.ApplyResources(this.fieldDefinitionControlDepth, "fieldDefinitionControlDepth");
          this.fieldDefinitionControlDepth.Name = "fieldDefinitionControlDepth";
          this.fieldDefinitionControlDepth.ReadOnlyDelegate = null;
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
          // GeneratedDepthStormEventForm
          // 
          this.AcceptButton = this.buttonOK;
          resources.ApplyResources(this, "$this");
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.CancelButton = this.buttonCancel;
          this.Controls.Add(this.fieldDefinitionControlSnowCatchFactor);
          this.Controls.Add(this.groupBoxDepthSettings);
          this.Controls.Add(this.buttonHelp);
          this.Controls.Add(this.buttonCancel);
          this.Controls.Add(this.buttonOK);
          this.Controls.Add(this.groupBoxTimeSettings);
          this.Controls.Add(this.groupBoxCurveSettings);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "GeneratedDepthStormEventForm";
          this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
          this.ShowInTaskbar = false;
          this.groupBoxTimeSettings.ResumeLayout(false);
          this.groupBoxCurveSettings.ResumeLayout(false);
          this.groupBoxDepthSettings.ResumeLayout(false);
          this.ResumeLayout(false);
        }
        #endregion
    }
}
