/*
 * Builds a five-tab properties panel for selection sets, network navigation, queries, prototypes
 * and named views, each page hosting a proxy control taken from the WaterGEMS parent-form UI
 * model. InitializeComponent first creates throwaway UserControl instances and then calls
 * InitializeProxy, which replaces those fields with the model's proxies before any page receives
 * its control. Selecting a page, in code or by clicking, goes through one Select method that sets
 * the current tab and then calls OnProxyActivated on that page's proxy.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Idaho.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
	public class ModelingPropertiesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControlMain;
		private System.Windows.Forms.TabPage tabPageSelectionSets;
    private System.Windows.Forms.UserControl userControlSelectionSets;
		private System.Windows.Forms.TabPage tabPageDrawingNavigator;
		private System.Windows.Forms.TabPage tabPageQueries;
		private System.Windows.Forms.TabPage tabPagePrototypes;
    private System.Windows.Forms.UserControl userControlDrawingNavigator;
    private System.Windows.Forms.UserControl userControlQueries;
    private System.Windows.Forms.UserControl userControlPrototypes;
		private System.Windows.Forms.TabPage tabPageNamedViews;
    private System.Windows.Forms.UserControl userControlNamedViews;
		private System.ComponentModel.Container components = null;

    public ModelingPropertiesForm()
		{
		  InitializeComponent();
		}

    /// <summary>
    /// The field is cast to SyrofenDockingUserControlProxy, so it must hold a proxy of that type,
    /// and the same holds for every Select method here.
    /// </summary>
    public void SelectSelectionSetsTab()
    {
      tabControlMain.SelectedTab = tabPageSelectionSets;
      ((Framework.Windows.Forms.Components.SyrofenDockingUserControlProxy)userControlSelectionSets).OnProxyActivated();
    }

    public void SelectDrawingNavigatorTab()
    {
      tabControlMain.SelectedTab = tabPageDrawingNavigator;
      ((Framework.Windows.Forms.Components.SyrofenDockingUserControlProxy)userControlDrawingNavigator).OnProxyActivated();
    }

    public void SelectQueriesTab()
    {
      tabControlMain.SelectedTab = tabPageQueries;
      ((Framework.Windows.Forms.Components.SyrofenDockingUserControlProxy)userControlQueries).OnProxyActivated();
    }

    public void SelectPrototypesTab()
    {
      tabControlMain.SelectedTab = tabPagePrototypes;
      ((Framework.Windows.Forms.Components.SyrofenDockingUserControlProxy)userControlPrototypes).OnProxyActivated();
    }

    public void SelectNamedViewsTab()
    {
      tabControlMain.SelectedTab = tabPageNamedViews;
      ((Framework.Windows.Forms.Components.SyrofenDockingUserControlProxy)userControlNamedViews).OnProxyActivated();
    }

    private void tabControlMain_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
    {
      // The case numbers match the order the pages are added to tabControlMain: 0 Selection Sets,
      // 1 Network Navigator, 2 Queries, 3 Prototypes, 4 Named Views. Other indexes are ignored.
      switch (tabControlMain.SelectedIndex)
      {
        case 0:
          SelectSelectionSetsTab();
          break;
        case 1:
          SelectDrawingNavigatorTab();
          break;
        case 2:
          SelectQueriesTab();
          break;
        case 3:
          SelectPrototypesTab();
          break;
        case 4:
          SelectNamedViewsTab();
          break;
      }
    }
    #region Windows代码

		protected override void Dispose( bool disposing )
		{
			// base.Dispose disposes the child controls, including the proxies hosted on the pages.
			if( disposing ) if (components != null) components.Dispose();

			base.Dispose( disposing );
		}
     
    private void InitializeProxy()
    {
      IApplicationManager pApplicationManager = ApplicationManagerBase.GetInstance();
      IParentFormSurrogate pParentFormSurrogate = pApplicationManager.ParentFormSurrogate;
      WaterGEMSParentFormUIModel pParentFormUiModel = (WaterGEMSParentFormUIModel)pParentFormSurrogate.ParentFormUIModel;

      userControlSelectionSets = pParentFormUiModel.SelectionSetProxy;
      // The drawing-navigator field receives the network navigator proxy, which matches the tab
      // text shown for that page.
      userControlDrawingNavigator = pParentFormUiModel.NetworkNavigatorProxy;
      userControlQueries = pParentFormUiModel.QueriesProxy;
      userControlPrototypes = pParentFormUiModel.PrototypeProxy;
      userControlNamedViews = pParentFormUiModel.NamedViewProxy;
    }

		private void InitializeComponent()
		{
      tabControlMain = new System.Windows.Forms.TabControl();
			tabPageSelectionSets = new System.Windows.Forms.TabPage();
      userControlSelectionSets = new System.Windows.Forms.UserControl();
			tabPageDrawingNavigator = new System.Windows.Forms.TabPage();
      userControlDrawingNavigator = new System.Windows.Forms.UserControl();
			tabPageQueries = new System.Windows.Forms.TabPage();
      userControlQueries = new System.Windows.Forms.UserControl();
			tabPagePrototypes = new System.Windows.Forms.TabPage();
      userControlPrototypes = new System.Windows.Forms.UserControl();
			tabPageNamedViews = new System.Windows.Forms.TabPage();
      userControlNamedViews = new System.Windows.Forms.UserControl();
      tabControlMain.SuspendLayout();
      tabPageSelectionSets.SuspendLayout();
      tabPageDrawingNavigator.SuspendLayout();
      tabPageQueries.SuspendLayout();
      tabPagePrototypes.SuspendLayout();
      tabPageNamedViews.SuspendLayout();
      SuspendLayout();
      InitializeProxy();
      tabControlMain.Alignment = System.Windows.Forms.TabAlignment.Bottom;
      tabControlMain.Controls.Add( tabPageSelectionSets );
      tabControlMain.Controls.Add( tabPageDrawingNavigator );
      tabControlMain.Controls.Add( tabPageQueries );
      tabControlMain.Controls.Add( tabPagePrototypes );
      tabControlMain.Controls.Add( tabPageNamedViews );
      tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
      tabControlMain.Location = new System.Drawing.Point( 0, 0 );
      tabControlMain.Name = "tabControlMain";
      tabControlMain.SelectedIndex = 0;
      tabControlMain.Size = new System.Drawing.Size( 292, 266 );
      tabControlMain.TabIndex = 0;
      tabControlMain.Selected += new TabControlEventHandler( tabControlMain_Selected );
      tabPageSelectionSets.Controls.Add( userControlSelectionSets );
      tabPageSelectionSets.Location = new System.Drawing.Point( 4, 4 );
      tabPageSelectionSets.Name = "tabPageSelectionSets";
      tabPageSelectionSets.Size = new System.Drawing.Size( 284, 240 );
      tabPageSelectionSets.TabIndex = 0;
      tabPageSelectionSets.Text = "Selection Sets";
      userControlSelectionSets.Dock = System.Windows.Forms.DockStyle.Fill;
      userControlSelectionSets.Location = new System.Drawing.Point( 0, 0 );
      userControlSelectionSets.Name = "userControlSelectionSets";
      userControlSelectionSets.Size = new System.Drawing.Size( 284, 240 );
      userControlSelectionSets.TabIndex = 0;
      tabPageDrawingNavigator.Controls.Add( userControlDrawingNavigator );
      tabPageDrawingNavigator.Location = new System.Drawing.Point( 4, 4 );
      tabPageDrawingNavigator.Name = "tabPageDrawingNavigator";
      tabPageDrawingNavigator.Size = new System.Drawing.Size( 284, 240 );
      tabPageDrawingNavigator.TabIndex = 1;
      tabPageDrawingNavigator.Text = "Network Navigator";
      userControlDrawingNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
      userControlDrawingNavigator.Location = new System.Drawing.Point( 0, 0 );
      userControlDrawingNavigator.Name = "userControlDrawingNavigator";
      userControlDrawingNavigator.Size = new System.Drawing.Size( 284, 240 );
      userControlDrawingNavigator.TabIndex = 0;
      tabPageQueries.Controls.Add( userControlQueries );
      tabPageQueries.Location = new System.Drawing.Point( 4, 4 );
      tabPageQueries.Name = "tabPageQueries";
      tabPageQueries.Size = new System.Drawing.Size( 284, 240 );
      tabPageQueries.TabIndex = 2;
      tabPageQueries.Text = "Queries";
      userControlQueries.Dock = System.Windows.Forms.DockStyle.Fill;
      userControlQueries.Location = new System.Drawing.Point( 0, 0 );
      userControlQueries.Name = "userControlQueries";
      userControlQueries.Size = new System.Drawing.Size( 284, 240 );
      userControlQueries.TabIndex = 0;
      tabPagePrototypes.Controls.Add( userControlPrototypes );
      tabPagePrototypes.Location = new System.Drawing.Point( 4, 4 );
      tabPagePrototypes.Name = "tabPagePrototypes";
      tabPagePrototypes.Size = new System.Drawing.Size( 284, 240 );
      tabPagePrototypes.TabIndex = 3;
      tabPagePrototypes.Text = "Prototypes";
      userControlPrototypes.Dock = System.Windows.Forms.DockStyle.Fill;
      userControlPrototypes.Location = new System.Drawing.Point( 0, 0 );
      userControlPrototypes.Name = "userControlPrototypes";
      userControlPrototypes.Size = new System.Drawing.Size( 284, 240 );
      userControlPrototypes.TabIndex = 0;
      tabPageNamedViews.Controls.Add( userControlNamedViews );
      tabPageNamedViews.Location = new System.Drawing.Point( 4, 4 );
      tabPageNamedViews.Name = "tabPageNamedViews";
      tabPageNamedViews.Size = new System.Drawing.Size( 284, 240 );
      tabPageNamedViews.TabIndex = 4;
      tabPageNamedViews.Text = "Named Views";
      userControlNamedViews.Dock = System.Windows.Forms.DockStyle.Fill;
      userControlNamedViews.Location = new System.Drawing.Point( 0, 0 );
      userControlNamedViews.Name = "userControlNamedViews";
      userControlNamedViews.Size = new System.Drawing.Size( 284, 240 );
      userControlNamedViews.TabIndex = 0;
      AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
      ClientSize = new System.Drawing.Size( 292, 266 );
      Controls.Add( tabControlMain );
      Name = "ModelingPropertiesForm";
      Text = "Modeling Properties";
      tabControlMain.ResumeLayout( false );
      tabPageSelectionSets.ResumeLayout( false );
      tabPageDrawingNavigator.ResumeLayout( false );
      tabPageQueries.ResumeLayout( false );
      tabPagePrototypes.ResumeLayout( false );
      tabPageNamedViews.ResumeLayout( false );
      ResumeLayout( false );
    }
    #endregion
  }
}
