/*
 * Specializes the pressure results summary control model by overriding its factory members, so the
 * base class builds these product-specific graph, list, message and trial models. Each list-style
 * model receives PressureSubnetworkID when it is built, which scopes it to the subnetwork current
 * at that moment. The engine type name and the time steps follow the data set's active scenario at
 * the time they are read.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Results.Scenarios;
using Syrofen.Water.Forms.Application.Scenarios;
using Syrofen.Water.Forms.EditorModel.Scenarios;
using Syrofen.Water.Forms.Support.Scenarios;

namespace Syrofen.StormSewerProduct.Application.Results.Scenarios
{
	public class ConvexPressureCalculationResultsSummaryUserControlModel : 
		PressureCalculationResultsSummaryUserControlModel
	{
		public ConvexPressureCalculationResultsSummaryUserControlModel(
			IApplicationModel aapplicationModel, int subnetworkID, IProject project,
			IFeatureTransactionManager featureTransactionManager) : 
			base(aapplicationModel, subnetworkID, project, featureTransactionManager)
		{		
		}
		
		/// <summary>
		/// Uses the subnetwork id passed by the caller rather than PressureSubnetworkID, so
		/// OpenReport's cached SubnetworkID decides which subnetwork the report graph shows.
		/// </summary>
		public override PressureCalculationResultsSummaryGraphViewFormModel NewPressureCalculationResultsSummaryGraphViewFormModel(
			int subnetworkID)
		{

			return new ConvexPressureCalculationResultsSummaryGraphViewFormModel(
                DomainApplicationModel, FeatureTransactionManager, subnetworkID);
		}

		/// <summary>
		/// Re-evaluated on every read. The composite engine registered as "IxsalioProductEngine" is
		/// asked for the engine active in the current scenario, and that engine's type name is
		/// returned. The cast throws if the registered engine is not a
		/// CompositeNumericalEngineBase.
		/// </summary>
		protected override string NumericalEngineTypeName
		{
            get
			{
			     int scenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
			     return ((CompositeNumericalEngineBase)DomainDataSet.NumericalEngine("IxsalioProductEngine")).GetActiveNumericalEngine(scenarioId).NumericalEngineTypeName;
            }
		}

        /// <summary>
        /// The active scenario's time steps are wrapped, with the scenario id and scenario manager,
        /// in the TimeStepElementListManager handed to the list model.
        /// </summary>
        protected override PressureCalculationResultsSummaryListViewEditorModel
        	NewPressureCalculationResultsSummaryListViewEditorModel()
        {  
            double[] timeSteps = GetCurrentScenarioTimeSteps();
            IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
            int scenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
                
            return new ConvexPressureCalculationResultsSummaryListViewEditorModel(
                scenarioId, DomainApplicationModel,
                new TimeStepElementListManager(timeSteps, scenarioId, scenarioManager, false),
                "ConvexPressureCalculationResultsSummaryListViewEditorModel",
                AssignedProject.NumericPresentationManager, scenarioManager, PressureSubnetworkID);
		}
		/// <summary>
		/// The info and status message models are built the same way. Each gets its own new message
		/// element manager and notification manager, and sends its zoom requests to the base
		/// class's HandleZoomToElement.
		/// </summary>
		protected override CalculationResultsInfoMessagesListViewEditorModel
        	NewCalculationResultsInfoMessagesListViewEditorModel()
        {
				return new ConvexCalculationResultsInfoMessagesListViewEditorModel(
					new CalculationResultsMessageElementManager(), 
                    AssignedProject.NumericPresentationManager, 
                    DomainDataSet, 
					new UserNotificationManager(
						DomainApplicationModel.ProjectManager,
						AssignedProject),
					PressureSubnetworkID,
					new ZoomToElementHandler(HandleZoomToElement));				
		}
		protected override CalculationResultsStatusMessagesListViewEditorModel
        	NewCalculationResultsStatusMessagesListViewEditorModel()
        {
				return new ConvexCalculationResultsStatusMessagesListViewEditorModel(
					new CalculationResultsMessageElementManager(), 
                    AssignedProject.NumericPresentationManager, 
                    DomainDataSet, 
					new UserNotificationManager(
						DomainApplicationModel.ProjectManager,
						AssignedProject),
					PressureSubnetworkID,
					new ZoomToElementHandler(HandleZoomToElement));				
		}
        
		protected override TrialsListViewEditorModel NewTrialsListViewEditorModel()
		{
			return new ConvexTrialsListViewEditorModel(
				new TrialElementManager(), 
                    AssignedProject.NumericPresentationManager, 
                    DomainDataSet, 
				PressureSubnetworkID);
		}
	}
}
