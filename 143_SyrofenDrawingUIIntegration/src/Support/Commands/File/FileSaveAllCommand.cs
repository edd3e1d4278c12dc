/*
 * Saves every open model through the parent form's SaveAllModels. The command is enabled only when
 * the lock state allows "FileSaveAll" and a project is open.
 */
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  public class FileSaveAllCommand : FileCommandBase
  {
    #region Constructor
      public FileSaveAllCommand(SyrofenParentFormUIModelBase parentFormUIModel, IParentFormEx parentForm) : base("FileSaveAll", parentFormUIModel, parentForm) { }
    #endregion

    #region Overridden methods

    public override void Execute(object parameter)
    {
      ParentForm.SaveAllModels();
    }

    public override bool CanExecute(object parameter)
    {
        // With no open project there is nothing to save, so the command reports itself disabled.
        bool returnValue = CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;

        return returnValue;
    }
    #endregion
  }
}
