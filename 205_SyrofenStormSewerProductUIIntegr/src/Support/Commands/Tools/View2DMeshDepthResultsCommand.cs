/*
 * A ribbon command that toggles the 2D mesh depth results for the current storm sewer project. It
 * inverts the ViewDepthResults option and then shows or removes the 2D modeling results so the
 * display matches the new value.
 */
using Syrofen.Drawing.UI.Integration.Support.Commands;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.StormSewerProduct.Application;

namespace Syrofen.StormSewerProduct.UI.Integration.Support.Commands.Tools
{
    public class View2DMeshDepthResultsCommand : RibbonCommandBase
    {
        public View2DMeshDepthResultsCommand(SyrofenParentFormUIModelBase parentFormUIModel)
            : base("Tools_View2DMeshDepthResults", parentFormUIModel)
        { }

        public override bool CanExecute(object parameter)
        {
            return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;
        }

        public override void Execute(object parameter)
        {
            // Execute does nothing without a current project, even if it is called while
            // CanExecute would return false.
            if (ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject != null)
            {
                // This cast throws InvalidCastException if the current project is not a
                // StormSewerProductProject.
                StormSewerProductProject currentProject = (StormSewerProductProject)ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject;
                currentProject.MeshGenerationOptions.ViewDepthResults = !currentProject.MeshGenerationOptions.ViewDepthResults;
                // The flag is tested after the flip: false becoming true calls
                // Show2DModelingResults, and true becoming false calls Remove2DModelingResults.
                if (currentProject.MeshGenerationOptions.ViewDepthResults)
                    currentProject.TwoDResultAnimation.Show2DModelingResults();
                else
                    currentProject.TwoDResultAnimation.Remove2DModelingResults();
            }
        }
    }
}
