/*
 * Exposes to COM an ArcGIS command that starts the WaterGEMS select-by-element action for SCADA
 * elements after the base click handling. The constructor sets display, tracking and the project
 * flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;


namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId matches the full type name used at the SCADAElement position, which starts a
    /// group on the menu.
    /// </summary>
    [ComVisible(true),
    Guid("FE86FA3C-A1F4-4F80-82B8-F4A36D4CEC6C"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementSCADAElementCommand")]
    public class SelectByElementSCADAElementCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementSCADAElementCommand()
            : base()
        {
            this.SetBitmap("scadaelement");
            this.SetCaptionKey("MenuItemPaletteScadaElement");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElScadaElement);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // The SCADAElement item type is cast to IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.SCADAElement);
        }

        #endregion Override Methods
    }
}
