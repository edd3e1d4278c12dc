/*
 * An ArcMap command that is enabled only while exactly one feature is selected in the focus map.
 * When clicked, it asks the DockingWindowManager instance to show the properties window, and does
 * nothing if no manager instance exists.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;

namespace Syrofen.Idaho.ArcGIS.UI
{
  [ComVisible(true)]
  [Guid("EADC39DE-28FD-47ba-BB51-CCA4304A7ABE")]
  [ProgId("Syrofen.Idaho.ArcGIS.UI.ElementPropertiesCommand")]
  public class ElementPropertiesCommand : Syrofen.ArcGIS.UI.ParentCommandBase
  {
    public ElementPropertiesCommand()
    {
      // The caption is the text stored under the key "properties", with an ellipsis appended.
      SetCaption(TextManager.Current["properties"] + "...");
    }

    # region Public Members

    public override Boolean Public
    {
      get
      {
        return false;
      }
    }

    public override Boolean Enabled
    {
      get
      {
        IApplication app = (IApplication)m_pMxApplication;
        IMxDocument mxDoc = (IMxDocument)app.Document;
        IMap map = mxDoc.FocusMap;

        return map.SelectionCount == 1;
      }
    }

    public override void OnClick()
    {
      DockingWindowManager manager = DockingWindowManager.GetInstance();

      if (manager != null)
      {
        manager.ShowProperties();
      }
    }
    #endregion

  }
}
