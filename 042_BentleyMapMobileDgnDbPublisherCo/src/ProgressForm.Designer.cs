namespace Bentley.Map.Mobile.DgnDbPublisher.Console
{
    partial class ProgressForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
            this.m_progressControl = new Bentley.Map.Mobile.DgnDbPublisher.Console.Progress();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // m_progressControl
            // 
            this.m_progressControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_progressControl.Location = new System.Drawing.Point(0, 0);
            this.m_progressControl.Name = "m_progressControl";
            this.m_progressControl.Size = new System.Drawing.Size(383, 135);
            this.m_progressControl.TabIndex = 0;
            this.m_progressControl.Load += new System.EventHandler(this.m_progressControl_Load);
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(383, 135);
            this.Controls.Add(this.m_progressControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ProgressForm";
            this.Text = "~Bentley Map Mobile Publisher";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressForm_FormClosing);
            this.ResumeLayout(false);
        }

        private Progress m_progressControl;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
    }
}
