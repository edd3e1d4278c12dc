/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for
 * isolation valves after the base click handling. The constructor sets display, tracking and the
 * project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
    [ComVisible(true),
    Guid("2C90AE3B-0493-40a4-8F0B-C69F61E9F754"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementIsolationValveCommand")]
    public class SelectByElementIsolationValveCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementIsolationValveCommand()
            : base()
        {
            this.SetBitmap("isolationvalve");
            this.SetCaptionKey("MenuItemPaletteIsolationValve");
            // The tracking ID comes from ToolsLayoutIsoValve, not from an EditSelectEl member as
            // in the other commands of this set.
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.ToolsLayoutIsoValve);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // The IsolationValve item type is passed as an IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.IsolationValve);
        }

        #endregion Override Methods
    }
}
