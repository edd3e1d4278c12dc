/*
 * ArcMap toolbar command that, when clicked, runs the base click handling and then asks the shared
 * DockingWindowManager to show the drawing navigator window, passing a feature-tracking id with
 * the window kind.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS.UI;
using Syrofen.Idaho.ArcGIS;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
  [Guid("B29A16AD-E78A-4db6-8C2B-EFACC94C2393"), ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.DrawingNavigatorCommand")]
  public class DrawingNavigatorCommand: ParentCommandBase
  {
    public DrawingNavigatorCommand()
    {
      SetBitmap("drawingnavigator");
      SetCaptionKey("EditDrawingNavigator");
    }

    override public void OnClick()
    {
      base.OnClick();

      DockingWindowManager manager = DockingWindowManager.GetInstance();
      // If no manager instance is returned, the click does nothing beyond the base handling.
      if ( manager != null)
      {
        manager.ShowDockingWindow(FeatureTrackingGUIDs.ViewNetworkNavigator, DockingManagerType.DrawingNavigator);
      }
    }
  }
}
