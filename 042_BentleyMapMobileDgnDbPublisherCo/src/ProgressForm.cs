/*
 * Hosts the Progress control and lets work on another thread report task, subtask and percentage,
 * or close the window, by marshalling each call onto the UI thread with Invoke. Closing the window
 * in any way, including the control's cancel button, raises Canceled unless WorkDone is already
 * true, so finished work should set WorkDone before calling FormClose.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Bentley.Map.Mobile.DgnDbPublisher.Console
{
    public partial class ProgressForm : Form
    {
        public ProgressForm()
        {
            InitializeComponent();

            Text = Bentley.Map.Mobile.DgnDbPublisher.Console.Res.Progress_title;
        }

        public Progress GetProgressReporter()
        {
            // The returned control does no thread marshalling itself, so it should only be called
            // on the UI thread.
            return m_progressControl;
        }

        public Action Canceled;

        public bool WorkDone = false;
        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A FormClose after finished work with WorkDone still false is reported as a
            // cancellation.
            if (!this.WorkDone && this.Canceled != null)
                this.Canceled();
        }

        public void UpdateTask(string task)
        {
            // Off the UI thread the method re-invokes itself through Invoke, which blocks the
            // caller until the UI thread has run the update.
            if (m_progressControl.InvokeRequired)
            {
                SetTaskCallback setTaskCallback = new SetTaskCallback(UpdateTask);
                Invoke(setTaskCallback, new object[] { task });
            }
            else
                m_progressControl.UpdateTask(task);
        }

        private delegate void CloseFormCallback();

        public void FormClose()
        {
            if (m_progressControl.InvokeRequired)
            {
                CloseFormCallback callback = new CloseFormCallback(FormClose);
                Invoke(callback);
            }
            else
                this.Close();
        }

        public void UpdateSubtask(string task)
        {
            if (m_progressControl.InvokeRequired)
            {
                SetTaskCallback setSubtaskCallback = new SetTaskCallback(UpdateSubtask);
                Invoke(setSubtaskCallback, new object[] { task });
            }
            else
                m_progressControl.UpdateSubtask(task);
        }

        public void UpdatePercents(double percentage)
        {
            if (m_progressControl.InvokeRequired)
            {
                SetPercentCallback setPercentageCallback = new SetPercentCallback(UpdatePercents);
                Invoke(setPercentageCallback, new object[] { percentage });
            }
            else
                m_progressControl.UpdatePercents(percentage);
        }

        private void m_progressControl_Load(object sender, EventArgs e)
        {

        }

        private delegate void SetTaskCallback(string task);
        private delegate void SetPercentCallback(double percent);

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }
    }
}
