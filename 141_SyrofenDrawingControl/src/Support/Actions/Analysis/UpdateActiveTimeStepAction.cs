using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Control.Support.Actions.Analysis
{
    /// <summary>
    /// Encapsulated action of updating and time step when not valid.
    /// </summary>
    public class UpdateActiveTimeStepAction : ActionBase<bool, IQueryApplicationState>
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of a UpdateActiveTimeStepAction that derives from <see cref="ActionBase{TResult, TQueryModel}"/>
        /// </summary>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        public UpdateActiveTimeStepAction(IQueryApplicationState queryApplicationState, string engineTypeName)
            : base("UpdateActiveTimeStep", queryApplicationState)
        {
            NumericalEngineTypeName = engineTypeName;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executes action to reset the active time step when it is not valid.
        /// </summary>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        /// <returns>Value indicating whether this action's underlying implementation was executed.</returns>
        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            DomainProjectBase project = queryApplicationState.QueryCurrentProject<DomainProjectBase>();

            // Both the animation settings and the scenario come from the active scenario id, so
            // they always describe the same scenario.
            ScenarioAnimationSettingsElement scenarioAnimationSetttings = project.GetScenarioAnimationSettings(project.DomainDataSet.ScenarioManager.ActiveScenarioID);
            IScenario scenario = (IScenario)project.ScenarioManager.Element(project.DomainDataSet.ScenarioManager.ActiveScenarioID);

            //This is to load up the hsp file when loading up a tape
            if (!scenario.ResultManager(NumericalEngineTypeName).IsActive)
                scenario.ResultManager(this.NumericalEngineTypeName).Open();

            double[] times = scenario.ResultManager(NumericalEngineTypeName).TimeSteps(TimeUnit.Seconds);

            // A valid index is 0 through times.Length - 1. With 5 steps, a stored index of 5 or
            // more resets both the scenario and the saved setting to 0. With no steps, any index
            // resets to 0.
            if (scenarioAnimationSetttings.ActiveTimeStep < times.Length)
                scenario.ActiveTimeStep = scenarioAnimationSetttings.ActiveTimeStep;
            else
            {
                scenario.ActiveTimeStep = 0;
                scenarioAnimationSetttings.ActiveTimeStep = 0;
            }

            return true;
        }

        private string NumericalEngineTypeName { get; set; }

        #endregion
    }
}
