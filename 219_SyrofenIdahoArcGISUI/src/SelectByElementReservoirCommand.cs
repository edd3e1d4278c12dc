/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for
 * reservoirs after the base click handling. The constructor sets icon, caption key, tracking ID
 * and the project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId has to stay equal to the full type name that SelectByElementMenu passes on.
    /// </summary>
    [ComVisible(true),
    Guid("3DCBE8ED-8407-44b1-9A42-5D138B758484"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementReservoirCommand")]
    public class SelectByElementReservoirCommand : ParentCommandBase
    {
        #region Constructor
        public SelectByElementReservoirCommand()
            : base()
        {
            this.SetBitmap("reservoir");
            this.SetCaptionKey("MenuItemPaletteReservoir");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElReservoir);
            this.RequiresProject = true;
        }
        #endregion

        #region Override Methods
        public override void OnClick()
        {
            base.OnClick();
            // The Reservoir item type is cast to IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.Reservoir);
        }
        #endregion
    }
}
