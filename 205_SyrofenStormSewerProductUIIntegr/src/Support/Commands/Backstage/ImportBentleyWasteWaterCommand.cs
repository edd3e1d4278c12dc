using Syrofen.Drawing.UI.Integration.Support.Commands.Backstage;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.UI.Integration.Forms;
using Syrofen.StormSewerProduct.UI.Integration.Support.Commands.Backstage;
using System;
using Syrofen.Framework.Application;


namespace Syrofen.StormSewerProduct.UI.Integration.Support.Commands.Backstage
{
    /// <summary>
    /// Imports an Bentley Wastewater database file.
    /// </summary>
    public class ImportBentleyWasteWaterCommand : StormSewerBackstageImportCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the ImportBentleyWasteWaterCommand class.
        /// </summary>
        public ImportBentleyWasteWaterCommand( SyrofenParentFormUIModelBase parentFormUIModel, IAction<bool> action, IRibbonServices ribbonServices, IParentForm parentForm )
            : base( "FileImportBentleyWasteWater", parentFormUIModel, action, ribbonServices, parentForm )
        { }

        #region Overrides of UICommandBase

        /// <summary>
        /// This function executes when the user presses a command.
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute( object parameter )
        {
            // The backstage is closed before the import runs, so any dialog the action opens
            // appears over the main window rather than behind it.
            RibbonServices.IsBackstageOpen = false;
            // Zooms only when the action reports success; a cancelled or failed import leaves the
            // view as it was.
            if ( Action.Execute() )
            {
                // zoom to active view
                ((StormSewerWPFRibbonParentForm)ParentForm).ZoomOnOpen();
            }
        }

        /// <summary>
        /// Queries if the command can execute.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>True if the command can execute.</returns>
        public override bool CanExecute( object parameter )
        {
            // Unlike the base class, this import also needs an open project, because it adds to
            // the current model instead of creating one.
            return CanExecuteForLockState( CommandName ) && IsCurrentProjectOpen;
        }
        #endregion
    }
}
