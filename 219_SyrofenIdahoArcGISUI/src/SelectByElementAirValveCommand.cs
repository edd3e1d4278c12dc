/*
 * COM-visible ArcMap command that requires an open project and, on click, runs the ArcGIS
 * SelectByElement command with an extra argument, the integer 301 wrapped in an IntPtr.
 */
using System;
using System.Runtime.InteropServices;
using comMgr = ESRI.ArcGIS.SystemUI; //ICommand
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("40E23A89-4CB8-4dc5-9CC4-AAC78031422A")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementAirValveCommand")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class SelectByElementAirValveCommand : ParentCommandBase
    {
            
        public SelectByElementAirValveCommand()
        {
            SetBitmap("airvalve");
            SetCaptionKey("MenuItemPaletteAirValve");
            SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElAirValve);
            RequiresProject = true;
        }

        public override void OnClick()
        {
            base.OnClick();
            
            // Only this value, the bitmap, the caption key and the tracking GUID separate this
            // command from SelectByElementCheckValveCommand, which passes 309.
            ExecuteArcGISCommand(ArcGISCommandType.SelectByElement, new IntPtr(301)); 
        }
    }
}
