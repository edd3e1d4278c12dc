/*
 * Exposes the shared user notification form to ArcMap as a dockable window. OnCreate fetches the
 * form held by DockingWindowManager, and ChildHWND then gives ArcMap that form's handle. The form
 * has one tab that shows the notification proxy from the application's WaterGEMSParentFormUIModel.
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
  [Guid("0CD50506-45F7-4c1c-A51E-22833B740BAB"), ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.UserNotificationDockWin")]

  public class UserNotificationDockWin : Form, ESRI.ArcGIS.Framework.IDockableWindowDef
  {
    /// <summary>
    /// Null until OnCreate runs, so ChildHWND must not be read earlier.
    /// </summary>
    private UserNotificationForm m_userNotificationForm;
    public UserNotificationDockWin()
    {
    }

    [ComRegisterFunction]
    public static void Register(string regKey)
    {
      // Category registration that lets ArcMap discover this dockable window.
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
        return "WaterGEMS User Notifications";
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
        return "WaterGEMS User Notifications";
      }
    }

    public int ChildHWND
    {
      get
      {
        // The shared form's handle, narrowed to 32 bits, is what ArcMap embeds.
        return m_userNotificationForm.Handle.ToInt32();
      }
    }

    public void OnCreate(object hook)
    {
      // Reuses the manager's single form; the hook is unused.
      m_userNotificationForm = DockingWindowManager.GetInstance().UserNotificationForm;
    }

    public void OnDestroy()
    {
    }

    #endregion
  }

  public class UserNotificationForm : Form
  {
    private System.Windows.Forms.TabControl tabControlMain;
    private System.Windows.Forms.TabPage tabPageUserNotifications;
    private System.Windows.Forms.UserControl userControlUserNotifications;
    private System.ComponentModel.Container components;

    public UserNotificationForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Unlike the other docking forms, this does not call OnProxyActivated; it only changes the
    /// visible page.
    /// </summary>
    public void SelectUserNotificationsTab()
    {
      tabControlMain.SelectedTab = tabPageUserNotifications;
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

    /// <summary>
    /// The cast throws InvalidCastException if the UI model is another type.
    /// </summary>
    private void InitializeProxy()
    {
      Syrofen.ArcGIS.IApplicationManager manager = Syrofen.ArcGIS.ApplicationManagerBase.GetInstance();
      Syrofen.ArcGIS.IParentFormSurrogate parentForm = manager.ParentFormSurrogate;
      WaterGEMSParentFormUIModel parentFormModel = (WaterGEMSParentFormUIModel)parentForm.ParentFormUIModel;

      // Overwrites the placeholder from InitializeComponent before it is added to the tab page.
      this.userControlUserNotifications = parentFormModel.UserNotificationProxy;
    }
    #region Windows Form Designer
    /// <summary>
    /// No Selected handler is attached here, so tab changes run no code of this form.
    /// </summary>
    private void InitializeComponent()
    {
      this.tabControlMain = new System.Windows.Forms.TabControl();
      this.tabPageUserNotifications = new System.Windows.Forms.TabPage();
      this.userControlUserNotifications = new System.Windows.Forms.UserControl();
      this.tabControlMain.SuspendLayout();
      this.tabPageUserNotifications.SuspendLayout();
      this.SuspendLayout();
      //
      // Proxy
      //
      InitializeProxy();

      // 
      // tabControlMain
      // 
      this.tabControlMain.Alignment = System.Windows.Forms.TabAlignment.Bottom;
      this.tabControlMain.Controls.Add(this.tabPageUserNotifications);
      this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControlMain.Location = new System.Drawing.Point(0, 0);
      this.tabControlMain.Name = "tabControlMain";
      this.tabControlMain.SelectedIndex = 0;
      this.tabControlMain.Size = new System.Drawing.Size(292, 266);
      this.tabControlMain.TabIndex = 0;
      // 
      // tabPageUserNotifications
      // 
      this.tabPageUserNotifications.Controls.Add(this.userControlUserNotifications);
      this.tabPageUserNotifications.Location = new System.Drawing.Point(4, 4);
      this.tabPageUserNotifications.Name = "tabPageUserNotifications";
      this.tabPageUserNotifications.Size = new System.Drawing.Size(284, 240);
      this.tabPageUserNotifications.TabIndex = 0;
      this.tabPageUserNotifications.Text = "User Notifications";
      // 
      // userControlUserNotifications
      // 
      this.userControlUserNotifications.Dock = System.Windows.Forms.DockStyle.Fill;
      this.userControlUserNotifications.Location = new System.Drawing.Point(0, 0);
      this.userControlUserNotifications.Name = "userControlUserNotifications";
      this.userControlUserNotifications.Size = new System.Drawing.Size(284, 240);
      this.userControlUserNotifications.TabIndex = 0;
      // 
      // UserNotificationForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(292, 266);
      this.Controls.Add(this.tabControlMain);
      this.Name = "UserNotificationForm";
      this.Text = "User Notifications";
      this.tabControlMain.ResumeLayout(false);
      this.tabPageUserNotifications.ResumeLayout(false);
      this.ResumeLayout(false);

    }
		#endregion
  }
}
