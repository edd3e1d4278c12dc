/*
 * Exposes the shared quick graph form to ArcMap as a dockable window. ArcMap calls OnCreate, which
 * takes the QuickGraphForm held by DockingWindowManager, and then reads ChildHWND to embed that
 * form. The form has a single tab whose content is the quick graph proxy from the application's
 * WaterGEMSParentFormUIModel. The caption, window name and tab text all come from the same
 * localized text key.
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
  [Guid("D3AB6EE7-5D5C-438A-9343-7A425BC7ABA4"), ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.QuickGraphDockWin")]

  public class QuickGraphDockWin : Form, ESRI.ArcGIS.Framework.IDockableWindowDef
  {
    /// <summary>
    /// Null until OnCreate runs; ChildHWND depends on it being set first.
    /// </summary>
    private QuickGraphForm m_quickGraphForm;
    public QuickGraphDockWin()
    {
    }

    [ComRegisterFunction]
    public static void Register(string regKey)
    {
      // Registers the class in the MxDockableWindows category so ArcMap lists it as a dockable
      // window.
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
        // Looked up through TextManager on every read with no format arguments, so it follows the
        // current language.
        return TextManager.Current["QuickGraphViewerControlProxyLabel", new string[0]]; 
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
        return TextManager.Current["QuickGraphViewerControlProxyLabel", new string[0]];
      }
    }

    public int ChildHWND
    {
      get
      {
        // Returns the shared form's handle, not this form's, narrowed to 32 bits.
        return m_quickGraphForm.Handle.ToInt32();
      }
    }

    public void OnCreate(object hook)
    {
      // The hook is ignored; the form instance is owned and reused by the manager.
      m_quickGraphForm = DockingWindowManager.GetInstance().QuickGraphForm; 
    }

    public void OnDestroy()
    {
    }

    #endregion
  }

  public class QuickGraphForm : Form
  {
    private System.Windows.Forms.TabControl tabControlMain;
    private System.Windows.Forms.TabPage tabPageQuickGraph;
    private System.Windows.Forms.UserControl userControlQuickGraph;
    private System.ComponentModel.Container components;

    public QuickGraphForm()
    {
      InitializeComponent();
    }
    
    public void SelectQuickGraphTab()
    {
      tabControlMain.SelectedTab = tabPageQuickGraph;
      // Throws InvalidCastException if the UI model's proxy is not a
      // SyrofenDockingUserControlProxy.
      SyrofenDockingUserControlProxy proxy = (SyrofenDockingUserControlProxy)userControlQuickGraph;
      proxy.OnProxyActivated();
    }

    /// <summary>
    /// With only one tab, any Selected event reselects it and activates the proxy again.
    /// </summary>
    private void tabControlMain_Selected(object sender, TabControlEventArgs e)
    {
      SelectQuickGraphTab();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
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
      // Throws InvalidCastException when the UI model is not a WaterGEMSParentFormUIModel.
      WaterGEMSParentFormUIModel parentFormModel = (WaterGEMSParentFormUIModel)parentForm.ParentFormUIModel;

      // Replaces the placeholder created in InitializeComponent, so the proxy is the control added
      // to the tab page.
      this.userControlQuickGraph = parentFormModel.QuickGraphProxy;
    }
    #region Windows Form Designer
    /// <summary>
    /// InitializeProxy runs between creating the placeholder and adding it to the tab page; moving
    /// it later would leave the empty placeholder on screen.
    /// </summary>
    private void InitializeComponent()
    {
      this.tabControlMain = new System.Windows.Forms.TabControl();
      this.tabPageQuickGraph = new System.Windows.Forms.TabPage();
      this.userControlQuickGraph = new System.Windows.Forms.UserControl();
      this.tabControlMain.SuspendLayout();
      this.tabPageQuickGraph.SuspendLayout();
      this.SuspendLayout();
      //
      // Proxy
      //
      InitializeProxy();

      // 
      // tabControlMain
      // 
      this.tabControlMain.Alignment = System.Windows.Forms.TabAlignment.Bottom;
      this.tabControlMain.Controls.Add(this.tabPageQuickGraph);
      this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControlMain.Location = new System.Drawing.Point(0, 0);
      this.tabControlMain.Name = "tabControlMain";
      this.tabControlMain.SelectedIndex = 0;
      this.tabControlMain.Size = new System.Drawing.Size(292, 266);
      this.tabControlMain.TabIndex = 0;
      this.tabControlMain.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControlMain_Selected);
      // 
      // tabPageQuickGraph
      // 
      this.tabPageQuickGraph.Controls.Add(this.userControlQuickGraph);
      this.tabPageQuickGraph.Location = new System.Drawing.Point(4, 4);
      this.tabPageQuickGraph.Name = "tabPageQuickGraph";
      this.tabPageQuickGraph.Size = new System.Drawing.Size(284, 240);
      this.tabPageQuickGraph.TabIndex = 0;
      this.tabPageQuickGraph.Text = TextManager.Current["QuickGraphViewerControlProxyLabel", new string[0]];
      // 
      // userControlQuickGraph
      // 
      this.userControlQuickGraph.Dock = System.Windows.Forms.DockStyle.Fill;
      this.userControlQuickGraph.Location = new System.Drawing.Point(0, 0);
      this.userControlQuickGraph.Name = "userControlQuickGraph";
      this.userControlQuickGraph.Size = new System.Drawing.Size(284, 240);
      this.userControlQuickGraph.TabIndex = 0;
      // 
      // QuickGraphForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(292, 266);
      this.Controls.Add(this.tabControlMain);
      this.Name = "QuickGraphForm";
      this.Text = TextManager.Current["QuickGraphViewerControlProxyLabel", new string[0]];
      this.tabControlMain.ResumeLayout(false);
      this.tabPageQuickGraph.ResumeLayout(false);
      this.ResumeLayout(false);

    }
		#endregion
  }
}
