/*
 * Closes the current model through the parent form's CloseModel. The command is enabled only when
 * the lock state allows "FileClose" and a project is open.
 */
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  public class FileCloseCommand : FileCommandBase
  {
    public FileCloseCommand(SyrofenParentFormUIModelBase parentFormUIModel, IParentFormEx parentForm) : base("FileClose", parentFormUIModel, parentForm) { }

    #region Overridden methods

    public override void Execute(object parameter)
    {
      ParentForm.CloseModel();
    }

    public override bool CanExecute(object parameter)
    {
        // Both conditions must hold; with no open project the close command stays disabled.
        bool returnValue = CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;

        return returnValue;
    }

    #endregion
  }
}
