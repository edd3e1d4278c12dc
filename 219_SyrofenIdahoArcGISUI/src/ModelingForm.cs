/*
 * Builds a four-tab panel whose pages host user-control proxies supplied by the application's
 * WaterGEMS parent-form UI model. InitializeComponent creates placeholder controls and then calls
 * InitializeProxy, which overwrites those fields with the model's proxies before the pages are
 * populated, so the pages hold the proxies. Each Select method makes its page current and calls
 * OnProxyActivated on that page's proxy. The tab control's Selected handler routes user tab
 * changes into the same methods by index.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.ArcGIS;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Idaho.Application;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
  public class ModelingForm : System.Windows.Forms.Form
  {
    private System.Windows.Forms.TabControl tabControlMain;
    private System.Windows.Forms.TabPage tabPageProjects;
    private System.Windows.Forms.TabPage tabPageScenarios;
    private System.Windows.Forms.TabPage tabPageAlternatives;
    private System.Windows.Forms.TabPage tabPageCalculationOptions;
    private System.Windows.Forms.UserControl userControlProjects;
    private System.Windows.Forms.UserControl userControlScenarios;
    private System.Windows.Forms.UserControl userControlAlternatives;
    private System.Windows.Forms.UserControl userControlCalculationOptions;
    private System.ComponentModel.Container components = null;

    public ModelingForm()
    {
      InitializeComponent();
    }

    public void SelectProjectsTab()
    {
      tabControlMain.SelectedTab = tabPageProjects;
      ((Framework.Windows.Forms.Components.SyrofenDockingUserControlProxy)userControlProjects).OnProxyActivated();
    }

    public void SelectScenariosTab()
    {
      tabControlMain.SelectedTab = tabPageScenarios;
      ((Framework.Windows.Forms.Components.SyrofenDockingUserControlProxy)userControlScenarios).OnProxyActivated();
    }

    public void SelectAlternativesTab()
    {
      tabControlMain.SelectedTab = tabPageAlternatives;
      ((Framework.Windows.Forms.Components.SyrofenDockingUserControlProxy)userControlAlternatives).OnProxyActivated();
    }

    public void SelectCalculationOptionsTab()
    {
      tabControlMain.SelectedTab = tabPageCalculationOptions;
      ((Framework.Windows.Forms.Components.SyrofenDockingUserControlProxy)userControlCalculationOptions).OnProxyActivated();
    }

    /// <summary>
    /// base.Dispose also disposes child controls, and these include the proxies placed on the tab
    /// pages.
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
    /// Gets the UI model through the application manager and its parent-form surrogate. The cast to
    /// WaterGEMSParentFormUIModel throws InvalidCastException if the surrogate carries another
    /// model type. A proxy that is not a SyrofenDockingUserControlProxy makes the Select methods'
    /// casts throw.
    /// </summary>
    private void InitializeProxy()
    {
      IApplicationManager pApplicationManager = ApplicationManagerBase.GetInstance();
      IParentFormSurrogate pParentFormSurrogate = pApplicationManager.ParentFormSurrogate;
      WaterGEMSParentFormUIModel pParentFormUiModel = (WaterGEMSParentFormUIModel)pParentFormSurrogate.ParentFormUIModel;

      userControlProjects = pParentFormUiModel.ProjectExplorerProxy;
      userControlScenarios = pParentFormUiModel.ScenarioManagerProxy;
      userControlAlternatives = pParentFormUiModel.AlternativeManagerProxy;
      userControlCalculationOptions = pParentFormUiModel.CalculationOptionsManagerProxy;
    }

    private void tabControlMain_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
    {
      // The case numbers follow the order the pages were added to tabControlMain, from 0 Projects
      // to 3 Calculation Options, and any other index does nothing.
      switch (tabControlMain.SelectedIndex)
      {
        case 0:
          SelectProjectsTab();
          break;
        case 1:
          SelectScenariosTab();
          break;
        case 2:
          SelectAlternativesTab();
          break;
        case 3:
          SelectCalculationOptionsTab();
          break;
      }
    }
    #region Windows代码

    private void InitializeComponent()
    {
      this.tabControlMain = new System.Windows.Forms.TabControl();
      this.tabPageProjects = new System.Windows.Forms.TabPage();
      this.tabPageScenarios = new System.Windows.Forms.TabPage();
      this.tabPageAlternatives = new System.Windows.Forms.TabPage();
      this.tabPageCalculationOptions = new System.Windows.Forms.TabPage();
      this.userControlProjects = new System.Windows.Forms.UserControl();
      this.userControlScenarios = new System.Windows.Forms.UserControl();
      this.userControlAlternatives = new System.Windows.Forms.UserControl();
      this.userControlCalculationOptions = new System.Windows.Forms.UserControl();
      this.tabControlMain.SuspendLayout();
      this.tabPageProjects.SuspendLayout();
      this.tabPageScenarios.SuspendLayout();
      this.tabPageAlternatives.SuspendLayout();
      this.tabPageCalculationOptions.SuspendLayout();
      this.SuspendLayout();
      InitializeProxy();
      // 
      // tabControlMain
      // 
      this.tabControlMain.Alignment = System.Windows.Forms.TabAlignment.Bottom;
      this.tabControlMain.Controls.Add(this.tabPageProjects);
      this.tabControlMain.Controls.Add(this.tabPageScenarios);
      this.tabControlMain.Controls.Add(this.tabPageAlternatives);
      this.tabControlMain.Controls.Add(this.tabPageCalculationOptions);
      this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControlMain.Location = new System.Drawing.Point(0, 0);
      this.tabControlMain.Name = "tabControlMain";
      this.tabControlMain.SelectedIndex = 0;
      this.tabControlMain.Size = new System.Drawing.Size(292, 266);
      this.tabControlMain.TabIndex = 0;
      this.tabControlMain.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControlMain_Selected);
      // 
      // tabPageProjects
      // 
      this.tabPageProjects.Controls.Add(this.userControlProjects);
      this.tabPageProjects.Location = new System.Drawing.Point(4, 4);
      this.tabPageProjects.Name = "tabPageProjects";
      this.tabPageProjects.Size = new System.Drawing.Size(284, 240);
      this.tabPageProjects.TabIndex = 0;
      this.tabPageProjects.Text = Support.Support.TextManager.Current["agis.Projects"];
      // 
      // tabPageScenarios
      // 
      this.tabPageScenarios.Controls.Add(this.userControlScenarios);
      this.tabPageScenarios.Location = new System.Drawing.Point(4, 4);
      this.tabPageScenarios.Name = "tabPageScenarios";
      this.tabPageScenarios.Size = new System.Drawing.Size(284, 240);
      this.tabPageScenarios.TabIndex = 1;
      this.tabPageScenarios.Text = Support.Support.TextManager.Current["agis.Scenarios"];
      // 
      // tabPageAlternatives
      // 
      this.tabPageAlternatives.Controls.Add(this.userControlAlternatives);
      this.tabPageAlternatives.Location = new System.Drawing.Point(4, 4);
      this.tabPageAlternatives.Name = "tabPageAlternatives";
      this.tabPageAlternatives.Size = new System.Drawing.Size(284, 240);
      this.tabPageAlternatives.TabIndex = 2;
      this.tabPageAlternatives.Text = Support.Support.TextManager.Current["agis.Alternatives"];
      // 
      // tabPageCalculationOptions
      // 
      this.tabPageCalculationOptions.Controls.Add(this.userControlCalculationOptions);
      this.tabPageCalculationOptions.Location = new System.Drawing.Point(4, 4);
      this.tabPageCalculationOptions.Name = "tabPageCalculationOptions";
      this.tabPageCalculationOptions.Size = new System.Drawing.Size(284, 240);
      this.tabPageCalculationOptions.TabIndex = 3;
      this.tabPageCalculationOptions.Text = Support.Support.TextManager.Current["agis.CalculationOptions"];
      // 
      // userControlProjects
      // 
      this.userControlProjects.Dock = System.Windows.Forms.DockStyle.Fill;
      this.userControlProjects.Location = new System.Drawing.Point(0, 0);
      this.userControlProjects.Name = "userControlProjects";
      this.userControlProjects.Size = new System.Drawing.Size(284, 240);
      this.userControlProjects.TabIndex = 0;
      // 
      // userControlScenarios
      // 
      this.userControlScenarios.Dock = System.Windows.Forms.DockStyle.Fill;
      this.userControlScenarios.Location = new System.Drawing.Point(0, 0);
      this.userControlScenarios.Name = "userControlScenarios";
      this.userControlScenarios.Size = new System.Drawing.Size(284, 240);
      this.userControlScenarios.TabIndex = 0;
      // 
      // userControlAlternatives
      // 
      this.userControlAlternatives.Dock = System.Windows.Forms.DockStyle.Fill;
      this.userControlAlternatives.Location = new System.Drawing.Point(0, 0);
      this.userControlAlternatives.Name = "userControlAlternatives";
      this.userControlAlternatives.Size = new System.Drawing.Size(284, 240);
      this.userControlAlternatives.TabIndex = 0;
      // 
      // userControlCalculationOptions
      // 
      this.userControlCalculationOptions.Dock = System.Windows.Forms.DockStyle.Fill;
      this.userControlCalculationOptions.Location = new System.Drawing.Point(0, 0);
      this.userControlCalculationOptions.Name = "userControlCalculationOptions";
      this.userControlCalculationOptions.Size = new System.Drawing.Size(284, 240);
      this.userControlCalculationOptions.TabIndex = 0;
      // 
      // ModelingForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(292, 266);
      this.Controls.Add(this.tabControlMain);
      this.Name = "ModelingForm";
      this.Text = "Modeling Controls";
      this.tabControlMain.ResumeLayout(false);
      this.tabPageProjects.ResumeLayout(false);
      this.tabPageScenarios.ResumeLayout(false);
      this.tabPageAlternatives.ResumeLayout(false);
      this.tabPageCalculationOptions.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
