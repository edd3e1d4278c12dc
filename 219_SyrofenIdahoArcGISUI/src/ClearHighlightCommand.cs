/*
 * COM-visible ArcMap command that requires an open project and, when clicked, passes the fixed id
 * 101 to the inherited ExecuteCommand.
 */
using System;
using System.Runtime.InteropServices;
using comMgr = ESRI.ArcGIS.SystemUI; //ICommand
using Syrofen.ArcGIS;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("3EADD347-5A44-4c52-9F0B-9500C13B2515")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ClearHighlightCommand")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ClearHighlightCommand : Syrofen.ArcGIS.UI.ParentCommandBase
    {
        public ClearHighlightCommand()
        {
            SetBitmap("afterdraw");
            SetCaptionKey("EditClearHighlight");
            RequiresProject = true;
        }

        /// <summary>
        /// Base OnClick is not called here, unlike ClearSelectionCommand.
        /// </summary>
        public override void OnClick()
        {
            ExecuteCommand(101);
        }
    }
}
