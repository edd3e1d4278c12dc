namespace Syrofen.Framework.Windows.Forms.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Syrofen.Framework.Application;

    /// <summary>
    /// Plays back a captured video frame by frame (play, stop, step, loop) and saves it. The
    /// frames come from the <see cref="PlaybackFormModel"/>.
    /// </summary>
    public class PlaybackForm : SyrofenForm
    {
        private readonly PictureBox m_picture;
        private readonly TrackBar m_trackBar;
        private readonly Button m_buttonPlay;
        private readonly Button m_buttonStop;
        private readonly Button m_buttonSave;
        private readonly CheckBox m_checkLoop;
        private readonly Timer m_timer;
        private int m_frame;

        public PlaybackForm(PlaybackFormModel formModel)
        {
            Text = "Playback";
            ClientSize = new Size(640, 520);
            StartPosition = FormStartPosition.CenterParent;
            m_picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.Black };
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 72 };
            m_trackBar = new TrackBar { Dock = DockStyle.Top, Minimum = 0, Maximum = 0, TickStyle = TickStyle.None };
            m_buttonPlay = new Button { Text = "Play", Location = new Point(8, 40), Size = new Size(75, 24) };
            m_buttonStop = new Button { Text = "Stop", Location = new Point(88, 40), Size = new Size(75, 24) };
            m_checkLoop = new CheckBox { Text = "Loop", Location = new Point(172, 42), AutoSize = true };
            m_buttonSave = new Button { Text = "Save...", Location = new Point(556, 40), Size = new Size(75, 24), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            bottom.Controls.Add(m_trackBar);
            bottom.Controls.Add(m_buttonPlay);
            bottom.Controls.Add(m_buttonStop);
            bottom.Controls.Add(m_checkLoop);
            bottom.Controls.Add(m_buttonSave);
            Controls.Add(m_picture);
            Controls.Add(bottom);
            m_timer = new Timer { Interval = 100 };
            m_timer.Tick += HandleTick;
            m_buttonPlay.Click += (s, e) => m_timer.Start();
            m_buttonStop.Click += (s, e) => m_timer.Stop();
            m_trackBar.ValueChanged += (s, e) => ShowFrame(m_trackBar.Value);
            m_checkLoop.CheckedChanged += (s, e) => { if (PlaybackFormModel != null) PlaybackFormModel.Loop = m_checkLoop.Checked; };
            m_buttonSave.Click += HandleSaveClick;
            if (formModel != null)
            {
                SetFormModel(formModel);
            }
        }

        protected PlaybackFormModel PlaybackFormModel
        {
            get { return FormModel as PlaybackFormModel; }
        }

        protected override void InitializeVisually()
        {
            base.InitializeVisually();
            if (PlaybackFormModel == null)
            {
                return;
            }
            try
            {
                PlaybackFormModel.InitializeVideo();
            }
            catch (Exception exception)
            {
                ShowWarning(exception.Message);
            }
            m_trackBar.Maximum = Math.Max(0, PlaybackFormModel.FrameCount - 1);
            m_checkLoop.Checked = PlaybackFormModel.Loop;
            ShowFrame(0);
        }

        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            m_timer.Stop();
            if (PlaybackFormModel != null)
            {
                PlaybackFormModel.HandleClosing();
            }
            base.SyrofenForm_Closing(sender, e);
        }

        private void ShowFrame(int frame)
        {
            m_frame = frame;
            m_picture.Image = PlaybackFormModel == null ? null : PlaybackFormModel.GetFrame(frame);
            if (m_trackBar.Value != frame && frame <= m_trackBar.Maximum)
            {
                m_trackBar.Value = frame;
            }
        }

        private void HandleTick(object sender, EventArgs e)
        {
            int count = PlaybackFormModel == null ? 0 : PlaybackFormModel.FrameCount;
            if (count == 0)
            {
                m_timer.Stop();
                return;
            }
            int next = m_frame + 1;
            if (next >= count)
            {
                if (!m_checkLoop.Checked)
                {
                    m_timer.Stop();
                    return;
                }
                next = 0;
            }
            ShowFrame(next);
        }

        private void HandleSaveClick(object sender, EventArgs e)
        {
            if (PlaybackFormModel == null)
            {
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "AVI (*.avi)|*.avi", FileName = PlaybackFormModel.GenerateFileName() })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    PlaybackFormModel.SaveTemporaryVideo(dialog.FileName);
                    PlaybackFormModel.SetDirtyFalse();
                }
            }
        }
    }
}
