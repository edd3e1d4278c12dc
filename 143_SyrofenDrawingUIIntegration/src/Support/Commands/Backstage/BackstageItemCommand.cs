/*
 * A ribbon backstage item whose Execute does nothing; it is enabled only when the command's lock
 * state allows it and a project is open.
 */
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Backstage
{
    public class BackstageItemCommand : RibbonCommandBase
    {
        public BackstageItemCommand(SyrofenParentFormUIModelBase parentFormUIModel, string name)
            : base(name, parentFormUIModel)
        {
        }

        public override void Execute(object parameter)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;
        }
    }
}
