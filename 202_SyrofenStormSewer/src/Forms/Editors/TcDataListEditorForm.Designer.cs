namespace Syrofen.StormSewer.Forms.Editors
{
    partial class TcDataListEditorForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TcDataListEditorForm));
            this.tcDataListEditorUserControl = new Syrofen.StormSewer.Components.Editors.TcDataListEditorUserControl();
            this.buttonDummy = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tcDataListEditorUserControl
            // 
            resources.ApplyResources(this.tcDataListEditorUserControl, "tcDataListEditorUserControl");
            this.tcDataListEditorUserControl.SyrofenContainerControlModel = null;
            this.tcDataListEditorUserControl.Name = "tcDataListEditorUserControl";
            this.tcDataListEditorUserControl.SupportsReporting = true;
            // 
            // buttonDummy
            // 
            resources.ApplyResources(this.buttonDummy, "buttonDummy");
            this.buttonDummy.Name = "buttonDummy";
            this.buttonDummy.UseVisualStyleBackColor = true;
            // 
            // TcDataListEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tcDataListEditorUserControl);
            this.Controls.Add(this.buttonDummy);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TcDataListEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.ResumeLayout(false);

        }

        #endregion

        private Syrofen.StormSewer.Components.Editors.TcDataListEditorUserControl tcDataListEditorUserControl;
        private System.Windows.Forms.Button buttonDummy;
    }
}
