using System;

using Syrofen.ArcGIS;
using System.Runtime.InteropServices;
using Syrofen.Idaho.ArcGIS.UI;
using Syrofen.ArcGIS.UI;
using System.Windows.Forms;

using Syrofen.ArcGIS.ArcGISCommands;
using ESRI.ArcGIS.ADF.CATIDs;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Element Tables Tank command.
    /// </summary>
    [Guid("6A73DCCF-8B78-4749-B709-9D77D2A19D33")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ElementTablesTankCommand")]
    [ComVisible(true)]
    public class ElementTablesTankCommand : Syrofen.ArcGIS.UI.ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ElementTablesTankCommand"/> class.
        /// </summary>
        public ElementTablesTankCommand()
        {
            // Resource keys for the icon and caption; both must exist among the add-in's
            // resources.
            SetBitmap("tank");
            SetCaptionKey("MenuItemPaletteTank");
            // Requires an open project so the grid has a network to list.
            this.RequiresProject = true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calls <see cref="ParentCommandBase.ExecuteCommand"/> for this command.
        /// </summary>
        public override void OnClick()
        {
            // Opens the shared data grid with the tank compound type as its filter.
            ExecuteCommand(ArcDoubleClickMenu.ShowDataGrid, CompoundType.Tank); 
        }

        #endregion
    }
}
