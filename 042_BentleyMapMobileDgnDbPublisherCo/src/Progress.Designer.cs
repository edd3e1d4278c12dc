namespace Bentley.Map.Mobile.DgnDbPublisher.Console
{
    partial class Progress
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
            this.m_stepProgress = new System.Windows.Forms.Label();
            this.m_taskProgress = new System.Windows.Forms.Label();
            this.m_progressBar = new System.Windows.Forms.ProgressBar();
            this.m_progressButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_stepProgress
            // 
            this.m_stepProgress.AutoSize = true;
            this.m_stepProgress.Location = new System.Drawing.Point(17, 18);
            this.m_stepProgress.Name = "m_stepProgress";
            this.m_stepProgress.Size = new System.Drawing.Size(0, 13);
            this.m_stepProgress.TabIndex = 0;
            // 
            // m_taskProgress
            // 
            this.m_taskProgress.AutoSize = true;
            this.m_taskProgress.Location = new System.Drawing.Point(17, 48);
            this.m_taskProgress.Name = "m_taskProgress";
            this.m_taskProgress.Size = new System.Drawing.Size(0, 13);
            this.m_taskProgress.TabIndex = 1;
            // 
            // m_progressBar
            // 
            this.m_progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_progressBar.Location = new System.Drawing.Point(3, 79);
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(328, 23);
            this.m_progressBar.TabIndex = 2;
            // 
            // m_progressButton
            // 
            this.m_progressButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_progressButton.Location = new System.Drawing.Point(256, 108);
            this.m_progressButton.Name = "m_progressButton";
            this.m_progressButton.Size = new System.Drawing.Size(75, 23);
            this.m_progressButton.TabIndex = 3;
            this.m_progressButton.Text = "~Cancel";
            this.m_progressButton.UseVisualStyleBackColor = true;
            this.m_progressButton.Click += new System.EventHandler(this.m_progressButton_Click);
            // 
            // Progress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_progressButton);
            this.Controls.Add(this.m_progressBar);
            this.Controls.Add(this.m_taskProgress);
            this.Controls.Add(this.m_stepProgress);
            this.Name = "Progress";
            this.Size = new System.Drawing.Size(334, 134);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label m_stepProgress;
        private System.Windows.Forms.Label m_taskProgress;
        private System.Windows.Forms.ProgressBar m_progressBar;
        private System.Windows.Forms.Button m_progressButton;
    }
}
