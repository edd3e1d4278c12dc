/*
 * Exposes the shared property grid form to ArcMap as a dockable window. ArcMap calls OnCreate,
 * which fetches the PropertyGridForm held by DockingWindowManager, and then reads ChildHWND to
 * embed that form's window. PropertyGridForm builds two bottom tabs. Their contents are
 * user-control proxies taken from the application's WaterGEMSParentFormUIModel. Selecting either
 * tab tells its proxy it has been activated.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Syrofen.ArcGIS.UI;
using Syrofen.Domain;
using Syrofen.Drawing.Control;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Idaho.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
  /// <summary>
  /// The COM attributes give ArcMap a fixed identity for this class. The class only supplies the
  /// definition; the content ArcMap docks is another form's window.
  /// </summary>
  [Guid("EC222300-2E65-42f8-A842-4D50E3AE64F5"), ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.PropertyGridDockWin")]
  public class PropertyGridDockWin : Form, ESRI.ArcGIS.Framework.IDockableWindowDef
  {
    /// <summary>
    /// Stays null until OnCreate runs, so ChildHWND throws NullReferenceException if read before
    /// OnCreate.
    /// </summary>
    private PropertyGridForm m_propertyGridForm;
    public PropertyGridDockWin()
    {
    }

    [ComRegisterFunction]
    public static void Register(string regKey)
    {
      // Adds the class to the MxDockableWindows component category during COM registration, so
      // ArcMap can find it.
      ESRI.ArcGIS.ADF.CATIDs.MxDockableWindows.Register(regKey);
    }

    [ComUnregisterFunction]
    public static void Unregister(string regKey)
    {
      ESRI.ArcGIS.ADF.CATIDs.MxDockableWindows.Unregister(regKey);
    }

    #region IDockableWindowDef Members

    public string Caption
    {
      get
      {
        return "WaterGEMS Element Control";
      }
    }

    public object UserData
    {
      get
      {
        return null;
      }
    }

    string ESRI.ArcGIS.Framework.IDockableWindowDef.Name
    {
      get
      {
        return "WaterGEMS Element Control";
      }
    }

    public int ChildHWND
    {
      get
      {
        // Hands back the shared form's native handle rather than this form's, narrowed to 32 bits
        // by ToInt32.
        return m_propertyGridForm.Handle.ToInt32();
      }
    }

    public void OnCreate(object hook)
    {
      // Reuses the single form owned by the manager; the hook argument is ignored.
      m_propertyGridForm = DockingWindowManager.GetInstance().PropertyGridForm;
    }

    public void OnDestroy()
    {
      
    }

    #endregion
  }

  /// <summary>
  /// The form's two tab pages hold proxies owned by the parent form UI model, not controls created
  /// here.
  /// </summary>
  public class PropertyGridForm : Form
  {
    private System.Windows.Forms.TabControl tabControlMain;
    private System.Windows.Forms.TabPage tabPageProperties;
    private System.Windows.Forms.TabPage tabPageCustomizations;
    private System.Windows.Forms.UserControl userControlProperties;
    private System.Windows.Forms.UserControl userControlCustomizations;
    private System.ComponentModel.Container components;

    public PropertyGridForm()
    {
      InitializeComponent();
    }

    public void SelectPropertiesTab()
    {
      tabControlMain.SelectedTab = tabPageProperties;
      // The cast throws InvalidCastException if the proxy supplied by the UI model is not a
      // SyrofenDockingUserControlProxy.
      SyrofenDockingUserControlProxy proxy = (SyrofenDockingUserControlProxy)userControlProperties;
      proxy.OnProxyActivated();
    }

    public void SelectCustomizationsTab()
    {
      tabControlMain.SelectedTab = tabPageCustomizations;
      SyrofenDockingUserControlProxy proxy = (SyrofenDockingUserControlProxy)userControlCustomizations;
      proxy.OnProxyActivated();
    }

    private void tabControlMain_Selected(object sender, TabControlEventArgs e)
    {
      switch (tabControlMain.SelectedIndex)
      {
        // Index 0 is Properties and 1 is Customizations, matching the order of Controls.Add in
        // InitializeComponent; any other index is ignored.
        case 0:
          SelectPropertiesTab();
          break;
        case 1:
          SelectCustomizationsTab();
          break;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if ( disposing )
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeProxy()
    {
      Syrofen.ArcGIS.IApplicationManager manager = Syrofen.ArcGIS.ApplicationManagerBase.GetInstance();
      Syrofen.ArcGIS.IParentFormSurrogate parentForm = manager.ParentFormSurrogate;
      // Throws InvalidCastException if the application's UI model is some other type.
      WaterGEMSParentFormUIModel parentFormModel = (WaterGEMSParentFormUIModel)parentForm.ParentFormUIModel;

      // These assignments replace the placeholder controls created just before, so the proxies are
      // what get added to the tab pages.
      this.userControlProperties = parentFormModel.PropertyGridProxy;
      this.userControlCustomizations = parentFormModel.WorkspaceManagerProxy;
      // Clears the editor model on the shared property grid control each time this form is built.
      parentFormModel.PropertyGridControl.ElementEditorModel = null;
    }
    #region Windows Form Designe
    /// <summary>
    /// InitializeProxy must run after the placeholders are created and before they are added to the
    /// tab pages; otherwise the placeholders would be shown.
    /// </summary>
    private void InitializeComponent()
    {
      this.tabControlMain = new System.Windows.Forms.TabControl();
      this.tabPageProperties = new System.Windows.Forms.TabPage();
      this.tabPageCustomizations = new System.Windows.Forms.TabPage();
      this.userControlProperties = new System.Windows.Forms.UserControl();
      this.userControlCustomizations = new System.Windows.Forms.UserControl();
      this.tabControlMain.SuspendLayout();
      this.tabPageProperties.SuspendLayout();
      this.tabPageCustomizations.SuspendLayout();
      this.SuspendLayout();
      //
      // Proxy
      //
      InitializeProxy();

      // 
      // tabControlMain
      // 
      this.tabControlMain.Alignment = System.Windows.Forms.TabAlignment.Bottom;
      this.tabControlMain.Controls.Add(this.tabPageProperties);
      this.tabControlMain.Controls.Add(this.tabPageCustomizations);
      this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControlMain.Location = new System.Drawing.Point(0, 0);
      this.tabControlMain.Name = "tabControlMain";
      this.tabControlMain.SelectedIndex = 0;
      this.tabControlMain.Size = new System.Drawing.Size(292, 266);
      this.tabControlMain.TabIndex = 0;
      this.tabControlMain.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControlMain_Selected);
      // 
      // tabPageProperties
      // 
      this.tabPageProperties.Controls.Add(this.userControlProperties);
      this.tabPageProperties.Location = new System.Drawing.Point(4, 4);
      this.tabPageProperties.Name = "tabPageProperties";
      this.tabPageProperties.Size = new System.Drawing.Size(284, 240);
      this.tabPageProperties.TabIndex = 0;
      this.tabPageProperties.Text = "Properties";
      // 
      // tabPageCustomizations
      // 
      this.tabPageCustomizations.Controls.Add(this.userControlCustomizations);
      this.tabPageCustomizations.Location = new System.Drawing.Point(4, 4);
      this.tabPageCustomizations.Name = "tabPageCustomizations";
      this.tabPageCustomizations.Size = new System.Drawing.Size(284, 240);
      this.tabPageCustomizations.TabIndex = 0;
      this.tabPageCustomizations.Text = "Property Grid Customizations";
      // 
      // userControlProperties
      // 
      this.userControlProperties.Dock = System.Windows.Forms.DockStyle.Fill;
      this.userControlProperties.Location = new System.Drawing.Point(0, 0);
      this.userControlProperties.Name = "userControlProperties";
      this.userControlProperties.Size = new System.Drawing.Size(284, 240);
      this.userControlProperties.TabIndex = 0;
      // 
      // userControlCustomizations
      // 
      this.userControlCustomizations.Dock = System.Windows.Forms.DockStyle.Fill;
      this.userControlCustomizations.Location = new System.Drawing.Point(0, 0);
      this.userControlCustomizations.Name = "userControlCustomizations";
      this.userControlCustomizations.Size = new System.Drawing.Size(284, 240);
      this.userControlCustomizations.TabIndex = 0;
      // 
      // PropertyGridForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(292, 266);
      this.Controls.Add(this.tabControlMain);
      this.Name = "PropertyGridForm";
      this.Text = "Properties";
      this.tabControlMain.ResumeLayout(false);
      this.tabPageProperties.ResumeLayout(false);
      this.tabPageCustomizations.ResumeLayout(false);
      this.ResumeLayout(false);
    }
		#endregion
  }
}
