/*
 * Exposes to COM an ArcGIS command that, after the base click handling, starts the WaterGEMS
 * select-by-element action for taps. The constructor sets icon, caption key, tracking ID and the
 * project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId equals the full type name that SelectByElementMenu passes to ArcGIS.
    /// </summary>
    [ComVisible(true), 
    Guid("52DEF053-B8D1-4135-893F-E56955F0885F"), 
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementTapCommand")]
    public class SelectByElementTapCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementTapCommand()
            : base()
        {
            this.SetBitmap("tapnode");
            this.SetCaptionKey("MenuItemPaletteTap");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElTap);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods
        public override void OnClick()
        {
            base.OnClick();
            // The Tap item type is passed as an IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.Tap);
        }
        #endregion
    }
}
