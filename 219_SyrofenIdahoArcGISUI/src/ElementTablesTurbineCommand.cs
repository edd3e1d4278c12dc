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
    /// Class definition for the Element Tables Turbine command.
    /// </summary>
    [Guid("2E65D03F-6BF1-492c-96B2-8E0C8FADC435")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ElementTablesTurbineCommand")]
    [ComVisible(true)]
    public class ElementTablesTurbineCommand : Syrofen.ArcGIS.UI.ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ElementTablesTurbineCommand"/> class.
        /// </summary>
        public ElementTablesTurbineCommand()
        {
            // Icon and caption come from resources under these keys.
            SetBitmap("turbine");
            SetCaptionKey("MenuItemPaletteTurbine");
            // Disables the command until a project is open.
            this.RequiresProject = true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calls <see cref="ParentCommandBase.ExecuteCommand"/> for this command.
        /// </summary>
        public override void OnClick()
        {
            // Opens the shared data grid for turbine elements only.
            ExecuteCommand(ArcDoubleClickMenu.ShowDataGrid, CompoundType.Turbine);
        }

        #endregion
    }
}
