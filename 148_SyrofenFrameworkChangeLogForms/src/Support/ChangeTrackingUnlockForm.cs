using System.Drawing;

using Syrofen.Framework.Application;

namespace Syrofen.Framework.ChangeLog.Forms.Support
{
    /// <summary>
    /// Unlocks change tracking: the password is entered once and checked by the form model
    /// against the stored hash; a wrong one keeps the form open with the model's message.
    /// </summary>
    public class ChangeTrackingUnlockForm : ChangeTrackingLockForm
    {
        public ChangeTrackingUnlockForm(ChangeTrackingPasswordFormModel aformModel)
            : base(aformModel)
        {
            fieldDefinitionControlPasswordFirst.Visible = false;
            fieldDefinitionControlPasswordSecond.Location = new Point(8, 8);
            buttonOk.Location = new Point(172, 44);
            buttonCancel.Location = new Point(253, 44);
            ClientSize = new Size(336, 76);
        }

        protected override void InitializeBindings()
        {
            fieldDefinitionControlPasswordSecond.FieldDefinition = (Syrofen.Framework.Adapting.IBindingFieldDefinition)PasswordFormModel.ChangeTrackingLockEditorModel.FieldDefinitionNamed("PasswordEntrySecond");
        }

        protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
        {
            fieldDefinitionControlPasswordSecond.RefreshControls();
        }
    }
}
