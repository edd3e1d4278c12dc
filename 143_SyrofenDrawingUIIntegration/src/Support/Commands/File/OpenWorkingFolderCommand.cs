/*
 * Ribbon command that opens the working folder by fetching that action from the application's
 * action factory and running it. It is enabled whenever a project is open.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
    public class OpenWorkingFolderCommand : RibbonCommandBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public OpenWorkingFolderCommand( string commandName, SyrofenParentFormUIModelBase parentFormUIModel) : base(commandName, parentFormUIModel)
        {
        }

        public override bool CanExecute(object parameter)
        {
            // An open untitled project also enables this command, because only
            // IsCurrentProjectOpen is checked.
            return IsCurrentProjectOpen;
        }

        public override void Execute(object parameter)
        {
            // The parameter is ignored; the action is obtained from the factory each time.
            DomainApplicationModel.GetActionFactory<ActionFactory>().GetOpenWorkingFolderAction().Execute(); 
        }
    }
}
