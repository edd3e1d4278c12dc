/*
 * Registers a COM-visible dockable window with ArcMap that shows a ProfilesForm. The static
 * functions add or remove the class in the ArcMap dockable-window category, and OnCreate fetches
 * the form from DockingWindowManager.GetInstance() rather than building a new one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;

namespace Syrofen.Idaho.ArcGIS.UI
{
  [Guid( "F62ED8A7-E925-4c05-9B2C-2728C78EF6BA" ),
   ProgId( "Syrofen.Idaho.ArcGIS.UI.ProfilesDockWin" ),
   ComVisible( true )
  ]
  public class ProfilesDockWin : System.Windows.Forms.Form, IDockableWindowDef
  {
    ProfilesForm m_profilesForm;

    public ProfilesDockWin()
    {
    }
    #region AcrGIS Category Registrar
    [ComRegisterFunction]
    public static void Register( string regKey )
    { MxDockableWindows.Register( regKey ); }

    [ComUnregisterFunction]
    public static void Unregister( string regKey )
    { MxDockableWindows.Unregister( regKey ); }

    #endregion
    #region IDockableWindowDef Members

    public string Caption
    {
      get { return "WaterGEMS Presentation"; }
    }

    public object UserData
    {
      get { return null; }
    }

    string ESRI.ArcGIS.Framework.IDockableWindowDef.Name
    {
      get { return "WaterGEMS Presentation"; }
    }

    /// <summary>
    /// Returns the handle of the form set in OnCreate, so reading it earlier throws
    /// NullReferenceException. Reading Handle creates the form's window handle if it does not exist
    /// yet.
    /// </summary>
    public int ChildHWND
    {
      get { return m_profilesForm.Handle.ToInt32(); }
    }

    public void OnCreate( object hook )
    {
      m_profilesForm = DockingWindowManager.GetInstance().ProfilesForm;
    }

    public void OnDestroy()
    {

    }

    #endregion
  }
}
