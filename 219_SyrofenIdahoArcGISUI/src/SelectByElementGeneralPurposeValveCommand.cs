/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for general
 * purpose valves once the base click handling has run. The constructor sets display, tracking and
 * the project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId repeats the full type name, which SelectByElementMenu uses as this entry's ID.
    /// </summary>
    [ComVisible(true),
    Guid("7E0BC5DB-D81A-4d33-8F57-F07E1F22AFF2"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementGeneralPurposeValveCommand")]
    public class SelectByElementGeneralPurposeValveCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementGeneralPurposeValveCommand()
            : base()
        {
            this.SetBitmap("gpv");
            this.SetCaptionKey("MenuItemPaletteGeneralPurposeValve");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElGPV);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // Base handling runs first, then the GPV item type is sent as an IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.GPV);
        }

        #endregion Override Methods
    }
}
