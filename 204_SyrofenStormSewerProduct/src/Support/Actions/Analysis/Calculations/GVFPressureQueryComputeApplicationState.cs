/*
 * Supplies compute feedback for a run: each QueryEngineFeedback call looks up the project's
 * "GVFPressureEngine" and wraps it in a new progress adapter, together with the validating flag
 * and the project's numeric presentation manager.
 */
using Syrofen.Framework.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations
{
    public class GVFPressureQueryComputeApplicationState : IQueryComputeApplicationState
    {
        public GVFPressureQueryComputeApplicationState(bool isValidating
            , IQueryApplicationState queryApplicationState)
        {
            IsValidating = isValidating;
            QueryApplicationState = queryApplicationState;
        }

        /// <summary>
        /// The "as" conversion yields null when the adapter does not implement the requested type,
        /// and the engine cast throws if the engine lacks the expected interface.
        /// </summary>
        public virtual IProcessType QueryEngineFeedback<IProcessType>() where IProcessType : class, IProcessInProgress
        {
            var currentProject = QueryApplicationState.QueryCurrentProject<Framework.Application.IDomainProject>();
            var gvfPressureEngine = currentProject.DomainDataSet.NumericalEngine("GVFPressureEngine");
            return new Syrofen.StormSewer.Application.Support.GVFPressureNumericalEngineProgressAdapter((Syrofen.Calculations.StormSewer.IGVFPressureNumericalEngine)gvfPressureEngine, IsValidating, QueryApplicationState.QueryCurrentProject<Framework.Application.IProject>().NumericPresentationManager) as IProcessType;
        }

        private IQueryApplicationState QueryApplicationState { get; set; }
        private bool IsValidating { get; set; }
    }
}
