/*
 * Exposes to COM an ArcGIS command that, after the base click handling, starts the WaterGEMS
 * select-by-element action for flow control valves. The constructor sets the icon, caption key,
 * tracking ID and project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// ArcGIS finds this class through its ProgId, which must keep equal to the full type name used
    /// by SelectByElementMenu.
    /// </summary>
    [ComVisible(true),
    Guid("21E79371-2885-4b27-B4EE-C64C1A972B08"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementFlowControlValveCommand")]
    public class SelectByElementFlowControlValveCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementFlowControlValveCommand()
            : base()
        {
            this.SetBitmap("fcv");
            this.SetCaptionKey("MenuItemPaletteFlowControlValve");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElFCV);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // The FCV item type is cast to IntPtr for the call.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.FCV);
        }

        #endregion Override Methods
    }
}
