/*
 * Edits the defaults of a quick-add fire demand entry through the form model's quick-add editor
 * model. Two field controls are bound to its "QuickAddFireDemandCollection_DemandValue" and
 * "QuickAddFireDemandCollection_Duration" fields, and the start date and time control is loaded
 * with a new model from the form model. A FormatChanged event from the editor model refreshes both
 * field controls; the handler is added in InitializeEvents and removed in DisposeEvents. The
 * window has no control box and no cancel button, and every close, including the one after OK,
 * calls End on the form model.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.UserControls.SCADA;

namespace Syrofen.Water.Forms.Forms.SCADA
{
	/// <summary>
	/// The defaults of the new fire demand node (the SCADA water simulator opens this form after a fire demand
	/// node was picked in the drawing), laid out
	/// as the shutdown defaults form: QuickAddFireDemandCollection_DemandValue and QuickAddFireDemandCollection_Duration, the start date and time, and OK, which commits
	/// them to the quick-add collection.
	/// </summary>
	public class QuickAddFireDemandCollectionDefaultsForm : SyrofenForm
	{
		private FieldDefinitionControl fieldDefinitionControlDemandValue;
		private FieldDefinitionControl fieldDefinitionControlDuration;
		private QuickAddStartDateTimeUserControl quickAddStartDateTimeUserControl;
		private Button buttonOK;

		public QuickAddFireDemandCollectionDefaultsForm(SyrofenFormModel aformModel)
			: base(aformModel)
		{
			InitializeComponent();
		}

		#region Overriden Form Interface Methods

		protected override void InitializeBindings()
		{
			// The "as" cast leaves a control's field definition null when the named field is
			// missing or is not a binding field; RefreshBoundControls then skips that control.
			fieldDefinitionControlDemandValue.FieldDefinition = FormModelOfForm.QuickAddEditorModel.FieldDefinitionNamed("QuickAddFireDemandCollection_DemandValue") as IBindingFieldDefinition;
			fieldDefinitionControlDuration.FieldDefinition = FormModelOfForm.QuickAddEditorModel.FieldDefinitionNamed("QuickAddFireDemandCollection_Duration") as IBindingFieldDefinition;
			// Refreshes once so that the controls show the current values right after binding.
			RefreshBoundControls(this, EventArgs.Empty);

			// Loaded after the field bindings, with a model newly created by the form model.
			quickAddStartDateTimeUserControl.LoadUserControl(FormModelOfForm.NewQuickAddStartDateTimeUserControlModel());
		}

		protected override void InitializeEvents()
		{
			FormModelOfForm.QuickAddEditorModel.FormatChanged += QuickAddEditorModel_FormatChanged;
		}

		protected override void DisposeEvents()
		{
			// Removes exactly the handler added in InitializeEvents, so the editor model keeps no
			// reference to this form.
			FormModelOfForm.QuickAddEditorModel.FormatChanged -= QuickAddEditorModel_FormatChanged;
		}

		protected override void InitializeText()
		{
			Text = FormModel.Label;

			buttonOK.Text = Syrofen.Support.Support.TextManager.Current[buttonOK.Name];
		}

		/// <summary>
		/// Each control is refreshed only when it has a field definition; a field that was not
		/// found at binding stays blank.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			if (fieldDefinitionControlDemandValue.FieldDefinition != null)
			{
				fieldDefinitionControlDemandValue.RefreshControls();
			}
			if (fieldDefinitionControlDuration.FieldDefinition != null)
			{
				fieldDefinitionControlDuration.RefreshControls();
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// A format change, such as a change of units, refreshes the displayed values.
		/// </summary>
		private void QuickAddEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Moves the focus so that the value being typed is validated before the commit.
			SelectNextControl(this, true, true, true, true);

			// The start date and time live in the user control, not in a bound field.
			FormModelOfForm.SetStartDateTime(quickAddStartDateTimeUserControl.SelectedStartDate, quickAddStartDateTimeUserControl.SelectedStartTime);
			// The commit follows SetStartDateTime, so the date and time are already set on the
			// form model when the editor model commits.
			FormModelOfForm.QuickAddEditorModel.Commit();

			Close();
		}

		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			// End runs on every close, whether or not OK committed first.
			FormModelOfForm.End();

			base.SyrofenForm_Closing(sender, e);
		}

		#endregion

		/// <summary>
		/// The "as" cast yields null for any other form model type, and the members that use it
		/// then throw NullReferenceException.
		/// </summary>
		private QuickAddFireDemandCollectionDefaultsFormModel FormModelOfForm
		{
			get { return FormModel as QuickAddFireDemandCollectionDefaultsFormModel; }
		}

		/// <summary>
		/// Controls are stacked at y 8, 38 and 68 with OK at y 132, all inside the 356 by 163
		/// client area; OK is also the AcceptButton, so Enter commits.
		/// </summary>
		private void InitializeComponent()
		{
			this.fieldDefinitionControlDemandValue = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlDuration = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.quickAddStartDateTimeUserControl = new Syrofen.Water.Forms.UserControls.SCADA.QuickAddStartDateTimeUserControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// fieldDefinitionControlDemandValue
			// 
			this.fieldDefinitionControlDemandValue.ControlWidthPercent = 60;
			this.fieldDefinitionControlDemandValue.LabelWidthPercent = 40;
			this.fieldDefinitionControlDemandValue.Location = new System.Drawing.Point(8, 8);
			this.fieldDefinitionControlDemandValue.ManualSizing = true;
			this.fieldDefinitionControlDemandValue.Name = "fieldDefinitionControlDemandValue";
			this.fieldDefinitionControlDemandValue.Size = new System.Drawing.Size(340, 24);
			this.fieldDefinitionControlDemandValue.TabIndex = 0;
			this.fieldDefinitionControlDemandValue.UnitWidth = 45;
			// 
			// fieldDefinitionControlDuration
			// 
			this.fieldDefinitionControlDuration.ControlWidthPercent = 60;
			this.fieldDefinitionControlDuration.LabelWidthPercent = 40;
			this.fieldDefinitionControlDuration.Location = new System.Drawing.Point(8, 38);
			this.fieldDefinitionControlDuration.ManualSizing = true;
			this.fieldDefinitionControlDuration.Name = "fieldDefinitionControlDuration";
			this.fieldDefinitionControlDuration.Size = new System.Drawing.Size(340, 24);
			this.fieldDefinitionControlDuration.TabIndex = 1;
			this.fieldDefinitionControlDuration.UnitWidth = 45;
			// 
			// quickAddStartDateTimeUserControl
			// 
			this.quickAddStartDateTimeUserControl.Location = new System.Drawing.Point(8, 68);
			this.quickAddStartDateTimeUserControl.Name = "quickAddStartDateTimeUserControl";
			this.quickAddStartDateTimeUserControl.Size = new System.Drawing.Size(340, 56);
			this.quickAddStartDateTimeUserControl.SyrofenContainerControlModel = null;
			this.quickAddStartDateTimeUserControl.TabIndex = 2;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(272, 132);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// QuickAddFireDemandCollectionDefaultsForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(356, 163);
			this.ControlBox = false;
			this.Controls.Add(this.fieldDefinitionControlDemandValue);
			this.Controls.Add(this.fieldDefinitionControlDuration);
			this.Controls.Add(this.quickAddStartDateTimeUserControl);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "QuickAddFireDemandCollectionDefaultsForm";
			this.ResumeLayout(false);
		}
	}
}
