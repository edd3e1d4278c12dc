/*
 * Shows a task line, a subtask line, a percentage bar and a cancel button; its methods touch the
 * controls directly, so they must run on the UI thread, which ProgressForm's wrappers ensure.
 */
using System;
using System.Windows.Forms;

using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.DgnDbPublisher.Console
{
    public partial class Progress : UserControl
    {
        public Progress()
        {
            InitializeComponent();

            m_progressButton.Text = Res.Cancel;
        }

        public void UpdateTask(string task)
        {
            m_stepProgress.Text = task;
            // A new task clears the previous task's subtask text.
            m_taskProgress.Text = "";
        }

        public void UpdateSubtask(string subtask)
        {
            m_taskProgress.Text = subtask;
        }

        public void UpdatePercents(double percentsCompleted)
        {
            if (double.IsNaN(percentsCompleted))
            {
                return;
            }

            // Rounds up, so 42.1 shows as 43; ProgressBar.Value throws for values outside its 0 to
            // 100 default range.
            int percentagesCompleted = (int)Math.Ceiling(percentsCompleted);
            m_progressBar.Value = percentagesCompleted;
        }

        private void m_progressButton_Click(object sender, EventArgs e)
        {
            this.FindForm().Close();
        }
    }
}
