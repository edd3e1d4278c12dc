/*
 * Shows a dialog that collects options for an initial-settings SCADA import and then runs that
 * import. The form gets its data through a form model: the model's editor model supplies named
 * binding field definitions and an import element, and the radio buttons write the historical and
 * realtime flags directly into that element. Pressing OK asks for confirmation, hides the dialog,
 * initializes the importer, runs the import with a progress form and shows the summary. The
 * selection set label is regenerated from the historical date or the current time whenever it is
 * not a created selection set.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.SCADA.Forms.Application.Import;
using Syrofen.SCADA.Forms.EditorModel.Import;
using Syrofen.SCADA.Forms.Manager.Import;

namespace Syrofen.SCADA.Forms.Forms.Import
{
	public class InitialSettingsImportForm : SyrofenForm
	{
		#region Constructors

		/// <summary>
		/// InitializeComponent runs before InitializeHelpEx in both constructors, so buttonHelp
		/// exists when help is attached to it.
		/// </summary>
		public InitialSettingsImportForm()
		{
			InitializeComponent();
			InitializeHelpEx(buttonHelp, FormModel.HelpId);
		}

		public InitialSettingsImportForm(SyrofenFormModel formModel)
            : base(formModel)
			{
                FormModel.Begin();
				InitializeComponent();
				InitializeHelpEx(buttonHelp, FormModel.HelpId);
			}

		#endregion

		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			LoadFormSettings(true);
			base.SyrofenForm_Load(sender, e);

            // Runs after the base load, so the radio buttons show the import element's stored
            // flags rather than the designer default, which checks Historical.
            InitializeRadioButtons();
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			base.SyrofenForm_Closing(sender, e);
			SaveFormSettings(); 
		}

		/// <summary>
		/// Radio buttons in the same group box both raise CheckedChanged on every switch, one being
		/// checked and one unchecked. This handler therefore runs in both directions and refreshes
		/// the label either way. The two flags are always written as complements, so exactly one of
		/// them is true.
		/// </summary>
		private void radioButtonHistorical_CheckedChanged(object sender, EventArgs e)
		{
			fieldDefinitionControlHistoricalDateTime.Enabled = radioButtonHistorical.Checked;
            InitialSettingsImportElement.HistoricalImport = radioButtonHistorical.Checked;
            InitialSettingsImportElement.RealtimeImport = !InitialSettingsImportElement.HistoricalImport;

            UpdateFieldDataSetLabel();
		}

		/// <summary>
		/// Mirrors the historical handler. The date control is enabled only while Historical mode
		/// is selected.
		/// </summary>
		private void radioButtonRealtime_CheckedChanged(object sender, EventArgs e)
		{
			fieldDefinitionControlHistoricalDateTime.Enabled = !radioButtonRealtime.Checked;
            InitialSettingsImportElement.RealtimeImport = radioButtonRealtime.Checked;
            InitialSettingsImportElement.HistoricalImport = !InitialSettingsImportElement.RealtimeImport;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
		    DialogResult = DialogResult.Cancel;
			Close();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{			
            // If the user declines the warning, the dialog stays open and nothing is imported.
            if (!ShowImportWarning())
				return;

		    // The dialog is hidden and its result set to OK before the import starts, so only the
		    // progress and summary windows are visible during the import.
		    Visible = false;
			DialogResult = DialogResult.OK;

 	        try
			{
                // The importer must be initialized before ImportProgress is handed to the progress
                // form and before DoImport runs.
                InitialSettingsImportFormModel.InitializeSCADAImporter();

			    EyeCandyProgressForm progressForm = new EyeCandyProgressForm(InitialSettingsImportFormModel.ImportProgress, this);

			    bool hasWarning = false;
			    // DoImport returns the summary text and reports through hasWarning whether that
			    // summary is shown as a warning or as information.
			    string summary = InitialSettingsImportFormModel.DoImport(out hasWarning);

			    if (!hasWarning)
				{
			        MessageBoxLibrary.ShowInfo(this, summary, TextManager.Current["scadaInitialSettingsImport_SummaryCaption"]);
				}
                else
                {
                    MessageBoxLibrary.ShowWarning(this, summary, TextManager.Current["scadaInitialSettingsImport_SummaryCaption"]);
                }
			}
			finally
			{
				// This runs even if the import throws, so every managed form closes. Any exception
				// still propagates after the close.
				FormManager.Current.CloseAll();
				Close();
			}
		}

		private void InitialSettingsImportForm_ValueSet(object sender, EventArgs e)
		{
            UpdateFieldDataSetLabel();
		}

        protected override void InitializeVisually()
        {
            fieldDefinitionControlHistoricalDateTime.ExpandInputControlOverUnitLabel = true;
            fieldDefinitionControlHistoricalDateTime.ControlWidthPercent = 100;
            fieldDefinitionControlHistoricalDateTime.ManualSizing = true;

            fieldDefinitionControlSelectionSetLabel.ExpandInputControlOverUnitLabel = true;
            fieldDefinitionControlSelectionSetLabel.ControlWidthPercent = 100;
            fieldDefinitionControlSelectionSetLabel.ManualSizing = true;
        }
        
        /// <summary>
        /// Each field control is bound by field name through the editor model. The cast expects the
        /// date field's active input control to be a DateTimePicker.
        /// </summary>
        protected override void InitializeBindings()
		{
            fieldDefinitionControlHistoricalDateTime.FieldDefinition = BindingFieldDefinition("HistoricalDateTime");

            DateTimePicker dateTimePicker = fieldDefinitionControlHistoricalDateTime.ActiveInputControl as DateTimePicker;
            dateTimePicker.Format = DateTimePickerFormat.Custom;
            // Combines the current culture's short date and long time patterns. For en-US this
            // gives "M/d/yyyy h:mm:ss tt".
            dateTimePicker.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                                          System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;

            fieldDefinitionControlIgnoreInactiveElements.FieldDefinition = BindingFieldDefinition("IgnoreInactiveElements");
            fieldDefinitionControlCreateSelectionSet.FieldDefinition = BindingFieldDefinition("CreateSelectionSet");
            fieldDefinitionControlSelectionSetLabel.FieldDefinition = BindingFieldDefinition("SelectionSetLabel");
		}

		protected override void InitializeText()
		{
			Text = TextManager.Current[Name];

			Textify(groupBoxImportOptions);
            Textify(groupBoxSelectionSet);
            Textify(radioButtonHistorical);
            Textify(radioButtonRealtime);
            Textify(labelSelectionSetLabel);
            Textify(buttonOK);
            Textify(buttonCancel);
            Textify(buttonHelp);
		}

		/// <summary>
		/// Besides the control events, this subscribes to the CreateSelectionSet field's ValueSet
		/// event, so toggling that option refreshes the selection set label.
		/// </summary>
		protected override void InitializeEvents()
		{
			radioButtonHistorical.CheckedChanged += radioButtonHistorical_CheckedChanged;
			radioButtonRealtime.CheckedChanged += radioButtonRealtime_CheckedChanged;
			((FieldDefinitionBase)BindingFieldDefinition("CreateSelectionSet")).ValueSet += InitialSettingsImportForm_ValueSet;
			buttonOK.Click += buttonOK_Click;
			buttonCancel.Click += buttonCancel_Click;
		}

		/// <summary>
		/// Removes exactly the handlers added in InitializeEvents, including the ValueSet handler
		/// on the same field definition.
		/// </summary>
		protected override void DisposeEvents()
		{
			radioButtonHistorical.CheckedChanged -= radioButtonHistorical_CheckedChanged;
			radioButtonRealtime.CheckedChanged -= radioButtonRealtime_CheckedChanged;
            ((FieldDefinitionBase)BindingFieldDefinition("CreateSelectionSet")).ValueSet -= InitialSettingsImportForm_ValueSet;
			buttonOK.Click -= buttonOK_Click;
			buttonCancel.Click -= buttonCancel_Click;
		}

		/// <summary>
		/// After the base refresh, each of the four field controls is redrawn from its bound value.
		/// </summary>
		protected override void RefreshBoundControls(object sender, EventArgs e)
		{
			base.RefreshBoundControls(sender, e);
			fieldDefinitionControlHistoricalDateTime.RefreshControls();
			fieldDefinitionControlIgnoreInactiveElements.RefreshControls();
            fieldDefinitionControlCreateSelectionSet.RefreshControls();
            fieldDefinitionControlSelectionSetLabel.RefreshControls();
		}

	    /// <summary>
	    /// When CreateSelectionSet is true, the current label is only redisplayed. Otherwise the
	    /// element rebuilds the label from a date before the redisplay.
	    /// </summary>
	    private void UpdateFieldDataSetLabel()
	    {
	        IBindingFieldDefinition createdSelectionSetField = BindingFieldDefinition("CreateSelectionSet");
	        // The field value is unboxed directly, so it must hold a non-null bool.
	        if ((bool)createdSelectionSetField.Value)
	        {
	            fieldDefinitionControlSelectionSetLabel.RefreshControls();
	        }
	        else
	        {
	            // Historical mode labels with the chosen HistoricalDateTime. Realtime mode uses
	            // the current local time at the moment of the call.
	            if (InitialSettingsImportElement.HistoricalImport)
	                InitialSettingsImportElement.UpdateSelectionSetLabelLabel(InitialSettingsImportElement.HistoricalDateTime);
	            else
	                InitialSettingsImportElement.UpdateSelectionSetLabelLabel(DateTime.Now);
	            fieldDefinitionControlSelectionSetLabel.RefreshControls();
	        }
	    }

	    /// <summary>
	    /// Returns true only when the stored-response message box yields Yes. Yes is also the
	    /// default response passed in.
	    /// </summary>
	    private bool ShowImportWarning()
	    {
            if (MessageBoxLibrary.ShowStoredResponseMessageBox(
                PromptKey.SCADAInitialSettingsImportWarning,
                DialogResult.Yes,
                this,
                TextManager.Current["scadaInitialSettingsImport_ActiveScenarioAndNoUndo"],
                TextManager.Current["scadaInitialSettingsImport_ActiveScenarioAndNoUndoCaption"]) == DialogResult.Yes)
                return true;

            return false;
	    }

        /// <summary>
        /// Setting Checked on one button unchecks the other, which raises the CheckedChanged
        /// handlers.
        /// </summary>
        private void InitializeRadioButtons()
		{
            radioButtonHistorical.Checked = InitialSettingsImportElement.HistoricalImport;
            radioButtonRealtime.Checked   = InitialSettingsImportElement.RealtimeImport;
		}

		/// <summary>
		/// The lookup key is the control's Name, so renaming a control changes which text it shows.
		/// </summary>
		private void Textify(Control control)
		{
			control.Text = TextManager.Current[control.Name];
		}

        #region Private Properties

        /// <summary>
        /// Looks up a field definition by name on the editor model. Every binding and the event
        /// wiring above go through this method.
        /// </summary>
        private IBindingFieldDefinition BindingFieldDefinition(string fieldDefinitionName)
        {
            return InitialSettingsImportEditorModel.BindingFieldDefinitionNamed(fieldDefinitionName);
        }

        /// <summary>
        /// A direct cast, so this throws if the form was built with a different kind of form model.
        /// </summary>
        private InitialSettingsImportFormModel InitialSettingsImportFormModel
        {
            get { return (InitialSettingsImportFormModel) FormModel; }
        }

        private InitialSettingsImportEditorModel InitialSettingsImportEditorModel
        {
            get { return InitialSettingsImportFormModel.InitialSettingsImportEditorModel; }
        }

        private InitialSettingsImportElement InitialSettingsImportElement
        {
            // Uses as, so it yields null when the editor model's import element is another type.
            get { return InitialSettingsImportEditorModel.ImportElement as InitialSettingsImportElement;}
        }

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Disposes the designer component container before the base disposal.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout code. Visible text is replaced later through Textify, and the field
		/// controls start unbound until InitializeBindings runs.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (InitialSettingsImportForm));
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBoxImportOptions = new System.Windows.Forms.GroupBox();
			this.fieldDefinitionControlIgnoreInactiveElements = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.radioButtonRealtime = new System.Windows.Forms.RadioButton();
			this.radioButtonHistorical = new System.Windows.Forms.RadioButton();
			this.fieldDefinitionControlHistoricalDateTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.groupBoxSelectionSet = new System.Windows.Forms.GroupBox();
			this.labelSelectionSetLabel = new System.Windows.Forms.Label();
			this.fieldDefinitionControlSelectionSetLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlCreateSelectionSet = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.groupBoxImportOptions.SuspendLayout();
			this.groupBoxSelectionSet.SuspendLayout();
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
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// groupBoxImportOptions
			// 
			this.groupBoxImportOptions.Controls.Add(this.fieldDefinitionControlIgnoreInactiveElements);
			this.groupBoxImportOptions.Controls.Add(this.radioButtonRealtime);
			this.groupBoxImportOptions.Controls.Add(this.radioButtonHistorical);
			this.groupBoxImportOptions.Controls.Add(this.fieldDefinitionControlHistoricalDateTime);
			resources.ApplyResources(this.groupBoxImportOptions, "groupBoxImportOptions");
			this.groupBoxImportOptions.Name = "groupBoxImportOptions";
			this.groupBoxImportOptions.TabStop = false;
			// 
			// fieldDefinitionControlIgnoreInactiveElements
			// 
			this.fieldDefinitionControlIgnoreInactiveElements.FieldDefinition = null;
			this.fieldDefinitionControlIgnoreInactiveElements.FieldDefinitionName = null;
			this.fieldDefinitionControlIgnoreInactiveElements.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlIgnoreInactiveElements, "fieldDefinitionControlIgnoreInactiveElements");
			this.fieldDefinitionControlIgnoreInactiveElements.Name = "fieldDefinitionControlIgnoreInactiveElements";
			this.fieldDefinitionControlIgnoreInactiveElements.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlIgnoreInactiveElements, ((bool)(resources.GetObject("fieldDefinitionControlIgnoreInactiveElements.ShowHelp"))));
			this.fieldDefinitionControlIgnoreInactiveElements.SupportsTooltips = false;
			this.fieldDefinitionControlIgnoreInactiveElements.TooltipAutoPopDelay = 0;
			// 
			// radioButtonRealtime
			// 
			resources.ApplyResources(this.radioButtonRealtime, "radioButtonRealtime");
			this.radioButtonRealtime.Name = "radioButtonRealtime";
			this.radioButtonRealtime.UseVisualStyleBackColor = true;
			// 
			// radioButtonHistorical
			// 
			resources.ApplyResources(this.radioButtonHistorical, "radioButtonHistorical");
			this.radioButtonHistorical.Checked = true;
			this.radioButtonHistorical.Name = "radioButtonHistorical";
			this.radioButtonHistorical.TabStop = true;
			this.radioButtonHistorical.UseVisualStyleBackColor = true;
			// 
			// fieldDefinitionControlHistoricalDateTime
			// 
			this.fieldDefinitionControlHistoricalDateTime.FieldDefinition = null;
			this.fieldDefinitionControlHistoricalDateTime.FieldDefinitionName = null;
			this.fieldDefinitionControlHistoricalDateTime.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlHistoricalDateTime, "fieldDefinitionControlHistoricalDateTime");
			this.fieldDefinitionControlHistoricalDateTime.Name = "fieldDefinitionControlHistoricalDateTime";
			this.fieldDefinitionControlHistoricalDateTime.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHistoricalDateTime, ((bool)(resources.GetObject("fieldDefinitionControlHistoricalDateTime.ShowHelp"))));
			this.fieldDefinitionControlHistoricalDateTime.SupportsTooltips = false;
			this.fieldDefinitionControlHistoricalDateTime.TooltipAutoPopDelay = 0;
			// 
			// groupBoxSelectionSet
			// 
			this.groupBoxSelectionSet.Controls.Add(this.labelSelectionSetLabel);
			this.groupBoxSelectionSet.Controls.Add(this.fieldDefinitionControlSelectionSetLabel);
			this.groupBoxSelectionSet.Controls.Add(this.fieldDefinitionControlCreateSelectionSet);
			resources.ApplyResources(this.groupBoxSelectionSet, "groupBoxSelectionSet");
			this.groupBoxSelectionSet.Name = "groupBoxSelectionSet";
			this.groupBoxSelectionSet.TabStop = false;
			// 
			// labelSelectionSetLabel
			// 
			resources.ApplyResources(this.labelSelectionSetLabel, "labelSelectionSetLabel");
			this.labelSelectionSetLabel.Name = "labelSelectionSetLabel";
			// 
			// fieldDefinitionControlSelectionSetLabel
			// 
			this.fieldDefinitionControlSelectionSetLabel.FieldDefinition = null;
			this.fieldDefinitionControlSelectionSetLabel.FieldDefinitionName = null;
			this.fieldDefinitionControlSelectionSetLabel.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlSelectionSetLabel, "fieldDefinitionControlSelectionSetLabel");
			this.fieldDefinitionControlSelectionSetLabel.Name = "fieldDefinitionControlSelectionSetLabel";
			this.fieldDefinitionControlSelectionSetLabel.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSelectionSetLabel, ((bool)(resources.GetObject("fieldDefinitionControlSelectionSetLabel.ShowHelp"))));
			this.fieldDefinitionControlSelectionSetLabel.SupportsTooltips = false;
			this.fieldDefinitionControlSelectionSetLabel.TooltipAutoPopDelay = 0;
			// 
			// fieldDefinitionControlCreateSelectionSet
			// 
			this.fieldDefinitionControlCreateSelectionSet.FieldDefinition = null;
			this.fieldDefinitionControlCreateSelectionSet.FieldDefinitionName = null;
			this.fieldDefinitionControlCreateSelectionSet.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlCreateSelectionSet, "fieldDefinitionControlCreateSelectionSet");
			this.fieldDefinitionControlCreateSelectionSet.Name = "fieldDefinitionControlCreateSelectionSet";
			this.fieldDefinitionControlCreateSelectionSet.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlCreateSelectionSet, ((bool)(resources.GetObject("fieldDefinitionControlCreateSelectionSet.ShowHelp"))));
			this.fieldDefinitionControlCreateSelectionSet.SupportsTooltips = false;
			this.fieldDefinitionControlCreateSelectionSet.TooltipAutoPopDelay = 0;
			// 
			// InitialSettingsImportForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.groupBoxSelectionSet);
			this.Controls.Add(this.groupBoxImportOptions);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InitialSettingsImportForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.groupBoxImportOptions.ResumeLayout(false);
			this.groupBoxImportOptions.PerformLayout();
			this.groupBoxSelectionSet.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// These buttons are protected internal, while the remaining controls are private to this
		/// form.
		/// </summary>
		protected internal System.Windows.Forms.Button buttonHelp;
		protected internal System.Windows.Forms.Button buttonCancel;
		protected internal System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.GroupBox groupBoxImportOptions;
        private GroupBox groupBoxSelectionSet;
		private System.ComponentModel.IContainer components;
		
		private RadioButton        radioButtonRealtime;
		private RadioButton        radioButtonHistorical;
		private FieldDefinitionControl fieldDefinitionControlHistoricalDateTime;
        private FieldDefinitionControl fieldDefinitionControlIgnoreInactiveElements;
        private FieldDefinitionControl fieldDefinitionControlSelectionSetLabel;
        private Label labelSelectionSetLabel;
	    private FieldDefinitionControl fieldDefinitionControlCreateSelectionSet;
		#endregion
	}
}
