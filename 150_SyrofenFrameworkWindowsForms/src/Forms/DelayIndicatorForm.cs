namespace Syrofen.Framework.Windows.Forms.Forms
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Small borderless "please wait" window showing a message and an optional progress bar
    /// (hidden until the caller makes <see cref="progressBar"/> visible).
    /// </summary>
    public class DelayIndicatorForm : Form
    {
        /// <summary>Progress bar the caller drives; hidden by default.</summary>
        public ProgressBar progressBar;
        private readonly Label m_labelMessage;

        public DelayIndicatorForm() : this(string.Empty)
        {
        }

        public DelayIndicatorForm(string message)
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 72);
            Text = string.Empty;
            m_labelMessage = new Label { Text = message, Location = new Point(12, 10), Size = new Size(296, 24), TextAlign = ContentAlignment.MiddleCenter };
            progressBar = new ProgressBar { Location = new Point(12, 40), Size = new Size(296, 18), Visible = false };
            Controls.Add(m_labelMessage);
            Controls.Add(progressBar);
        }

        /// <summary>The message shown above the progress bar.</summary>
        public string Message
        {
            get { return m_labelMessage.Text; }
            set { m_labelMessage.Text = value; }
        }
    }
}
