using System;

using Syrofen.ArcGIS;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS.ArcGISCommands;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Element Tables Throttle Control Valve command.
    /// </summary>
    [Guid("2C8B32C0-5A7C-41b5-AE97-727F5FE59FC7")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ElementTablesThrottleControlValveCommand")]
    [ComVisible(true)]
    public class ElementTablesThrottleControlValveCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ElementTablesThrottleControlValveCommand"/> class.
        /// </summary>
        public ElementTablesThrottleControlValveCommand()
        {
            // Short bitmap key for the icon; the caption key spells out the element name.
            SetBitmap("tcv");
            SetCaptionKey("MenuItemPaletteThrottleControlValve");
            // Stays disabled until a project is open, since the grid reads from the project.
            this.RequiresProject = true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calls <see cref="ParentCommandBase.ExecuteCommand"/> for this command.
        /// </summary>
        public override void OnClick()
        {
            // Opens the shared data grid with the throttle control valve compound type.
            ExecuteCommand(ArcDoubleClickMenu.ShowDataGrid,
                CompoundType.ThrottleControlValve);
        }

        #endregion
    }
}
