/*
 * A COM-visible ArcGIS command whose click issues the ShowUnitDemandControlCenter application
 * command through the inherited ExecuteCommand. The constructor sets its bitmap key, its caption
 * key and RequiresProject.
 */
using System;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Summary description for UnitDemandControlCenterCommand.
    /// </summary>
    [System.Runtime.InteropServices.Guid("7C526B43-C211-4558-A640-7A2678A18386")]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.UnitDemandControlCenterCommand")]

    public class UnitDemandControlCenterCommand : Syrofen.ArcGIS.UI.ParentCommandBase
    {
        #region Constructors ............................................................................

        public UnitDemandControlCenterCommand()
            :
            base()
        {
            this.SetBitmap("unitdemandcontrolcenter");
            // Its caption key uses the menu prefix rather than the Tools prefix used by most
            // commands here, although ToolsMenu lists it at position 10.
            this.SetCaptionKey("menuUnitDemandControlCenter");
            this.RequiresProject = true;
        }
        #endregion
        #region Overrides ...............................................................................

        public override void OnClick()
        {
            // No argument is sent with the command.
            this.ExecuteCommand(Support.ApplicationCommands.ShowUnitDemandControlCenter);
        }
        #endregion
    }
}
