using System;

using Syrofen.ArcGIS;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS.ArcGISCommands;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Element Tables Surge Valve command.
    /// </summary>
    [Guid("7F0B102D-ACA2-4eee-8D86-FA995DDAA68F")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ElementTablesSurgeValveCommand")]
    [ComVisible(true)]
    public class ElementTablesSurgeValveCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ElementTablesSurgeValveCommand"/> class.
        /// </summary>
        public ElementTablesSurgeValveCommand()
        {
            // The caption key differs in form from the class name, so renaming the class does not
            // rename the resource it reads.
            SetBitmap("surgevalve");
            SetCaptionKey("MenuItemPaletteSavSrv");
            // Without an open project the command stays disabled.
            this.RequiresProject = true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calls <see cref="ParentCommandBase.ExecuteCommand"/> for this command.
        /// </summary>
        public override void OnClick()
        {
            // Opens the shared data grid filtered to surge valve elements.
            ExecuteCommand(ArcDoubleClickMenu.ShowDataGrid, CompoundType.SurgeValve);
        }

        #endregion
    }
}
