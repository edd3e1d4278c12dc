/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for pressure
 * breaker valves after the base click handling. The constructor sets display, tracking and the
 * project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId must keep matching the full type name that the menu hands ArcGIS.
    /// </summary>
    [ComVisible(true),
    Guid("CD79878B-49FE-4099-A7F4-FA89978A3700"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementPressureBreakerValveCommand")]
    public class SelectByElementPressureBreakerValveCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementPressureBreakerValveCommand()
            : base()
        {
            this.SetBitmap("pbv");
            this.SetCaptionKey("MenuItemPalettePressureBreakerValve");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElPBV);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // Base handling first, then the PBV item type as an IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.PBV);
        }

        #endregion Override Methods
    }
}
