/*
 * Registers a COM-visible ArcGIS dockable window whose content is the ModelingPropertiesForm owned
 * by DockingWindowManager. The COM register and unregister hooks add and remove the class in the
 * dockable window category through MxDockableWindows. OnCreate stores the shared form, and
 * ChildHWND returns its handle for ArcGIS to host. Caption and Name return the same text, and
 * OnDestroy leaves the shared form alone.
 */
using ESRI.ArcGIS.ADF.CATIDs;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;

namespace Syrofen.Idaho.ArcGIS.UI
{
   [Guid("5979269E-6824-4aa5-AE9B-9A849A374711")]
   [ProgId("Syrofen.Idaho.ArcGIS.UI.ModelingPropertiesDockWin")]
   [ComVisible(true)]
   public class ModelingPropertiesDockWin : System.Windows.Forms.Form, IDockableWindowDef
   {
      private ModelingPropertiesForm m_modelingPropertiesForm;

      public ModelingPropertiesDockWin()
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
         get { return "WaterGEMS Element Control"; }
      }

      public object UserData
      {
         get { return null; }
      }

      string ESRI.ArcGIS.Framework.IDockableWindowDef.Name
      {
         get { return "WaterGEMS Element Control"; }
      }

      public int ChildHWND
      {
         // Valid only after OnCreate has stored the form; reading Handle creates the window if it
         // does not exist yet.
         get { return m_modelingPropertiesForm.Handle.ToInt32(); }
      }

      public void OnCreate(object hook)
      {
         m_modelingPropertiesForm = DockingWindowManager.GetInstance().ModelingPropertiesForm;
      }

      public void OnDestroy()
      {
      }

      #endregion
   }
}
