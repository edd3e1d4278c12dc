using System;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Represents the form model for a Calculation Summary Viewer.
    /// </summary>
    public class ContinuitySummaryViewerFormModel : ContinuitySummaryViewerFormModelBase
    {
        #region data members

        /// <summary>
        /// Model of the associated edit field group.
        /// </summary>
        private CalculationSummaryViewerFormModel m_summaryCalculation;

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
        public ContinuitySummaryViewerFormModel(IApplicationModel aapplicationmodel, int aintActiveScenarioId, string astringEngineTypeName) : 
            base(aapplicationmodel, aintActiveScenarioId, astringEngineTypeName)
        {
        }

        #endregion
        #region properties

        public override SyrofenFormModel CalculationSummaryViewerFormModel
        {
            get
            {
                if (m_summaryCalculation == null)
                {
                    // Built on first read with the same scenario ID and engine type name as this
                    // form; the base Dispose reads this property and disposes the result.
                    m_summaryCalculation = new CalculationSummaryViewerFormModel(this.DomainApplicationModel, ActiveScenarioId, EngineTypeName);
                }
                return m_summaryCalculation;
            }
        }

        /// <summary>
        /// Always false, so the report command stays disabled and ShowReport is never meant to be
        /// reached through it.
        /// </summary>
        public override bool CanReport
        {
            get { return false; }
        }

        #endregion
        #region other members

        /// <summary>
        /// Call Calculation Summary Viewer form to show result summary.
        /// </summary>
        public override void ShowReport(object aobjectOwnerWindow, object measureStringDelegate)
        {
            // Callers must check CanReport first; this variant has no report and fails on every
            // call.
            throw new NotSupportedException("This function not supported in this namespace.");
        }

        #endregion
    }
}
