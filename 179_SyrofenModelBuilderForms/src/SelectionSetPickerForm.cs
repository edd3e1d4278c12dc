/*
 * Dialog that asks whether to act on the current selection or on a selection set, and records the
 * choice in a SelectionSetPickerFormModel. The constructor that takes a model runs
 * InitializeComponent, then sets up text, events, visuals and control state in that order. Because
 * events are attached before InitializeControls assigns the data source, the combo box handlers
 * can pass the first selected set's Id to the model. OK and Cancel only set DialogResult and
 * close; the chosen values stay in the model.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder.Forms
{
    public class SelectionSetPickerForm : SyrofenForm
    {             
        /// <summary>
        /// Builds only the designer controls. No model is attached, and text, events and control
        /// state are left unset.
        /// </summary>
        public SelectionSetPickerForm()
        {          
            InitializeComponent();           
        }

        public SelectionSetPickerForm(SyrofenFormModel amodel)
            : base(amodel)
        {
            InitializeComponent();
            InitializeText();
            InitializeEvents();
            InitializeVisually();
            InitializeControls(amodel);
        }

        protected override void InitializeBindings()
        {
            base.InitializeBindings();            

            // Passes buttonHelp and the model's HelpId to the base help setup.
            base.InitializeHelpEx(buttonHelp, base.FormModel.HelpId);
        }

        protected override void InitializeVisually()
        {
            base.InitializeVisually();
            base.FormBorderStyle = FormBorderStyle.FixedDialog;

            CenterToParent();

            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            FormHelpButton = buttonHelp;

            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
        }

        protected override void InitializeText()
        {
            base.InitializeText();

            this.Text = TextManager.Current["MBSelectElements"];
            labelMessage.Text = TextManager.Current["MBSelectionSetMessage"];
            radioButtonUseCurrentSelection.Text = TextManager.Current["MBSelectionSetCurrent"];
            radioButtonUseSelectionSet.Text = TextManager.Current["MBSelectionSetUseSelectionSet"];
            buttonOk.Text = TextManager.Current["buttonOk"];
            buttonCancel.Text = TextManager.Current["buttonCancel"];
            buttonHelp.Text = TextManager.Current["buttonHelp"];
        }

        private void InitializeControls(SyrofenFormModel amodel)
        {
            // The current-selection option can be chosen only if the model reports a current
            // selection; when there is none, the selection-set option is checked instead.
            radioButtonUseCurrentSelection.Enabled = ((SelectionSetPickerFormModel)amodel).ThereIsACurrentSelection;
            radioButtonUseCurrentSelection.Checked = ((SelectionSetPickerFormModel)amodel).ThereIsACurrentSelection;
            radioButtonUseSelectionSet.Checked = !radioButtonUseCurrentSelection.Checked;

            // DisplayMember and ValueMember are set before DataSource, so items show their Label
            // and SelectedValue is the Id that the handlers cast to int.
            comboBoxSelectionSet.Enabled = radioButtonUseSelectionSet.Checked;
            comboBoxSelectionSet.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSelectionSet.DisplayMember = "Label";
            comboBoxSelectionSet.ValueMember = "Id";
            comboBoxSelectionSet.DataSource = ((SelectionSetPickerFormModel)(FormModel)).SelectionSets;

            // No selection sets exist
            if (((SelectionSetPickerFormModel)FormModel).SelectionSets.Count == 0)
            {
                 // With no sets, both options may end up unchecked. For example, no current
                 // selection and zero sets leaves neither radio button selected.
                 radioButtonUseSelectionSet.Checked = radioButtonUseSelectionSet.Enabled = false;
            }

            helpProviderSyrofenForm.SetShowHelp(buttonHelp, true);
        }

        protected override void InitializeEvents()
        {
            base.InitializeEvents();

            this.comboBoxSelectionSet.DataSourceChanged += new EventHandler(ComboBoxSelectionSet_DataSourceChanged);
            this.comboBoxSelectionSet.SelectedIndexChanged +=new EventHandler(ComboBoxSelectionSet_SelectedIndexChanged);
            this.radioButtonUseCurrentSelection.CheckedChanged += new EventHandler(RadioButtonUseCurrentSelection_CheckedChanged);
        }

        private void RadioButtonUseCurrentSelection_CheckedChanged(object sender, EventArgs e)
        {
            // The combo box is enabled only while the current-selection option is off, and the
            // model's UseCurrentSelection follows this radio button's state.
            comboBoxSelectionSet.Enabled = !radioButtonUseCurrentSelection.Checked;
            ((SelectionSetPickerFormModel)(base.FormModel)).UseCurrentSelection = radioButtonUseCurrentSelection.Checked;
        }

        private void ComboBoxSelectionSet_DataSourceChanged(object sender, EventArgs e)
        {
            // An empty data source leaves SelectedValue null; returning here avoids the int cast
            // on null.
            if (comboBoxSelectionSet.SelectedValue == null)
            {
                return;
            }
            ((SelectionSetPickerFormModel)(FormModel)).HandleSelectionChanged((int)comboBoxSelectionSet.SelectedValue);
        }

        /// <summary>
        /// Passes the Id of each newly chosen set to the model.
        /// </summary>
        private void ComboBoxSelectionSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((SelectionSetPickerFormModel)(FormModel)).HandleSelectionChanged((int)comboBoxSelectionSet.SelectedValue);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens the topic for the same HelpId that InitializeBindings passes to the base help
            // setup.
            HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, base.FormModel.HelpId);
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

        /// <summary>
        /// DesignerGenerated Method.  Do not change contents.
        /// </summary>
        private void InitializeComponent()
        {
            radioButtonUseCurrentSelection = new System.Windows.Forms.RadioButton();
            radioButtonUseSelectionSet = new System.Windows.Forms.RadioButton();
            labelMessage = new System.Windows.Forms.Label();
            comboBoxSelectionSet = new System.Windows.Forms.ComboBox();
            buttonOk = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            buttonHelp = new System.Windows.Forms.Button();
            SuspendLayout();
            radioButtonUseCurrentSelection.AutoSize = true;
            radioButtonUseCurrentSelection.Location = new System.Drawing.Point(15, 30);
            radioButtonUseCurrentSelection.Name = "radioButtonUseCurrentSelection";
            radioButtonUseCurrentSelection.Size = new System.Drawing.Size(128, 17);
            radioButtonUseCurrentSelection.TabIndex = 1;
            radioButtonUseCurrentSelection.TabStop = true;
            radioButtonUseCurrentSelection.Text = "Use Current Selection";
            radioButtonUseCurrentSelection.UseVisualStyleBackColor = true;
            radioButtonUseSelectionSet.AutoSize = true;
            radioButtonUseSelectionSet.Location = new System.Drawing.Point(15, 53);
            radioButtonUseSelectionSet.Name = "radioButtonUseSelectionSet";
            radioButtonUseSelectionSet.Size = new System.Drawing.Size(110, 17);
            radioButtonUseSelectionSet.TabIndex = 2;
            radioButtonUseSelectionSet.TabStop = true;
            radioButtonUseSelectionSet.Text = "Use Selection Set";
            radioButtonUseSelectionSet.UseVisualStyleBackColor = true;
            labelMessage.AutoSize = true;
            labelMessage.Location = new System.Drawing.Point(12, 9);
            labelMessage.Name = "labelMessage";
            labelMessage.Size = new System.Drawing.Size(163, 13);
            labelMessage.TabIndex = 0;
            labelMessage.Text = "Which elements will be updated?";
            comboBoxSelectionSet.FormattingEnabled = true;
            comboBoxSelectionSet.Location = new System.Drawing.Point(15, 76);
            comboBoxSelectionSet.Name = "comboBoxSelectionSet";
            comboBoxSelectionSet.Size = new System.Drawing.Size(213, 21);
            comboBoxSelectionSet.TabIndex = 3;
            buttonOk.Location = new System.Drawing.Point(15, 103);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new System.Drawing.Size(67, 25);
            buttonOk.TabIndex = 4;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new System.EventHandler(buttonOk_Click);
            buttonCancel.Location = new System.Drawing.Point(88, 103);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(67, 25);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
            buttonHelp.Location = new System.Drawing.Point(161, 103);
            buttonHelp.Name = "buttonHelp";
            buttonHelp.Size = new System.Drawing.Size(67, 25);
            buttonHelp.TabIndex = 6;
            buttonHelp.Text = "Help";
            buttonHelp.UseVisualStyleBackColor = true;
            buttonHelp.Click += new System.EventHandler(buttonHelp_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(248, 135);
            base.Controls.Add(buttonHelp);
            base.Controls.Add(buttonCancel);
            base.Controls.Add(buttonOk);
            base.Controls.Add(comboBoxSelectionSet);
            base.Controls.Add(labelMessage);
            base.Controls.Add(radioButtonUseSelectionSet);
            base.Controls.Add(radioButtonUseCurrentSelection);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            Name = "SelectionSetPickerForm";
            helpProviderSyrofenForm.SetShowHelp(this, false);
            Text = "Select Elements";
            ResumeLayout(false);
            PerformLayout();
        }      

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton radioButtonUseCurrentSelection;
        private System.Windows.Forms.RadioButton radioButtonUseSelectionSet;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.ComboBox comboBoxSelectionSet;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
    }

    
}
