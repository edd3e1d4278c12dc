/*
 * A dialog lets the user choose between a predefined Bing Maps key and a key of their own, and
 * edits fields of an editor model reached through the form model. The constructor begins the
 * model's edit, the Closing override validates and commits with Ok() when the result is OK,
 * Cancel() runs from the Cancel button, and End() follows once the form has closed. The field
 * control shows "BingMapKeyDisplay", which holds a localized label while the predefined option is
 * selected and a copy of "BingMapKey" otherwise. Only a successful OK copies it back to
 * "BingMapKey".
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using System.ComponentModel;

namespace Syrofen.Drawing.Control.Forms
{
    public class BackgroundLayerBingMapKeyForm : SyrofenForm
    {
        #region Windows Forms Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		private GroupBox groupBoxBingMapKeyOptions;
		private Button buttonHelp;
		private Button buttonCancel;
		private Button buttonOk;
		private RadioButton radioButtonUserDefinedBingMapsKey;
		private RadioButton radioButtonBentleyBingMapsKey;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcBingMapKeyDisplay;
        #endregion

        #region Creation
        public BackgroundLayerBingMapKeyForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
            // Begin() runs after the controls exist, and it pairs with the End() call in
            // SyrofenForm_Closed.
            FormModel.Begin();
        }

        #endregion Creation

        #region SyrofenForm Implementation

        protected override void InitializeText()
        {
            Text = FormModel.Label;
			groupBoxBingMapKeyOptions.Text = TextManager.Current["BingMapKeyGroupCaption"];
			buttonOk.Text = TextManager.Current[buttonOk.Name];
			buttonCancel.Text = TextManager.Current[buttonCancel.Name];
			buttonHelp.Text = TextManager.Current[buttonHelp.Name];
			radioButtonBentleyBingMapsKey.Text = TextManager.Current[radioButtonBentleyBingMapsKey.Name];
			radioButtonUserDefinedBingMapsKey.Text = TextManager.Current[radioButtonUserDefinedBingMapsKey.Name];
        }

        protected override void InitializeBindings()
        {
			// The cast needs the field to hold a boxed bool. Setting Checked below can raise the
			// CheckedChanged handlers that InitializeComponent already wired.
			bool useBentleyBingMapsKey = (bool)BackgroundLayerBingMapKeyFormModel.BackgroundLayerBingMapEditorModel.BindingFieldDefinitionNamed("UseBentleyBingMapKey").Value;
			if (useBentleyBingMapsKey)
				radioButtonBentleyBingMapsKey.Checked = true;
			else
				radioButtonUserDefinedBingMapsKey.Checked = true;

			// This call is needed because checking the user-defined button runs only its own
			// handler, which never fills the display field.
			UpdateFieldValues();

			fdcBingMapKeyDisplay.FieldDefinition = BackgroundLayerBingMapKeyFormModel.BackgroundLayerBingMapEditorModel.BindingFieldDefinitionNamed("BingMapKeyDisplay");
            InitializeHelpEx(buttonHelp, FormModel.HelpId);
        }
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
			fdcBingMapKeyDisplay.RefreshControls();
		}
        #endregion

		/// <summary>
		/// Fills the display field from the current choice. With the predefined option it shows the
		/// localized label. Otherwise it shows the stored key, so a saved key "abc" reappears as
		/// "abc".
		/// </summary>
		private void UpdateFieldValues()
		{
			if (radioButtonBentleyBingMapsKey.Checked)
				BackgroundLayerBingMapKeyFormModel.BackgroundLayerBingMapEditorModel.BindingFieldDefinitionNamed("BingMapKeyDisplay").Value = TextManager.Current["BingMaps_BentleyBingMapKeyDisplay"];
			else
				BackgroundLayerBingMapKeyFormModel.BackgroundLayerBingMapEditorModel.BindingFieldDefinitionNamed("BingMapKeyDisplay").Value = BackgroundLayerBingMapKeyFormModel.BackgroundLayerBingMapEditorModel.BindingFieldDefinitionNamed("BingMapKey").Value;
		}

		private BackgroundLayerBingMapKeyFormModel BackgroundLayerBingMapKeyFormModel 
		{
			get{return FormModel as BackgroundLayerBingMapKeyFormModel;}
		}

		/// <summary>
		/// A radio button raises CheckedChanged when it is unchecked as well as when it is checked.
		/// That makes this handler run on every switch in either direction, so it alone keeps the
		/// model flag and the display field in sync.
		/// </summary>
		private void radioButtonBentleyBingMapsKey_CheckedChanged(object sender, EventArgs e)
		{
			BackgroundLayerBingMapKeyFormModel.BackgroundLayerBingMapEditorModel.BindingFieldDefinitionNamed("UseBentleyBingMapKey").Value = radioButtonBentleyBingMapsKey.Checked;
			UpdateFieldValues();
			RefreshBoundControls(this, EventArgs.Empty);
		}

		private void radioButtonUserDefinedBingMapsKey_CheckedChanged(object sender, EventArgs e)
		{
			// CheckChanged event of this radio button will be raised of other radio button is unchecked.
			RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Close() raises Closing, where validation and the commit actually happen.
		/// </summary>
		private void buttonOk_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// The result is set to Cancel before Close() so that the Closing override skips
			// validation and the commit.
			DialogResult = DialogResult.Cancel;
			FormModel.Cancel();
			Close();
		}

		/// <summary>
		/// Only an OK result is validated. With the user-defined option and empty text, a warning
		/// is shown and e.Cancel keeps the dialog open without calling Ok(). An empty value with
		/// the predefined option passes. A non-empty value with the predefined option must also
		/// pass IsBentleyBingMapsKeyValid.
		/// </summary>
		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				string value = fdcBingMapKeyDisplay.FieldDefinition.Value as String;
				if (String.IsNullOrEmpty(value))
				{
					if (radioButtonUserDefinedBingMapsKey.Checked)
					{
						ShowWarning(TextManager.Current["BingMaps_MustEnterValidKey"]);
						e.Cancel = true;
					}
				}
				else
				{
					if (radioButtonBentleyBingMapsKey.Checked)
					{
						if (!BackgroundLayerBingMapKeyFormModel.IsBentleyBingMapsKeyValid())
						{
							ShowWarning(TextManager.Current["BingMaps_BentleyKeyRequiresConnectionClient"]);
							e.Cancel = true;
						}
					}
				}
				if (!e.Cancel)
				{
					// The copy happens only for the user-defined option, so the localized label is
					// never stored as the key.
					if (!radioButtonBentleyBingMapsKey.Checked)
					{
						BackgroundLayerBingMapKeyFormModel.BackgroundLayerBingMapEditorModel.BindingFieldDefinitionNamed("BingMapKey").Value = BackgroundLayerBingMapKeyFormModel.BackgroundLayerBingMapEditorModel.BindingFieldDefinitionNamed("BingMapKeyDisplay").Value;
					}
					FormModel.Ok();
				}
			}
			base.SyrofenForm_Closing(sender, e);
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			// The base handler runs first, and only then does End() close the model edit that the
			// constructor began.
			base.SyrofenForm_Closed(sender, e);
			FormModel.End();
		}

        #region Windows Forms Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundLayerBingMapKeyForm));
			this.groupBoxBingMapKeyOptions = new System.Windows.Forms.GroupBox();
			this.fdcBingMapKeyDisplay = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.radioButtonUserDefinedBingMapsKey = new System.Windows.Forms.RadioButton();
			this.radioButtonBentleyBingMapsKey = new System.Windows.Forms.RadioButton();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.groupBoxBingMapKeyOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxBingMapKeyOptions
			// 
			resources.ApplyResources(this.groupBoxBingMapKeyOptions, "groupBoxBingMapKeyOptions");
			this.groupBoxBingMapKeyOptions.Controls.Add(this.fdcBingMapKeyDisplay);
			this.groupBoxBingMapKeyOptions.Controls.Add(this.radioButtonUserDefinedBingMapsKey);
			this.groupBoxBingMapKeyOptions.Controls.Add(this.radioButtonBentleyBingMapsKey);
			this.groupBoxBingMapKeyOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxBingMapKeyOptions.Name = "groupBoxBingMapKeyOptions";
			this.groupBoxBingMapKeyOptions.TabStop = false;
			// 
			// fdcBingMapKeyDisplay
			// 
			resources.ApplyResources(this.fdcBingMapKeyDisplay, "fdcBingMapKeyDisplay");
			this.fdcBingMapKeyDisplay.ControlWidthPercent = 100;
			this.fdcBingMapKeyDisplay.ExpandInputControlOverUnitLabel = true;
			this.fdcBingMapKeyDisplay.FieldDefinition = null;
			this.fdcBingMapKeyDisplay.FieldDefinitionName = null;
			this.fdcBingMapKeyDisplay.InputBackColor = System.Drawing.Color.Empty;
			this.fdcBingMapKeyDisplay.LabelWidthPercent = 0;
			this.fdcBingMapKeyDisplay.ManualSizing = true;
			this.fdcBingMapKeyDisplay.Name = "fdcBingMapKeyDisplay";
			this.fdcBingMapKeyDisplay.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcBingMapKeyDisplay, ((bool)(resources.GetObject("fdcBingMapKeyDisplay.ShowHelp"))));
			this.fdcBingMapKeyDisplay.SupportsTooltips = false;
			this.fdcBingMapKeyDisplay.TooltipAutoPopDelay = 0;
			this.fdcBingMapKeyDisplay.UnitWidth = 0;
			this.fdcBingMapKeyDisplay.UseDropdownButton = false;
			this.fdcBingMapKeyDisplay.UseExtraEditButton2 = false;
			// 
			// radioButtonUserDefinedBingMapsKey
			// 
			resources.ApplyResources(this.radioButtonUserDefinedBingMapsKey, "radioButtonUserDefinedBingMapsKey");
			this.radioButtonUserDefinedBingMapsKey.Name = "radioButtonUserDefinedBingMapsKey";
			this.radioButtonUserDefinedBingMapsKey.TabStop = true;
			this.radioButtonUserDefinedBingMapsKey.UseVisualStyleBackColor = true;
			this.radioButtonUserDefinedBingMapsKey.CheckedChanged += new System.EventHandler(this.radioButtonUserDefinedBingMapsKey_CheckedChanged);
			// 
			// radioButtonBentleyBingMapsKey
			// 
			resources.ApplyResources(this.radioButtonBentleyBingMapsKey, "radioButtonBentleyBingMapsKey");
			this.radioButtonBentleyBingMapsKey.Name = "radioButtonBentleyBingMapsKey";
			this.radioButtonBentleyBingMapsKey.TabStop = true;
			this.radioButtonBentleyBingMapsKey.UseVisualStyleBackColor = true;
			this.radioButtonBentleyBingMapsKey.CheckedChanged += new System.EventHandler(this.radioButtonBentleyBingMapsKey_CheckedChanged);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.CausesValidation = false;
			this.buttonHelp.Name = "buttonHelp";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.CausesValidation = false;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// BackgroundLayerBingMapKeyForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.groupBoxBingMapKeyOptions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BackgroundLayerBingMapKeyForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.groupBoxBingMapKeyOptions.ResumeLayout(false);
			this.groupBoxBingMapKeyOptions.PerformLayout();
			this.ResumeLayout(false);
        }
        #endregion
    }
}
