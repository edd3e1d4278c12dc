/*
 * Shows a dialog where the user picks or types a category for the field named by
 * Domain.FieldNames.CategoryFieldName, using a field definition control bound to the form model's
 * editor model. The constructor opens a model session, and the Closed handler ends it. While the
 * dialog is open, each ValueSet on that field adds the typed text as a category and selects it. OK
 * adds the combo text, commits the editor model and confirms the form model; Cancel cancels the
 * model. Both buttons then close the form, which ends the session.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.UserDataExtensions.Application;
using System.Drawing;
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Syrofen.UserDataExtensions.Forms
{
    public class CategorySelectorForm : SyrofenForm
    {
	    #region Private Data Members
        private System.ComponentModel.Container components;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlCategories;
        private bool m_boolIsResetting;
		#endregion

		#region Constructors

        public CategorySelectorForm(SyrofenFormModel aformModel)
            : base(aformModel)
        {
            InitializeComponent();
            // Paired with End in SyrofenForm_Closed, so every shown form must reach Closed to end
            // the session.
            CategorySelectorFormModel.Begin();
        }
		#endregion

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

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CategorySelectorForm));
            buttonOk = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            fieldDefinitionControlCategories = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            SuspendLayout();
            //
            // buttonOk
            //
            buttonOk.AccessibleDescription = resources.GetString("buttonOk.AccessibleDescription");
            buttonOk.AccessibleName = resources.GetString("buttonOk.AccessibleName");
            buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonOk.Anchor")));
            buttonOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOk.BackgroundImage")));
            buttonOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonOk.Dock")));
            buttonOk.Enabled = ((bool)(resources.GetObject("buttonOk.Enabled")));
            buttonOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonOk.FlatStyle")));
            buttonOk.Font = ((System.Drawing.Font)(resources.GetObject("buttonOk.Font")));
            helpProviderSyrofenForm.SetHelpKeyword(buttonOk, resources.GetString("buttonOk.HelpKeyword"));
            helpProviderSyrofenForm.SetHelpNavigator(buttonOk, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOk.HelpNavigator"))));
            helpProviderSyrofenForm.SetHelpString(buttonOk, resources.GetString("buttonOk.HelpString"));
            buttonOk.Image = ((System.Drawing.Image)(resources.GetObject("buttonOk.Image")));
            buttonOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOk.ImageAlign")));
            buttonOk.ImageIndex = ((int)(resources.GetObject("buttonOk.ImageIndex")));
            buttonOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonOk.ImeMode")));
            buttonOk.Location = ((System.Drawing.Point)(resources.GetObject("buttonOk.Location")));
            buttonOk.Name = "buttonOk";
            buttonOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonOk.RightToLeft")));
            helpProviderSyrofenForm.SetShowHelp(buttonOk, ((bool)(resources.GetObject("buttonOk.ShowHelp"))));
            buttonOk.Size = ((System.Drawing.Size)(resources.GetObject("buttonOk.Size")));
            buttonOk.TabIndex = ((int)(resources.GetObject("buttonOk.TabIndex")));
            buttonOk.Text = resources.GetString("buttonOk.Text");
            buttonOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOk.TextAlign")));
            buttonOk.Visible = ((bool)(resources.GetObject("buttonOk.Visible")));
            buttonOk.Click += new EventHandler(buttonOk_Click);
            //
            // buttonCancel
            //
            buttonCancel.AccessibleDescription = resources.GetString("buttonCancel.AccessibleDescription");
            buttonCancel.AccessibleName = resources.GetString("buttonCancel.AccessibleName");
            buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonCancel.Anchor")));
            buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonCancel.Dock")));
            buttonCancel.Enabled = ((bool)(resources.GetObject("buttonCancel.Enabled")));
            buttonCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonCancel.FlatStyle")));
            buttonCancel.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Font")));
            helpProviderSyrofenForm.SetHelpKeyword(buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
            helpProviderSyrofenForm.SetHelpNavigator(buttonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
            helpProviderSyrofenForm.SetHelpString(buttonCancel, resources.GetString("buttonCancel.HelpString"));
            buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
            buttonCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.ImageAlign")));
            buttonCancel.ImageIndex = ((int)(resources.GetObject("buttonCancel.ImageIndex")));
            buttonCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonCancel.ImeMode")));
            buttonCancel.Location = ((System.Drawing.Point)(resources.GetObject("buttonCancel.Location")));
            buttonCancel.Name = "buttonCancel";
            buttonCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonCancel.RightToLeft")));
            helpProviderSyrofenForm.SetShowHelp(buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            buttonCancel.Size = ((System.Drawing.Size)(resources.GetObject("buttonCancel.Size")));
            buttonCancel.TabIndex = ((int)(resources.GetObject("buttonCancel.TabIndex")));
            buttonCancel.Text = resources.GetString("buttonCancel.Text");
            buttonCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.TextAlign")));
            buttonCancel.Visible = ((bool)(resources.GetObject("buttonCancel.Visible")));
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            //
            // fieldDefinitionControlCategories
            //
            fieldDefinitionControlCategories.AccessibleDescription = resources.GetString("fieldDefinitionControlCategories.AccessibleDescription");
            fieldDefinitionControlCategories.AccessibleName = resources.GetString("fieldDefinitionControlCategories.AccessibleName");
            fieldDefinitionControlCategories.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fieldDefinitionControlCategories.Anchor")));
            fieldDefinitionControlCategories.AutoScroll = ((bool)(resources.GetObject("fieldDefinitionControlCategories.AutoScroll")));
            fieldDefinitionControlCategories.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlCategories.AutoScrollMargin")));
            fieldDefinitionControlCategories.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlCategories.AutoScrollMinSize")));
            fieldDefinitionControlCategories.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fieldDefinitionControlCategories.BackgroundImage")));
            fieldDefinitionControlCategories.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fieldDefinitionControlCategories.Dock")));
            fieldDefinitionControlCategories.Enabled = ((bool)(resources.GetObject("fieldDefinitionControlCategories.Enabled")));
            fieldDefinitionControlCategories.FieldDefinition = null;
            fieldDefinitionControlCategories.FieldDefinitionName = null;
            fieldDefinitionControlCategories.Font = ((System.Drawing.Font)(resources.GetObject("fieldDefinitionControlCategories.Font")));
            helpProviderSyrofenForm.SetHelpKeyword(fieldDefinitionControlCategories, resources.GetString("fieldDefinitionControlCategories.HelpKeyword"));
            helpProviderSyrofenForm.SetHelpNavigator(fieldDefinitionControlCategories, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("fieldDefinitionControlCategories.HelpNavigator"))));
            helpProviderSyrofenForm.SetHelpString(fieldDefinitionControlCategories, resources.GetString("fieldDefinitionControlCategories.HelpString"));
            fieldDefinitionControlCategories.HighReadOnlyColor = false;
            fieldDefinitionControlCategories.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fieldDefinitionControlCategories.ImeMode")));
            fieldDefinitionControlCategories.InputBackColor = System.Drawing.Color.Empty;
            fieldDefinitionControlCategories.Location = ((System.Drawing.Point)(resources.GetObject("fieldDefinitionControlCategories.Location")));
            fieldDefinitionControlCategories.Name = "fieldDefinitionControlCategories";
            fieldDefinitionControlCategories.OverrideExtraEditButton = false;
            fieldDefinitionControlCategories.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fieldDefinitionControlCategories.RightToLeft")));
            helpProviderSyrofenForm.SetShowHelp(fieldDefinitionControlCategories, ((bool)(resources.GetObject("fieldDefinitionControlCategories.ShowHelp"))));
            fieldDefinitionControlCategories.Size = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlCategories.Size")));
            fieldDefinitionControlCategories.StandardCheckBox = false;
            fieldDefinitionControlCategories.TabIndex = ((int)(resources.GetObject("fieldDefinitionControlCategories.TabIndex")));
            fieldDefinitionControlCategories.UnitsContextMenu = true;
            fieldDefinitionControlCategories.Visible = ((bool)(resources.GetObject("fieldDefinitionControlCategories.Visible")));
            //
            // CategorySelectorForm
            //
            AcceptButton = buttonOk;
            AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            AccessibleName = resources.GetString("$this.AccessibleName");
            AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            CancelButton = buttonCancel;
            ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            Controls.Add(fieldDefinitionControlCategories);
            Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            MaximizeBox = false;
            MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            MinimizeBox = false;
            MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            Name = "CategorySelectorForm";
            RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            ShowInTaskbar = false;
            StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            Text = resources.GetString("$this.Text");
            ResumeLayout(false);
        }
        #endregion

        #region SyrofenForm Implementation

        protected override void InitializeBindings()
        {
            // Binds the control to the category field. The ComboBox cast below assumes this
            // field's active input control is a ComboBox and throws InvalidCastException if it is
            // not.
            fieldDefinitionControlCategories.FieldDefinition = (IBindingFieldDefinition)CategorySelectorFormModel.CategorySelectorEditorModel.FieldDefinitionNamed(Domain.FieldNames.CategoryFieldName);
            RefreshBoundControls(this, EventArgs.Empty);

            //Set additional properties needed for proper display
            ((ComboBox)fieldDefinitionControlCategories.ActiveInputControl).DropDownWidth = 250;
            // Doubles the width and shifts the control 50 pixels left, so width 120 at left 100
            // becomes width 240 at left 50. The changes are relative, so running this method again
            // would widen and shift it again.
            fieldDefinitionControlCategories.ActiveInputControl.Width *= 2;
            fieldDefinitionControlCategories.ActiveInputControl.Left -= 50;
            // Raises the widened input control above any sibling it may now overlap.
            fieldDefinitionControlCategories.ActiveInputControl.BringToFront();
        }

        /// <summary>
        /// Subscribes to the field's ValueSet event. DisposeEvents must detach the same handler.
        /// </summary>
        protected override void InitializeEvents()
        {
            ((FieldDefinition)CategorySelectorFormModel.CategorySelectorEditorModel.FieldDefinitionNamed(Domain.FieldNames.CategoryFieldName)).ValueSet += new EventHandler(CategorySelectorForm_ValueSet);
        }

        protected override void InitializeText()
        {
            Text = Syrofen.Support.Support.TextManager.Current[Name];

            buttonOk.Text = Syrofen.Support.Support.TextManager.Current[buttonOk.Name];
            buttonCancel.Text = Syrofen.Support.Support.TextManager.Current[buttonCancel.Name];
        }

        protected override void InitializeVisually()
        {
        }

        /// <summary>
        /// Removing a freshly created delegate still detaches the handler, because delegates
        /// compare equal by target and method.
        /// </summary>
        protected override void DisposeEvents()
        {
            ((FieldDefinition)CategorySelectorFormModel.CategorySelectorEditorModel.FieldDefinitionNamed(Domain.FieldNames.CategoryFieldName)).ValueSet -= new EventHandler(CategorySelectorForm_ValueSet);
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlCategories.RefreshControls();
        }

        #endregion

        #region Private Properties

        private CategorySelectorFormModel CategorySelectorFormModel
        {
            // Throws InvalidCastException if the form was built with a model of another type.
            get { return (CategorySelectorFormModel)FormModel; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is resetting.
        /// </summary>
        /// <value><c>true</c> if this instance is resetting;
        /// <c>false</c> otherwise.</value>
        private bool IsResetting
        {
            get { return m_boolIsResetting; }
            set { m_boolIsResetting = value; }
        }

        #endregion

        #region Event Handlers

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            // Adds the combo text as a category before the commit, so the commit includes it. The
            // form model is confirmed only after both steps.
            CategorySelectorFormModel.AddCategory(((ComboBox)fieldDefinitionControlCategories.ActiveInputControl).Text);
            CategorySelectorFormModel.CategorySelectorEditorModel.Commit();

            FormModel.Ok();
            DialogResult = DialogResult.OK;
            // Close raises Closed, which ends the session opened in the constructor.
            Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Cancels the model before closing, so the session ends in a cancelled state.
            CategorySelectorFormModel.Cancel();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void CategorySelectorForm_ValueSet(object sender, System.EventArgs e)
        {
            // Captures the text before the model calls, which may change what the control shows.
            string text = fieldDefinitionControlCategories.ActiveInputControl.Text;

            CategorySelectorFormModel.AddCategory(text);
            CategorySelectorFormModel.SetCategory(text);

            // Writes the captured text back so the control shows what was typed, whatever the two
            // model calls did to it.
            fieldDefinitionControlCategories.ActiveInputControl.Text = text;
        }

		protected override void SyrofenForm_Closed(object sender, System.EventArgs e)
		{
            // Ends the session before the base handler runs its own close handling.
            CategorySelectorFormModel.End();

            base.SyrofenForm_Closed(sender, e);
        }

        #endregion
    }
}
