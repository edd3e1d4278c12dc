/*
 * ArcMap toolbar command that, when clicked, runs the base click handling and then asks the shared
 * DockingWindowManager to show the project manager window, passing a feature-tracking id with the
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
  [Guid("F287A1F3-A36A-4e9a-9843-04686C880441"), ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.ProjectsCommand")]
  public class ProjectsCommand : ParentCommandBase
  {
    public ProjectsCommand()
    {
      SetBitmap("projectopen");
      SetCaptionKey("ViewProjectManager");
    }
    
    override public void OnClick()
    {
      base.OnClick();

      DockingWindowManager manager = DockingWindowManager.GetInstance();
      // If no manager instance is returned, the click does nothing beyond the base handling.
      if (manager != null)
      {
        manager.ShowDockingWindow(FeatureTrackingGUIDs.ViewProjectManager, DockingManagerType.ProjectManager);
      }
    }
  }
}
