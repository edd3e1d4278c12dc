/*
 * COM-visible ArcMap command that requires an open project and, on click, runs the ArcGIS
 * SelectByElement command with the integer 309 wrapped in an IntPtr as its extra argument.
 */
using System;
using System.Runtime.InteropServices;
using comMgr = ESRI.ArcGIS.SystemUI; //ICommand
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("7E89B46D-DD93-4996-B0B4-3A0653C95C9D")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementCheckValveCommand")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class SelectByElementCheckValveCommand : ParentCommandBase
    {
            
        public SelectByElementCheckValveCommand()
        {
            SetBitmap("checkvalve");
            SetCaptionKey("MenuItemPaletteHammerCheckValve");
            SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElCV);
            RequiresProject = true;
        }

        public override void OnClick()
        {
            base.OnClick();

            // The base click handling runs first; SelectByElementAirValveCommand goes through the
            // same overload with 301 instead of 309.
            ExecuteArcGISCommand(ArcGISCommandType.SelectByElement, new IntPtr(309));
        }
    }
}
