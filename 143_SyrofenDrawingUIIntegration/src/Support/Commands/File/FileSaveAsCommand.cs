/*
 * Saves the current model under a new name through the parent form's SaveModelAs. It is enabled
 * when the lock state allows "FileSaveAs" and a project is open.
 */
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  public class FileSaveAsCommand : FileCommandBase
  {
    public FileSaveAsCommand(SyrofenParentFormUIModelBase parentFormUIModel, IParentFormEx parentForm) : base("FileSaveAs", parentFormUIModel, parentForm) { }
  
    public override void Execute(object parameter)
    {
      ParentForm.SaveModelAs();
    }

    public override bool CanExecute(object parameter)
    {
        // Both checks must pass; an empty workspace disables it.
        bool returnValue = CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;

        return returnValue;
    }
  }
}
