/*
 * ArcMap toolbar command that, when clicked, runs the base click handling and then asks the shared
 * DockingWindowManager to show the named views window, passing a feature-tracking id with the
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
  [Guid("93CBEB21-750D-4120-9A70-2F85A2828AAC"), ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.NamedViewsCommand")]
  public class NamedViewsCommand : ParentCommandBase
  {
    public NamedViewsCommand()
    {
      SetBitmap("namedview");
      SetCaptionKey("ViewNamedViews");
    }
    
    override public void OnClick()
    {
      base.OnClick();

      DockingWindowManager manager = DockingWindowManager.GetInstance();
      // If no manager instance is returned, the click does nothing beyond the base handling.
      if (manager != null)
      {
        manager.ShowDockingWindow(FeatureTrackingGUIDs.ViewNamedViews, DockingManagerType.NamedViews);
      }
    }
  }
}
