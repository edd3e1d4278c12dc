// Stand-in for the maker's commit message dialog: the text that describes a commit to the design
// history, and whether it is a major change.
using System.Windows.Forms;

namespace Bentley.DesignSync
{
    public class CommitMessage : Form
    {
        private readonly TextBox m_messageTextBox;
        private readonly CheckBox m_majorChangeCheckBox;

        public CommitMessage()
        {
            Text = "Commit Changes";
            ClientSize = new System.Drawing.Size(420, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            var label = new Label { Text = "Describe the changes:", Left = 12, Top = 12, AutoSize = true };
            m_messageTextBox = new TextBox { Name = "messageTextBox", Multiline = true, Left = 12, Top = 32, Width = 396, Height = 100 };
            m_majorChangeCheckBox = new CheckBox { Name = "majorChangeCheckBox", Text = "Major change", Left = 12, Top = 140, AutoSize = true };
            var okButton = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK, Left = 252, Top = 166, Width = 75 };
            var cancelButton = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 333, Top = 166, Width = 75 };
            Controls.AddRange(new Control[] { label, m_messageTextBox, m_majorChangeCheckBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public string CommitMessageText
        {
            get { return m_messageTextBox.Text; }
        }

        public bool IsMajorChange
        {
            get { return m_majorChangeCheckBox.Checked; }
        }
    }
}
