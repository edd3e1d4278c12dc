using Syrofen.Drawing.UI.Integration.Support.Commands.Backstage;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.UI.Integration.Forms;
using Syrofen.StormSewerProduct.UI.Integration.Support.Commands.Backstage;

namespace Syrofen.StormSewerProduct.UI.Integration.Support.Commands.Backstage
{
    /// <summary>
    /// Imports a database file.
    /// </summary>
    public class ImportDatabaseCommand : StormSewerBackstageImportCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the ImportDatabaseCommand class.
        /// </summary>
        public ImportDatabaseCommand(string name, SyrofenParentFormUIModelBase parentFormUIModel, IAction<bool> action, IRibbonServices ribbonServices, IParentForm parentForm)
            : base(name, parentFormUIModel, action, ribbonServices, parentForm)
        { }

        #region Overrides of UICommandBase

        /// <summary>
        /// This function executes when the user presses a command.
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            // The backstage is closed first, so the import dialogs appear over the main window.
            // The cast assumes the parent form is a StormSewerWPFRibbonParentForm and throws
            // otherwise.
            RibbonServices.IsBackstageOpen = false;
            ((StormSewerWPFRibbonParentForm)ParentForm).ImportDatabase();
        }
        #endregion
    }
}
