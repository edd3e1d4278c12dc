using System;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.ScenarioComparison.Application;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.Forms
{
    /// <summary>
    /// The comparison's user options in a property grid; OK commits them (the difference colour
    /// goes to the global user options), Cancel leaves them.
    /// </summary>
    public class ComparisonOptionsForm : SyrofenForm
    {
        private readonly PropertyGridControl propertyGridControl = new PropertyGridControl();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();
        private readonly Button buttonHelp = new Button();

        public ComparisonOptionsForm(ScenarioComparisonUserOptionsFormModel formModel)
            : base(formModel)
        {
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(360, 240);

            propertyGridControl.SetBounds(8, 8, 344, 188);
            propertyGridControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(propertyGridControl);

            int left = 107;
            foreach (Button button in new Button[] { buttonOK, buttonCancel, buttonHelp })
            {
                button.SetBounds(left, 206, 75, 24);
                button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                Controls.Add(button);
                left += 83;
            }
            buttonOK.Click += new EventHandler(HandleOKClick);
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        protected override void InitializeBindings()
        {
            propertyGridControl.ElementEditorModel = ((ScenarioComparisonUserOptionsFormModel)FormModel).ScenarioComparisonUserOptionsEditorModel;
            InitializeHelpEx(buttonHelp, FormModel.HelpId);
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current["tooltipOptions"];
            buttonOK.Text = TextManager.Current["buttonOK"];
            buttonCancel.Text = TextManager.Current["buttonCancel"];
            buttonHelp.Text = TextManager.Current["buttonHelp"];
        }

        private void HandleOKClick(object sender, EventArgs e)
        {
            ((ScenarioComparisonUserOptionsFormModel)FormModel).ScenarioComparisonUserOptionsEditorModel.Commit();
            DialogResult = DialogResult.OK;
        }
    }
}
