/*
 * Exposes to COM an ArcGIS command that, after the base click handling, starts the WaterGEMS
 * select-by-element action for variable speed pump batteries. The constructor sets display,
 * tracking and the project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId matches the full type name that the menu uses at the VSPBattery position.
    /// </summary>
    [ComVisible(true),
    Guid("0D5218BB-047A-4943-88D4-32872CFC0C62"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementPumpBatteryCommand")]
    public class SelectByElementPumpBatteryCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementPumpBatteryCommand()
            : base()
        {
            this.SetBitmap("variablespeedpumpbattery");
            this.SetCaptionKey("MenuItemPaletteVariableSpeedPumpBattery");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElVSPB);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // The VSPBattery item type is cast to IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.VSPBattery);
        }

        #endregion Override Methods
    }
}
