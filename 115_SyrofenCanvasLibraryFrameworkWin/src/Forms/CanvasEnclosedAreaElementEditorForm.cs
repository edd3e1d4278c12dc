/*
 * Shows one bound field, the area, with a single OK button in a fixed-size dialog laid out in the
 * constructor. The field's binding comes from the form model's editor model by field name, and
 * refreshing the bound controls refreshes just that field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms
{
    /// <summary>
    /// Shows the area enclosed by a closed line primitive of a profile canvas (202's profile canvas
    /// manager opens it from the line's context menu). The area field of the editor model is read
    /// only, so the dialog only displays it.
    /// </summary>
    public class CanvasEnclosedAreaElementEditorForm : SyrofenForm
    {
        private readonly FieldDefinitionControl fieldDefinitionControlArea = new FieldDefinitionControl { Location = new Point(12, 12), Size = new Size(260, 22), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        /// <summary>
        /// With DialogResult set to OK, the button closes a modal dialog with OK without a click
        /// handler.
        /// </summary>
        private readonly Button buttonOK = new Button { DialogResult = DialogResult.OK, Location = new Point(197, 44), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };

        public CanvasEnclosedAreaElementEditorForm(CanvasEnclosedAreaElementEditorFormModel formModel)
            : base(formModel)
        {
            ClientSize = new Size(284, 76);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.AddRange(new Control[] { fieldDefinitionControlArea, buttonOK });
            AcceptButton = buttonOK;
            // The one button is both accept and cancel, so Enter and Escape each close the dialog
            // through it.
            CancelButton = buttonOK;
        }

        private CanvasEnclosedAreaElementEditorFormModel EnclosedAreaFormModel
        {
            get { return (CanvasEnclosedAreaElementEditorFormModel)FormModel; }
        }

        protected override void InitializeBindings()
        {
            // The field is looked up by the name Area on the editor model, so that name must match
            // the model's field definition.
            fieldDefinitionControlArea.FieldDefinition = EnclosedAreaFormModel.EditorModel.BindingFieldDefinitionNamed("Area");
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current["AreaLabel"];
            buttonOK.Text = TextManager.Current["buttonOK"];
        }

        protected override void RefreshBoundControls(object sender, EventArgs e)
        {
            // Only the area control needs refreshing, as it is the one bound control.
            fieldDefinitionControlArea.RefreshControls();
        }
    }
}
