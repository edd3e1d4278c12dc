/*
 * Exposes to COM an ArcGIS command that, after the base click handling, starts the WaterGEMS
 * select-by-element action for pressure reducing valves. The constructor sets icon, caption key,
 * tracking ID and project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId equals the full type name used for the PRV menu position.
    /// </summary>
    [ComVisible(true),
    Guid("C726A142-209A-41ab-9446-161981974420"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementPressureReducingValveCommand")]
    public class SelectByElementPressureReducingValveCommand : ParentCommandBase
    {
        #region Constructor
        public SelectByElementPressureReducingValveCommand()
            : base()
        {
            this.SetBitmap("prv");
            this.SetCaptionKey("MenuItemPalettePressureReducingValve");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElPRV);
            this.RequiresProject = true;
        }
        #endregion

        #region Override Methods
        public override void OnClick()
        {
            base.OnClick();
            // The PRV item type is cast to IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.PRV);
        }
        #endregion
    }
}
