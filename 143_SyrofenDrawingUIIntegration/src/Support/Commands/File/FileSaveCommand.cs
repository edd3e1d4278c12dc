/*
 * Saves the current model through the parent form's SaveModel. The command is enabled only when
 * the lock state allows "FileSave" and a project is open.
 */
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  public class FileSaveCommand : FileCommandBase
  {
    #region Constructor
      public FileSaveCommand(SyrofenParentFormUIModelBase parentFormUIModel, IParentFormEx parentForm) : base("FileSave", parentFormUIModel, parentForm) { }
    #endregion

    #region Overridden methods
    public override void Execute(object parameter)
    {
      ParentForm.SaveModel();
    }

    public override bool CanExecute(object parameter)
    {
        // During a drawing selection or animation lock, the name check fails, so saving is
        // disabled.
        bool returnValue = CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;

        return returnValue;
    }
    #endregion
  }
}
