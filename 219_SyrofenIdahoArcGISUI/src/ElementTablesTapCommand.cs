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
    /// Class definition for the Element Tables Tap command.
    /// </summary>
    [Guid("4A0A9ED4-F737-4B91-AC29-940479284F15")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ElementTablesTapCommand")]
    [ComVisible(true)]
    public class ElementTablesTapCommand : Syrofen.ArcGIS.UI.ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ElementTablesTapCommand"/> class.
        /// </summary>
        public ElementTablesTapCommand()
        {
            // The bitmap key differs from the element name, so it must be kept as it stands to
            // find the icon.
            SetBitmap("tapnode");
            SetCaptionKey("MenuItemPaletteTap");
            // The command is disabled until a project is open.
            this.RequiresProject = true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calls <see cref="ParentCommandBase.ExecuteCommand"/> for this command.
        /// </summary>
        public override void OnClick()
        {
            // Opens the shared data grid showing tap elements.
            ExecuteCommand(ArcDoubleClickMenu.ShowDataGrid, CompoundType.Tap);
        }

        #endregion
    }
}
