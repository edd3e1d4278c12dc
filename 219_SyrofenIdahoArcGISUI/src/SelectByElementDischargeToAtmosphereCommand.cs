/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for
 * discharge-to-atmosphere elements after the base click handling. The constructor only configures
 * display, tracking and the project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [ComVisible(true),
    Guid("7EC7ADC0-9F0C-41b2-8251-C19561B9C918"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementDischargeToAtmosphereCommand")]
    public class SelectByElementDischargeToAtmosphereCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementDischargeToAtmosphereCommand()
            : base()
        {
            // The bitmap name and the caption key are plain strings passed exactly as spelled, so
            // they must match the resource names they are looked up by.
            this.SetBitmap("dischargetoatomsphere");
            this.SetCaptionKey("MenuItemPaletteDischargeToAtmosphere");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElD2A);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // The enum value goes to ExecuteArcGISCommand cast to IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.DischargeToAtomosphere);
        }

        #endregion Override Methods
    }
}
