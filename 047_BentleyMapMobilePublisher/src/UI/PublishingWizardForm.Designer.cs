namespace Bentley.Map.Mobile.Publisher.UI
{
    partial class PublishingWizardForm
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the Code Editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_publishToPersonalShareCheck = new System.Windows.Forms.CheckBox();
            this.m_buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_buttonsPanel
            // 
            this.m_buttonsPanel.Controls.Add(this.m_publishToPersonalShareCheck);
            this.m_buttonsPanel.Location = new System.Drawing.Point(211, 439);
            this.m_buttonsPanel.Size = new System.Drawing.Size(494, 28);
            this.m_buttonsPanel.Controls.SetChildIndex(this.m_publishToPersonalShareCheck, 0);
            // 
            // m_contentPanel
            // 
            this.m_contentPanel.Size = new System.Drawing.Size(494, 364);
            // 
            // m_publishToPersonalShareCheck
            // 
            this.m_publishToPersonalShareCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_publishToPersonalShareCheck.AutoSize = true;
            this.m_publishToPersonalShareCheck.Location = new System.Drawing.Point(158, 7);
            this.m_publishToPersonalShareCheck.Name = "m_publishToPersonalShareCheck";
            this.m_publishToPersonalShareCheck.Size = new System.Drawing.Size(147, 17);
            this.m_publishToPersonalShareCheck.TabIndex = 5;
            this.m_publishToPersonalShareCheck.Text = "Publish to Personal Share";
            this.m_publishToPersonalShareCheck.CheckedChanged += new System.EventHandler(this.m_publishToPersonalShareCheck_CheckedChanged);
            this.m_publishToPersonalShareCheck.UseVisualStyleBackColor = true;
            // 
            // PublishingWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(705, 467);
            this.Name = "PublishingWizardForm";
            this.Text = "ImportWizardForm";
            this.WizardTitle = "ImportWizardForm";
            this.m_buttonsPanel.ResumeLayout(false);
            this.m_buttonsPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.CheckBox m_publishToPersonalShareCheck;
        #endregion
    }
}
