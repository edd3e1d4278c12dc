/*
 * Exposes to COM an ArcGIS command that, after the base click handling, starts the WaterGEMS
 * select-by-element action for orifices between pipes. The constructor sets icon, caption key,
 * tracking ID and the project flag.
 */
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The attributes are written separately here but do the same job: the ProgId must stay equal
    /// to the full type name the menu uses.
    /// </summary>
    [ComVisible(true)]
    [Guid("97B410B0-8E0F-418d-9466-4FC37234FEB0")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementOrificeBetweenPipesCommand")]
    public class SelectByElementOrificeBetweenPipesCommand : ParentCommandBase
    {
        #region Constructor

        public SelectByElementOrificeBetweenPipesCommand()
            : base()
        {
            this.SetBitmap("orificebetweenpipes");
            this.SetCaptionKey("MenuItemPaletteOrificeBetweenPipes");
            this.SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElOrificeBetweenPipes);
            this.RequiresProject = true;
        }

        #endregion Constructor

        #region Override Methods

        public override void OnClick()
        {
            base.OnClick();
            // The OrificeBetweenPipes item type is passed as an IntPtr.
            this.ExecuteArcGISCommand(ArcGISCommandType.WaterGEMS, (System.IntPtr)ElementMenuItemType.OrificeBetweenPipes);
        }

        #endregion Override Methods
    }
}
