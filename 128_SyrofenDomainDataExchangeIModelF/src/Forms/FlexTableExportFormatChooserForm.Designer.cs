namespace Syrofen.Domain.DataExchange.IModel.Forms.Forms
{
    partial class FlexTableExportFormatChooserForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_labelFormat = new System.Windows.Forms.Label();
            this.m_labelFilename = new System.Windows.Forms.Label();
            this.m_comboBoxExportType = new System.Windows.Forms.ComboBox();
            this.m_textboxFilename = new System.Windows.Forms.TextBox();
            this.m_buttonFolderChooser = new System.Windows.Forms.Button();
            this.m_folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.m_buttonOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_labelFormat
            // 
            this.m_labelFormat.AutoSize = true;
            this.m_labelFormat.Location = new System.Drawing.Point(13, 13);
            this.m_labelFormat.Name = "m_labelFormat";
            this.m_labelFormat.Size = new System.Drawing.Size(0, 13);
            this.m_labelFormat.TabIndex = 0;
            // 
            // m_labelFilename
            // 
            this.m_labelFilename.AutoSize = true;
            this.m_labelFilename.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_labelFilename.Location = new System.Drawing.Point(12, 54);
            this.m_labelFilename.Name = "m_labelFilename";
            this.m_labelFilename.Size = new System.Drawing.Size(0, 13);
            this.m_labelFilename.TabIndex = 1;
            // 
            // m_comboBoxExportType
            // 
            this.m_comboBoxExportType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxExportType.FormattingEnabled = true;
            this.m_comboBoxExportType.Location = new System.Drawing.Point(116, 12);
            this.m_comboBoxExportType.Name = "m_comboBoxExportType";
            this.m_comboBoxExportType.Size = new System.Drawing.Size(284, 21);
            this.m_comboBoxExportType.TabIndex = 2;
            // 
            // m_textboxFilename
            // 
            this.m_textboxFilename.Location = new System.Drawing.Point(116, 54);
            this.m_textboxFilename.Name = "m_textboxFilename";
            this.m_textboxFilename.Size = new System.Drawing.Size(249, 20);
            this.m_textboxFilename.TabIndex = 3;
            // 
            // m_buttonFolderChooser
            // 
            this.m_buttonFolderChooser.Location = new System.Drawing.Point(372, 54);
            this.m_buttonFolderChooser.Name = "m_buttonFolderChooser";
            this.m_buttonFolderChooser.Size = new System.Drawing.Size(28, 23);
            this.m_buttonFolderChooser.TabIndex = 4;
            this.m_buttonFolderChooser.UseVisualStyleBackColor = true;
            // 
            // m_buttonOk
            // 
            this.m_buttonOk.Location = new System.Drawing.Point(324, 88);
            this.m_buttonOk.Name = "m_buttonOk";
            this.m_buttonOk.Size = new System.Drawing.Size(75, 23);
            this.m_buttonOk.TabIndex = 5;
            this.m_buttonOk.UseVisualStyleBackColor = true;
            // 
            // FlexTableExportFormatChooserForm
            // 
            this.AcceptButton = this.m_buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(412, 123);
            this.Controls.Add(this.m_buttonOk);
            this.Controls.Add(this.m_buttonFolderChooser);
            this.Controls.Add(this.m_textboxFilename);
            this.Controls.Add(this.m_comboBoxExportType);
            this.Controls.Add(this.m_labelFilename);
            this.Controls.Add(this.m_labelFormat);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FlexTableExportFormatChooserForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_labelFormat;
        private System.Windows.Forms.Label m_labelFilename;
        private System.Windows.Forms.ComboBox m_comboBoxExportType;
        private System.Windows.Forms.TextBox m_textboxFilename;
        private System.Windows.Forms.Button m_buttonFolderChooser;
        private System.Windows.Forms.FolderBrowserDialog m_folderBrowserDialog;
        private System.Windows.Forms.Button m_buttonOk;
    }
}
