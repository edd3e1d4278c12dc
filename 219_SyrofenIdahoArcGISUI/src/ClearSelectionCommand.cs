/*
 * COM-visible ArcMap command, exposed under the ProgId that EditMenu lists at position 3. It
 * requires an open project and, on click, runs the ArcGIS ClearSelection command type through the
 * inherited ExecuteArcGISCommand.
 */
using System;
using System.Runtime.InteropServices;
using Support = Syrofen.Support.Support;
using comMgr = ESRI.ArcGIS.SystemUI; //ICommand

using ArcMapUI = ESRI.ArcGIS.ArcMapUI;
using Display = ESRI.ArcGIS.Display;
using Framework = ESRI.ArcGIS.Framework;
using Geodatabase = ESRI.ArcGIS.Geodatabase;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("E64A8858-6B9E-499c-B8F2-C38A5F562471")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ClearSelectionCommand")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ClearSelectionCommand : ParentCommandBase
    {
        public ClearSelectionCommand()
        {
            SetBitmap("clearselection");
            SetCaptionKey("EditClearSelection");
            SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditClearSelection);
            RequiresProject = true;
        }

        public override void OnClick()
        {
            // The inherited click handling runs first, so whatever the base handler does happens
            // before the selection is cleared.
            base.OnClick();
            ExecuteArcGISCommand(ArcGISCommandType.ClearSelection);
        }
    }
}
