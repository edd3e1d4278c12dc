/*
 * Opens a model through the parent form's OpenModel whenever the lock state allows "FileOpen".
 */
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  public class FileOpenCommand : FileCommandBase
  {
      public FileOpenCommand(SyrofenParentFormUIModelBase parentFormUIModel, IParentFormEx parentForm) : base("FileOpen", parentFormUIModel, parentForm) { }
  
    public override void Execute(object parameter)
    {
      ParentForm.OpenModel();
    }

    public override bool CanExecute(object parameter)
    {
      // No open project is required, since opening creates one.
      return CanExecuteForLockState(CommandName);
    }
  }
}
