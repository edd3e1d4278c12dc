/*
 * Exposes to COM an ArcGIS command that, after the base click handling, starts the WaterGEMS
 * select-by-element action for rupture disks. The constructor sets icon, caption key, tracking ID
 * and the project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId equals the full type name that the menu gives ArcGIS for this entry.
    /// </summary>
    [ComVisible(true),
    Guid("6AC5BEF3-FBD3-46a2-BBFF-49580F8E4896"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementRuptureDiskCommand")]
    public class SelectByElementRuptureDiskCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementRuptureDiskCommand()
            : base()
        {
            this.SetBitmap("rupturedisk");
            this.SetCaptionKey("MenuItemPaletteRuptureDisk");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElRuptureDisk);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // The RuptureDisk item type is passed as an IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.RuptureDisk);
        }

        #endregion Override Methods
    }
}
