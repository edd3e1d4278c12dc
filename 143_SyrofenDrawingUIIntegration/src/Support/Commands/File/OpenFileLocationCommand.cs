/*
 * Ribbon command that opens the current project's file location by fetching that action from the
 * application's action factory and running it. It is enabled only for an open project that is not
 * untitled.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
    public class OpenFileLocationCommand : RibbonCommandBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public OpenFileLocationCommand( string commandName, SyrofenParentFormUIModelBase parentFormUIModel) : base(commandName, parentFormUIModel)
        {
        }

        public override bool CanExecute(object parameter)
        {
            // The && short-circuits, so CurrentProject is read only after IsCurrentProjectOpen is
            // true; an open but untitled project still disables the command.
            return IsCurrentProjectOpen && !DomainApplicationModel.ProjectManager.CurrentProject.IsUntitled; 
        }

        public override void Execute(object parameter)
        {
            // The action is requested from the factory on each call, and the command parameter is
            // not used.
            DomainApplicationModel.GetActionFactory<ActionFactory>().GetOpenFileLocationAction().Execute(); 
        }
    }
}
