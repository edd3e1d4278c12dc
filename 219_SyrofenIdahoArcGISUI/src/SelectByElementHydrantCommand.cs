/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for hydrants
 * after the base click handling. The constructor sets icon, caption key, tracking ID and the
 * project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId equals the full type name that the menu passes to ArcGIS, so renaming the class
    /// means updating both.
    /// </summary>
    [ComVisible(true),
    Guid("E90F354C-08BD-47ea-8A9E-9BAE255D6019"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementHydrantCommand")]
    public class SelectByElementHydrantCommand : ParentCommandBase
    {
        #region Constructor
        public SelectByElementHydrantCommand()
            : base()
        {
            this.SetBitmap("hydrant");
            this.SetCaptionKey("MenuItemPaletteHydrant");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElHydrant);
            this.RequiresProject = true;
        }
        #endregion

        #region Override Methods
        public override void OnClick()
        {
            base.OnClick();
            // The Hydrant item type travels as an IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.Hydrant);
        }
        #endregion
    }
}
