/*
 * An options dialog with one property grid bound to the form model's options editor model, three
 * buttons that manage default values, and OK, Cancel and Help. All controls are built in code,
 * with buttons made by NewButton. Apply Defaults and Restore Factory Defaults change the model
 * first and then call RefreshBoundControls so the grid shows the new values. OK and Cancel call
 * the model's Ok or Cancel before setting DialogResult and closing, so the model handles the
 * outcome while the form is still open.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Application.Tools.Analysis;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Forms.Tools.Analysis
{
	/// <summary>
	/// The critical storm summary options dialog: the five status colours and the conduit
	/// freeboard, with buttons that save the colours as the user's defaults, apply the saved
	/// defaults, or restore the factory colours. Its caller is
	/// EditCriticalStormSummaryOptionsAction.
	/// </summary>
	public class CriticalStormSummaryOptionsForm : SyrofenForm
	{
		private PropertyGridControl propertyGridControlOptions;
		private Button buttonSaveAsDefault;
		private Button buttonApplyDefaults;
		private Button buttonRestoreFactoryDefaults;
		private Button buttonOK;
		private Button buttonCancel;
		private Button buttonHelp;

		public CriticalStormSummaryOptionsForm(SyrofenFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
		}

		protected override void InitializeBindings()
		{
			// The colours and the freeboard are shown in a property grid, which edits colour fields.
			propertyGridControlOptions.ElementEditorModel = OptionsFormModel.OptionsEditorModel;
			// Help was created with a null click handler, which subscribes nothing, so this call
			// is its only wiring here.
			InitializeHelpEx(buttonHelp, OptionsFormModel.HelpId);
		}

		protected override void InitializeText()
		{
			this.Text = TextManager.Current["CriticalStormSummaryOptionsForm"];
			buttonSaveAsDefault.Text = TextManager.Current["CriticalStormSummaryOptions_SaveAsDefault"];
			buttonApplyDefaults.Text = TextManager.Current["CriticalStormSummaryOptions_ApplyDefaults"];
			buttonRestoreFactoryDefaults.Text = TextManager.Current["CriticalStormSummaryOptions_RestoreFactoryDefaults"];
			buttonOK.Text = TextManager.Current["OK"];
			buttonCancel.Text = TextManager.Current["Cancel"];
			buttonHelp.Text = TextManager.Current["Help"];
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			// Also called directly by the default buttons with this and EventArgs.Empty, because
			// their model calls change values the grid has already drawn.
			propertyGridControlOptions.RefreshControls();
		}

		private CriticalStormSummaryOptionsFormModel OptionsFormModel
		{
			// Uses "as", so another model type yields null and the first member access throws
			// NullReferenceException.
			get { return FormModel as CriticalStormSummaryOptionsFormModel; }
		}

		private void buttonSaveAsDefault_Click(object sender, EventArgs e)
		{
			OptionsFormModel.SaveAsDefault();
		}

		private void buttonApplyDefaults_Click(object sender, EventArgs e)
		{
			OptionsFormModel.ApplyDefaults();
			RefreshBoundControls(this, EventArgs.Empty);
		}

		private void buttonRestoreFactoryDefaults_Click(object sender, EventArgs e)
		{
			OptionsFormModel.RestoreFactoryDefaults();
			RefreshBoundControls(this, EventArgs.Empty);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Ok runs before DialogResult and Close, so the model acts on the edits before the
			// form goes away.
			FormModel.Ok();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			FormModel.Cancel();
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Every button is 23 pixels high and is added to Controls in call order; a null click
		/// handler leaves the button without one.
		/// </summary>
		private Button NewButton(string name, int x, int y, int width, EventHandler click)
		{
			Button button = new Button();
			button.Name = name;
			button.Location = new System.Drawing.Point(x, y);
			button.Size = new System.Drawing.Size(width, 23);
			button.Click += click;
			this.Controls.Add(button);
			return button;
		}

		/// <summary>
		/// The layout is fixed: the grid spans x 8 to 360, and the three default buttons at x 8,
		/// 128 and 248 (width 112) end at 360 too. The second row sits at y 248, so the client
		/// height is 248 + 31 = 279.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			propertyGridControlOptions = new PropertyGridControl();
			propertyGridControlOptions.Name = "propertyGridControlOptions";
			propertyGridControlOptions.Location = new System.Drawing.Point(8, 8);
			propertyGridControlOptions.Size = new System.Drawing.Size(352, 200);
			propertyGridControlOptions.TabIndex = 0;
			this.Controls.Add(propertyGridControlOptions);
			int y = 216;
			buttonSaveAsDefault = NewButton("buttonSaveAsDefault", 8, y, 112, new EventHandler(buttonSaveAsDefault_Click));
			buttonApplyDefaults = NewButton("buttonApplyDefaults", 128, y, 112, new EventHandler(buttonApplyDefaults_Click));
			buttonRestoreFactoryDefaults = NewButton("buttonRestoreFactoryDefaults", 248, y, 112, new EventHandler(buttonRestoreFactoryDefaults_Click));
			y += 32;
			buttonOK = NewButton("buttonOK", 128, y, 75, new EventHandler(buttonOK_Click));
			buttonCancel = NewButton("buttonCancel", 206, y, 75, new EventHandler(buttonCancel_Click));
			buttonHelp = NewButton("buttonHelp", 285, y, 75, null);
			this.AcceptButton = buttonOK;
			this.CancelButton = buttonCancel;
			this.ClientSize = new System.Drawing.Size(368, y + 31);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CriticalStormSummaryOptionsForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
