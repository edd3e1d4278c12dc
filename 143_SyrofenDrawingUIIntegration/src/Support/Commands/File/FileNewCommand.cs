using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  /// <summary>
  /// Command to Create a new project when the user chooses 'File => New'.
  /// </summary>
  public class FileNewCommand : FileCommandBase
  {
      public FileNewCommand(SyrofenParentFormUIModelBase parentFormUIModel, IParentFormEx parentForm) : base("FileNew", parentFormUIModel, parentForm) { }

    /// <summary>
    /// Casts to IParentForm, so the parent form must also implement that interface or the cast
    /// throws.
    /// </summary>
    public override void Execute(object parameter)
      {
          ParentForm.FileNew();
      }

      public override bool CanExecute(object parameter)
      {
          // Needs no open project, because its purpose is to create one.
          bool returnValue = CanExecuteForLockState(CommandName);

          return returnValue;
      }
  }
}
