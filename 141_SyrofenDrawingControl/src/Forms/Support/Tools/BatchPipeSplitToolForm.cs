/*
 * Dialog that gathers options for a batch pipe split: which features to process (all, the current
 * selection, or a chosen selection set), whether inactive candidate nodes count, and a tolerance
 * value. Each control writes its value straight into the form model, reached by casting FormModel.
 * The tolerance control is bound to a field definition of the single-element editor model and is
 * redrawn whenever that model raises FormatChanged. The OK button is held back while a selection
 * set is required but none has been picked.
 */
using System;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Drawing.Control.Application.Support.Tools;
using Syrofen.Drawing.Control.EditorModel.Support.Tools;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.Forms.Support.Tools
{
	public class BatchPipeSplitToolForm : SyrofenForm
	{
		private Label
			ToolDescription;
		private GroupBox
			groupBoxOptions;
		private CheckBox
			m_checkBoxIncludeInactivePipes;
		private Button
			buttonHelp;
		private Button
			buttonCancel;
		private Button
			buttonOK;
		private GroupBox
			groupBoxFeatures;
		private ComboBox
			m_comboBoxSelectionSets;
		private RadioButton
			m_radioButtonSelectionSet;
		private RadioButton
			m_radioButtonCurrentSelection;
		private RadioButton
			m_radioButtonAllFeatures;
		private Framework.Windows.Forms.Components.FieldDefinitionControl fdcTolerance;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds the controls only; with no form model given, no help binding is set up.
		/// </summary>
		public BatchPipeSplitToolForm()
		{
			InitializeComponent();
		}

		public BatchPipeSplitToolForm(BatchPipeSplitToolFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
			// Runs after InitializeComponent because buttonHelp exists only once the designer code
			// has created it.
			InitializeHelpEx(buttonHelp,  FormModel.HelpId);
		}

		protected override void InitializeBindings()
		{
			// The tolerance control reads and edits the editor model's "Tolerance" field.
			fdcTolerance.FieldDefinition = BatchPipeSplitToolEditorModel.BindingFieldDefinitionNamed("Tolerance");
		}

		protected override void InitializeVisually()
		{
			Icon = (System.Drawing.Icon)GraphicResourceManager.Current["pipesplit"];

			// Fills the selection-set list first, so that the radio buttons' enabled state is
			// settled before the default choice is made.
			InitializeSelectionSets();

			m_radioButtonCurrentSelection.Enabled = BatchPipeSplitToolFormModel.HasSelection;

			// PerformClick goes through radioButtonFeatures_Click, so the model's SelectionGroup
			// becomes CurrentSelection and the combo is disabled, replacing the designer default
			// of All.
			if (BatchPipeSplitToolFormModel.HasSelection)
			{
				m_radioButtonCurrentSelection.PerformClick();
			}
		}

		protected override void InitializeText()
		{
			Text                                 = TextManager.Current["BatchPipeSplitToolForm"];
			ToolDescription.Text                 = TextManager.Current["ToolDescription"];
			groupBoxOptions.Text                 = TextManager.Current["groupBoxOptions"];
			m_checkBoxIncludeInactivePipes.Text  = TextManager.Current["checkBoxIncludeInactiveCandidateNodes"];
			buttonHelp.Text                      = TextManager.Current["buttonHelp"];
			buttonCancel.Text                    = TextManager.Current["buttonCancel"];
			buttonOK.Text                        = TextManager.Current["buttonOK"];
			groupBoxFeatures.Text                = TextManager.Current["groupBoxFeatures"];
			m_radioButtonSelectionSet.Text       = TextManager.Current["radioButtonSelectionSet"];
			m_radioButtonCurrentSelection.Text   = TextManager.Current["radioButtonCurrentSelection"];
			m_radioButtonAllFeatures.Text        = TextManager.Current["radioButtonAllFeatures"];
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Refresh Data and Controls

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			// Only the tolerance control depends on the editor model's format, so it is the only
			// one refreshed.
			fdcTolerance.RefreshControls();
		}

		#endregion

		#region Events/Methods

		protected override void InitializeEvents()
		{
			// Must stay paired with DisposeEvents; a handler left attached would keep the form
			// referenced by the editor model and redraw controls after disposal.
			BatchPipeSplitToolEditorModel.FormatChanged += BatchPipeSplitToolEditorModel_FormatChanged;
		}

		protected override void DisposeEvents()
		{
			BatchPipeSplitToolEditorModel.FormatChanged -= BatchPipeSplitToolEditorModel_FormatChanged;
		}

		private void InitializeSelectionSets()
		{
			System.Collections.IList displaySelectionSetList = BatchPipeSplitToolFormModel.GetSelectionSetList();
			if (displaySelectionSetList.Count > 0)
			{
				// The handler is detached while DataSource is assigned so that binding the list
				// does not write the first set's ID into the model.
				m_comboBoxSelectionSets.BeginUpdate();
				m_comboBoxSelectionSets.SelectedIndexChanged -= m_comboBoxSelectionSets_SelectedIndexChanged;
				m_comboBoxSelectionSets.DataSource = displaySelectionSetList;
				m_comboBoxSelectionSets.DisplayMember = "Label";
				m_comboBoxSelectionSets.SelectedIndexChanged += m_comboBoxSelectionSets_SelectedIndexChanged;
				m_comboBoxSelectionSets.EndUpdate();
			}
			else
				m_radioButtonSelectionSet.Enabled = false;

			// Leaves no set preselected; SelectedItem is then null, so the handler leaves
			// SelectionSetID unchanged.
			m_comboBoxSelectionSets.SelectedIndex = -1;
		}

		private bool ValidateInput()
		{
			bool
				lbReturn = true;

			if ( BatchPipeSplitToolFormModel.SelectionGroup == SelectionGroup.SelectionSet )
			{
				// An ID of zero or below counts as "no set chosen", e.g. after the combo was
				// cleared to index -1.
				if ( BatchPipeSplitToolFormModel.SelectionSetID <= 0 )
				{
					// The form model's application label is used as the message box caption.
					MessageBox.Show(this, TextManager.Current["ifst.ChooseASelectionSetPrompt"], FormModel.ApplicationDescription.Label);

					m_comboBoxSelectionSets.Focus();
					lbReturn = false;
				}
			}

			return lbReturn;
		}
		#endregion

		#region Events

		private void radioButtonFeatures_Click(object sender, EventArgs e)
		{
			SelectionGroup selectionGroup;
			if (sender == m_radioButtonSelectionSet)
				selectionGroup = SelectionGroup.SelectionSet;
			else if (sender == m_radioButtonCurrentSelection)
				selectionGroup = SelectionGroup.CurrentSelection;
			else
				selectionGroup = SelectionGroup.All;

			BatchPipeSplitToolFormModel.SelectionGroup = selectionGroup;
			// True for both All and CurrentSelection, so the combo is enabled only when
			// SelectionSet is chosen.
			bool isAll = (selectionGroup != SelectionGroup.SelectionSet);

			m_comboBoxSelectionSets.Enabled = !isAll;
		}

		private void m_comboBoxSelectionSets_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cb = (ComboBox) sender;
			// List items are DictionaryEntryEx whose Value holds the set ID as an int; at index -1
			// the item is null and the model is left alone.
			DictionaryEntryEx de = cb.SelectedItem as DictionaryEntryEx;
			if (de != null)
				BatchPipeSplitToolFormModel.SelectionSetID = (int) de.Value;
		}

		private void m_checkBoxIncludeInactivePipes_CheckedChanged(object sender, EventArgs e)
		{
			bool
				lbChecked = ((CheckBox) sender).Checked;

			// Stores the checkbox state in the model as soon as it changes; nothing is read back
			// from the control later.
			BatchPipeSplitToolFormModel.IncludeInactiveCandidateNodes = lbChecked;
		}

		private void m_checkBoxSplitCrossingPipes_CheckedChanged(object sender, EventArgs e)
		{
			bool
				lbChecked = ((CheckBox) sender).Checked;

			BatchPipeSplitToolFormModel.IncludeInactiveCandidateNodes = lbChecked;
		}


		private void buttonOK_Click(object sender, EventArgs e)
		{
			// buttonOK carries DialogResult.OK, which would close the dialog; resetting it to None
			// keeps the dialog open so the user can pick a set.
			if (!ValidateInput())
				DialogResult = DialogResult.None;
		}

		private void BatchPipeSplitToolEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			// Reuses the refresh path so that a format change redraws the tolerance value in the
			// new format.
			RefreshBoundControls(this, EventArgs.Empty);
		}

		#endregion

		/// <summary>
		/// Casts on every access; both properties assume the form was built with a
		/// BatchPipeSplitToolFormModel.
		/// </summary>
		BatchPipeSplitToolFormModel BatchPipeSplitToolFormModel { get { return (BatchPipeSplitToolFormModel)FormModel; } }
		BatchPipeSplitToolSingleElementEditorModel BatchPipeSplitToolEditorModel { get { return BatchPipeSplitToolFormModel.BatchPipeSplitToolSingleElementEditorModel; } }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchPipeSplitToolForm));
			this.ToolDescription = new System.Windows.Forms.Label();
			this.groupBoxOptions = new System.Windows.Forms.GroupBox();
			this.fdcTolerance = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.m_checkBoxIncludeInactivePipes = new System.Windows.Forms.CheckBox();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBoxFeatures = new System.Windows.Forms.GroupBox();
			this.m_comboBoxSelectionSets = new System.Windows.Forms.ComboBox();
			this.m_radioButtonSelectionSet = new System.Windows.Forms.RadioButton();
			this.m_radioButtonCurrentSelection = new System.Windows.Forms.RadioButton();
			this.m_radioButtonAllFeatures = new System.Windows.Forms.RadioButton();
			this.groupBoxOptions.SuspendLayout();
			this.groupBoxFeatures.SuspendLayout();
			this.SuspendLayout();
			// 
			// ToolDescription
			// 
			resources.ApplyResources(this.ToolDescription, "ToolDescription");
			this.ToolDescription.Name = "ToolDescription";
			this.helpProviderSyrofenForm.SetShowHelp(this.ToolDescription, ((bool)(resources.GetObject("ToolDescription.ShowHelp"))));
			// 
			// groupBoxOptions
			// 
			this.groupBoxOptions.Controls.Add(this.fdcTolerance);
			this.groupBoxOptions.Controls.Add(this.m_checkBoxIncludeInactivePipes);
			resources.ApplyResources(this.groupBoxOptions, "groupBoxOptions");
			this.groupBoxOptions.Name = "groupBoxOptions";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxOptions, ((bool)(resources.GetObject("groupBoxOptions.ShowHelp"))));
			this.groupBoxOptions.TabStop = false;
			// 
			// fdcTolerance
			// 
			this.fdcTolerance.FieldDefinition = null;
			this.fdcTolerance.FieldDefinitionName = null;
			this.fdcTolerance.InputBackColor = System.Drawing.Color.Empty;
			this.fdcTolerance.ReadOnlyDelegate = null;
			resources.ApplyResources(this.fdcTolerance, "fdcTolerance");
			this.fdcTolerance.Name = "fdcTolerance";
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcTolerance, ((bool)(resources.GetObject("fdcTolerance.ShowHelp"))));
			this.fdcTolerance.StandardCheckBox = false;
			// 
			// m_checkBoxIncludeInactivePipes
			// 
			resources.ApplyResources(this.m_checkBoxIncludeInactivePipes, "m_checkBoxIncludeInactivePipes");
			this.m_checkBoxIncludeInactivePipes.Name = "m_checkBoxIncludeInactivePipes";
			this.helpProviderSyrofenForm.SetShowHelp(this.m_checkBoxIncludeInactivePipes, ((bool)(resources.GetObject("m_checkBoxIncludeInactivePipes.ShowHelp"))));
			this.m_checkBoxIncludeInactivePipes.CheckedChanged += new System.EventHandler(this.m_checkBoxIncludeInactivePipes_CheckedChanged);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// groupBoxFeatures
			// 
			this.groupBoxFeatures.Controls.Add(this.m_comboBoxSelectionSets);
			this.groupBoxFeatures.Controls.Add(this.m_radioButtonSelectionSet);
			this.groupBoxFeatures.Controls.Add(this.m_radioButtonCurrentSelection);
			this.groupBoxFeatures.Controls.Add(this.m_radioButtonAllFeatures);
			resources.ApplyResources(this.groupBoxFeatures, "groupBoxFeatures");
			this.groupBoxFeatures.Name = "groupBoxFeatures";
			this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxFeatures, ((bool)(resources.GetObject("groupBoxFeatures.ShowHelp"))));
			this.groupBoxFeatures.TabStop = false;
			// 
			// m_comboBoxSelectionSets
			// 
			this.m_comboBoxSelectionSets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_comboBoxSelectionSets, "m_comboBoxSelectionSets");
			this.m_comboBoxSelectionSets.Name = "m_comboBoxSelectionSets";
			this.helpProviderSyrofenForm.SetShowHelp(this.m_comboBoxSelectionSets, ((bool)(resources.GetObject("m_comboBoxSelectionSets.ShowHelp"))));
			this.m_comboBoxSelectionSets.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxSelectionSets_SelectedIndexChanged);
			// 
			// m_radioButtonSelectionSet
			// 
			resources.ApplyResources(this.m_radioButtonSelectionSet, "m_radioButtonSelectionSet");
			this.m_radioButtonSelectionSet.Name = "m_radioButtonSelectionSet";
			this.helpProviderSyrofenForm.SetShowHelp(this.m_radioButtonSelectionSet, ((bool)(resources.GetObject("m_radioButtonSelectionSet.ShowHelp"))));
			this.m_radioButtonSelectionSet.Click += new System.EventHandler(this.radioButtonFeatures_Click);
			// 
			// m_radioButtonCurrentSelection
			// 
			resources.ApplyResources(this.m_radioButtonCurrentSelection, "m_radioButtonCurrentSelection");
			this.m_radioButtonCurrentSelection.Name = "m_radioButtonCurrentSelection";
			this.helpProviderSyrofenForm.SetShowHelp(this.m_radioButtonCurrentSelection, ((bool)(resources.GetObject("m_radioButtonCurrentSelection.ShowHelp"))));
			this.m_radioButtonCurrentSelection.Click += new System.EventHandler(this.radioButtonFeatures_Click);
			// 
			// m_radioButtonAllFeatures
			// 
			this.m_radioButtonAllFeatures.Checked = true;
			resources.ApplyResources(this.m_radioButtonAllFeatures, "m_radioButtonAllFeatures");
			this.m_radioButtonAllFeatures.Name = "m_radioButtonAllFeatures";
			this.helpProviderSyrofenForm.SetShowHelp(this.m_radioButtonAllFeatures, ((bool)(resources.GetObject("m_radioButtonAllFeatures.ShowHelp"))));
			this.m_radioButtonAllFeatures.TabStop = true;
			this.m_radioButtonAllFeatures.Click += new System.EventHandler(this.radioButtonFeatures_Click);
			// 
			// BatchPipeSplitToolForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.groupBoxOptions);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxFeatures);
			this.Controls.Add(this.ToolDescription);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BatchPipeSplitToolForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.groupBoxOptions.ResumeLayout(false);
			this.groupBoxFeatures.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
