/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for periodic
 * head-flow elements after the base click handling. The constructor sets display, tracking and the
 * project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId equals the full type name given to ArcGIS by SelectByElementMenu.
    /// </summary>
    [ComVisible(true),
    Guid("983CD108-E014-465e-B3CB-724B66ED6258"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementPeriodicHeadFlowCommand")]
    public class SelectByElementPeriodicHeadFlowCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementPeriodicHeadFlowCommand()
            : base()
        {
            this.SetBitmap("periodicheadflow");
            // The caption key here is MenuItemPalettePeriodic, not the full element name used in
            // the bitmap.
            this.SetCaptionKey("MenuItemPalettePeriodic");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElPeriodicHeadFlow);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.PeriodicHeadFlow);
        }

        #endregion Override Methods
    }
}
