/*
 * Exposes to COM an ArcGIS command that, after the base click handling, starts the WaterGEMS
 * select-by-element action for hydropneumatic tanks. The constructor sets the icon, caption key,
 * tracking ID and project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId matches the full type name SelectByElementMenu hands ArcGIS for this entry.
    /// </summary>
    [ComVisible(true),
    Guid("88286033-2F27-48c7-85AA-E196D4C5DED2"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementHydropneumaticTankCommand")]
    public class SelectByElementHydropneumaticTankCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementHydropneumaticTankCommand()
            : base()
        {
            this.SetBitmap("hydrotank");
            this.SetCaptionKey("MenuItemPaletteHydropneumaticTank");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElHydroTank);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // The item type member used here is HydropneumaticTankID, while the menu position for
            // this command is named HydropneumaticTank; both are cast or matched separately.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.HydropneumaticTankID);
        }

        #endregion Override Methods
    }
}
