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
    /// Imports a SWMM5 (.inp) file.
    /// </summary>
    public class ImportSWMM5Command : StormSewerBackstageImportCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the ImportSWMM5Command class.
        /// </summary>
        public ImportSWMM5Command(SyrofenParentFormUIModelBase parentFormUIModel, IAction<bool> action, IRibbonServices ribbonServices, IParentForm parentForm)
            : base("FileImportSwmm5", parentFormUIModel, action, ribbonServices, parentForm)
        { }

        #region Overrides of UICommandBase

        /// <summary>
        /// This function executes when the user presses a command.
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            // The backstage is closed first. SWMM5 has its own import path on the parent form, so
            // the injected action is not used here.
            RibbonServices.IsBackstageOpen = false;
            ((StormSewerWPFRibbonParentForm)ParentForm).ImportSwmm5();
        }
        #endregion
    }
}
