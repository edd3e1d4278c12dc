namespace Syrofen.StormSewerProduct.Forms.Results.Scenarios
{
    partial class CategoryFlexGridControl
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listBoxFlexGridCategories = new System.Windows.Forms.ListBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.listBoxFlexGridCategories);
            this.splitContainer1.Size = new System.Drawing.Size(721, 372);
            this.splitContainer1.SplitterDistance = 146;
            this.splitContainer1.TabIndex = 0;
            // 
            // listBoxFlexGridCategories
            // 
            this.listBoxFlexGridCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxFlexGridCategories.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.listBoxFlexGridCategories.FormattingEnabled = true;
            this.listBoxFlexGridCategories.ItemHeight = 17;
            this.listBoxFlexGridCategories.Location = new System.Drawing.Point(0, 0);
            this.listBoxFlexGridCategories.Name = "listBoxFlexGridCategories";
            this.listBoxFlexGridCategories.Size = new System.Drawing.Size(146, 372);
            this.listBoxFlexGridCategories.TabIndex = 0;
            this.listBoxFlexGridCategories.SelectedIndexChanged += new System.EventHandler(this.listBoxFlexGridCategories_SelectedIndexChanged);
            // 
            // CategoryFlexGridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "CategoryFlexGridControl";
            this.Size = new System.Drawing.Size(721, 372);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListBox listBoxFlexGridCategories;
    }
}
