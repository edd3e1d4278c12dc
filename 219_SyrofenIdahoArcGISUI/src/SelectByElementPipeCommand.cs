/*
 * Exposes to COM an ArcGIS command that, after the base click handling, starts the WaterGEMS
 * select-by-element action for pipes. The constructor sets icon, caption key, tracking ID and the
 * project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;


namespace Syrofen.Idaho.ArcGIS.UI
{
    [ComVisible(true),
    Guid("9A277B24-F04C-4185-A3D1-214CA6CF5704"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementPipeCommand")]
    public class SelectByElementPipeCommand : ParentCommandBase
    {
        #region Constructor
        public SelectByElementPipeCommand()
            : base()
        {

            this.SetBitmap("pressurepipe");
            // This caption key uses an SBEPalette prefix, unlike the MenuItemPalette keys of the
            // other commands in this set.
            this.SetCaptionKey("SBEPalettePressurePipe");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElPipe);
            this.RequiresProject = true;
        }
        #endregion

        #region Override Methods
        public override void OnClick()
        {
            base.OnClick();
            // The Pipe item type is cast to IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.Pipe);
        }
        #endregion
    }
}
