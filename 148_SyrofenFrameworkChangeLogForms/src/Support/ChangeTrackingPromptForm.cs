/*
 * Builds a fixed dialog with three field controls, for the new-project default, the opened-project
 * default and the show-prompt flag. Each is bound by field name to the prompt editor model. The
 * title comes from the form model's label, and the button text from TextManager by control name.
 * OK validates the child controls, commits through the model and refreshes before closing. Cancel
 * leaves any undoing to the model's Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Forms.Support
{
    /// <summary>
    /// The default change-tracking options: whether to ask again, and whether new and opened
    /// projects track changes, do not, or ask. OK commits them to the user's options.
    /// </summary>
    public class ChangeTrackingPromptForm : SyrofenForm
    {
        public ChangeTrackingPromptForm(ChangeTrackingPromptFormModel aformModel)
            : base(aformModel)
        {
            InitializeComponent();
        }

        protected override void InitializeBindings()
        {
            ChangeTrackingPromptEditorModel editorModel = PromptFormModel.ChangeTrackingPromptEditorModel;
            // These field names must exist on ChangeTrackingPromptEditorModel. The casts expect
            // binding field definitions.
            fieldDefinitionControlNewProject.FieldDefinition = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed("DefaultChangeTrackingNewProject");
            fieldDefinitionControlOpenProject.FieldDefinition = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed("DefaultChangeTrackingOpenProject");
            fieldDefinitionControlShowPrompt.FieldDefinition = (IBindingFieldDefinition)editorModel.FieldDefinitionNamed("ShowChangeTrackingOptionsPrompt");
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlNewProject.RefreshControls();
            fieldDefinitionControlOpenProject.RefreshControls();
            fieldDefinitionControlShowPrompt.RefreshControls();
        }

        protected override void InitializeText()
        {
            Text = PromptFormModel.Label;
            buttonOk.Text = TextManager.Current[buttonOk.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
        }

        /// <summary>
        /// This holds only while FormModel is the ChangeTrackingPromptFormModel passed to the
        /// constructor. Any other model makes the cast throw InvalidCastException.
        /// </summary>
        private ChangeTrackingPromptFormModel PromptFormModel
        {
            get { return (ChangeTrackingPromptFormModel)FormModel; }
        }

        /// <summary>
        /// The controls' edits are taken before the commit, and the controls then show what was
        /// committed (the commit may turn the prompt off), so that closing writes nothing else back.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // This must come before the model's Ok. Otherwise an edit still held by the focused
            // control would miss the commit.
            ValidateChildren();
            DialogResult = DialogResult.OK;
            PromptFormModel.Ok();
            RefreshBoundControls(this, EventArgs.Empty);
            Close();
        }

        /// <summary>
        /// Escape lands here as well, through the form's CancelButton.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            PromptFormModel.Cancel();
            Close();
        }

        private void InitializeComponent()
        {
            fieldDefinitionControlNewProject = new FieldDefinitionControl();
            fieldDefinitionControlOpenProject = new FieldDefinitionControl();
            fieldDefinitionControlShowPrompt = new FieldDefinitionControl();
            buttonOk = new Button();
            buttonCancel = new Button();
            this.SuspendLayout();
            fieldDefinitionControlNewProject.Name = "fieldDefinitionControlNewProject";
            fieldDefinitionControlNewProject.Location = new Point(8, 8);
            fieldDefinitionControlNewProject.Size = new Size(400, 24);
            fieldDefinitionControlOpenProject.Name = "fieldDefinitionControlOpenProject";
            fieldDefinitionControlOpenProject.Location = new Point(8, 40);
            fieldDefinitionControlOpenProject.Size = new Size(400, 24);
            fieldDefinitionControlShowPrompt.Name = "fieldDefinitionControlShowPrompt";
            fieldDefinitionControlShowPrompt.Location = new Point(8, 72);
            fieldDefinitionControlShowPrompt.Size = new Size(400, 24);
            buttonOk.Name = "buttonOk";
            buttonOk.Location = new Point(252, 108);
            buttonOk.Size = new Size(75, 23);
            buttonOk.Click += new EventHandler(buttonOk_Click);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(333, 108);
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
            this.ClientSize = new Size(416, 140);
            this.Controls.Add(buttonCancel);
            this.Controls.Add(buttonOk);
            this.Controls.Add(fieldDefinitionControlShowPrompt);
            this.Controls.Add(fieldDefinitionControlOpenProject);
            this.Controls.Add(fieldDefinitionControlNewProject);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeTrackingPromptForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// These are private because no subclass rearranges this dialog, unlike the lock form's
        /// controls.
        /// </summary>
        private Button buttonOk;
        private Button buttonCancel;
        private FieldDefinitionControl fieldDefinitionControlNewProject;
        private FieldDefinitionControl fieldDefinitionControlOpenProject;
        private FieldDefinitionControl fieldDefinitionControlShowPrompt;
    }
}
