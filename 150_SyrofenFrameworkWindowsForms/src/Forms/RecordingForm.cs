namespace Syrofen.Framework.Windows.Forms.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Syrofen.Framework.Application;
    using Syrofen.Support.Support;

    /// <summary>
    /// The small window shown while a screen capture records (the animation drives the frames).
    /// Stop ends the capture and closes the window; closing it any other way leaves the ending
    /// to the screen-capture window, which listens for FormClosed.
    /// </summary>
    public class RecordingForm : Form
    {
        private readonly ScreenCaptureFormModel m_formModel;
        private readonly Label m_label;
        private readonly Button m_buttonStop;

        public RecordingForm(ScreenCaptureFormModel formModel)
        {
            m_formModel = formModel;
            Text = TextManager.Current["recordingFormTitle"];
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            TopMost = true;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(220, 40);
            m_label = new Label { Text = TextManager.Current["recordingFormRecording"], Location = new Point(8, 12), AutoSize = true, ForeColor = Color.DarkRed };
            m_buttonStop = new Button { Text = TextManager.Current["recordingFormStop"], Location = new Point(136, 8), Size = new Size(75, 24) };
            m_buttonStop.Click += HandleStopClick;
            Controls.Add(m_label);
            Controls.Add(m_buttonStop);
        }

        private void HandleStopClick(object sender, EventArgs e)
        {
            if (m_formModel != null && m_formModel.IsCapturing)
            {
                m_formModel.StopCapture();
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
