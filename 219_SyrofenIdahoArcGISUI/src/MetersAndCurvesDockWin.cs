/*
 * Defines a COM-visible ArcGIS dockable window that shows the shared MetersAndCurvesForm held by
 * DockingWindowManager instead of content of its own. COM registration adds the class to the
 * dockable window category through MxDockableWindows. OnCreate fetches the form, and ChildHWND
 * then hands it over as a window handle.
 */
using ESRI.ArcGIS.ADF.CATIDs;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;

namespace Syrofen.Idaho.ArcGIS.UI
{
   [Guid("3E1994C8-EE02-43f2-BB82-CDB167FEE687")]
   [ProgId("Syrofen.Idaho.ArcGIS.UI.MetersAndCurvesDockWin")]
   [ComVisible(true)]
   public class MetersAndCurvesDockWin : System.Windows.Forms.Form, IDockableWindowDef
   {
      private MetersAndCurvesForm m_metersAndCurvesForm;

      public MetersAndCurvesDockWin()
      {
      }

      [ComRegisterFunction()]
      public static void Register(string regKey)
      {
         MxDockableWindows.Register(regKey);
      }

      [ComUnregisterFunction()]
      public static void Unregister(string regKey)
      {
         MxDockableWindows.Unregister(regKey);
      }

      #region IDockableWindowDef Members

      public string Caption
      {
         get { return "WaterGEMS Curves and Meters"; }
      }

      public object UserData
      {
         get { return null; }
      }

      string ESRI.ArcGIS.Framework.IDockableWindowDef.Name
      {
         get { return "WaterGEMS Curves and Meters"; }
      }

      public int ChildHWND
      {
         // Reading Handle creates the form's window if it does not exist yet; OnCreate must have
         // run first, or the field is null.
         get { return m_metersAndCurvesForm.Handle.ToInt32(); }
      }

      public void OnCreate(object hook)
      {
         m_metersAndCurvesForm = DockingWindowManager.GetInstance().MetersAndCurvesForm;
      }

      public void OnDestroy()
      {
      }

      #endregion
   }
}
