/*
 * Provides a read-only hydrograph viewer. The constructor turns off adding, editing, the animation
 * toolbar and observed data. The two factory methods build the hydrograph graph model and its
 * table model from the current project's domain data set and numeric presentation manager.
 */
namespace Syrofen.StormSewerProduct.Application.Graphing
{
	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.EditorModel;
	using Syrofen.Framework.Manager;
	using Syrofen.StormSewerProduct.EditorModel.Graphing;

	public class HydrographViewerControlModel : StormSewerProductGraphViewerControlModel
	{
		public HydrographViewerControlModel(IApplicationModel amodel)
			: base(amodel)
		{
			CanAdd = false;
			AllowEdit = false;
			SupportsAnimationToolbar = false;
			SupportsObservedData = false;
		}

		/// <summary>
		/// The current project is cast directly to IDomainProject, so a project that does not
		/// implement it throws InvalidCastException here and in the table factory.
		/// </summary>
		public override Syrofen.Framework.Adapting.GraphModelBase NewGraphModel(GraphElement element)
		{
			IProject project = DomainApplicationModel.ProjectManager.CurrentProject;
			IDomainProject domainProject = (IDomainProject)project;
			return new HydrographGraphModel(DomainApplicationModel, domainProject.DomainDataSet, element, project.NumericPresentationManager);
		}

		public override GraphTableEditorModelBase NewGraphTableEditorModel(IGraphModel graphModel)
		{
			IProject project = DomainApplicationModel.ProjectManager.CurrentProject;
			IDomainProject domainProject = (IDomainProject)project;
			// The table editor model is created with an empty name.
			return new HydrographTableEditorModel("", project.NumericPresentationManager, graphModel, domainProject.DomainDataSet);
		}
	}
}
