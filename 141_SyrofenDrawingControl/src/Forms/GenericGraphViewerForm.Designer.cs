namespace Syrofen.Drawing.Control.Forms
{
    partial class GenericGraphViewerForm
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
            if ( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GenericGraphViewerForm));
            this.m_chartControl = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
            this.toolBarGenericGraphViewer = new System.Windows.Forms.ToolBar();
            this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
            this.imageListToolbar = new System.Windows.Forms.ImageList(this.components);
            this.panelTopLevelClientArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.toolBarGenericGraphViewer);
            this.panelTopLevelClientArea.Controls.Add(this.m_chartControl);
            this.panelTopLevelClientArea.Name = "panelTopLevelClientArea";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            this.panelTopLevelClientArea.Size = ((System.Drawing.Size)(resources.GetObject("panelTopLevelClientArea.Size")));
            // 
            // m_chartControl
            // 
            this.m_chartControl.AccessibleDescription = resources.GetString("m_chartControl.AccessibleDescription");
            this.m_chartControl.AccessibleName = resources.GetString("m_chartControl.AccessibleName");
            this.m_chartControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_chartControl.Anchor")));
            this.m_chartControl.AutoScroll = ((bool)(resources.GetObject("m_chartControl.AutoScroll")));
            this.m_chartControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_chartControl.AutoScrollMargin")));
            this.m_chartControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_chartControl.AutoScrollMinSize")));
            this.m_chartControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_chartControl.BackgroundImage")));
            this.m_chartControl.ClearSeriesOnInitialization = false;
            this.m_chartControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_chartControl.Dock")));
            this.m_chartControl.Enabled = ((bool)(resources.GetObject("m_chartControl.Enabled")));
            this.m_chartControl.Font = ((System.Drawing.Font)(resources.GetObject("m_chartControl.Font")));
            this.m_chartControl.GraphModel = null;
            this.helpProviderSyrofenForm.SetHelpKeyword(this.m_chartControl, resources.GetString("m_chartControl.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.m_chartControl, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("m_chartControl.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.m_chartControl, resources.GetString("m_chartControl.HelpString"));
            this.m_chartControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_chartControl.ImeMode")));
            this.m_chartControl.Location = ((System.Drawing.Point)(resources.GetObject("m_chartControl.Location")));
            this.m_chartControl.Name = "m_chartControl";
            this.m_chartControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_chartControl.RightToLeft")));
            this.m_chartControl.SettingsStream = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_chartControl, ((bool)(resources.GetObject("m_chartControl.ShowHelp"))));
            this.m_chartControl.Size = ((System.Drawing.Size)(resources.GetObject("m_chartControl.Size")));
            this.m_chartControl.TabIndex = ((int)(resources.GetObject("m_chartControl.TabIndex")));
            this.m_chartControl.Visible = ((bool)(resources.GetObject("m_chartControl.Visible")));
            // 
            // toolBarGenericGraphViewer
            // 
            this.toolBarGenericGraphViewer.AccessibleDescription = resources.GetString("toolBarGenericGraphViewer.AccessibleDescription");
            this.toolBarGenericGraphViewer.AccessibleName = resources.GetString("toolBarGenericGraphViewer.AccessibleName");
            this.toolBarGenericGraphViewer.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBarGenericGraphViewer.Anchor")));
            this.toolBarGenericGraphViewer.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBarGenericGraphViewer.Appearance")));
            this.toolBarGenericGraphViewer.AutoSize = ((bool)(resources.GetObject("toolBarGenericGraphViewer.AutoSize")));
            this.toolBarGenericGraphViewer.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBarGenericGraphViewer.BackgroundImage")));
            this.toolBarGenericGraphViewer.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonEdit});
            this.toolBarGenericGraphViewer.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBarGenericGraphViewer.ButtonSize")));
            this.toolBarGenericGraphViewer.Divider = false;
            this.toolBarGenericGraphViewer.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBarGenericGraphViewer.Dock")));
            this.toolBarGenericGraphViewer.DropDownArrows = ((bool)(resources.GetObject("toolBarGenericGraphViewer.DropDownArrows")));
            this.toolBarGenericGraphViewer.Enabled = ((bool)(resources.GetObject("toolBarGenericGraphViewer.Enabled")));
            this.toolBarGenericGraphViewer.Font = ((System.Drawing.Font)(resources.GetObject("toolBarGenericGraphViewer.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.toolBarGenericGraphViewer, resources.GetString("toolBarGenericGraphViewer.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.toolBarGenericGraphViewer, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBarGenericGraphViewer.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.toolBarGenericGraphViewer, resources.GetString("toolBarGenericGraphViewer.HelpString"));
            this.toolBarGenericGraphViewer.ImageList = this.imageListToolbar;
            this.toolBarGenericGraphViewer.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBarGenericGraphViewer.ImeMode")));
            this.toolBarGenericGraphViewer.Location = ((System.Drawing.Point)(resources.GetObject("toolBarGenericGraphViewer.Location")));
            this.toolBarGenericGraphViewer.Name = "toolBarGenericGraphViewer";
            this.toolBarGenericGraphViewer.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBarGenericGraphViewer.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarGenericGraphViewer, ((bool)(resources.GetObject("toolBarGenericGraphViewer.ShowHelp"))));
            this.toolBarGenericGraphViewer.ShowToolTips = ((bool)(resources.GetObject("toolBarGenericGraphViewer.ShowToolTips")));
            this.toolBarGenericGraphViewer.Size = ((System.Drawing.Size)(resources.GetObject("toolBarGenericGraphViewer.Size")));
            this.toolBarGenericGraphViewer.TabIndex = ((int)(resources.GetObject("toolBarGenericGraphViewer.TabIndex")));
            this.toolBarGenericGraphViewer.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBarGenericGraphViewer.TextAlign")));
            this.toolBarGenericGraphViewer.Visible = ((bool)(resources.GetObject("toolBarGenericGraphViewer.Visible")));
            this.toolBarGenericGraphViewer.Wrappable = ((bool)(resources.GetObject("toolBarGenericGraphViewer.Wrappable")));
            this.toolBarGenericGraphViewer.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarGenericGraphViewer_ButtonClick);
            // 
            // toolBarButtonEdit
            // 
            this.toolBarButtonEdit.Enabled = ((bool)(resources.GetObject("toolBarButtonEdit.Enabled")));
            this.toolBarButtonEdit.ImageIndex = ((int)(resources.GetObject("toolBarButtonEdit.ImageIndex")));
            this.toolBarButtonEdit.Tag = "Edit";
            this.toolBarButtonEdit.Text = resources.GetString("toolBarButtonEdit.Text");
            this.toolBarButtonEdit.ToolTipText = resources.GetString("toolBarButtonEdit.ToolTipText");
            this.toolBarButtonEdit.Visible = ((bool)(resources.GetObject("toolBarButtonEdit.Visible")));
            // 
            // imageListToolbar
            // 
            this.imageListToolbar.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageListToolbar.ImageSize")));
            this.imageListToolbar.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // GenericGraphViewerForm
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "GenericGraphViewerForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
