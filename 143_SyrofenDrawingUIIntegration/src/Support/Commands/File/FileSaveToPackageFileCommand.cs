/*
 * Saves the project to a package file. Execute gets the GraphicalActionFactory from the domain
 * application model and asks it for the save-package-file action. It runs that action at once.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  public class FileSaveToPackageFileCommand : FileCommandBase
  {
    public FileSaveToPackageFileCommand(SyrofenParentFormUIModelBase parentFormUIModel, IParentFormEx parentForm)
        : base("FileSaveToPackageFile", parentFormUIModel, parentForm) {
    }

    public override void Execute(object parameter)
    {
      // The action is built with null as its argument on every call, and none is cached.
      DomainApplicationModel.GetActionFactory<GraphicalActionFactory>().GetSavePackageFileAction(null).Execute();
    }

    public override bool CanExecute(object parameter)
    {
        // The command is enabled only when the lock state allows it and a project is open.
        bool returnValue = CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;

        return returnValue;
    }
  }
}
