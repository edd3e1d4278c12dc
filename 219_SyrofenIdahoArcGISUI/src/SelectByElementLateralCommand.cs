/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for laterals
 * after the base click handling. The constructor sets icon, caption key, tracking ID and the
 * project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId has to stay equal to the full type name that SelectByElementMenu gives ArcGIS.
    /// </summary>
    [ComVisible(true),
    Guid("F906AD09-91DF-4041-B599-3ECEDD9EA168"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementLateralCommand")]
    public class SelectByElementLateralCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementLateralCommand()
            : base()
        {
            this.SetBitmap("lateralpipe");
            this.SetCaptionKey("MenuItemPaletteLateral");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElLateral);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // The Lateral item type is cast to IntPtr for the call.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.Lateral);
        }

        #endregion Override Methods
    }
}
