/*
 * ArcMap toolbar command that, when clicked, runs the base click handling and then asks the shared
 * DockingWindowManager to show the graphs window, passing a feature-tracking id with the window
 * kind.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS.UI;
using Syrofen.Idaho.ArcGIS;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
  [Guid("FD02B710-2845-4540-8B83-A9CAD13576CB"), ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.GraphsCommand")]
  public class GraphsCommand : ParentCommandBase
  {
    public GraphsCommand()
    {
      SetBitmap("graph");
      SetCaptionKey("ViewGraphs");
    }
    
    override public void OnClick()
    {
      base.OnClick();

      DockingWindowManager manager = DockingWindowManager.GetInstance();
      // If no manager instance is returned, the click does nothing beyond the base handling.
      if (manager != null)
      {
        manager.ShowDockingWindow(FeatureTrackingGUIDs.ViewGraphs, DockingManagerType.Graphs);
      }
    }
  }
}
