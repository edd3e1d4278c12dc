/*
 * Exposes to COM an ArcGIS command that, after the base click handling, starts the WaterGEMS
 * select-by-element action for pump stations. The constructor sets icon, caption key, tracking ID
 * and the project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId equals the full type name the menu uses at the PumpStation position.
    /// </summary>
    [ComVisible(true),
    Guid("6E741121-F373-4ae3-980D-9B414FB68598"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementPumpStationCommand")]
    public class SelectByElementPumpStationCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementPumpStationCommand()
            : base()
        {
            this.SetBitmap("idahopumpstation");
            this.SetCaptionKey("MenuItemPalettePumpStation");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElPumpStation);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // The item type member is IdahoPumpStation, matching the idahopumpstation bitmap name,
            // and it is passed as an IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.IdahoPumpStation);
        }

        #endregion Override Methods
    }
}
