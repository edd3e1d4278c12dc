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
    /// Imports a FenleLix file.
    /// </summary>
    public class ImportFenleLixCommand : StormSewerBackstageImportCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the ImportFenleLixCommand class.
        /// </summary>
        public ImportFenleLixCommand(SyrofenParentFormUIModelBase parentFormUIModel, IAction<bool> action, IRibbonServices ribbonServices, IParentForm parentForm)
            : base("FileImportFenleLix", parentFormUIModel, action, ribbonServices, parentForm)
        { }

        #region Overrides of UICommandBase

        /// <summary>
        /// This function executes when the user presses a command.
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            // The backstage is closed first so the import UI is visible. The file format comes
            // from the injected action, which ImportGeneric runs.
            RibbonServices.IsBackstageOpen = false;
            ((StormSewerWPFRibbonParentForm)ParentForm).ImportGeneric(Action);
        }
        #endregion
    }
}
