namespace Syrofen.StormSewer.Forms.Editors
{
    partial class IrregularChannelEditorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.irregularChannelEditorUserControl = new Syrofen.StormSewer.Components.Editors.IrregularChannelEditorUserControl();
            this.SuspendLayout();
            // 
            // irregularChannelEditorUserControl
            // 
            this.irregularChannelEditorUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.irregularChannelEditorUserControl.SyrofenContainerControlModel = null;
            this.irregularChannelEditorUserControl.Location = new System.Drawing.Point(0, 0);
            this.irregularChannelEditorUserControl.Name = "irregularChannelEditorUserControl";
            this.irregularChannelEditorUserControl.Size = new System.Drawing.Size(558, 410);
            this.irregularChannelEditorUserControl.TabIndex = 0;
            // 
            // IrregularChannelEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(558, 410);
            this.Controls.Add(this.irregularChannelEditorUserControl);
            this.Name = "IrregularChannelEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "IrregularChannelEditorForm";
            this.ResumeLayout(false);

        }

        #endregion

        private Syrofen.StormSewer.Components.Editors.IrregularChannelEditorUserControl irregularChannelEditorUserControl;
    }
}
