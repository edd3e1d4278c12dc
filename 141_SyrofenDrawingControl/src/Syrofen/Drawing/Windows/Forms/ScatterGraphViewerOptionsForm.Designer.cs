namespace Syrofen.Drawing.Windows.Forms {
    partial class ScatterGraphViewerOptionsForm {
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Label labelSeriesLabelFormat;
        private System.Windows.Forms.TextBox textBoxSeriesLabelFormat;
        private System.Windows.Forms.Button buttonSeriesLabelFormatFlyout;
        private System.Windows.Forms.ContextMenu contextMenuSeriesLabelFormat;
        private System.Windows.Forms.MenuItem menuItemScenario;
        private System.Windows.Forms.MenuItem menuItemElement;
        private Syrofen.Drawing.Control.Components.ScatterGraphViewerOptionsControl scatterGraphViewerOptionsControl;
        private System.Windows.Forms.MenuItem menuItemField;
        private System.ComponentModel.Container components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScatterGraphViewerOptionsForm));
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.scatterGraphViewerOptionsControl = new Syrofen.Drawing.Control.Components.ScatterGraphViewerOptionsControl();
            this.labelSeriesLabelFormat = new System.Windows.Forms.Label();
            this.textBoxSeriesLabelFormat = new System.Windows.Forms.TextBox();
            this.buttonSeriesLabelFormatFlyout = new System.Windows.Forms.Button();
            this.contextMenuSeriesLabelFormat = new System.Windows.Forms.ContextMenu();
            this.menuItemScenario = new System.Windows.Forms.MenuItem();
            this.menuItemElement = new System.Windows.Forms.MenuItem();
            this.menuItemField = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // scatterGraphViewerOptionsControl
            // 
            resources.ApplyResources(this.scatterGraphViewerOptionsControl, "scatterGraphViewerOptionsControl");
            this.scatterGraphViewerOptionsControl.Name = "scatterGraphViewerOptionsControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.scatterGraphViewerOptionsControl, ((bool)(resources.GetObject("scatterGraphViewerOptionsControl.ShowHelp"))));
            // 
            // labelSeriesLabelFormat
            // 
            this.labelSeriesLabelFormat.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labelSeriesLabelFormat, "labelSeriesLabelFormat");
            this.labelSeriesLabelFormat.Name = "labelSeriesLabelFormat";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelSeriesLabelFormat, ((bool)(resources.GetObject("labelSeriesLabelFormat.ShowHelp"))));
            // 
            // textBoxSeriesLabelFormat
            // 
            resources.ApplyResources(this.textBoxSeriesLabelFormat, "textBoxSeriesLabelFormat");
            this.textBoxSeriesLabelFormat.Name = "textBoxSeriesLabelFormat";
            this.helpProviderSyrofenForm.SetShowHelp(this.textBoxSeriesLabelFormat, ((bool)(resources.GetObject("textBoxSeriesLabelFormat.ShowHelp"))));
            // 
            // buttonSeriesLabelFormatFlyout
            // 
            resources.ApplyResources(this.buttonSeriesLabelFormatFlyout, "buttonSeriesLabelFormatFlyout");
            this.buttonSeriesLabelFormatFlyout.Name = "buttonSeriesLabelFormatFlyout";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonSeriesLabelFormatFlyout, ((bool)(resources.GetObject("buttonSeriesLabelFormatFlyout.ShowHelp"))));
            this.buttonSeriesLabelFormatFlyout.Click += new System.EventHandler(this.buttonSeriesLabelFormatFlyout_Click);
            // 
            // contextMenuSeriesLabelFormat
            // 
            this.contextMenuSeriesLabelFormat.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemScenario,
            this.menuItemElement,
            this.menuItemField});
            // 
            // menuItemScenario
            // 
            this.menuItemScenario.Index = 0;
            resources.ApplyResources(this.menuItemScenario, "menuItemScenario");
            // 
            // menuItemElement
            // 
            this.menuItemElement.Index = 1;
            resources.ApplyResources(this.menuItemElement, "menuItemElement");
            // 
            // menuItemField
            // 
            this.menuItemField.Index = 2;
            resources.ApplyResources(this.menuItemField, "menuItemField");
            this.menuItemField.Click += new System.EventHandler(this.menuItemField_Click);
            // 
            // ScatterGraphViewerOptionsForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelSeriesLabelFormat);
            this.Controls.Add(this.textBoxSeriesLabelFormat);
            this.Controls.Add(this.buttonSeriesLabelFormatFlyout);
            this.Controls.Add(this.scatterGraphViewerOptionsControl);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScatterGraphViewerOptionsForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void buttonSeriesLabelFormatFlyout_Click(object sender, System.EventArgs e) {
            System.Drawing.Point controlLocation = new System.Drawing.Point(buttonSeriesLabelFormatFlyout.Location.X + buttonSeriesLabelFormatFlyout.Width, buttonSeriesLabelFormatFlyout.Location.Y);
            contextMenuSeriesLabelFormat.Show(this, controlLocation);
        }
    }
}
