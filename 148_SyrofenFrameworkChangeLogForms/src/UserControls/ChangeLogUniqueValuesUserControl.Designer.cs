using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Framework.ChangeLog.Forms.UserControls
{
    partial class ChangeLogUniqueValuesUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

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

        private void InitializeComponent()
        {
            this.textBoxSearch = new System.Windows.Forms.TextBox();
            this.listViewControlUniqueValues = new ListViewControlEx();
            this.panelLoading = new System.Windows.Forms.Panel();
            this.labelRetrievingUniqueValues = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.panelLoading.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.textBoxSearch.Location = new System.Drawing.Point(3, 3);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new System.Drawing.Size(204, 20);
            this.textBoxSearch.TabIndex = 0;
            this.textBoxSearch.TextChanged += new System.EventHandler(this.textBoxSearch_TextChanged);
            // 
            // listViewControlUniqueValues
            // 
            this.listViewControlUniqueValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewControlUniqueValues.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlUniqueValues.CanEditDelegate = null;
            this.listViewControlUniqueValues.IncludeEditContextMenuItem = true;
            this.listViewControlUniqueValues.ListViewLargeImageList = null;
            this.listViewControlUniqueValues.ListViewModel = null;
            this.listViewControlUniqueValues.ListViewSmallImageList = null;
            this.listViewControlUniqueValues.Location = new System.Drawing.Point(3, 29);
            this.listViewControlUniqueValues.Name = "listViewControlUniqueValues";
            this.listViewControlUniqueValues.OverrideDoubleClick = false;
            this.listViewControlUniqueValues.Position = -1;
            this.listViewControlUniqueValues.Size = new System.Drawing.Size(204, 241);
            this.listViewControlUniqueValues.TabIndex = 1;
            this.listViewControlUniqueValues.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.listViewControlActions_ItemsChanged);
            this.listViewControlUniqueValues.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlUniqueValues_MenuRequested);
            // 
            // panelLoading
            // 
            this.panelLoading.Controls.Add(this.labelRetrievingUniqueValues);
            this.panelLoading.Controls.Add(this.progressBar);
            this.panelLoading.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLoading.Location = new System.Drawing.Point(0, 0);
            this.panelLoading.Name = "panelLoading";
            this.panelLoading.Size = new System.Drawing.Size(210, 270);
            this.panelLoading.TabIndex = 2;
            this.panelLoading.Visible = false;
            // 
            // labelRetrievingUniqueValues
            // 
            this.labelRetrievingUniqueValues.AutoSize = true;
            this.labelRetrievingUniqueValues.Location = new System.Drawing.Point(3, 13);
            this.labelRetrievingUniqueValues.Name = "labelRetrievingUniqueValues";
            this.labelRetrievingUniqueValues.Size = new System.Drawing.Size(139, 13);
            this.labelRetrievingUniqueValues.TabIndex = 1;
            this.labelRetrievingUniqueValues.Text = "[Retrieving unique values...]";
            this.labelRetrievingUniqueValues.Visible = false;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(6, 31);
            this.progressBar.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(198, 15);
            this.progressBar.TabIndex = 0;
            this.progressBar.Visible = false;
            // 
            // ChangeLogUniqueValuesUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelLoading);
            this.Controls.Add(this.listViewControlUniqueValues);
            this.Controls.Add(this.textBoxSearch);
            this.Name = "ChangeLogUniqueValuesUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Size = new System.Drawing.Size(210, 270);
            this.panelLoading.ResumeLayout(false);
            this.panelLoading.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxSearch;
        private ListViewControlEx listViewControlUniqueValues;
        protected System.Windows.Forms.Panel panelLoading;
        protected System.Windows.Forms.Label labelRetrievingUniqueValues;
        protected System.Windows.Forms.ProgressBar progressBar;
    }
}
