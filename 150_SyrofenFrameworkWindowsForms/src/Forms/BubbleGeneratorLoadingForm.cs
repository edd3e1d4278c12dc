namespace Syrofen.Framework.Windows.Forms.Forms
{
    using System.Drawing;
    using System.Windows.Forms;
    using Syrofen.Support.Support;

    /// <summary>
    /// Shown while the bubble animation is generated; afterwards it tells where the animation
    /// was saved (in a read-only text box the user can copy from) and can be closed.
    /// </summary>
    public class BubbleGeneratorLoadingForm : Form
    {
        private readonly TextBox m_textBox;
        private readonly Button m_buttonClose;

        public BubbleGeneratorLoadingForm()
        {
            Text = TextManager.Current["BubbleGeneratorLoadingFormText"];
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 90);
            m_textBox = new TextBox
            {
                Location = new Point(12, 12), Size = new Size(396, 40), Multiline = true, ReadOnly = true,
                Enabled = false, Text = TextManager.Current["BubbleGeneratorLoadingText"],
            };
            m_buttonClose = new Button { Text = "Close", Location = new Point(333, 58), Size = new Size(75, 24), Enabled = false, DialogResult = DialogResult.OK };
            m_buttonClose.Click += (s, e) => Close();
            Controls.Add(m_textBox);
            Controls.Add(m_buttonClose);
        }

        /// <summary>Lets the user select the text and close the window, once generation is done.</summary>
        public void EnableTextBox()
        {
            m_textBox.Enabled = true;
            m_buttonClose.Enabled = true;
        }

        public void setText(string text)
        {
            m_textBox.Text = text;
        }
    }
}
