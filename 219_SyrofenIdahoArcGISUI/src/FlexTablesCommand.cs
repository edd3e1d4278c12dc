/*
 * ArcMap toolbar command that, when clicked, runs the base click handling and then asks the shared
 * DockingWindowManager to show the flex tables window, passing a feature-tracking id with the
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
  [Guid("0F7A6C59-1D73-47d9-9101-68E69EB30DC5"), ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.FlexTablesCommand")]
  public class FlexTablesCommand : ParentCommandBase
  {
    public FlexTablesCommand()
    {
      SetBitmap("flextable");
      SetCaptionKey("ViewFlexTableManager");
    }
    
    override public void OnClick()
    {
      base.OnClick();

      DockingWindowManager manager = DockingWindowManager.GetInstance();
      // If no manager instance is returned, the click does nothing beyond the base handling.
      if (manager != null)
      {
        manager.ShowDockingWindow(FeatureTrackingGUIDs.ViewFlextables, DockingManagerType.FlexTables);
      }
    }
  }
}
