using System;
using Syrofen.ArcGIS;
using System.Windows.Forms;
using Syrofen.Support.Support;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS.ArcGISCommands;
using ESRI.ArcGIS.ADF.CATIDs;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Element Tables Spot Elevation command.
    /// </summary>
    [Guid("5E44B5F5-2236-4192-9AC4-6E9024CDF703")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ElementTablesSpotElevationCommand")]
    [ComVisible(true)]
    public class ElementTablesSpotElevationCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ElementTablesSpotElevationCommand"/> class.
        /// </summary>
        public ElementTablesSpotElevationCommand()
        {
            // The bitmap name and caption key are resource lookups; a name with no matching
            // resource leaves the command without its icon or text.
            SetBitmap("spotelevation");
            SetCaptionKey("MenuItemPaletteSpotElevation");
            // Keeps the command disabled while no project is open, since the data grid needs a
            // project to read from.
            this.RequiresProject = true; 
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calls <see cref="ParentCommandBase.ExecuteCommand"/> for this command.
        /// </summary>
        public override void OnClick()
        {
            // The compound type picks which element table opens; reusing this class for another
            // element means changing only this argument and the resources above.
            ExecuteCommand(ArcDoubleClickMenu.ShowDataGrid , CompoundType.SpotElevation);
        }

        #endregion
    }
}
