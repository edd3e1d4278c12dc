namespace Bentley.Map.Mobile.Publisher.UI.Wizard
{
    partial class WizardForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel m_headerPanel;
        private System.Windows.Forms.Panel m_stepsPanel;
        protected System.Windows.Forms.Panel m_buttonsPanel;
        private System.Windows.Forms.FlowLayoutPanel m_buttonLayoutPanel;
        private System.Windows.Forms.Button m_backButton;
        private System.Windows.Forms.Button m_nextButton;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Button m_finishButton;
        private WizardProgressPane m_progressPane;
        private WizardHeader m_wizardHeader;
        protected System.Windows.Forms.Panel m_contentPanel;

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
            this.m_headerPanel = new System.Windows.Forms.Panel();
            this.m_wizardHeader = new Bentley.Map.Mobile.Publisher.UI.Wizard.WizardHeader();
            this.m_stepsPanel = new System.Windows.Forms.Panel();
            this.m_progressPane = new Bentley.Map.Mobile.Publisher.UI.Wizard.WizardProgressPane();
            this.m_buttonsPanel = new System.Windows.Forms.Panel();
            this.m_backButton = new System.Windows.Forms.Button();
            this.m_buttonLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_nextButton = new System.Windows.Forms.Button();
            this.m_finishButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_contentPanel = new System.Windows.Forms.Panel();
            this.m_headerPanel.SuspendLayout();
            this.m_stepsPanel.SuspendLayout();
            this.m_buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_headerPanel
            // 
            this.m_headerPanel.BackColor = System.Drawing.SystemColors.Control;
            this.m_headerPanel.Controls.Add(this.m_wizardHeader);
            this.m_headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_headerPanel.Location = new System.Drawing.Point(0, 0);
            this.m_headerPanel.Name = "m_headerPanel";
            this.m_headerPanel.Size = new System.Drawing.Size(696, 75);
            this.m_headerPanel.TabIndex = 0;
            // 
            // m_wizardHeader
            // 
            this.m_wizardHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_wizardHeader.HeaderDescription = "~Description";
            this.m_wizardHeader.HeaderTitle = "~Title";
            this.m_wizardHeader.Location = new System.Drawing.Point(0, 0);
            this.m_wizardHeader.Margin = new System.Windows.Forms.Padding(0);
            this.m_wizardHeader.Name = "m_wizardHeader";
            this.m_wizardHeader.Size = new System.Drawing.Size(696, 75);
            this.m_wizardHeader.TabIndex = 0;
            // 
            // m_stepsPanel
            // 
            this.m_stepsPanel.BackColor = System.Drawing.SystemColors.Control;
            this.m_stepsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_stepsPanel.Controls.Add(this.m_progressPane);
            this.m_stepsPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_stepsPanel.Location = new System.Drawing.Point(0, 75);
            this.m_stepsPanel.Name = "m_stepsPanel";
            this.m_stepsPanel.Size = new System.Drawing.Size(211, 420);
            this.m_stepsPanel.TabIndex = 1;
            // 
            // m_progressPane
            // 
            this.m_progressPane.AutoScroll = true;
            this.m_progressPane.BackColor = System.Drawing.Color.White;
            this.m_progressPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_progressPane.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_progressPane.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_progressPane.Location = new System.Drawing.Point(0, 0);
            this.m_progressPane.Margin = new System.Windows.Forms.Padding(4);
            this.m_progressPane.Name = "m_progressPane";
            this.m_progressPane.Size = new System.Drawing.Size(209, 418);
            this.m_progressPane.TabIndex = 0;
            // 
            // m_buttonsPanel
            // 
            this.m_buttonsPanel.Controls.Add(this.m_backButton);
            this.m_buttonsPanel.Controls.Add(this.m_buttonLayoutPanel);
            this.m_buttonsPanel.Controls.Add(this.m_nextButton);
            this.m_buttonsPanel.Controls.Add(this.m_finishButton);
            this.m_buttonsPanel.Controls.Add(this.m_cancelButton);
            this.m_buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_buttonsPanel.Location = new System.Drawing.Point(211, 467);
            this.m_buttonsPanel.Name = "m_buttonsPanel";
            this.m_buttonsPanel.Size = new System.Drawing.Size(485, 28);
            this.m_buttonsPanel.TabIndex = 0;
            // 
            // m_backButton
            // 
            this.m_backButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_backButton.AutoSize = true;
            this.m_backButton.Location = new System.Drawing.Point(138, 3);
            this.m_backButton.Margin = new System.Windows.Forms.Padding(0);
            this.m_backButton.Name = "m_backButton";
            this.m_backButton.Size = new System.Drawing.Size(80, 23);
            this.m_backButton.TabIndex = 1;
            this.m_backButton.Text = "~< &Back";
            this.m_backButton.UseVisualStyleBackColor = true;
            this.m_backButton.Visible = false;
            this.m_backButton.Click += new System.EventHandler(this.BackButtonClick);
            // 
            // m_buttonLayoutPanel
            // 
            this.m_buttonLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_buttonLayoutPanel.AutoSize = true;
            this.m_buttonLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_buttonLayoutPanel.Location = new System.Drawing.Point(473, 16);
            this.m_buttonLayoutPanel.Name = "m_buttonLayoutPanel";
            this.m_buttonLayoutPanel.Size = new System.Drawing.Size(0, 0);
            this.m_buttonLayoutPanel.TabIndex = 0;
            // 
            // m_nextButton
            // 
            this.m_nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_nextButton.AutoSize = true;
            this.m_nextButton.Location = new System.Drawing.Point(223, 3);
            this.m_nextButton.Margin = new System.Windows.Forms.Padding(0);
            this.m_nextButton.Name = "m_nextButton";
            this.m_nextButton.Size = new System.Drawing.Size(80, 23);
            this.m_nextButton.TabIndex = 2;
            this.m_nextButton.Text = "~ &Next >";
            this.m_nextButton.UseVisualStyleBackColor = true;
            this.m_nextButton.Click += new System.EventHandler(this.NextButtonClick);
            // 
            // m_finishButton
            // 
            this.m_finishButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_finishButton.AutoSize = true;
            this.m_finishButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_finishButton.Location = new System.Drawing.Point(308, 3);
            this.m_finishButton.Margin = new System.Windows.Forms.Padding(0);
            this.m_finishButton.Name = "m_finishButton";
            this.m_finishButton.Size = new System.Drawing.Size(80, 23);
            this.m_finishButton.TabIndex = 3;
            this.m_finishButton.Text = "~ &Finish";
            this.m_finishButton.UseVisualStyleBackColor = true;
            this.m_finishButton.Visible = false;
            this.m_finishButton.Click += new System.EventHandler(this.FinishButtonClick);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancelButton.AutoSize = true;
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(393, 3);
            this.m_cancelButton.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(80, 23);
            this.m_cancelButton.TabIndex = 4;
            this.m_cancelButton.Text = "~&Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            this.m_cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // m_contentPanel
            // 
            this.m_contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_contentPanel.Location = new System.Drawing.Point(211, 75);
            this.m_contentPanel.Margin = new System.Windows.Forms.Padding(20);
            this.m_contentPanel.Name = "m_contentPanel";
            this.m_contentPanel.Size = new System.Drawing.Size(485, 392);
            this.m_contentPanel.TabIndex = 5;
            // 
            // WizardForm
            // 
            this.AcceptButton = this.m_nextButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(696, 495);
            this.Controls.Add(this.m_contentPanel);
            this.Controls.Add(this.m_buttonsPanel);
            this.Controls.Add(this.m_stepsPanel);
            this.Controls.Add(this.m_headerPanel);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardForm";
            this.ShowInTaskbar = false;
            this.Text = "~Data Import Wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WizardFormFormClosing);
            this.m_headerPanel.ResumeLayout(false);
            this.m_stepsPanel.ResumeLayout(false);
            this.m_buttonsPanel.ResumeLayout(false);
            this.m_buttonsPanel.PerformLayout();
            this.ResumeLayout(false);

        }
	}
}
