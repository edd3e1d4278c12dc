/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for tanks
 * after the base click handling. The constructor sets icon, caption key, tracking ID and the
 * project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId equals the full type name at the Tank position, which starts a menu group.
    /// </summary>
    [ComVisible(true),
    Guid("284E00C5-4DCE-4b33-8819-A691260BCBE2"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementTankCommand")]
    public class SelectByElementTankCommand : ParentCommandBase
    {
        #region Constructor
        public SelectByElementTankCommand()
            : base()
        {
            this.SetBitmap("tank");
            this.SetCaptionKey("MenuItemPaletteTank");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElTank);
            this.RequiresProject = true;
        }
        #endregion

        #region Override Methods
        public override void OnClick()
        {
            base.OnClick();
            // The Tank item type is cast to IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.Tank);
        }
        #endregion
    }
}
