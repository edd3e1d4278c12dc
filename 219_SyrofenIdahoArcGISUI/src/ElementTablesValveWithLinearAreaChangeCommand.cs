using System;

using Syrofen.ArcGIS;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS.ArcGISCommands;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Element Tables Valve with Linear Area Change command.
    /// </summary>
    [Guid("03682C73-4BBB-422f-BB60-67A0256D10A9")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ElementTablesValveWithLinearAreaChangeCommand")]
    [ComVisible(true)]
    public class ElementTablesValveWithLinearAreaChangeCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ElementTablesValveWithLinearAreaChangeCommand"/> class.
        /// </summary>
        public ElementTablesValveWithLinearAreaChangeCommand()
        {
            // The icon and caption keys must match entries in the resources for the item to show
            // properly.
            SetBitmap("linearareavalve");
            SetCaptionKey("MenuItemPaletteValveWithLinearAreaChange");
            // Needs an open project; otherwise the command is disabled.
            this.RequiresProject = true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calls <see cref="ParentCommandBase.ExecuteCommand"/> for this command.
        /// </summary>
        public override void OnClick()
        {
            // The compound type restricts the shared data grid to valves with linear area change.
            ExecuteCommand(ArcDoubleClickMenu.ShowDataGrid, CompoundType.ValveWithLinearAreaChange);
        }

        #endregion
    }
}
