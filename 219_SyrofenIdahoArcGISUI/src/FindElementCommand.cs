/*
 * COM-visible ArcMap command that requires an open project. On click, it asks the shared
 * DockingWindowManager to show the Properties docking window, tagging the request with the
 * EditFindElement tracking GUID.
 */
using System;
using System.Runtime.InteropServices;
using Support = Syrofen.Support.Support;
using comMgr = ESRI.ArcGIS.SystemUI; //ICommand

using ArcMapUI = ESRI.ArcGIS.ArcMapUI;
using Display = ESRI.ArcGIS.Display;
using Framework = ESRI.ArcGIS.Framework;
using Geodatabase = ESRI.ArcGIS.Geodatabase;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Idaho.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("31E36E52-A757-493a-9635-5F3644368D14")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.FindElementCommand")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class FindElementCommand : ParentCommandBase
    {
        public FindElementCommand()
        {
            SetBitmap("find");
            SetCaptionKey("EditFindElement");
            RequiresProject = true;
        }

        public override void OnClick()
        {
            base.OnClick();
            
            // GetInstance creates the singleton on first use, which also subscribes its event
            // handlers; the request then goes through the application model rather than a direct
            // ShowProperties call.
            DockingWindowManager dockingWindowManager = DockingWindowManager.GetInstance();
            if (dockingWindowManager != null)
            {
                dockingWindowManager.ShowDockingWindow(FeatureTrackingGUIDs.EditFindElement, DockingManagerType.Properties);
            }
        }
    }
}
