/*
 * Collects the settings for assigning taps to links and writes each one into the form model as
 * soon as the user changes a control, so the model, not the controls, holds the result. Three
 * radio buttons share one click handler that sets the scope and enables the selection-set combo
 * only for the selection-set scope. The combo's handler stores the chosen set's ID, and two
 * checkboxes store the reassign and inactive-link flags. On OK the form checks that a set ID
 * exists when that scope is active and otherwise cancels the close; the form itself runs no
 * assignment.
 */
using System;
using System.Windows.Forms;

using Syrofen.Drawing.Control.Application.Support.Tools;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Tools;

namespace Syrofen.Water.Forms.Forms.Tools
{
    /// <summary>
    /// Tool for assigning taps to their corresponding links.
    /// </summary>
    public class AssignTapsToLinksToolForm : SyrofenForm
    {
        private Label ToolDescription;
        private GroupBox groupBoxFeatures;
        RadioButton m_radioButtonSelectionSet;
        RadioButton m_radioButtonCurrentSelection;
        RadioButton m_radioButtonAllFeatures;
        private Button buttonOK;
        private Button buttonCancel;
        ComboBox m_comboBoxSelectionSets;
        CheckBox m_checkBoxReassignLinksForAllSelectedTaps;
        private Button buttonHelp;
        private GroupBox groupBoxOptions;
        CheckBox m_checkBoxIncludeInactiveLinks;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Builds the controls first so that buttonHelp exists, then wires the help button to the
        /// model's help id.
        /// </summary>
        public AssignTapsToLinksToolForm(AssignTapsToLinksToolFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
            InitializeHelpEx(buttonHelp, base.FormModel.HelpId);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes the designer container only on an explicit Dispose call, not from a finalizer,
        /// then lets the base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssignTapsToLinksToolForm));
            this.ToolDescription = new System.Windows.Forms.Label();
            this.groupBoxFeatures = new System.Windows.Forms.GroupBox();
            this.m_comboBoxSelectionSets = new System.Windows.Forms.ComboBox();
            this.m_radioButtonSelectionSet = new System.Windows.Forms.RadioButton();
            this.m_radioButtonCurrentSelection = new System.Windows.Forms.RadioButton();
            this.m_radioButtonAllFeatures = new System.Windows.Forms.RadioButton();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.m_checkBoxReassignLinksForAllSelectedTaps = new System.Windows.Forms.CheckBox();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBoxOptions = new System.Windows.Forms.GroupBox();
            this.m_checkBoxIncludeInactiveLinks = new System.Windows.Forms.CheckBox();
            this.groupBoxFeatures.SuspendLayout();
            this.groupBoxOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // ToolDescription
            // 
            this.ToolDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.ToolDescription, "ToolDescription");
            this.ToolDescription.Name = "ToolDescription";
            this.helpProviderSyrofenForm.SetShowHelp(this.ToolDescription, ((bool)(resources.GetObject("ToolDescription.ShowHelp"))));
            // 
            // groupBoxFeatures
            // 
            this.groupBoxFeatures.Controls.Add(this.m_comboBoxSelectionSets);
            this.groupBoxFeatures.Controls.Add(this.m_radioButtonSelectionSet);
            this.groupBoxFeatures.Controls.Add(this.m_radioButtonCurrentSelection);
            this.groupBoxFeatures.Controls.Add(this.m_radioButtonAllFeatures);
            this.groupBoxFeatures.FlatStyle = System.Windows.Forms.FlatStyle.System;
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
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            // 
            // m_checkBoxReassignLinksForAllSelectedTaps
            // 
            resources.ApplyResources(this.m_checkBoxReassignLinksForAllSelectedTaps, "m_checkBoxReassignLinksForAllSelectedTaps");
            this.m_checkBoxReassignLinksForAllSelectedTaps.Name = "m_checkBoxReassignLinksForAllSelectedTaps";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_checkBoxReassignLinksForAllSelectedTaps, ((bool)(resources.GetObject("m_checkBoxReassignLinksForAllSelectedTaps.ShowHelp"))));
            this.m_checkBoxReassignLinksForAllSelectedTaps.CheckedChanged += new System.EventHandler(this.m_checkBoxReassignLinksForAllSelectedTaps_CheckedChanged);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // groupBoxOptions
            // 
            this.groupBoxOptions.Controls.Add(this.m_checkBoxIncludeInactiveLinks);
            this.groupBoxOptions.Controls.Add(this.m_checkBoxReassignLinksForAllSelectedTaps);
            this.groupBoxOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBoxOptions, "groupBoxOptions");
            this.groupBoxOptions.Name = "groupBoxOptions";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxOptions, ((bool)(resources.GetObject("groupBoxOptions.ShowHelp"))));
            this.groupBoxOptions.TabStop = false;
            // 
            // m_checkBoxIncludeInactiveLinks
            // 
            resources.ApplyResources(this.m_checkBoxIncludeInactiveLinks, "m_checkBoxIncludeInactiveLinks");
            this.m_checkBoxIncludeInactiveLinks.Name = "m_checkBoxIncludeInactiveLinks";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_checkBoxIncludeInactiveLinks, ((bool)(resources.GetObject("m_checkBoxIncludeInactiveLinks.ShowHelp"))));
            this.m_checkBoxIncludeInactiveLinks.CheckedChanged += new System.EventHandler(this.m_checkBoxIncludeInactiveLinks_CheckedChanged);
            // 
            // AssignTapsToLinksToolForm
            // 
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
            this.Name = "AssignTapsToLinksToolForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.groupBoxFeatures.ResumeLayout(false);
            this.groupBoxOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Initialization Methods

        /// <summary>
        /// Fills the selection-set list, and disables the current-selection scope when the model
        /// reports nothing selected, so that scope cannot be picked.
        /// </summary>
        protected override void InitializeVisually()
        {
            InitializeSelectionSets();

            if (!ToolFormModel.HasSelection)
            {
                m_radioButtonCurrentSelection.Enabled = false;
            }
        }

        /// <summary>
        /// Replaces the resource-file captions with localized strings looked up by key in the
        /// current text manager.
        /// </summary>
        protected override void InitializeText()
        {
            Text = TextManager.Current["AssignTapsToLinksToolForm"];
            ToolDescription.Text = TextManager.Current["AssignTapsToLinksToolDescription"];
            groupBoxFeatures.Text = TextManager.Current["groupBoxChooseFeatures"];
            m_radioButtonAllFeatures.Text = TextManager.Current["radioButtonAllFeatures"];
            m_radioButtonSelectionSet.Text = TextManager.Current["radioButtonSelectionSet"];
            m_radioButtonCurrentSelection.Text = TextManager.Current["radioButtonCurrentSelection"];
            groupBoxOptions.Text = TextManager.Current["groupBoxOptions"];
            m_checkBoxReassignLinksForAllSelectedTaps.Text = TextManager.Current["checkBoxReassignLinksForAllSelectedTaps"];
            m_checkBoxIncludeInactiveLinks.Text = TextManager.Current["checkBoxIncludeInactiveLinks"];
            buttonOK.Text = TextManager.Current["buttonOK"];
            buttonCancel.Text = TextManager.Current["buttonCancel"];
            buttonHelp.Text = TextManager.Current["buttonHelp"];
        }

        /// <summary>
        /// Initializes selection sets model.
        /// </summary>
        private void InitializeSelectionSets()
        {
            var selectionSets = ToolFormModel.GetSelectionSetList();

            // With an empty list the combo gets no data source, and the selection-set scope is
            // disabled instead.
            if (selectionSets.Count > 0)
            {
                m_comboBoxSelectionSets.BeginUpdate();
                // Remove the event handler to prevent the data bound combobox from raising it.
                m_comboBoxSelectionSets.SelectedIndexChanged -= m_comboBoxSelectionSets_SelectedIndexChanged;
                // Assigning DataSource selects the first item, which would fire the handler and
                // store that set's ID before the user chose anything; DisplayMember shows each
                // item's Label.
                m_comboBoxSelectionSets.DataSource = selectionSets;
                m_comboBoxSelectionSets.DisplayMember = "Label";
                // Re-add the event handler for user initiated selection changes.
                m_comboBoxSelectionSets.SelectedIndexChanged += m_comboBoxSelectionSets_SelectedIndexChanged;
                m_comboBoxSelectionSets.EndUpdate();
            }
            else
            {
                m_radioButtonSelectionSet.Enabled = false;
            }

            // We need to set the index to a negative number in case the user selected a selection set
            // previously but then changed the scope since.
            m_comboBoxSelectionSets.SelectedIndex = -1;
        }

        /// <summary>
        /// Returns false, after prompting and focusing the combo, only when the selection-set scope
        /// is active but no positive ID was stored; for example, scope SelectionSet with ID 0 or -1
        /// fails, while scope All passes whatever the ID.
        /// </summary>
        private bool ValidateInput()
        {
            bool result = true;

            // This is only valid if we are running a set of given objects
            if (ToolFormModel.SelectionGroup == SelectionGroup.SelectionSet && ToolFormModel.SelectionSetID <= 0)
            {
                MessageBox.Show(this, TextManager.Current["ifst.ChooseASelectionSetPrompt"],
                    FormModel.ApplicationDescription.Label);

                m_comboBoxSelectionSets.Focus();
                result = false;
            }

            return result;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Event handler for all three radio buttons for features.
        /// </summary>
        private void radioButtonFeatures_Click(object sender, System.EventArgs e)
        {
            SelectionGroup value;

            // Maps the clicked button to a scope; any other sender, including the all-features
            // button, falls through to All.
            if (sender == m_radioButtonSelectionSet)
            {
                value = SelectionGroup.SelectionSet;
            }
            else if (sender == m_radioButtonCurrentSelection)
            {
                value = SelectionGroup.CurrentSelection;
            }
            else
            {
                value = SelectionGroup.All;
            }

            ToolFormModel.SelectionGroup = value;

            // The combo is enabled only for the SelectionSet scope; switching away leaves the
            // earlier SelectionSetID in the model, and ValidateInput ignores it for the other
            // scopes.
            bool enableCombobox = value != SelectionGroup.All && value != SelectionGroup.CurrentSelection;

            m_comboBoxSelectionSets.Enabled = enableCombobox;
        }

        /// <summary>
        /// Stores the selection set ID of the selected item in the combo box.
        /// </summary>
        private void m_comboBoxSelectionSets_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ComboBox comboBoxSelectionSets = (ComboBox)sender;

            // A null or non-DictionaryEntryEx item, as when the index is set to -1, leaves the
            // stored ID unchanged.
            var selectedItem = comboBoxSelectionSets.SelectedItem as DictionaryEntryEx;

            if (selectedItem != null)
            {
                // The entry's Value must box an int, or this cast throws.
                ToolFormModel.SelectionSetID = (int)selectedItem.Value;
            }
        }

        private void m_checkBoxReassignLinksForAllSelectedTaps_CheckedChanged(object sender, System.EventArgs e)
        {
            CheckBox c = (CheckBox)sender;
            // The checkbox state is pushed to the model on every change, so the model holds the
            // latest value when the dialog closes.
            ToolFormModel.ReassignTapsWithLinks = c.Checked;
        }

        private void m_checkBoxIncludeInactiveLinks_CheckedChanged(object sender, System.EventArgs e)
        {
            CheckBox s = (CheckBox)sender;
            ToolFormModel.IncludeInactiveLinks = s.Checked;
        }

        /// <summary>
        /// The form takes buttonOK's DialogResult of OK before Click is raised; resetting it to
        /// None here keeps the modal dialog open after a failed validation.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Validate the active form since we're suppressing form validation on close.
            if (!ValidateInput())
            {
                DialogResult = DialogResult.None;
            }
        }

        #endregion

        #region Helper Properties

        /// <summary>
        /// Downcasts the base FormModel to the type the constructor accepted; the handlers use it
        /// to read and write the tool settings.
        /// </summary>
        private AssignTapsToLinksToolFormModel ToolFormModel
        {
            get
            {
                return (AssignTapsToLinksToolFormModel)FormModel;
            }
        }

        #endregion


    }
}
