/*
 * Exposes a tabbed modeling form to ArcMap as a dockable window. The static COM functions add or
 * remove this class in the ArcMap dockable-window category during registration. ArcMap reads
 * Caption and Name, calls OnCreate, and reads ChildHWND to embed the form that OnCreate fetched.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;

using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid( "5A1418D5-338F-4382-94EB-8C1641537677" ),
	 ProgId( "Syrofen.Idaho.ArcGIS.UI.ModelingDockWin" ),
	 ComVisible( true )
	]
	public class ModelingDockWin : System.Windows.Forms.Form, IDockableWindowDef
	{
		ModelingForm m_modelingForm;

		public ModelingDockWin()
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
      get { return "WaterGEMS Modeling"; }
    }

    public object UserData
    {
      get { return null; }
    }

    string ESRI.ArcGIS.Framework.IDockableWindowDef.Name
    {
      get { return "WaterGEMS Modeling"; }
    }

    /// <summary>
    /// ChildHWND dereferences m_modelingForm, which only OnCreate assigns, so it is valid only
    /// after OnCreate.
    /// </summary>
    public int ChildHWND
    {
      get { return m_modelingForm.Handle.ToInt32(); }
    }

    public void OnCreate( object hook )
    {
      m_modelingForm = DockingWindowManager.GetInstance().ModelingForm;
    }

		public void OnDestroy()
		{

		}

		#endregion
	}
}
