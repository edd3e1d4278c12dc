/*
 * Enumeration of four cases, named for explorer view menu clicks and for new or opened projects.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Forms
{
    #region InitializationOrder Enumeration

    public enum InitializationOrder
    {
        ProjectExplorerViewMenuClicked,
        EngineeringLibraryExplorerViewMenuClicked,
        ProjectNew,
        ProjectOpen
    }

    #endregion
}
