/*
 * Backs a scenario-picking form: the constructor keeps the incoming selection in a new collection
 * and builds a scenario tree model from the current domain project's data set and that selection.
 * Cancel pushes the kept selection back into the tree before the base cancel runs.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Application
{
	public class PostCalculationProcessScenarioSelectorFormModel : SyrofenFormModel
	{
		public PostCalculationProcessScenarioSelectorFormModel(IApplicationModel applicationModel, HmIDCollection selectedScenarios)
			: base("PostCalculationProcessScenarioSelectorFormModel", applicationModel)
		{
			var domainProject = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			
			OriginalScenarioIDs = new HmIDCollection(selectedScenarios);
			ScenarioTreeModel = new PostCalculationProcessorScenarioTreeEditorModel(domainProject.DomainDataSet, selectedScenarios);
		}

		#region Overrides

		public override void Cancel()
		{
			// Restores the checked state held at construction, so checks changed in the tree while
			// the form was open do not survive a cancel.
			ScenarioTreeModel.SetCheckedScenarios(OriginalScenarioIDs);
			base.Cancel();
		}
		#endregion

		#region Public Properties
		public PostCalculationProcessorScenarioTreeEditorModel ScenarioTreeModel
		{
			get;
			private set;
		}
		
		#endregion

		#region Private Properties
		private HmIDCollection OriginalScenarioIDs
		{
			get;
			set;
		}

		#endregion
	}
}
