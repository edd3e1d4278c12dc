/*
 * Exits the application through the parent form's CloseApplication when the lock state allows
 * "FileExit".
 */
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  public class FileExitCommand : FileCommandBase
  {
    public FileExitCommand(SyrofenParentFormUIModelBase parentFormUIModel, IParentFormEx parentForm)
      : base("FileExit", parentFormUIModel, parentForm) { }

    public override void Execute(object parameter)
    {
      ParentForm.CloseApplication();
    }

    public override bool CanExecute(object parameter)
    {
      // Unlike the save and close commands, exit needs no open project, so it stays available on
      // an empty workspace.
      return CanExecuteForLockState(CommandName);
    }
  }
}
