/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for surge
 * tanks after the base click handling. The constructor sets icon, caption key, tracking ID and the
 * project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId equals the full type name used for the last position the menu handles.
    /// </summary>
    [ComVisible(true),
    Guid("B5DF8D20-7D42-490a-A5C4-1C0B81167584"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementSurgeTankCommand")]
    public class SelectByElementSurgeTankCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementSurgeTankCommand()
            : base()
        {
            this.SetBitmap("surgetank");
            this.SetCaptionKey("MenuItemPaletteSurgeTank");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElSurgeTank);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // The SurgeTank item type is passed as an IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.SurgeTank);
        }

        #endregion Override Methods
    }
}
