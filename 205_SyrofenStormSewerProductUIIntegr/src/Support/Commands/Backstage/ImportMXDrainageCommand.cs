using System;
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
    /// Imports an MXDrainage file.
    /// </summary>
    public class ImportMXDrainageCommand : StormSewerBackstageImportCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the ImportMXDrainageCommand class.
        /// </summary>
        public ImportMXDrainageCommand(SyrofenParentFormUIModelBase parentFormUIModel, IAction<bool> action, IRibbonServices ribbonServices, IParentForm parentForm)
            : base("FileImportMXDrainage", parentFormUIModel, action, ribbonServices, parentForm)
        { }

        #region Overrides of UICommandBase

        /// <summary>
        /// This function executes when the user presses a command.
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            // The backstage is closed before importing. The injected action holds the
            // format-specific work, and ImportGeneric runs it.
            RibbonServices.IsBackstageOpen = false;
            ((StormSewerWPFRibbonParentForm)ParentForm).ImportGeneric(Action);
        }
        #endregion
    }
}
