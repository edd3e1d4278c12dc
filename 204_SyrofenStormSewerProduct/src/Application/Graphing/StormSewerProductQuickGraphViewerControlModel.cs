/*
 * Quick-graph counterpart of StormSewerProductGraphViewerControlModel that builds the same four
 * storm-sewer models from the current project, while its constructor hands a chart type to the
 * quick graph base. Each factory reads the current project on every call instead of caching it.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.EditorModel.Graphing;
using Syrofen.Support.User;
using Syrofen.Framework.EditorModel;

namespace Syrofen.StormSewerProduct.Application.Graphing
{
	public class StormSewerProductQuickGraphViewerControlModel : QuickGraphViewerControlModelBase
	{
		public StormSewerProductQuickGraphViewerControlModel(IApplicationModel applicationModel, ChartType chartType)
			: base(applicationModel, chartType)
		{ }

		public override GraphModelBase NewGraphModel(Framework.Manager.GraphElement element)
		{
			// Read at call time; a missing current project, or one that is not an IDomainProject,
			// makes the graph model construction throw.
			IProject project = DomainApplicationModel.ProjectManager.CurrentProject;

			return new StormSewerProductGraphModel(DomainApplicationModel, ((IDomainProject)project).DomainDataSet, element, project.NumericPresentationManager);
		}

		public override GraphTableEditorModelBase NewGraphTableEditorModel(IGraphModel graphModel)
		{
			IProject project = DomainApplicationModel.ProjectManager.CurrentProject;

			// The first argument is an empty string; the project's numeric presentation manager
			// and domain data set go along with the graph model.
			return new StormSewerProductGraphTableEditorModel(string.Empty,
				project.NumericPresentationManager, graphModel, ((IDomainProject)project).DomainDataSet);
		}

        public override GraphOptionsFormModel NewGraphOptionsFormModel(Framework.Manager.GraphElement graphElement)
        {
            Framework.Manager.GraphElementManager manager = ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).GraphElementManager;

            return new GraphOptionsFormModel("GraphSeriesSettings", ApplicationModel,
                manager.PositionOfGraphElement(graphElement), manager, ("35120"));
        }

        public override GraphOptionsFieldsPickerTreeEditorModel NewGraphOptionsFieldsPickerTreeEditorModel(IMessageHandler messageHandler)
        {
            // Both managers come from the concrete DomainApplicationModel, so the application
            // model must be that type or a subclass, or the cast throws.
            return new GraphOptionsFieldsPickerTreeEditorModel(messageHandler, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                ((Syrofen.Framework.Application.DomainApplicationModel)DomainApplicationModel).CommonGraphFieldsManager, ((Syrofen.Framework.Application.DomainApplicationModel)DomainApplicationModel).GraphDefaultsManager);
        }
    }
}
