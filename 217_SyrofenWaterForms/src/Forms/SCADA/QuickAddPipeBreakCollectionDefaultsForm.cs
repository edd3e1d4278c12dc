/*
 * Collects the defaults for a quick-added pipe break: broken pipe, leakage flow, the break's start
 * time, and an optional isolation with its own start time and duration. InitializeBindings
 * attaches three field controls to named fields of the form model's editor model and loads the two
 * start-date-time controls. The isolate checkbox then switches the isolation inputs on and off.
 * Commit moves the chosen start times into the form model and commits the editor model, and both
 * the OK and isolate buttons call it first. Closing the form ends the form model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;

namespace Syrofen.Water.Forms.Forms.SCADA {
	public class QuickAddPipeBreakCollectionDefaultsForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm {

		public QuickAddPipeBreakCollectionDefaultsForm(Syrofen.Framework.Application.SyrofenFormModel formModel)
			: base(formModel) {

			InitializeComponent();
		}

		protected override void InitializeBindings() {
			fieldDefinitionControlBrokenPipe.FieldDefinition
				= QuickAddPipeBreakCollectionDefaultsFormModel.QuickAddEditorModel.FieldDefinitionNamed("PipeBreakCollection_BrokenPipeID2")
					as Syrofen.Framework.Adapting.IBindingFieldDefinition;
			fieldDefinitionControlLeakageFlow.FieldDefinition
				= QuickAddPipeBreakCollectionDefaultsFormModel.QuickAddEditorModel.FieldDefinitionNamed("PipeBreakCollection_LeakageFlow")
					as Syrofen.Framework.Adapting.IBindingFieldDefinition;
			fieldDefinitionControlIsolationDuration.FieldDefinition
				= QuickAddPipeBreakCollectionDefaultsFormModel.QuickAddEditorModel.FieldDefinitionNamed("PipeBreakCollection_RestorationDuration")
					as Syrofen.Framework.Adapting.IBindingFieldDefinition;
			// The duration starts read-only and is refreshed so the control shows that state
			// before the checkbox is first toggled.
			fieldDefinitionControlIsolationDuration.FieldDefinition.ReadOnly = true;
			fieldDefinitionControlIsolationDuration.RefreshControls();
			quickAddStartDateTimeUserControl.LoadUserControl(QuickAddPipeBreakCollectionDefaultsFormModel.NewQuickAddStartDateTimeUserControlModel());
			quickAddStartDateTimeUserControlIsolateBreak.LoadUserControl(QuickAddPipeBreakCollectionDefaultsFormModel.NewIsolateQuickAddStartDateTimeUserControlModel());

			// When the main start control is disabled, the form shrinks by the gap between its top
			// and the leakage-flow control (tops 40 and 80 remove 40 pixels) and the control is
			// hidden; Commit then uses the current time instead.
			if (!quickAddStartDateTimeUserControl.Enabled) {
				int deltaY = fieldDefinitionControlLeakageFlow.Top - quickAddStartDateTimeUserControl.Top;
				this.Height -= deltaY;
				quickAddStartDateTimeUserControl.Visible = false;
			}

			RefreshIsolateBreakUI(false);
		}

		protected override void InitializeEvents() {
			QuickAddPipeBreakCollectionDefaultsFormModel.QuickAddEditorModel.FormatChanged += QuickAddEditorModel_FormatChanged;
		}

		protected override void DisposeEvents() {
			QuickAddPipeBreakCollectionDefaultsFormModel.QuickAddEditorModel.FormatChanged -= QuickAddEditorModel_FormatChanged;
		}

		protected override void InitializeText() {
			this.Text = FormModel.Label;
			checkBoxIsolateBreak.Text = Syrofen.Support.Support.TextManager.Current[checkBoxIsolateBreak.Name];
			buttonOK.Text = Syrofen.Support.Support.TextManager.Current[buttonOK.Name];
			buttonIsolateBreak.Text = Syrofen.Support.Support.TextManager.Current[buttonIsolateBreak.Name];
		}

		protected override void InitializeVisually() {
			ImageList lImageList = new ImageList();
			lImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["isolate"]);
			buttonIsolateBreak.ImageList = lImageList;
			buttonIsolateBreak.ImageIndex = 0;
		}

		/// <summary>
		/// Locking the form hides it and unlocking shows it again, rather than disabling its
		/// controls.
		/// </summary>
		protected override void LockDownForm(bool aenabled) {
			if (aenabled)
				Show();
			else
				Hide();
		}

		private void Commit() {
			// Moving focus to the next control raises the focused control's Leave and validation
			// events, so a value still being typed reaches its binding before anything is read.
			this.SelectNextControl(this, true, true, true, true);

			// The third argument is true when no isolation is chosen.
			if (quickAddStartDateTimeUserControl.Visible)
				QuickAddPipeBreakCollectionDefaultsFormModel.SetStartDateTime(
					quickAddStartDateTimeUserControl.SelectedStartDate,
					quickAddStartDateTimeUserControl.SelectedStartTime,
					!checkBoxIsolateBreak.Checked);
			else {
				// A single Now value is passed as both date and time so the two parts describe the
				// same instant.
				System.DateTime _nowDate = System.DateTime.Now;
				QuickAddPipeBreakCollectionDefaultsFormModel.SetStartDateTime(_nowDate, _nowDate, !checkBoxIsolateBreak.Checked);
			}

			// The isolation start time is passed only when isolation is checked.
			if (checkBoxIsolateBreak.Checked)
				QuickAddPipeBreakCollectionDefaultsFormModel.SetIsolateStartDateTime(
					quickAddStartDateTimeUserControlIsolateBreak.SelectedStartDate,
						quickAddStartDateTimeUserControlIsolateBreak.SelectedStartTime);

			QuickAddPipeBreakCollectionDefaultsFormModel.QuickAddEditorModel.Commit();
		}		

		private void RefreshIsolateBreakUI(bool isChecked) {
			quickAddStartDateTimeUserControlIsolateBreak.Enabled = isChecked;
			// ReadOnly is set on the field definition, so a RefreshControls call is needed
			// afterwards to show the change, as the checkbox handler does.
			fieldDefinitionControlIsolationDuration.FieldDefinition.ReadOnly = !isChecked;
			buttonIsolateBreak.Enabled = isChecked;
		}

		private Syrofen.Water.Forms.Application.SCADA.QuickAddPipeBreakCollectionDefaultsFormModel QuickAddPipeBreakCollectionDefaultsFormModel {
			get { return FormModel as Syrofen.Water.Forms.Application.SCADA.QuickAddPipeBreakCollectionDefaultsFormModel; }
		}

		/// <summary>
		/// Only the leakage-flow and duration controls are refreshed; the broken-pipe control is
		/// not.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea) {
			fieldDefinitionControlLeakageFlow.RefreshControls();
			fieldDefinitionControlIsolationDuration.RefreshControls();
		}

		#region Events

		void QuickAddEditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea) {
			RefreshBoundControls(this, EventArgs.Empty);
		}

		private void checkBoxIsolateBreak_CheckedChanged(object sender, EventArgs e) {
			bool isChecked = checkBoxIsolateBreak.Checked;
			RefreshIsolateBreakUI(isChecked);
			RefreshBoundControls(this, EventArgs.Empty);
		}

		private void buttonOK_Click(object sender, EventArgs e) {
			Commit();
			this.Close();
		}

		protected override void SyrofenForm_Load(object sender, EventArgs e) {
			base.SyrofenForm_Load(sender, e);
		}

		/// <summary>
		/// The model is ended while the form is closing, before the base handler runs.
		/// </summary>
		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e) {
			QuickAddPipeBreakCollectionDefaultsFormModel.End();
			base.SyrofenForm_Closing(sender, e);
		}

		private void buttonIsolateBreak_Click(object sender, EventArgs e) {
			// Current inputs are committed before the candidate-element form opens from the
			// command below.
			Commit();
			PipeBreakCollectionTableModel tPipeBreakModel = QuickAddPipeBreakCollectionDefaultsFormModel.QuickAddEditorModel
				as PipeBreakCollectionTableModel;
			if (tPipeBreakModel != null) {
				// When the candidate form closes with OK, the checkbox is hidden, its text moves
				// to the group header, and the isolation start time is copied from that form; any
				// other result changes nothing here.
				tPipeBreakModel.CandidateElementFormClosed += delegate(object sender2, EventArgs args) {
					if (((Form)sender2).DialogResult == DialogResult.OK) {
						checkBoxIsolateBreak.Visible = false;
						groupHeaderIsolate.GroupLabel = checkBoxIsolateBreak.Text;
						quickAddStartDateTimeUserControlIsolateBreak.SetSelectedDateTime(
							((CandidateElementsToCloseForm)sender2).SelectedStartDate,
							((CandidateElementsToCloseForm)sender2).SelectedStartTime);
					}
				};
				// The first extra edit command of the closed-elements field opens the candidate
				// form whose close is handled above; if the editor model is not a
				// PipeBreakCollectionTableModel, the click only commits.
				IFieldDefinition resolveFD = tPipeBreakModel.FieldDefinitionNamed("ClosedElementsCollection");
				resolveFD.ExtraEditCommands[0].Execute();
			}
		}
		#endregion

		#region Component Designer generated code
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout; positions and sizes come from the resource file, and the field
		/// definitions are left null for InitializeBindings to set.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickAddPipeBreakCollectionDefaultsForm));
			this.fieldDefinitionControlLeakageFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlBrokenPipe = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.groupHeaderIsolate = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
			this.checkBoxIsolateBreak = new System.Windows.Forms.CheckBox();
			this.fieldDefinitionControlIsolationDuration = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonIsolateBreak = new System.Windows.Forms.Button();
			this.groupHeaderClose = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.quickAddStartDateTimeUserControlIsolateBreak = new Syrofen.Water.Forms.UserControls.SCADA.QuickAddStartDateTimeUserControl();
			this.quickAddStartDateTimeUserControl = new Syrofen.Water.Forms.UserControls.SCADA.QuickAddStartDateTimeUserControl();
			this.SuspendLayout();
			//
			// fieldDefinitionControlLeakageFlow
			//
			resources.ApplyResources(this.fieldDefinitionControlLeakageFlow, "fieldDefinitionControlLeakageFlow");
			this.fieldDefinitionControlLeakageFlow.ControlWidthPercent = 60;
			this.fieldDefinitionControlLeakageFlow.FieldDefinition = null;
			this.fieldDefinitionControlLeakageFlow.FieldDefinitionName = null;
			this.fieldDefinitionControlLeakageFlow.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlLeakageFlow.LabelWidthPercent = 40;
			this.fieldDefinitionControlLeakageFlow.ManualSizing = true;
			this.fieldDefinitionControlLeakageFlow.Name = "fieldDefinitionControlLeakageFlow";
			this.fieldDefinitionControlLeakageFlow.ReadOnlyDelegate = null;
			this.fieldDefinitionControlLeakageFlow.SupportsTooltips = false;
			this.fieldDefinitionControlLeakageFlow.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlLeakageFlow.UnitWidth = 45;
			this.fieldDefinitionControlLeakageFlow.UseDropdownButton = false;
			this.fieldDefinitionControlLeakageFlow.UseExtraEditButton2 = false;
			//
			// fieldDefinitionControlBrokenPipe
			//
			this.fieldDefinitionControlBrokenPipe.ControlWidthPercent = 60;
			this.fieldDefinitionControlBrokenPipe.FieldDefinition = null;
			this.fieldDefinitionControlBrokenPipe.FieldDefinitionName = null;
			this.fieldDefinitionControlBrokenPipe.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlBrokenPipe.LabelWidthPercent = 40;
			resources.ApplyResources(this.fieldDefinitionControlBrokenPipe, "fieldDefinitionControlBrokenPipe");
			this.fieldDefinitionControlBrokenPipe.ManualSizing = true;
			this.fieldDefinitionControlBrokenPipe.Name = "fieldDefinitionControlBrokenPipe";
			this.fieldDefinitionControlBrokenPipe.OverrideExtraEditButton = true;
			this.fieldDefinitionControlBrokenPipe.ReadOnlyDelegate = null;
			this.fieldDefinitionControlBrokenPipe.SupportsTooltips = false;
			this.fieldDefinitionControlBrokenPipe.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlBrokenPipe.UnitsContextMenu = false;
			this.fieldDefinitionControlBrokenPipe.UnitWidth = 0;
			this.fieldDefinitionControlBrokenPipe.UseDropdownButton = false;
			this.fieldDefinitionControlBrokenPipe.UseExtraEditButton2 = false;
			//
			// groupHeaderIsolate
			//
			resources.ApplyResources(this.groupHeaderIsolate, "groupHeaderIsolate");
			this.groupHeaderIsolate.GroupLabel = "";
			this.groupHeaderIsolate.Name = "groupHeaderIsolate";
			//
			// checkBoxIsolateBreak
			//
			resources.ApplyResources(this.checkBoxIsolateBreak, "checkBoxIsolateBreak");
			this.checkBoxIsolateBreak.Name = "checkBoxIsolateBreak";
			this.checkBoxIsolateBreak.UseVisualStyleBackColor = true;
			this.checkBoxIsolateBreak.CheckedChanged += new System.EventHandler(this.checkBoxIsolateBreak_CheckedChanged);
			//
			// fieldDefinitionControlIsolationDuration
			//
			resources.ApplyResources(this.fieldDefinitionControlIsolationDuration, "fieldDefinitionControlIsolationDuration");
			this.fieldDefinitionControlIsolationDuration.ControlWidthPercent = 60;
			this.fieldDefinitionControlIsolationDuration.FieldDefinition = null;
			this.fieldDefinitionControlIsolationDuration.FieldDefinitionName = null;
			this.fieldDefinitionControlIsolationDuration.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlIsolationDuration.LabelWidthPercent = 40;
			this.fieldDefinitionControlIsolationDuration.ManualSizing = true;
			this.fieldDefinitionControlIsolationDuration.Name = "fieldDefinitionControlIsolationDuration";
			this.fieldDefinitionControlIsolationDuration.OverrideExtraEditButton = true;
			this.fieldDefinitionControlIsolationDuration.ReadOnlyDelegate = null;
			this.fieldDefinitionControlIsolationDuration.SupportsTooltips = false;
			this.fieldDefinitionControlIsolationDuration.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlIsolationDuration.UnitWidth = 45;
			this.fieldDefinitionControlIsolationDuration.UseDropdownButton = false;
			this.fieldDefinitionControlIsolationDuration.UseExtraEditButton2 = false;
			//
			// buttonIsolateBreak
			//
			resources.ApplyResources(this.buttonIsolateBreak, "buttonIsolateBreak");
			this.buttonIsolateBreak.Name = "buttonIsolateBreak";
			this.buttonIsolateBreak.UseVisualStyleBackColor = true;
			this.buttonIsolateBreak.Click += new System.EventHandler(this.buttonIsolateBreak_Click);
			//
			// groupHeaderClose
			//
			resources.ApplyResources(this.groupHeaderClose, "groupHeaderClose");
			this.groupHeaderClose.GroupLabel = "";
			this.groupHeaderClose.Name = "groupHeaderClose";
			//
			// buttonOK
			//
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			//
			// quickAddStartDateTimeUserControlIsolateBreak
			//
			resources.ApplyResources(this.quickAddStartDateTimeUserControlIsolateBreak, "quickAddStartDateTimeUserControlIsolateBreak");
			this.quickAddStartDateTimeUserControlIsolateBreak.SyrofenContainerControlModel = null;
			this.quickAddStartDateTimeUserControlIsolateBreak.Name = "quickAddStartDateTimeUserControlIsolateBreak";
			//
			// quickAddStartDateTimeUserControl
			//
			this.quickAddStartDateTimeUserControl.SyrofenContainerControlModel = null;
			resources.ApplyResources(this.quickAddStartDateTimeUserControl, "quickAddStartDateTimeUserControl");
			this.quickAddStartDateTimeUserControl.Name = "quickAddStartDateTimeUserControl";
			//
			// QuickAddPipeBreakCollectionDefaultsForm
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupHeaderClose);
			this.Controls.Add(this.buttonIsolateBreak);
			this.Controls.Add(this.fieldDefinitionControlIsolationDuration);
			this.Controls.Add(this.quickAddStartDateTimeUserControlIsolateBreak);
			this.Controls.Add(this.checkBoxIsolateBreak);
			this.Controls.Add(this.fieldDefinitionControlLeakageFlow);
			this.Controls.Add(this.quickAddStartDateTimeUserControl);
			this.Controls.Add(this.fieldDefinitionControlBrokenPipe);
			this.Controls.Add(this.groupHeaderIsolate);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QuickAddPipeBreakCollectionDefaultsForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components = null;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlLeakageFlow;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlBrokenPipe;
		private Syrofen.Water.Forms.UserControls.SCADA.QuickAddStartDateTimeUserControl quickAddStartDateTimeUserControl;
		private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderIsolate;
		private System.Windows.Forms.CheckBox checkBoxIsolateBreak;
		private Syrofen.Water.Forms.UserControls.SCADA.QuickAddStartDateTimeUserControl quickAddStartDateTimeUserControlIsolateBreak;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlIsolationDuration;
		private System.Windows.Forms.Button buttonIsolateBreak;
		private Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderClose;
		private System.Windows.Forms.Button buttonOK;

	}
}
