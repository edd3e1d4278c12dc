/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for pressure
 * sustaining valves after the base click handling. The constructor sets icon, caption key,
 * tracking ID and the project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId equals the full type name used at the PSV menu position.
    /// </summary>
    [ComVisible(true),
    Guid("8232DE00-157A-4216-9862-E903A6940108"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementPressureSustainingValveCommand")]
    public class SelectByElementPressureSustainingValveCommand : ParentCommandBase
    {
        #region Constructor
        public SelectByElementPressureSustainingValveCommand()
            : base()
        {
            this.SetBitmap("psv");
            this.SetCaptionKey("MenuItemPalettePressureSustainingValve");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElPSV);
            this.RequiresProject = true;
        }
        #endregion

        #region Override Methods
        public override void OnClick()
        {
            base.OnClick();
            // The PSV item type is passed as an IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.PSV);
        }
        #endregion
    }
}
