#region

using System;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;

#endregion

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Base class for Continuity Calculation Summary Viewer Forms.
    /// </summary>
    public abstract class ContinuitySummaryViewerFormModelBase : 
        SyrofenFormModel
    {
        #region data members

        /// <summary>
        /// ID of the current Active Scenario.
        /// </summary>
        private int m_intActiveScenarioId = -1;

        /// <summary>
        /// Engine Type Name of the selected Global Storm Event,
        /// string.Empty if none is selected.
        /// </summary>
        private string m_stringEngineTypeName = string.Empty;

        /// <summary>
        /// Model of the associated edit field group.
        /// </summary>
        private ActiveScenarioCalculationSummaryViewerModel m_summaryActiveScenario;

        /// <summary>
        /// Model of the associated storm event field group.
        /// </summary>
        private GlobalStormEventCalculationSummaryViewerModel m_summaryGlobalStormEvent;

        #endregion
        #region constructors

        /// <summary>
        /// Calculation Results Database constructor.
        /// </summary>
        /// <param name="aapplicationmodel">
        /// Model of the container window.
        /// </param>
        /// <param name="aintActiveScenarioId">
        /// ID of the current Active Scenario.
        /// </param>
        /// <param name="astringEngineTypeName">
        /// Engine Type Name of the selected Global Storm Event,
        /// string.Empty if none is selected.
        /// </param>
        public ContinuitySummaryViewerFormModelBase(IApplicationModel aapplicationmodel, int aintActiveScenarioId, string astringEngineTypeName) : 
            base("ContinuitySummaryViewerFormModelBase", aapplicationmodel)
        {
            // The scenario ID and engine type name are fixed here; the lazily built summary models
            // read them once, so later changes would not reach models already created.
            m_intActiveScenarioId = aintActiveScenarioId;
            m_stringEngineTypeName = astringEngineTypeName;
        }

        #endregion
        #region IDisposable

        public override void Dispose()
        {
            // The child summary models are disposed before the base, because the base disposal may
            // release the project state they were built from.
            if (m_summaryActiveScenario != null) { m_summaryActiveScenario.Dispose(); }
            if (m_summaryGlobalStormEvent != null) { m_summaryGlobalStormEvent.Dispose(); }
            // Reading this abstract property can create the calculation summary model just to
            // dispose it, since the override builds it lazily.
            if (this.CalculationSummaryViewerFormModel != null) { this.CalculationSummaryViewerFormModel.Dispose(); }

            // Clearing the fields lets a later read of the summary properties build fresh models
            // instead of returning disposed ones.
            m_summaryActiveScenario = null;
            m_summaryGlobalStormEvent = null;
            base.Dispose();
        }

        #endregion
        #region properties

        /// <summary>
        /// Active Scenario ID.
        /// </summary>
        public int ActiveScenarioId
        {
            get { return m_intActiveScenarioId; }
        }

        /// <summary>
        /// Engine Type Name of the selected Global Storm Event,
        /// string.Empty if none is selected.
        /// </summary>
        public string EngineTypeName
        {
            get { return m_stringEngineTypeName; }
        }

        public ActiveScenarioCalculationSummaryViewerModel ActiveScenarioSummary
        {
            get
            {
                // Built on first read, so the current project must be open at that point; the
                // model keeps the project's managers from that moment.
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
                // Built lazily like the active scenario summary; an empty engine type name is
                // passed through unchanged when no storm event is selected.
                if (m_summaryGlobalStormEvent == null)
                {
                    m_summaryGlobalStormEvent = NewGlobalStormEventCalculationSummaryViewerModel();
                }
                return m_summaryGlobalStormEvent;
            }
        }

        #endregion
        #region other members

        /// <summary>
        /// Call Calculation Summary Viewer form to show result summary.
        /// </summary>
        public abstract void ShowReport(object aobjectOwnerWindow, object measureStringDelegate);

        /// <summary>
        /// Calculation summary form model associated with this form.
        /// </summary>
        public abstract SyrofenFormModel CalculationSummaryViewerFormModel { get; }

        /// <summary>
        /// Check if the report command should be enabled.
        /// </summary>
        public abstract bool CanReport { get; }

        /// <summary>
        /// Create new GlobalStormEventCalculationSummaryViewerModel.
        /// </summary>
        private GlobalStormEventCalculationSummaryViewerModel NewGlobalStormEventCalculationSummaryViewerModel()
        {
            // Every argument is read from the project that is current when this runs, and the
            // alternative manager is looked up by the fixed key 10.
            return new GlobalStormEventCalculationSummaryViewerModel(
                ActiveScenarioId,
                EngineTypeName,
                ((IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.AlternativeManager(10),
                this.DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                this.DomainApplicationModel.SupportElementEventChannel,
                this.DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                ((IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject));
        }

        /// <summary>
        /// Create new ActiveScenarioCalculationSummaryViewerModel.
        /// </summary>
        private ActiveScenarioCalculationSummaryViewerModel NewActiveScenarioCalculationSummaryViewerModel()
        {
            // Takes the scenario manager rather than an alternative manager, so this summary is
            // tied to the scenario given at construction.
            return new ActiveScenarioCalculationSummaryViewerModel(
                ActiveScenarioId, 
                ((IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager,
                this.DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                this.DomainApplicationModel.SupportElementEventChannel,
                this.DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                ((IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject));
        }
        #endregion
    }
}
