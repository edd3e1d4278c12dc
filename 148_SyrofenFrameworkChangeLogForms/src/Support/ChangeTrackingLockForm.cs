/*
 * Builds a fixed dialog with two masked password fields, each bound by field name to the lock
 * editor model, plus OK and Cancel buttons. The button text is looked up in TextManager by control
 * name, and the title comes from the form model's label. OK hands checking to the form model and
 * calls the model's Ok only when that passes. The unlock form derives from this one and reuses its
 * protected controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Forms.Support
{
    /// <summary>
    /// Locks change tracking with a password, entered twice. OK checks the entries through the
    /// form model (they must match) and keeps the form open with the model's message when they
    /// fail; otherwise the model stores the password's hash and marks the project locked.
    /// </summary>
    public class ChangeTrackingLockForm : SyrofenForm
    {
        public ChangeTrackingLockForm(ChangeTrackingPasswordFormModel aformModel)
            : base(aformModel)
        {
            InitializeComponent();
        }

        protected override void InitializeBindings()
        {
            // The names must match fields of ChangeTrackingLockEditorModel, and the cast expects a
            // binding field definition for each of them.
            fieldDefinitionControlPasswordFirst.FieldDefinition = (IBindingFieldDefinition)PasswordFormModel.ChangeTrackingLockEditorModel.FieldDefinitionNamed("PasswordEntryFirst");
            fieldDefinitionControlPasswordSecond.FieldDefinition = (IBindingFieldDefinition)PasswordFormModel.ChangeTrackingLockEditorModel.FieldDefinitionNamed("PasswordEntrySecond");
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlPasswordFirst.RefreshControls();
            fieldDefinitionControlPasswordSecond.RefreshControls();
        }

        protected override void InitializeText()
        {
            Text = FormModel.Label;
            buttonOk.Text = TextManager.Current[buttonOk.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
        }

        protected ChangeTrackingPasswordFormModel PasswordFormModel
        {
            get { return (ChangeTrackingPasswordFormModel)FormModel; }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // A null message means both entries passed. Any other string is shown, and the dialog
            // stays open for another try.
            string message = PasswordFormModel.Validate();
            if (message != null)
            {
                ShowWarning(message);
                return;
            }

            DialogResult = DialogResult.OK;
            PasswordFormModel.Ok();
            Close();
        }

        /// <summary>
        /// Escape also reaches this handler, because the form's CancelButton is this button, so the
        /// model's Cancel runs for either way of cancelling.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            PasswordFormModel.Cancel();
            Close();
        }

        private void InitializeComponent()
        {
            fieldDefinitionControlPasswordFirst = new FieldDefinitionControl();
            fieldDefinitionControlPasswordSecond = new FieldDefinitionControl();
            buttonOk = new Button();
            buttonCancel = new Button();
            this.SuspendLayout();
            fieldDefinitionControlPasswordFirst.Name = "fieldDefinitionControlPasswordFirst";
            fieldDefinitionControlPasswordFirst.Location = new Point(8, 8);
            fieldDefinitionControlPasswordFirst.Size = new Size(320, 24);
            fieldDefinitionControlPasswordFirst.UseMask = true;
            fieldDefinitionControlPasswordSecond.Name = "fieldDefinitionControlPasswordSecond";
            fieldDefinitionControlPasswordSecond.Location = new Point(8, 40);
            fieldDefinitionControlPasswordSecond.Size = new Size(320, 24);
            fieldDefinitionControlPasswordSecond.UseMask = true;
            buttonOk.Name = "buttonOk";
            buttonOk.Location = new Point(172, 76);
            buttonOk.Size = new Size(75, 23);
            buttonOk.Click += new EventHandler(buttonOk_Click);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(253, 76);
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
            this.ClientSize = new Size(336, 108);
            this.Controls.Add(buttonCancel);
            this.Controls.Add(buttonOk);
            this.Controls.Add(fieldDefinitionControlPasswordSecond);
            this.Controls.Add(fieldDefinitionControlPasswordFirst);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeTrackingLockForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// These are protected so that ChangeTrackingUnlockForm can hide the first field, move the
        /// rest and bind only the second.
        /// </summary>
        protected Button buttonOk;
        protected Button buttonCancel;
        protected FieldDefinitionControl fieldDefinitionControlPasswordFirst;
        protected FieldDefinitionControl fieldDefinitionControlPasswordSecond;
    }
}
