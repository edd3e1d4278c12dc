/*
 * Holds the scenario id, the engine type name and two lazily created summary models, for the
 * active scenario and the global storm event, that the continuity form reports on. Here the
 * factories are private, so subclasses cannot change how these two models are built. Subclasses
 * supply the report logic and a nested calculation summary form model. Dispose releases that
 * nested model along with the two summaries.
 */
namespace Syrofen.StormSewer.Application.Scenarios
{
	#region using

	using Syrofen.Framework.Application;
    using Syrofen.StormSewer.EditorModel.Scenarios;
	using Syrofen.Support.Support;

	#endregion

	public abstract class ContinuitySummaryViewerFormModelBase : SyrofenFormModel
	{
		private	ActiveScenarioCalculationSummaryViewerModel	m_summaryActiveScenario;
		private		GlobalStormEventCalculationSummaryViewerModel		m_summaryGlobalStormEvent;

		/// <summary>
		/// Typed as SyrofenFormModel, so this base does not depend on the concrete calculation
		/// summary class; Dispose reads it through this property.
		/// </summary>
		abstract public SyrofenFormModel CalculationSummaryViewerFormModel { get; }
		abstract public void ShowReport(object aobjectOwnerWindow, object measureStringDelegate);
		abstract public bool CanReport { get; }

		private		int				m_intActiveScenarioId = -1;
		private		string				m_stringEngineTypeName = string.Empty;

		public ContinuitySummaryViewerFormModelBase(IApplicationModel aapplicationmodel, int aintActiveScenarioId, string astringEngineTypeName) : base("ContinuitySummaryViewerFormModelBase", aapplicationmodel)
		{
			m_intActiveScenarioId = aintActiveScenarioId;
			m_stringEngineTypeName = astringEngineTypeName;
		}

		/// <summary>
		/// CalculationSummaryViewerFormModel is read through the subclass getter, which in
		/// ContinuitySummaryViewerFormModel creates the calculation model on its first read. Only
		/// the two summary fields are nulled here.
		/// </summary>
		public override void Dispose()
		{
			if (m_summaryActiveScenario != null)
			{
				m_summaryActiveScenario.Dispose();
			}
			if (m_summaryGlobalStormEvent != null)
			{
				m_summaryGlobalStormEvent.Dispose();
			}
			if (CalculationSummaryViewerFormModel != null)
			{
				CalculationSummaryViewerFormModel.Dispose();
			}
			m_summaryActiveScenario = null;
			m_summaryGlobalStormEvent = null;

			base.Dispose();
		}

        /// <summary>
        /// Passed to both summary models and to the nested calculation summary form model.
        /// </summary>
        public int ActiveScenarioId
        {
            get
            {
                return m_intActiveScenarioId;
            }
        }

        /// <summary>
        /// Passed to the global storm event model and to the nested calculation summary form model.
        /// </summary>
        public string EngineTypeName
        {
            get
            {
                return m_stringEngineTypeName;
            }
        }

		/// <summary>
		/// The first read builds the model, and later reads return the cached instance until
		/// Dispose.
		/// </summary>
		public ActiveScenarioCalculationSummaryViewerModel ActiveScenarioSummary
        {
            get
            {
                if (m_summaryActiveScenario == null)
                {
                    m_summaryActiveScenario = NewActiveScenarioCalculationSummaryViewerModel();
                }

                return m_summaryActiveScenario;
            }
        }
        public GlobalStormEventCalculationSummaryViewerModel GlobalStormEventSummary
        {
            get
            {
                if (m_summaryGlobalStormEvent == null)
                {
                    m_summaryGlobalStormEvent = NewGlobalStormEventCalculationSummaryViewerModel();
                }

                return m_summaryGlobalStormEvent;
            }
        }


		/// <summary>
		/// Built from the scenario manager without an engine name, unlike the global storm event
		/// model.
		/// </summary>
		private ActiveScenarioCalculationSummaryViewerModel NewActiveScenarioCalculationSummaryViewerModel()
		{
			ActiveScenarioCalculationSummaryViewerModel activescenariocalculationsummaryviewermodel = new ActiveScenarioCalculationSummaryViewerModel(ActiveScenarioId, 
															((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager, 
															DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
															DomainApplicationModel.SupportElementEventChannel,
															DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject));

			return activescenariocalculationsummaryviewermodel;
		}

		/// <summary>
		/// Uses the engine name given at construction and the alternative manager found by casting
		/// RainfallRunoffAlternative to int.
		/// </summary>
		private GlobalStormEventCalculationSummaryViewerModel NewGlobalStormEventCalculationSummaryViewerModel()
		{
			GlobalStormEventCalculationSummaryViewerModel globalstormeventcalculationsummaryviewermodel = new GlobalStormEventCalculationSummaryViewerModel(ActiveScenarioId, EngineTypeName, 
															((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.AlternativeManager((int)(Syrofen.Domain.AlternativeType.RainfallRunoffAlternative)), 
															DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
															DomainApplicationModel.SupportElementEventChannel,
															DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject));

			return globalstormeventcalculationsummaryviewermodel;
		}
	}
}
