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
    /// Imports an InRoads file.
    /// </summary>
    public class ImportInRoadsCommand : StormSewerBackstageImportCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the ImportInRoadsCommand class.
        /// </summary>
        public ImportInRoadsCommand(SyrofenParentFormUIModelBase parentFormUIModel, IAction<bool> action, IRibbonServices ribbonServices, IParentForm parentForm)
            : base("FileImportInRoads", parentFormUIModel, action, ribbonServices, parentForm)
        { }

        #region Overrides of UICommandBase

        /// <summary>
        /// This function executes when the user presses a command.
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            // The backstage is closed first. The generic import runs the injected action, so the
            // file format depends entirely on which action was passed in.
            RibbonServices.IsBackstageOpen = false;
            ((StormSewerWPFRibbonParentForm)ParentForm).ImportGeneric(Action);
        }
        #endregion
    }
}
