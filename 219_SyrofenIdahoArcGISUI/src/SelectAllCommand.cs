/*
 * COM-visible ArcMap command, position 0 of EditMenu, that requires an open project and on click
 * runs the ArcGIS SelectAll command type after the base click handling.
 */
using System;
using System.Runtime.InteropServices;
using comMgr = ESRI.ArcGIS.SystemUI; //ICommand
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("AF408E22-06A9-4616-8E4F-69A7D34B1EFC")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.SelectAllCommand")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class SelectAllCommand : ParentCommandBase
    {
            
        public SelectAllCommand()
        {
            SetBitmap("selectall");
            SetCaptionKey("EditSelectAll");
            // The EditSelectAll tracking GUID is set here, once per instance, rather than passed
            // at click time.
            SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectAll);
            RequiresProject = true;
        }

        public override void OnClick()
        {
            base.OnClick();
                       
            ExecuteArcGISCommand(ArcGISCommandType.SelectAll);
        }
    }
}
