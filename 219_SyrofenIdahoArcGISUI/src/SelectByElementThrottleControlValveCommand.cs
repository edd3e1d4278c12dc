/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for throttle
 * control valves after the base click handling. The constructor sets display, tracking and the
 * project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId has to stay equal to the full type name used at the TCV menu position.
    /// </summary>
    [ComVisible(true),
    Guid("56D94229-8BB1-4aeb-818B-F8E6D896B1AC"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementThrottleControlValveCommand")]
    public class SelectByElementThrottleControlValveCommand : ParentCommandBase
    {
        #region Constructor
        public SelectByElementThrottleControlValveCommand()
            : base()
        {
            this.SetBitmap("tcv");
            this.SetCaptionKey("MenuItemPaletteThrottleControlValve");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElTCV);
            this.RequiresProject = true;
        }
        #endregion

        #region Override Methods
        public override void OnClick()
        {

            base.OnClick();
            // The TCV item type is cast to IntPtr for the call.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.TCV);
        }
        #endregion
    }
}
