/*
 * ArcMap toolbar command that, when clicked, runs the base click handling and then asks the shared
 * DockingWindowManager to show the properties window, passing a feature-tracking id with the
 * window kind.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS.UI;
using Syrofen.Idaho.ArcGIS;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
  [Guid("0B4E0EE3-1627-424f-903A-FE1D5100C9FA"), ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.PropertiesCommand")]
  public class PropertiesCommand : ParentCommandBase
  {
    public PropertiesCommand()
    {
      SetBitmap("properties");
      SetCaptionKey("ViewProperties");
    }
    
    override public void OnClick()
    {
      base.OnClick();

      DockingWindowManager manager = DockingWindowManager.GetInstance();
      // If no manager instance is returned, the click does nothing beyond the base handling.
      if (manager != null)
      {
        manager.ShowDockingWindow(FeatureTrackingGUIDs.ViewProperties, DockingManagerType.Properties);
      }
    }
  }

}
