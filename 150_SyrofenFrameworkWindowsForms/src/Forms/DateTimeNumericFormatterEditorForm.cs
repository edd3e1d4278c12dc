/*
 * Edits a date/time numeric formatter through a NumericFormatterFormModel and the editor model it
 * holds. InitializeBindings attaches five field-definition controls to field definitions that the
 * editor model looks up by name. InitializeEvents subscribes to the model's item, format and
 * position events, and each handler ends in RefreshBoundControls. Editing starts on Load with
 * BeginEdit, OK and Cancel forward to the form model before closing, and Closed calls
 * FormModel.End. The editor model's IsUnitless flag hides the preview's unit label and disables
 * the display unit, decimal digits and format code controls.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	public class DateTimeNumericFormatterEditorForm : SyrofenForm
	{
		#region Fields (11) 

		private Button buttonHelp;
		private Container components;
		private GroupBox groupBox1;
		/// <summary>
		/// Taken from the form model in the constructor and disposed in Dispose, so this form owns
		/// its lifetime.
		/// </summary>
		private NumericFormatterEditorModel m_numericformattereditormodel;
		protected Button buttonCancel;
		protected Button buttonOk;
		protected FieldDefinitionControl fieldDefinitionControlDateTimeFormat;
		protected FieldDefinitionControl fieldDefinitionControlDecimalDigits;
		protected FieldDefinitionControl fieldDefinitionControlDisplayUnit;
		protected FieldDefinitionControl fieldDefinitionControlFormatCode;
		protected FieldDefinitionControl fieldDefinitionControlPreview;

		#endregion Fields 

		#region Constructors (3) 

		/// <summary>
		/// Default constructor for DateTimeNumericFormatterEditorForm.
		/// Should not be used in normal situations
		/// </summary>
		public DateTimeNumericFormatterEditorForm()
		{
			// Only the designer components are built here, so the editor model field stays unset.
			InitializeComponent();
		}

		/// <summary>
		/// Wraps the editor model in a new form model with a null first argument and an undo
		/// manager created with 1.
		/// </summary>
		public DateTimeNumericFormatterEditorForm(DateTimeNumericFormatterEditorModel amodel)
			: this(new NumericFormatterFormModel(null, amodel, new UndoManager(1)))
		{
		}

		public DateTimeNumericFormatterEditorForm(NumericFormatterFormModel aformmodel): base(aformmodel)
		{
			InitializeComponent();

			// Must be cached before AdjustUnitlessVisibility, which reads IsUnitless through this
			// field.
			m_numericformattereditormodel = aformmodel.NumericFormatterEditorModel;

			AdjustUnitlessVisibility();

			InitializeHelp(buttonHelp);
			// Invariant culture keeps the keyword string the same whatever the current culture is.
			helpProviderSyrofenForm.SetHelpKeyword(this, 89999.ToString(CultureInfo.InvariantCulture));
		}

		#endregion Constructors 

		#region Properties (2) 

		private NumericFormatterEditorModel NumericFormatterEditorModel
		{
			get { return m_numericformattereditormodel; }
		}

		private NumericFormatterFormModel NumericFormatterFormModel
		{
			get { return (NumericFormatterFormModel)FormModel; }
		}

		#endregion Properties 

		#region Methods (17) 

		// Private Methods (8) 

		private void AdjustControlEnabledStates()
		{
			// The specialized controls start disabled and are enabled only when the formatter has
			// a unit.
			bool loEnableSpecializedControls = false;

			if (!NumericFormatterEditorModel.IsUnitless)
			{
				loEnableSpecializedControls = true;
			}

			fieldDefinitionControlDisplayUnit.Enabled = loEnableSpecializedControls;
			fieldDefinitionControlDecimalDigits.Enabled = loEnableSpecializedControls;
			fieldDefinitionControlFormatCode.Enabled = loEnableSpecializedControls;
		}

		private void AdjustUnitlessVisibility()
		{
			// The unit label is shown only for formatters with a unit; unitless formatters hide
			// it.
			fieldDefinitionControlPreview.UnitLabel.Visible = !NumericFormatterEditorModel.IsUnitless;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "buttonCancel_Click");
			// DialogResult is set before Cancel and Close, so it is already Cancel when the Closed
			// handler runs FormModel.End.
			DialogResult = DialogResult.Cancel;
			NumericFormatterFormModel.Cancel();
			Close();
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "buttonOk_Click");
			// OK follows the same order as Cancel: result first, then the form model's Ok, then
			// Close.
			DialogResult = DialogResult.OK;
			NumericFormatterFormModel.Ok();
			Close();
		}

		private FieldDefinitionControl NewFieldDefinitionControl()
		{
			return new FieldDefinitionControl();
		}

		#region //FormatChanged

		private void HandleFormatChanged(object aobject, FormatChangeEventArgs e)
		{
			RefreshBoundControls(aobject, e);
		}

		#endregion

		#region // ItemsChanged

		private void HandleItemsChanged(object sender, ItemsChangedEventArgs e)
		{
			// Only ItemsModified changes that include the current position refresh the controls.
			// For example, with Position 3, indices {1, 3} refresh and {0, 2} are ignored, as are
			// all other change types.
			if (e.ItemChangeType == ItemChangeType.ItemsModified)
			{
				if (e.ItemIndices.Contains(NumericFormatterEditorModel.Position))
				{
					RefreshBoundControls(sender, e);
				}
			}
		}

		#endregion // ItemsChanged

		#region //PositionChanged

		private void HandlePositionChanged(object sender, PositionEventArgs e)
		{
			RefreshBoundControls(sender, e);
		}

		#endregion

		// Protected Methods (9) 

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The editor model is disposed together with the form's designer components.
				NumericFormatterEditorModel.Dispose();

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		protected override void DisposeEvents()
		{
			// Removes exactly the three handlers that InitializeEvents adds.
			NumericFormatterEditorModel.PositionChanged -= HandlePositionChanged;
			NumericFormatterEditorModel.FormatChanged -= HandleFormatChanged;
			NumericFormatterEditorModel.ItemsChanged -= HandleItemsChanged;
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			// Ends the form model before the base close handling runs.
			FormModel.End();
			base.SyrofenForm_Closed(sender, e);
		}

		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			base.SyrofenForm_Load(sender, e);
			// BeginEdit is called only after the base load has finished.
			NumericFormatterEditorModel.BeginEdit();
		}

		protected override void InitializeBindings()
		{
			// Pending window messages are processed before the wait cursor is shown.
			System.Windows.Forms.Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;

			//fieldDefinitionControlPreview
			IBindingFieldDefinition loBindingPreview = ((IBindingFieldDefinition)NumericFormatterEditorModel.FieldDefinitionNamed("NumericFormatter.Preview"));
			// The looked-up definition is cast directly, so a definition that does not implement
			// IBindingFieldDefinition throws InvalidCastException.
			fieldDefinitionControlPreview.FieldDefinition = loBindingPreview;

			//fieldDefinitionControlDateTimeFormat
			IBindingFieldDefinition loBindingDateTimeFormat = ((IBindingFieldDefinition)NumericFormatterEditorModel.FieldDefinitionNamed("DateTimeNumericFormatter.DateTimeFormatForBinding"));
			fieldDefinitionControlDateTimeFormat.FieldDefinition = loBindingDateTimeFormat;

			//fieldDefinitionControlDisplayUnit
			IBindingFieldDefinition loBindingDisplayUnit = ((IBindingFieldDefinition)NumericFormatterEditorModel.FieldDefinitionNamed("NumericFormatter.DisplayUnit"));
			fieldDefinitionControlDisplayUnit.FieldDefinition = loBindingDisplayUnit;

			//fieldDefinitionControlDecimalDigits
			IBindingFieldDefinition loBindingDecimalDigits = ((IBindingFieldDefinition)NumericFormatterEditorModel.FieldDefinitionNamed("NumericFormatter.DecimalDigits"));
			fieldDefinitionControlDecimalDigits.FieldDefinition = loBindingDecimalDigits;

			//fieldDefinitionControlFormatCode
			IBindingFieldDefinition loBindingFormatCode = ((IBindingFieldDefinition)NumericFormatterEditorModel.FieldDefinitionNamed("NumericFormatter.FormatCode"));
			fieldDefinitionControlFormatCode.FieldDefinition = loBindingFormatCode;

			// Runs again here so the label matches the model once the preview control is bound.
			AdjustUnitlessVisibility();

			Cursor.Current = Cursors.Default;
		}

		protected override void InitializeEvents()
		{
			NumericFormatterEditorModel.ItemsChanged += HandleItemsChanged;
			NumericFormatterEditorModel.FormatChanged += HandleFormatChanged;
			NumericFormatterEditorModel.PositionChanged += HandlePositionChanged;
		}

		protected override void InitializeText()
		{
			// The title comes from TextManager, keyed by the form's Name and the formatter's
			// Label.
			Text = TextManager.Current[Name, NumericFormatterEditorModel.NumericFormatter.Label];
		}

		protected override void InitializeVisually()
		{
			// Sets the initial enabled state from IsUnitless; RefreshBoundControls repeats it
			// after each model change.
			AdjustControlEnabledStates();
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fieldDefinitionControlPreview.RefreshControls();

			// A modal dialog refreshes only the preview and format code. The display unit, decimal
			// digits and date/time format controls refresh only when the form is not modal.
			if (!this.Modal)
			{
				fieldDefinitionControlDisplayUnit.RefreshControls();
				fieldDefinitionControlDecimalDigits.RefreshControls();
				fieldDefinitionControlDateTimeFormat.RefreshControls();
			}

			fieldDefinitionControlFormatCode.RefreshControls();

			// Unit label visibility and control enablement are reapplied after every refresh,
			// because a change can switch IsUnitless.
			AdjustUnitlessVisibility();
			AdjustControlEnabledStates();

		}

		#endregion Methods 

		#region Methods => Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof (DateTimeNumericFormatterEditorForm));
			buttonCancel = new Button();
			buttonHelp = new Button();
			buttonOk = new Button();
			fieldDefinitionControlPreview = new FieldDefinitionControl();
			fieldDefinitionControlDisplayUnit = new FieldDefinitionControl();
			fieldDefinitionControlDecimalDigits = new FieldDefinitionControl();
			fieldDefinitionControlFormatCode = new FieldDefinitionControl();
			fieldDefinitionControlDateTimeFormat = new FieldDefinitionControl();
			groupBox1 = new GroupBox();
			groupBox1.SuspendLayout();
			SuspendLayout();
			// 
			// buttonCancel
			// 
			resources.ApplyResources(buttonCancel, "buttonCancel");
			buttonCancel.Name = "buttonCancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			helpProviderSyrofenForm.SetShowHelp(buttonCancel, (bool)resources.GetObject("buttonCancel.ShowHelp"));
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(buttonHelp, "buttonHelp");
			buttonHelp.Name = "buttonHelp";
			helpProviderSyrofenForm.SetShowHelp(buttonHelp, (bool)resources.GetObject("buttonHelp.ShowHelp"));
			// 
			// buttonOk
			// 
			resources.ApplyResources(buttonOk, "buttonOk");
			buttonOk.Name = "buttonOk";
			helpProviderSyrofenForm.SetShowHelp(buttonOk, (bool)resources.GetObject("buttonOk.ShowHelp"));
			buttonOk.Click += new EventHandler(buttonOk_Click);
			// 
			// fieldDefinitionControlPreview
			// 
			resources.ApplyResources(fieldDefinitionControlPreview, "fieldDefinitionControlPreview");
			fieldDefinitionControlPreview.ControlWidthPercent = 75;
			fieldDefinitionControlPreview.FieldDefinition = null;
			fieldDefinitionControlPreview.FieldDefinitionName = null;
			fieldDefinitionControlPreview.HighReadOnlyColor = true;
			fieldDefinitionControlPreview.InputBackColor = System.Drawing.Color.Empty;
			fieldDefinitionControlPreview.LabelWidthPercent = 25;
			fieldDefinitionControlPreview.ManualSizing = true;
			fieldDefinitionControlPreview.Name = "fieldDefinitionControlPreview";
			fieldDefinitionControlPreview.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(fieldDefinitionControlPreview, (bool)resources.GetObject("fieldDefinitionControlPreview.ShowHelp"));
			fieldDefinitionControlPreview.StandardCheckBox = false;
			fieldDefinitionControlPreview.TabStop = false;
			fieldDefinitionControlPreview.UnitsContextMenu = false;
			// 
			// fieldDefinitionControlDisplayUnit
			// 
			resources.ApplyResources(fieldDefinitionControlDisplayUnit, "fieldDefinitionControlDisplayUnit");
			fieldDefinitionControlDisplayUnit.ControlWidthPercent = 75;
			fieldDefinitionControlDisplayUnit.FieldDefinition = null;
			fieldDefinitionControlDisplayUnit.FieldDefinitionName = null;
			fieldDefinitionControlDisplayUnit.InputBackColor = System.Drawing.Color.Empty;
			fieldDefinitionControlDisplayUnit.LabelWidthPercent = 25;
			fieldDefinitionControlDisplayUnit.ManualSizing = true;
			fieldDefinitionControlDisplayUnit.Name = "fieldDefinitionControlDisplayUnit";
			fieldDefinitionControlDisplayUnit.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(fieldDefinitionControlDisplayUnit, (bool)resources.GetObject("fieldDefinitionControlDisplayUnit.ShowHelp"));
			fieldDefinitionControlDisplayUnit.StandardCheckBox = false;
			// 
			// fieldDefinitionControlDecimalDigits
			// 
			resources.ApplyResources(fieldDefinitionControlDecimalDigits, "fieldDefinitionControlDecimalDigits");
			fieldDefinitionControlDecimalDigits.ControlWidthPercent = 75;
			fieldDefinitionControlDecimalDigits.FieldDefinition = null;
			fieldDefinitionControlDecimalDigits.FieldDefinitionName = null;
			fieldDefinitionControlDecimalDigits.InputBackColor = System.Drawing.Color.Empty;
			fieldDefinitionControlDecimalDigits.LabelWidthPercent = 25;
			fieldDefinitionControlDecimalDigits.ManualSizing = true;
			fieldDefinitionControlDecimalDigits.Name = "fieldDefinitionControlDecimalDigits";
			fieldDefinitionControlDecimalDigits.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(fieldDefinitionControlDecimalDigits, (bool)resources.GetObject("fieldDefinitionControlDecimalDigits.ShowHelp"));
			fieldDefinitionControlDecimalDigits.StandardCheckBox = false;
			// 
			// fieldDefinitionControlFormatCode
			// 
			resources.ApplyResources(fieldDefinitionControlFormatCode, "fieldDefinitionControlFormatCode");
			fieldDefinitionControlFormatCode.ControlWidthPercent = 75;
			fieldDefinitionControlFormatCode.FieldDefinition = null;
			fieldDefinitionControlFormatCode.FieldDefinitionName = null;
			fieldDefinitionControlFormatCode.InputBackColor = System.Drawing.Color.Empty;
			fieldDefinitionControlFormatCode.LabelWidthPercent = 25;
			fieldDefinitionControlFormatCode.ManualSizing = true;
			fieldDefinitionControlFormatCode.Name = "fieldDefinitionControlFormatCode";
			fieldDefinitionControlFormatCode.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(fieldDefinitionControlFormatCode, (bool)resources.GetObject("fieldDefinitionControlFormatCode.ShowHelp"));
			fieldDefinitionControlFormatCode.StandardCheckBox = false;
			// 
			// fieldDefinitionControlDateTimeFormat
			// 
			resources.ApplyResources(fieldDefinitionControlDateTimeFormat, "fieldDefinitionControlDateTimeFormat");
			fieldDefinitionControlDateTimeFormat.ControlWidthPercent = 75;
			fieldDefinitionControlDateTimeFormat.FieldDefinition = null;
			fieldDefinitionControlDateTimeFormat.FieldDefinitionName = null;
			fieldDefinitionControlDateTimeFormat.InputBackColor = System.Drawing.Color.Empty;
			fieldDefinitionControlDateTimeFormat.LabelWidthPercent = 25;
			fieldDefinitionControlDateTimeFormat.ManualSizing = true;
			fieldDefinitionControlDateTimeFormat.Name = "fieldDefinitionControlDateTimeFormat";
			fieldDefinitionControlDateTimeFormat.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(fieldDefinitionControlDateTimeFormat, (bool)resources.GetObject("fieldDefinitionControlDateTimeFormat.ShowHelp"));
			fieldDefinitionControlDateTimeFormat.StandardCheckBox = false;
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(fieldDefinitionControlPreview);
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Name = "groupBox1";
			helpProviderSyrofenForm.SetShowHelp(groupBox1, (bool)resources.GetObject("groupBox1.ShowHelp"));
			groupBox1.TabStop = false;
			// 
			// DateTimeNumericFormatterEditorForm
			// 
			AcceptButton = buttonOk;
			resources.ApplyResources(this, "$this");
			CancelButton = buttonCancel;
			ControlBox = false;
			Controls.Add(fieldDefinitionControlDateTimeFormat);
			Controls.Add(groupBox1);
			Controls.Add(buttonCancel);
			Controls.Add(buttonHelp);
			Controls.Add(buttonOk);
			Controls.Add(fieldDefinitionControlDisplayUnit);
			Controls.Add(fieldDefinitionControlDecimalDigits);
			Controls.Add(fieldDefinitionControlFormatCode);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "DateTimeNumericFormatterEditorForm";
			helpProviderSyrofenForm.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
			ShowInTaskbar = false;
			groupBox1.ResumeLayout(false);
			ResumeLayout(false);

		}

		#endregion Methods => Windows Form Designer generated code
	}
}
