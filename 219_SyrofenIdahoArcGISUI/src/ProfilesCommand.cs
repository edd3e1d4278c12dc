/*
 * ArcMap toolbar command that, when clicked, runs the base click handling and then asks the shared
 * DockingWindowManager to show the profiles window, passing a feature-tracking id with the window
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
  [Guid("6438C59E-8CA6-4e5a-9294-202DBC9CBBEF"), ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.ProfilesCommand")]
  public class ProfilesCommand : ParentCommandBase
  {
    public ProfilesCommand()
    {
      SetBitmap("profile");
      SetCaptionKey("ToolsProfiles");
    }
    
    override public void OnClick()
    {
      base.OnClick();

      DockingWindowManager manager = DockingWindowManager.GetInstance();
      // If no manager instance is returned, the click does nothing beyond the base handling.
      if (manager != null)
      {
        manager.ShowDockingWindow(FeatureTrackingGUIDs.ViewProfiles, DockingManagerType.Profiles);
      }
    }
  }
}
