/*
 * Runs its configured command type through the UI model to update the server copy of the project.
 * It is enabled only when the lock state allows it, a project is open and that project is flagged
 * InProjectWise.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  public class FileUpdateServerCopyCommand : RibbonCommand
  {
    public FileUpdateServerCopyCommand(string name, SyrofenParentFormUIModelBase parentFormUIModel, CommandType commandType, bool useWaitCursor, params object[] args)
      : base(name, parentFormUIModel, commandType, useWaitCursor, args) { }

    public override void Execute(object parameter)
    {
      // The command parameter is ignored; only the CommandType given at construction is executed.
      ParentFormUIModel.ExecuteCommand(CommandType);
    }

    public override bool CanExecute(object parameter)
    {
      // The open-project check comes first, so the cast runs only with a project present. The cast
      // throws if the project is not a GraphicalDomainProjectBase.
      return CanExecuteForLockState(CommandName) &&
        IsCurrentProjectOpen && ((GraphicalDomainProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).InProjectWise;
    }
  }
}
