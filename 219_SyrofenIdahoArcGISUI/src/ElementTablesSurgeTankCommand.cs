using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.ArcGISCommands;
using Syrofen.ArcGIS.UI;
using Syrofen.Domain;
using Syrofen.Mapping.Support;
using Syrofen.WaterProduct;
using System.Windows.Forms;

namespace  Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Element Tables Surge Tank command.
    /// </summary>
    [Guid("E83C27C4-FF53-42cc-96FD-453A5C5EF261")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ElementTablesSurgeTankCommand")]
    [ComVisible(true)]
    public class ElementTablesSurgeTankCommand : ParentCommandBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ElementTablesSurgeTankCommand"/> class.
        /// </summary>
        public ElementTablesSurgeTankCommand()
        {
            // The bitmap and caption keys must match resource names, or the menu item shows no
            // icon or caption.
            SetBitmap("surgetank");
            SetCaptionKey("MenuItemPaletteSurgeTank");
            // Disables the command until a project is open, because the table has nothing to show
            // without one.
            this.RequiresProject = true;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calls <see cref="ParentCommandBase.ExecuteCommand"/> for this command.
        /// </summary>
        public override void OnClick()
        {
            // The surge tank compound type selects the element table; the shared data grid entry
            // point serves every element kind.
            ExecuteCommand(ArcDoubleClickMenu.ShowDataGrid,
                CompoundType.SurgeTank);
        }

        #endregion
    }
}
