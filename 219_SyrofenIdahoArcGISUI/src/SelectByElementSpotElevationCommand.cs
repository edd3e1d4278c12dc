/*
 * Exposes to COM an ArcGIS command that, after the base click handling, starts the WaterGEMS
 * select-by-element action for spot elevations. The constructor sets icon, caption key, tracking
 * ID and the project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId equals the full type name SelectByElementMenu hands ArcGIS.
    /// </summary>
    [ComVisible(true),
    Guid("C7E97836-F361-459b-B394-65FA42924DC8"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementSpotElevationCommand")]
    public class SelectByElementSpotElevationCommand : ParentCommandBase
    {
        #region Constructor
        public SelectByElementSpotElevationCommand()
            : base()
        {
            this.SetBitmap("spotelevation");
            this.SetCaptionKey("MenuItemPaletteSpotElevation");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElSpotElev);
            this.RequiresProject = true;
        }
        #endregion

        #region Override Methods
        public override void OnClick()
        {
            base.OnClick();
            // The SpotElevation item type goes to ExecuteArcGISCommand as an IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.SpotElevation);
        }
        #endregion
    }
}
