/*
 * Base viewer model for profile attribute graphs, which opens profile-specific options forms for a
 * graph element.
 */
namespace Syrofen.Framework.Dialogs
{
	#region Using Directives


	using Syrofen.Support.Support;

	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Application;

	#endregion

	public abstract class ProfileAttributeViewerControlModelBase : GraphViewerControlModelBase
	{
		public ProfileAttributeViewerControlModelBase(IApplicationModel amodel) : base(amodel)
		{
		}

		public override GraphOptionsFormModel NewGraphOptionsFormModel(GraphElement graphElement)
		{
			// Casts the current project to ProjectBase to reach its graph manager, then passes the
			// element's position in that manager to the new form model.
			GraphElementManager graphManager = ((ProjectBase) DomainApplicationModel.ProjectManager.CurrentProject).GraphElementManager;
			return new ProfileAttributeOptionsFormModel("ProfileSeriesSettings", ApplicationModel, graphManager.PositionOfGraphElement(graphElement), graphManager, "35052");
		}

		public abstract int DefaultNodeElementTypeId
		{
			get;
		}
	}
}
