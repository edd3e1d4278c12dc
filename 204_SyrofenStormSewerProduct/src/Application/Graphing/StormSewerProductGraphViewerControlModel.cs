/*
 * Storm-sewer graph viewer control model whose factory overrides give the base viewer its graph
 * model, table editor model, options form model and fields picker model. Each factory looks up the
 * project manager's current project when it is called, so the objects it builds are tied to
 * whichever project is open at that moment. The casts expect that project to be an IDomainProject
 * and a ProjectBase, and the application model to be a DomainApplicationModel.
 */
using Syrofen.StormSewerProduct.EditorModel.Graphing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Application.Graphing
{
	public class StormSewerProductGraphViewerControlModel : GraphViewerControlModelBase
	{
		/// <summary>
		/// Delegates to the two-argument constructor with a null selection interaction.
		/// </summary>
		public StormSewerProductGraphViewerControlModel(IApplicationModel amodel) :
			this(amodel, null)
		{ }

		public StormSewerProductGraphViewerControlModel(IApplicationModel amodel, ISelectionInteraction selectionInteraction) : 
			base(amodel, selectionInteraction)
		{
		}

		public override GraphModelBase NewGraphModel(Framework.Manager.GraphElement element)
		{
			IProject project = DomainApplicationModel.ProjectManager.CurrentProject;

			// With no current project this fails on member access; a project that is not an
			// IDomainProject throws InvalidCastException.
			return new StormSewerProductGraphModel(DomainApplicationModel, ((IDomainProject)project).DomainDataSet, element, project.NumericPresentationManager);
		}

		public override GraphTableEditorModelBase NewGraphTableEditorModel(IGraphModel graphModel)
		{
			IProject project = DomainApplicationModel.ProjectManager.CurrentProject;

			return new StormSewerProductGraphTableEditorModel(string.Empty,
				project.NumericPresentationManager, graphModel, ((IDomainProject)project).DomainDataSet);
		}

		public override GraphOptionsFormModel NewGraphOptionsFormModel(Framework.Manager.GraphElement graphElement)
		{
			// The element's position is taken from this project's graph element manager and passed
			// on together with that manager.
			Framework.Manager.GraphElementManager manager = ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).GraphElementManager;

			return new GraphOptionsFormModel("GraphSeriesSettings", ApplicationModel,
				manager.PositionOfGraphElement(graphElement), manager, "35120");
		}

		public override GraphOptionsFieldsPickerTreeEditorModel NewGraphOptionsFieldsPickerTreeEditorModel(IMessageHandler messageHandler)
		{
			return new GraphOptionsFieldsPickerTreeEditorModel(messageHandler, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
				((Syrofen.Framework.Application.DomainApplicationModel)DomainApplicationModel).CommonGraphFieldsManager, ((Syrofen.Framework.Application.DomainApplicationModel)DomainApplicationModel).GraphDefaultsManager);
		}
	}
}
