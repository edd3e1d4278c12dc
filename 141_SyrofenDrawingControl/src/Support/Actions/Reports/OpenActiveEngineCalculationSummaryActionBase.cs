using Syrofen.Framework.Support.Actions;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.Support.Actions.Reports
{
    /// <summary>
    /// An action used to open the <see cref="EngineCalculationSummaryReport"/>.
    /// </summary>
    public abstract class OpenActiveEngineCalculationSummaryActionBase : FeatureTrackingActionBase<bool, IQueryApplicationState>
    {
        /// <summary>
        /// Constructs a new <see cref="OpenActiveEngineCalculationSummaryActionBase"/>.
        /// </summary>
        /// <param name="queryApplicationState">The <see cref="IQueryApplicationState"/>.</param>
        /// <param name="scenarioID">The Scenario ID.</param>
        public OpenActiveEngineCalculationSummaryActionBase(IQueryApplicationState queryApplicationState, int scenarioID)
            : base("OpenActiveEngineCalculationSummaryAction", queryApplicationState)
        {
            // Kept for subclasses; the base class does not check that the scenario exists.
            ActiveScenarioID = scenarioID;
        }
        
        /// <summary>
        /// Gets the Active Scenario ID.
        /// </summary>
        protected int ActiveScenarioID { get; private set; }
    }
}
