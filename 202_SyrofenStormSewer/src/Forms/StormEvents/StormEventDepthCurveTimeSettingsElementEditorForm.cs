/*
 * A modal dialog that edits a storm event depth curve's label, return event, depth type,
 * start/increment/end times and, when the model allows it, a snow catch factor. Each
 * FieldDefinitionControl is bound by name to a field definition on the form model's
 * TimeSettingsEditorModel. When that editor model raises FormatChanged, every bound control is
 * refreshed. OK asks the form model to validate and to say whether anything changed, and the
 * answers decide the dialog result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Forms.StormEvents
{
    public class StormEventDepthCurveTimeSettingsElementEditorForm : SyrofenForm
    {
        #region Fields

        private IContainer components;
        private GroupBox groupBoxTimeSettings;
        private FieldDefinitionControl fieldDefinitionControlStartTime;
        private FieldDefinitionControl fieldDefinitionControlIncrement;
        private FieldDefinitionControl fieldDefinitionControlEndTime;
        private GroupBox groupBoxCurveSettings;
        private FieldDefinitionControl fieldDefinitionControlLabel;
        private FieldDefinitionControl fieldDefinitionControlReturnEvent;
        private FieldDefinitionControl fieldDefinitionControlStormEventDepthType;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonOK;
        /// <summary>
        /// Sits directly on the form rather than in a group box, so hiding it leaves the grouped
        /// fields untouched.
        /// </summary>
        private FieldDefinitionControl fieldDefinitionControlSnowCatchFactor;

        #endregion

        #region Constructors

        /// <summary>
        /// The model goes to the base form, and the private property below reads it back with a
        /// cast.
        /// </summary>
        public StormEventDepthCurveTimeSettingsElementEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }

        #endregion

        #region Overriden Methods

        protected override void InitializeBindings()
        {
            // The string names must match field definitions exposed by TimeSettingsEditorModel,
            // and all seven controls bind through that same editor model.
            fieldDefinitionControlLabel.FieldDefinition = StormEventDepthCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.BindingFieldDefinitionNamed("Label");
            fieldDefinitionControlReturnEvent.FieldDefinition = StormEventDepthCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.BindingFieldDefinitionNamed("ReturnEvent");
            fieldDefinitionControlStormEventDepthType.FieldDefinition = StormEventDepthCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.BindingFieldDefinitionNamed("StormEventDepthType");
            fieldDefinitionControlStartTime.FieldDefinition = StormEventDepthCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.BindingFieldDefinitionNamed("StartTime");
            fieldDefinitionControlIncrement.FieldDefinition = StormEventDepthCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.BindingFieldDefinitionNamed("Increment");
            fieldDefinitionControlEndTime.FieldDefinition = StormEventDepthCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.BindingFieldDefinitionNamed("EndTime");
            fieldDefinitionControlSnowCatchFactor.FieldDefinition = StormEventDepthCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.BindingFieldDefinitionNamed("SnowCatchFactor");
            // Connects the help button to the topic identified by this id.
            InitializeHelpEx(buttonHelp, "60002");
        }

        protected override void InitializeEvents()
        {
            // Paired with DisposeEvents, so the editor model stops holding a reference to this
            // form once events are torn down.
            StormEventDepthCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.FormatChanged += TimeSettingsEditorModel_FormatChanged;
        }

        protected override void DisposeEvents()
        {
            StormEventDepthCurveTimeSettingsElementEditorFormModel.TimeSettingsEditorModel.FormatChanged -= TimeSettingsEditorModel_FormatChanged;
        }

        protected override void InitializeText()
        {
            // The title comes from the model's label, while the other captions are looked up in
            // TextManager under keys that match the control names.
            this.Text = this.FormModel.Label;
            groupBoxCurveSettings.Text = TextManager.Current["groupBoxCurveSettings"];
            groupBoxTimeSettings.Text = TextManager.Current["groupBoxTimeSettings"];
            buttonOK.Text = TextManager.Current["buttonOK"];
            buttonCancel.Text = TextManager.Current["buttonCancel"];
            buttonHelp.Text = TextManager.Current["buttonHelp"];

        }

        protected override void InitializeVisually()
        {
            // Visibility is set once here, and RefreshBoundControls relies on it to skip the
            // hidden control.
            fieldDefinitionControlSnowCatchFactor.Visible = StormEventDepthCurveTimeSettingsElementEditorFormModel.SupportsSnowCatchFactor;
           

        }

        #endregion //Overriden Methods

        #region Properties
        //for expediency casting, forget interface on Form model
        private StormEventDepthCurveTimeSettingsElementEditorFormModel StormEventDepthCurveTimeSettingsElementEditorFormModel
        {
            get
            {
                // The as-cast yields null if FormModel is another type, and every member that uses
                // this property would then throw a NullReferenceException.
                return this.FormModel as StormEventDepthCurveTimeSettingsElementEditorFormModel;
            }
        }
        #endregion

        #region Event Handlers

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlLabel.RefreshControls();
            fieldDefinitionControlReturnEvent.RefreshControls();
            fieldDefinitionControlStormEventDepthType.RefreshControls();
            fieldDefinitionControlStartTime.RefreshControls();
            fieldDefinitionControlIncrement.RefreshControls();
            fieldDefinitionControlEndTime.RefreshControls();
            // A hidden snow catch control is not refreshed, which matches its being unsupported by
            // the model.
            if (fieldDefinitionControlSnowCatchFactor.Visible)
            {
                fieldDefinitionControlSnowCatchFactor.RefreshControls();
            }

        }

        /// <summary>
        /// A format change on the editor model redisplays every visible bound control.
        /// </summary>
        void TimeSettingsEditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
        {
            RefreshBoundControls(this, afea);
        }
        #endregion

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string errorMsg = StormEventDepthCurveTimeSettingsElementEditorFormModel.Validate();
            bool bShouldUpdate = StormEventDepthCurveTimeSettingsElementEditorFormModel.ShouldUpdate();
            // Validate returns null when the input is valid. For example, valid and changed closes
            // with OK, while valid and unchanged closes with Cancel, so the caller has nothing to
            // apply.
            if (errorMsg == null && bShouldUpdate)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else if (errorMsg == null && !bShouldUpdate)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            // When validation fails, neither branch closes the dialog, so it stays open while the
            // message is shown.
            ShowWarning(errorMsg);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The button's own DialogResult is also Cancel, and it is the form's CancelButton, so
            // Escape takes this path too.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, positions and texts come from the form's resources through ApplyResources.
        /// AcceptButton makes Enter run the OK validation, and ControlBox is false, so the dialog
        /// closes only through its buttons or Escape.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StormEventDepthCurveTimeSettingsElementEditorForm));
            this.groupBoxTimeSettings = new GroupBox();
            this.fieldDefinitionControlStartTime = new FieldDefinitionControl();
            this.fieldDefinitionControlIncrement = new FieldDefinitionControl();
            this.fieldDefinitionControlEndTime = new FieldDefinitionControl();
            this.groupBoxCurveSettings = new GroupBox();
            this.fieldDefinitionControlStormEventDepthType = new FieldDefinitionControl();
            this.fieldDefinitionControlLabel = new FieldDefinitionControl();
            this.fieldDefinitionControlReturnEvent = new FieldDefinitionControl();
            this.buttonHelp = new Button();
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.fieldDefinitionControlSnowCatchFactor = new FieldDefinitionControl();
            this.groupBoxTimeSettings.SuspendLayout();
            this.groupBoxCurveSettings.SuspendLayout();
            this.SuspendLayout();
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
            // fieldDefinitionControlStartTime
            // 
            this.fieldDefinitionControlStartTime.FieldDefinition = null;
            this.fieldDefinitionControlStartTime.FieldDefinitionName = null;
            this.fieldDefinitionControlStartTime.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlStartTime, "fieldDefinitionControlStartTime");
            this.fieldDefinitionControlStartTime.Name = "fieldDefinitionControlStartTime";
            this.fieldDefinitionControlStartTime.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlIncrement
            // 
            this.fieldDefinitionControlIncrement.FieldDefinition = null;
            this.fieldDefinitionControlIncrement.FieldDefinitionName = null;
            this.fieldDefinitionControlIncrement.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlIncrement, "fieldDefinitionControlIncrement");
            this.fieldDefinitionControlIncrement.Name = "fieldDefinitionControlIncrement";
            this.fieldDefinitionControlIncrement.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlEndTime
            // 
            this.fieldDefinitionControlEndTime.FieldDefinition = null;
            this.fieldDefinitionControlEndTime.FieldDefinitionName = null;
            this.fieldDefinitionControlEndTime.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlEndTime, "fieldDefinitionControlEndTime");
            this.fieldDefinitionControlEndTime.Name = "fieldDefinitionControlEndTime";
            this.fieldDefinitionControlEndTime.ReadOnlyDelegate = null;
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
            this.fieldDefinitionControlStormEventDepthType.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlStormEventDepthType, "fieldDefinitionControlStormEventDepthType");
            this.fieldDefinitionControlStormEventDepthType.Name = "fieldDefinitionControlStormEventDepthType";
            this.fieldDefinitionControlStormEventDepthType.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlLabel
            // 
            this.fieldDefinitionControlLabel.ExpandInputControlOverUnitLabel = true;
            this.fieldDefinitionControlLabel.FieldDefinition = null;
            this.fieldDefinitionControlLabel.FieldDefinitionName = null;
            this.fieldDefinitionControlLabel.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlLabel, "fieldDefinitionControlLabel");
            this.fieldDefinitionControlLabel.Name = "fieldDefinitionControlLabel";
            this.fieldDefinitionControlLabel.ReadOnlyDelegate = null;
            // 
            // fieldDefinitionControlReturnEvent
            // 
            this.fieldDefinitionControlReturnEvent.FieldDefinition = null;
            this.fieldDefinitionControlReturnEvent.FieldDefinitionName = null;
            this.fieldDefinitionControlReturnEvent.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlReturnEvent, "fieldDefinitionControlReturnEvent");
            this.fieldDefinitionControlReturnEvent.Name = "fieldDefinitionControlReturnEvent";
            this.fieldDefinitionControlReturnEvent.ReadOnlyDelegate = null;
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
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // fieldDefinitionControlSnowCatchFactor
            // 
            this.fieldDefinitionControlSnowCatchFactor.FieldDefinition = null;
            this.fieldDefinitionControlSnowCatchFactor.FieldDefinitionName = null;
            this.fieldDefinitionControlSnowCatchFactor.InputBackColor = Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlSnowCatchFactor, "fieldDefinitionControlSnowCatchFactor");
            this.fieldDefinitionControlSnowCatchFactor.Name = "fieldDefinitionControlSnowCatchFactor";
            this.fieldDefinitionControlSnowCatchFactor.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSnowCatchFactor, (bool)resources.GetObject("fieldDefinitionControlSnowCatchFactor.ShowHelp"));
            // 
            // StormEventDepthCurveTimeSettingsElementEditorForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.fieldDefinitionControlSnowCatchFactor);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxTimeSettings);
            this.Controls.Add(this.groupBoxCurveSettings);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StormEventDepthCurveTimeSettingsElementEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            this.ShowInTaskbar = false;
            this.groupBoxTimeSettings.ResumeLayout(false);
            this.groupBoxCurveSettings.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
