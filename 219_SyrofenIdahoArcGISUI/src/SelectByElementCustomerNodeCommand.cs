/*
 * Exposes to COM an ArcGIS command that, once clicked, runs the base click handling and then
 * starts the WaterGEMS select-by-element action for customer nodes. The constructor only sets
 * icon, caption key, tracking ID and the project flag.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId equals the class's full name, the string SelectByElementMenu gives ArcGIS as this
    /// item's ID, so the two have to stay equal.
    /// </summary>
    [ComVisible(true),
    Guid("DF633827-5224-4DB8-8083-FBCD93C0D5F9"),
    ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementCustomerNodeCommand")]
    public class SelectByElementCustomerNodeCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementCustomerNodeCommand()
            : base()
        {
            this.SetBitmap("customer");
            this.SetCaptionKey("MenuItemPaletteCustomerNode");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElCustomer);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // The element type is cast to IntPtr to travel as the command argument.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.CustomerNode);
        }

        #endregion Override Methods
    }
}
