/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for pumps
 * after the base click handling. The constructor sets icon, caption key, tracking ID and the
 * project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// SelectByElementMenu uses this class at its VSP position, through this ProgId-matching full
    /// type name.
    /// </summary>
    [ComVisible(true),
    Guid("0D9BBB70-F2FF-4d15-B358-954CFD33C6F9"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementPumpCommand")]
    public class SelectByElementPumpCommand : ParentCommandBase
    {
        #region Constructor
        public SelectByElementPumpCommand()
            : base()
        {
            this.SetBitmap("pump");
            this.SetCaptionKey("MenuItemPalettePump");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElPump);
            this.RequiresProject = true;
        }
        #endregion

        #region Override Methods
        public override void OnClick()
        {
            base.OnClick();
            // The Pump item type travels as an IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.Pump);
        }
        #endregion
    }
}
