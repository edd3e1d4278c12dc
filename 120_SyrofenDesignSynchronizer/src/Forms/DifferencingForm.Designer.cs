namespace Syrofen.DesignSynchronizer.Forms
{
    partial class DifferencingForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DifferencingForm));
            this.differencingControl = new Bentley.DesignSync.Controls.DifferencingControl();
            this.SuspendLayout();
            // 
            // differencingControl
            // 
            resources.ApplyResources(this.differencingControl, "differencingControl");
            this.differencingControl.FilterObjectGridDisplayByObjectType = false;
            this.differencingControl.Name = "differencingControl";
            this.differencingControl.RowHighlightColor = System.Drawing.Color.LightSkyBlue;
            this.differencingControl.ShowChangeIconColumn = false;
            this.differencingControl.ShowChangeTextColumn = true;
            this.differencingControl.ShowItemsInObjectGrid = true;
            this.differencingControl.ShowPreviewButton = false;
            this.differencingControl.ShowRelationshipsInObjectGrid = true;
            this.differencingControl.StatusBarText = "";
            this.differencingControl.ZoomFactor = 2D;
            // 
            // DifferencingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.differencingControl);
            this.MinimizeBox = false;
            this.Name = "DifferencingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DifferencingForm_FormClosed);
            this.Load += new System.EventHandler(this.DifferencingForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Bentley.DesignSync.Controls.DifferencingControl differencingControl;
    }
}
