/*
 * Opens a modal editor for a custom batch run, seeded with the active scenario of the current
 * project, and enables itself only while a project is open and the lock state permits the command.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Analysis
{
    public class BatchRunCommand : RibbonCommandBase
    {
        public BatchRunCommand(SyrofenParentFormUIModelBase parentFormUIModel)
            : base("AnalysisBatchCompute", parentFormUIModel)
        {
        }

        public override void Execute(object parameter)
        {
            // The editor model takes the scenario that is active when the command runs. The cast
            // to IDomainProject throws if the current project does not implement that interface.
            FormLibrary.ShowDialog(new BatchRunEditorForm( GraphicalParentFormUIModel.ScenarioManagerControlModel.NewBatchRunFormModel(BatchRunType.Custom, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.ActiveScenarioID)), DomainApplicationModel.UserInterface.OwnerWindow, true);
        }

        public override bool CanExecute(object parameter)
        {
            return IsCurrentProjectOpen && CanExecuteForLockState(CommandName);
        }

        private GraphicalParentFormUIModelBase GraphicalParentFormUIModel
        {
            get
            {
                return ParentFormUIModel as GraphicalParentFormUIModelBase; 
            }
        }
    }
}
