/*
 * Exposes to COM an ArcGIS command that, after the base click handling, starts the WaterGEMS
 * select-by-element action for pressure junctions. The constructor sets the icon, caption key,
 * tracking ID and project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId equals the full type name the menu uses at the PressureJunction position.
    /// </summary>
    [ComVisible(true),
    Guid("3859D4BA-07C1-403b-80C1-A51AEB07D130"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementJunctionCommand")]
    public class SelectByElementJunctionCommand : ParentCommandBase
    {
        #region Constructor
        public SelectByElementJunctionCommand()
            : base()
        {
            this.SetBitmap("pressurejunction");
            this.SetCaptionKey("MenuItemPalettePressureJunction");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElJunction);
            this.RequiresProject = true;
        }
        #endregion

        #region Override Methods
        public override void OnClick()
        {
            base.OnClick();
            // The item type member here is Junction, not PressureJunction, and it travels as an
            // IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.Junction);
        }
        #endregion
    }
}
