/*
 * COM-visible ArcMap command that requires an open project and, when clicked, passes the fixed id
 * 100 to the inherited ExecuteCommand without first calling base.OnClick.
 */
using System;
using System.Runtime.InteropServices;
using comMgr = ESRI.ArcGIS.SystemUI; //ICommand
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("83CAE0FA-C9BC-4c0b-8434-AC7073AE2D84")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.InvertSelectionCommand")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class InvertSelectionCommand : ParentCommandBase
    {
            
        public InvertSelectionCommand()
        {
            SetBitmap("invertselection");
            SetCaptionKey("EditSelectionInvert");
            RequiresProject = true;
        }

        public override void OnClick()
        {
            // ClearHighlightCommand uses the same call with 101.
            ExecuteCommand(100);
        }
    }
}
