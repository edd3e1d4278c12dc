namespace Syrofen.ScenarioComparison.Application
{
	using System.Collections.Specialized;

	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;

	/// <summary>
	/// The constructor that the five-argument one and the products' form models (204) call: the
	/// model works on the project that is current when it is made, and a null comparison manager
	/// is made by NewScenarioComparisonManager on first use.
	/// </summary>
	public partial class ScenarioComparisonParentFormModel
	{
		public ScenarioComparisonParentFormModel(IApplicationModel applicationModel,
			StringCollection engineTypeNames,
			ZoomToElementHandler zoomToElement,
			ISelectionInteraction selectionInteraction,
			ISelectionSetInteraction selectionSetInteraction,
			Syrofen.ScenarioComparison.Domain.IScenarioComparisonManager scenarioComparisonManager)
			: base("ScenarioComparisonParentFormModel", applicationModel)
		{
			m_currentProject = DomainApplicationModel.ProjectManager.CurrentProject;
			m_engineTypeNames = engineTypeNames;
			m_zoomToElement = zoomToElement;
			m_selectionInteraction = selectionInteraction;
			m_selectionSetInteraction = selectionSetInteraction;
			m_scenarioComparisonManager = scenarioComparisonManager;
			DomainApplicationModel.ProjectManager.ProjectClosing += new ProjectEventHandler(ProjectManager_ProjectClosing);
		}
	}
}
