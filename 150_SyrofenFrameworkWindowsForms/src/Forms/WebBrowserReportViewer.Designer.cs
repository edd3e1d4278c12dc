namespace Syrofen.Framework.Windows.Forms.Forms
{
  partial class WebBrowserReportViewer
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.WebBrowser webBrowser;
    private System.Windows.Forms.ToolBar toolBar;
    private System.Windows.Forms.ToolBarButton toolBarButtonSave;
    private System.Windows.Forms.ToolBarButton toolBarButtonPrint;
    private System.Windows.Forms.ContextMenu contextMenuOptions;
    private System.Windows.Forms.MenuItem menuItemApplyStyleSheet;
    private System.Windows.Forms.MenuItem menuItemApplyStyleSheetDefault;
    private System.Windows.Forms.MenuItem menuItemApplyStyleSheetCustom;
    internal System.Windows.Forms.ToolBarButton toolBarButtonSep1;
    private System.Windows.Forms.ToolBarButton toolBarButtonStyleSheetOptions;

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

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebBrowserReportViewer));
      this.webBrowser = new System.Windows.Forms.WebBrowser();
      this.toolBar = new System.Windows.Forms.ToolBar();
      this.toolBarButtonSave = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonPrint = new System.Windows.Forms.ToolBarButton();
      this.toolBarButtonSep1 = new System.Windows.Forms.ToolBarButton();
      this.contextMenuOptions = new System.Windows.Forms.ContextMenu();
      this.menuItemApplyStyleSheet = new System.Windows.Forms.MenuItem();
      this.menuItemApplyStyleSheetDefault = new System.Windows.Forms.MenuItem();
      this.menuItemApplyStyleSheetCustom = new System.Windows.Forms.MenuItem();
      this.toolBarButtonStyleSheetOptions = new System.Windows.Forms.ToolBarButton();
      this.SuspendLayout();
      //
      // webBrowser
      //
      resources.ApplyResources(this.webBrowser, "webBrowser");
      this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
      this.webBrowser.Name = "webBrowser";
      //
      // toolBar
      //
      resources.ApplyResources(this.toolBar, "toolBar");
      this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonSave,
            this.toolBarButtonPrint,
            this.toolBarButtonSep1,
            this.toolBarButtonStyleSheetOptions});
      this.toolBar.Divider = false;
      this.toolBar.Name = "toolBar";
      this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
      //
      // toolBarButtonSave
      //
      resources.ApplyResources(this.toolBarButtonSave, "toolBarButtonSave");
      this.toolBarButtonSave.Name = "toolBarButtonSave";
      this.toolBarButtonSave.Tag = "Save";
      //
      // toolBarButtonPrint
      //
      resources.ApplyResources(this.toolBarButtonPrint, "toolBarButtonPrint");
      this.toolBarButtonPrint.Name = "toolBarButtonPrint";
      this.toolBarButtonPrint.Tag = "Print";
      //
      // toolBarButtonSep1
      //
      this.toolBarButtonSep1.DropDownMenu = this.contextMenuOptions;
      this.toolBarButtonSep1.Name = "toolBarButtonSep1";
      this.toolBarButtonSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      //
      // contextMenuOptions
      //
      this.contextMenuOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemApplyStyleSheet});
      //
      // menuItemApplyStyleSheet
      //
      this.menuItemApplyStyleSheet.Index = 0;
      this.menuItemApplyStyleSheet.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemApplyStyleSheetDefault,
            this.menuItemApplyStyleSheetCustom});
      resources.ApplyResources(this.menuItemApplyStyleSheet, "menuItemApplyStyleSheet");
      //
      // menuItemApplyStyleSheetDefault
      //
      this.menuItemApplyStyleSheetDefault.Index = 0;
      this.menuItemApplyStyleSheetDefault.Tag = "ApplyStyleSheetDefault";
      resources.ApplyResources(this.menuItemApplyStyleSheetDefault, "menuItemApplyStyleSheetDefault");
      this.menuItemApplyStyleSheetDefault.Click += new System.EventHandler(this.menuItemApplyStyleSheetDefault_Click);
      //
      // menuItemApplyStyleSheetCustom
      //
      this.menuItemApplyStyleSheetCustom.Index = 1;
      this.menuItemApplyStyleSheetCustom.Tag = "ApplyStyleSheetCustom";
      resources.ApplyResources(this.menuItemApplyStyleSheetCustom, "menuItemApplyStyleSheetCustom");
      this.menuItemApplyStyleSheetCustom.Click += new System.EventHandler(this.menuItemApplyStyleSheetCustom_Click);
      //
      // toolBarButtonStyleSheetOptions
      //
      this.toolBarButtonStyleSheetOptions.DropDownMenu = this.contextMenuOptions;
      resources.ApplyResources(this.toolBarButtonStyleSheetOptions, "toolBarButtonStyleSheetOptions");
      this.toolBarButtonStyleSheetOptions.Name = "toolBarButtonStyleSheetOptions";
      this.toolBarButtonStyleSheetOptions.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
      this.toolBarButtonStyleSheetOptions.Tag = "Options";
      //
      // WebBrowserReportViewer
      //
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.toolBar);
      this.Controls.Add(this.webBrowser);
      this.Name = "WebBrowserReportViewer";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WebBrowserReportView_FormClosed);
      this.Resize += new System.EventHandler(this.WebBrowserReportView_Resize);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

  }
}
