/*
 * Closes every open model through the parent form's CloseAllModels. The command is enabled only
 * while the lock state allows "FileCloseAll" and a project is open.
 */
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  public class FileCloseAllCommand : FileCommandBase
  {
    public FileCloseAllCommand(SyrofenParentFormUIModelBase parentFormUIModel, IParentFormEx parentForm) : base("FileCloseAll", parentFormUIModel, parentForm) { }

    #region Overridden methods

    public override void Execute(object parameter)
    {
      ParentForm.CloseAllModels();
    }

    public override bool CanExecute(object parameter)
    {
        // If no project is open, the command is disabled, even when the lock state allows it.
        bool returnValue = CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;

        return returnValue;
    }

    #endregion
  }
}
