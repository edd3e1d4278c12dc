/*
 * Backstage command that closes the backstage and asks the graphical drawing parent form to import
 * submodels. It is enabled whenever the lock state allows it, whether or not a project is open.
 */
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Backstage
{
    public class ImportSubmodelCommand : RibbonBackstageCommand
    {
        public ImportSubmodelCommand(SyrofenParentFormUIModelBase parentFormUIModel, IParentForm parentForm, IRibbonServices ribbonServices, params object[] args)
            : base("FileImportSubmodels", parentFormUIModel, Framework.Application.CommandType.SubmodelsImport, true, false, ribbonServices, args)
        {
            ParentForm = parentForm;
        }

        public override void Execute(object parameter)
        {
            // The backstage is closed before the import begins. The cast throws
            // InvalidCastException if the stored form is not a GraphicalDrawingParentForm.
            RibbonServices.IsBackstageOpen = false;
            ((GraphicalDrawingParentForm) ParentForm).ImportSubmodels();
        }

        public override bool CanExecute(object parameter)
        {
            return CanExecuteForLockState(CommandName);
        }

        private IParentForm ParentForm { get; set; }
    }
}
