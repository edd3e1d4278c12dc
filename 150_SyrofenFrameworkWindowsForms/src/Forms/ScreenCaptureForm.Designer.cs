namespace Syrofen.Framework.Windows.Forms.Forms
{
    partial class ScreenCaptureForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnSnipper = new System.Windows.Forms.Button();
            this.cbxFullScreen = new System.Windows.Forms.CheckBox();
            this.txtWidth = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.btnBeginRecording = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnSnipper
            // 
            this.btnSnipper.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSnipper.Location = new System.Drawing.Point(12, 6);
            this.btnSnipper.Name = "btnSnipper";
            this.btnSnipper.Size = new System.Drawing.Size(90, 24);
            this.btnSnipper.TabIndex = 6;
            this.btnSnipper.Text = "Select Area";
            this.btnSnipper.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSnipper.UseVisualStyleBackColor = true;
            this.btnSnipper.Click += new System.EventHandler(this.btnSnipper_Click);
            // 
            // cbxFullScreen
            // 
            this.cbxFullScreen.AutoSize = true;
            this.cbxFullScreen.Location = new System.Drawing.Point(110, 11);
            this.cbxFullScreen.Name = "cbxFullScreen";
            this.cbxFullScreen.Size = new System.Drawing.Size(79, 17);
            this.cbxFullScreen.TabIndex = 7;
            this.cbxFullScreen.Text = "Full Screen";
            this.cbxFullScreen.UseVisualStyleBackColor = true;
            this.cbxFullScreen.CheckedChanged += new System.EventHandler(this.cbxFullScreen_CheckedChanged);
            // 
            // txtWidth
            // 
            this.txtWidth.Location = new System.Drawing.Point(127, 30);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new System.Drawing.Size(40, 20);
            this.txtWidth.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(108, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "w:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(173, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(16, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "h:";
            // 
            // txtHeight
            // 
            this.txtHeight.Location = new System.Drawing.Point(188, 30);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(40, 20);
            this.txtHeight.TabIndex = 10;
            // 
            // btnBeginRecording
            // 
            this.btnBeginRecording.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnBeginRecording.Location = new System.Drawing.Point(12, 30);
            this.btnBeginRecording.Name = "btnBeginRecording";
            this.btnBeginRecording.Size = new System.Drawing.Size(90, 24);
            this.btnBeginRecording.TabIndex = 12;
            this.btnBeginRecording.Text = "Record";
            this.btnBeginRecording.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnBeginRecording.UseVisualStyleBackColor = true;
            this.btnBeginRecording.Click += new System.EventHandler(this.btnBeginRecording_Click);
            // 
            // ScreenCaptureForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(238, 58);
            this.Controls.Add(this.btnBeginRecording);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtHeight);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.cbxFullScreen);
            this.Controls.Add(this.btnSnipper);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScreenCaptureForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "ScreenCaptureForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnSnipper;
        private System.Windows.Forms.CheckBox cbxFullScreen;
        private System.Windows.Forms.TextBox txtWidth;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtHeight;
        private System.Windows.Forms.Button btnBeginRecording;
    }
}
