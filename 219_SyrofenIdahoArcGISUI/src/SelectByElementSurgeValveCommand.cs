/*
 * Exposes to COM an ArcGIS command that, after the base click handling, starts the WaterGEMS
 * select-by-element action for surge valves. The constructor sets icon, caption key, tracking ID
 * and the project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId must keep matching the full type name that the menu uses for this entry.
    /// </summary>
    [ComVisible(true),
    Guid("B81A30D0-17BB-41f5-9164-1D0444FDB6AF"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementSurgeValveCommand")]
    public class SelectByElementSurgeValveCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementSurgeValveCommand()
            : base()
        {
            this.SetBitmap("surgevalve");
            this.SetCaptionKey("MenuItemPaletteSavSrv");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElSurgeValve);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // Base handling runs first, then the SurgeValve item type is sent as an IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.SurgeValve);
        }

        #endregion Override Methods
    }
}
