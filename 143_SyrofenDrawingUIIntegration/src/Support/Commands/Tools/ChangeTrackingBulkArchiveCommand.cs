/*
 * Ribbon command that runs the bulk change-log archive action, available only when a project is
 * open and the domain application model supports change logging.
 */
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Tools
{
    public class ChangeTrackingBulkArchiveCommand : RibbonCommandBase
    {
        public ChangeTrackingBulkArchiveCommand(SyrofenParentFormUIModelBase parentFormUIModel) : base("ToolsChangeTrackingBulkArchive", parentFormUIModel)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return IsCurrentProjectOpen && DomainApplicationModel.SupportsDomainElementChangeLogging;
        }

        public override void Execute(object parameter)
        {
            // The action is fetched from the graphical action factory on each execution and runs
            // at once; the command parameter is ignored.
            DomainApplicationModel.GetActionFactory<GraphicalActionFactory>()
                .GetBulkArchiveChangeLogAction()
                .Execute();
        }
    }
}
