/*
 * Builds a four-tab presentation panel for flex tables, graphs, profiles and contours, whose pages
 * host proxy controls from the WaterGEMS parent-form UI model. InitializeProxy runs inside
 * InitializeComponent after the placeholder controls are created but before they are added to
 * pages, so the pages end up holding the proxies. Each Select method makes its page current and
 * activates its proxy. The Selected handler calls the matching method when the user switches tabs.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.ArcGIS;
using Syrofen.Idaho.Application;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
  public class ProfilesForm : System.Windows.Forms.Form
  {
    private System.Windows.Forms.TabControl tabControlMain;
    private System.Windows.Forms.TabPage tabPageFlexTables;
    private System.Windows.Forms.TabPage tabPageGraphs;
    private System.Windows.Forms.TabPage tabPageProfiles;
    private System.Windows.Forms.TabPage tabPageContours;
    private System.Windows.Forms.UserControl userControlFlexTables;
    private System.Windows.Forms.UserControl userControlGraphs;
    private System.Windows.Forms.UserControl userControlProfiles;
    private System.Windows.Forms.UserControl userControlContours;
    private System.ComponentModel.Container components = null;

    public ProfilesForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The cast requires the proxy to be a SyrofenDockingUserControlProxy, otherwise it throws
    /// InvalidCastException.
    /// </summary>
    public void SelectFlexTablesTab()
    {
      tabControlMain.SelectedTab = tabPageFlexTables;
      ((Framework.Windows.Forms.Components.SyrofenDockingUserControlProxy)userControlFlexTables).OnProxyActivated();
    }

    public void SelectGraphsTab()
    {
      tabControlMain.SelectedTab = tabPageGraphs;
      ((Framework.Windows.Forms.Components.SyrofenDockingUserControlProxy)userControlGraphs).OnProxyActivated();
    }

    public void SelectProfilesTab()
    {
      tabControlMain.SelectedTab = tabPageProfiles;
      ((Framework.Windows.Forms.Components.SyrofenDockingUserControlProxy)userControlProfiles).OnProxyActivated();
    }

    public void SelectContoursTab()
    {
      tabControlMain.SelectedTab = tabPageContours;
      ((Framework.Windows.Forms.Components.SyrofenDockingUserControlProxy)userControlContours).OnProxyActivated();
    }

    private void tabControlMain_Selected( object sender, System.Windows.Forms.TabControlEventArgs e )
    {
      // Indexes 0 to 3 follow the order the pages were added (Flex Tables, Graphs, Profiles,
      // Contours), and any other index does nothing.
      switch (tabControlMain.SelectedIndex)
      {
        case 0:
          SelectFlexTablesTab();
          break;
        case 1:
          SelectGraphsTab();
          break;
        case 2:
          SelectProfilesTab();
          break;
        case 3:
          SelectContoursTab();
          break;
      }
    }
    #region Windows代码

    /// <summary>
    /// base.Dispose disposes the tab control and, through it, the proxy control on each page.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// This runs from the constructor, so the application manager, its surrogate and the UI model
    /// must exist by then. A null at any step throws NullReferenceException.
    /// </summary>
    private void InitializeProxy()
    {
      IApplicationManager pApplicationManager = ApplicationManagerBase.GetInstance();
      IParentFormSurrogate pParentFormSurrogate = pApplicationManager.ParentFormSurrogate;
      WaterGEMSParentFormUIModel pParentFormUiModel = (WaterGEMSParentFormUIModel)pParentFormSurrogate.ParentFormUIModel;

      userControlFlexTables = pParentFormUiModel.FlexTableProxy;
      userControlGraphs = pParentFormUiModel.GraphsProxy;
      userControlProfiles = pParentFormUiModel.ProfilesProxy;
      userControlContours = pParentFormUiModel.ContoursProxy;
    }

    private void InitializeComponent()
    {
      this.tabControlMain = new System.Windows.Forms.TabControl();
      this.tabPageFlexTables = new System.Windows.Forms.TabPage();
      this.tabPageGraphs = new System.Windows.Forms.TabPage();
      this.tabPageProfiles = new System.Windows.Forms.TabPage();
      this.tabPageContours = new System.Windows.Forms.TabPage();
      this.userControlFlexTables = new System.Windows.Forms.UserControl();
      this.userControlGraphs = new System.Windows.Forms.UserControl();
      this.userControlProfiles = new System.Windows.Forms.UserControl();
      this.userControlContours = new System.Windows.Forms.UserControl();
      this.tabControlMain.SuspendLayout();
      this.tabPageFlexTables.SuspendLayout();
      this.tabPageGraphs.SuspendLayout();
      this.tabPageProfiles.SuspendLayout();
      this.tabPageContours.SuspendLayout();
      this.SuspendLayout();
      InitializeProxy();
      // 
      // tabControlMain
      // 
      this.tabControlMain.Alignment = System.Windows.Forms.TabAlignment.Bottom;
      this.tabControlMain.Controls.Add(this.tabPageFlexTables);
      this.tabControlMain.Controls.Add(this.tabPageGraphs);
      this.tabControlMain.Controls.Add(this.tabPageProfiles);
      this.tabControlMain.Controls.Add(this.tabPageContours);
      this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControlMain.Location = new System.Drawing.Point(0, 0);
      this.tabControlMain.Name = "tabControlMain";
      this.tabControlMain.SelectedIndex = 0;
      this.tabControlMain.Size = new System.Drawing.Size(292, 266);
      this.tabControlMain.TabIndex = 0;
      this.tabControlMain.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControlMain_Selected);
      // 
      // tabPageFlexTables
      // 
      this.tabPageFlexTables.Controls.Add(this.userControlFlexTables);
      this.tabPageFlexTables.Location = new System.Drawing.Point(4, 4);
      this.tabPageFlexTables.Name = "tabPageFlexTables";
      this.tabPageFlexTables.Size = new System.Drawing.Size(284, 240);
      this.tabPageFlexTables.TabIndex = 0;
      this.tabPageFlexTables.Text = "Flex Tables";
      // 
      // tabPageGraphs
      // 
      this.tabPageGraphs.Controls.Add(this.userControlGraphs);
      this.tabPageGraphs.Location = new System.Drawing.Point(4, 4);
      this.tabPageGraphs.Name = "tabPageGraphs";
      this.tabPageGraphs.Size = new System.Drawing.Size(284, 240);
      this.tabPageGraphs.TabIndex = 1;
      this.tabPageGraphs.Text = "Graphs";
      // 
      // tabPageProfiles
      // 
      this.tabPageProfiles.Controls.Add(this.userControlProfiles);
      this.tabPageProfiles.Location = new System.Drawing.Point(4, 4);
      this.tabPageProfiles.Name = "tabPageProfiles";
      this.tabPageProfiles.Size = new System.Drawing.Size(284, 240);
      this.tabPageProfiles.TabIndex = 2;
      this.tabPageProfiles.Text = "Profiles";
      // 
      // tabPageContours
      // 
      this.tabPageContours.Controls.Add(this.userControlContours);
      this.tabPageContours.Location = new System.Drawing.Point(4, 4);
      this.tabPageContours.Name = "tabPageContours";
      this.tabPageContours.Size = new System.Drawing.Size(284, 240);
      this.tabPageContours.TabIndex = 3;
      this.tabPageContours.Text = "Contours";
      // 
      // userControlFlexTables
      // 
      this.userControlFlexTables.Dock = System.Windows.Forms.DockStyle.Fill;
      this.userControlFlexTables.Location = new System.Drawing.Point(0, 0);
      this.userControlFlexTables.Name = "userControlFlexTables";
      this.userControlFlexTables.Size = new System.Drawing.Size(284, 240);
      this.userControlFlexTables.TabIndex = 0;
      // 
      // userControlGraphs
      // 
      this.userControlGraphs.Dock = System.Windows.Forms.DockStyle.Fill;
      this.userControlGraphs.Location = new System.Drawing.Point(0, 0);
      this.userControlGraphs.Name = "userControlGraphs";
      this.userControlGraphs.Size = new System.Drawing.Size(284, 240);
      this.userControlGraphs.TabIndex = 0;
      // 
      // userControlProfiles
      // 
      this.userControlProfiles.Dock = System.Windows.Forms.DockStyle.Fill;
      this.userControlProfiles.Location = new System.Drawing.Point(0, 0);
      this.userControlProfiles.Name = "userControlProfiles";
      this.userControlProfiles.Size = new System.Drawing.Size(284, 240);
      this.userControlProfiles.TabIndex = 0;
      // 
      // userControlContours
      // 
      this.userControlContours.Dock = System.Windows.Forms.DockStyle.Fill;
      this.userControlContours.Location = new System.Drawing.Point(0, 0);
      this.userControlContours.Name = "userControlContours";
      this.userControlContours.Size = new System.Drawing.Size(284, 240);
      this.userControlContours.TabIndex = 0;
      // 
      // ProfilesForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(292, 266);
      this.Controls.Add(this.tabControlMain);
      this.Name = "ProfilesForm";
      this.Text = "Profiles";
      this.tabControlMain.ResumeLayout(false);
      this.tabPageFlexTables.ResumeLayout(false);
      this.tabPageGraphs.ResumeLayout(false);
      this.tabPageProfiles.ResumeLayout(false);
      this.tabPageContours.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
