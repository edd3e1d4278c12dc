/*
 * A ribbon command that adds only an enable check to NullCommand, which receives the form model
 * and name unchanged.
 */
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
    public class ExternalToolsRibbonCommand : NullCommand
    {
        public ExternalToolsRibbonCommand(SyrofenParentFormUIModelBase parentFormUIModel, string name)
            : base(parentFormUIModel, name)
        { }

        public override bool CanExecute(object parameter)
        {
            // The parameter is ignored; both the lock-state check for this command's name and an
            // open project are required.
            return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;
        }
    }
}
