/*
 * Gives the storm event return period for a scenario id. It resolves the scenario's storm return
 * event alternative and reuses the base lookup, so the cache stays keyed by event Guid.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Support.StormEvents
{
    public class StormEventScenarioReturnPeriodField : StormEventReturnPeriodField
    {
        #region Constructors

        public StormEventScenarioReturnPeriodField(IDomainDataSet domainDataSet)
            : base(domainDataSet)
        {
        }

        #endregion

        #region IUnitzedField Members

        /// <summary>
        /// Because the base GetValue calls this method, both GetValue and GetDoubleValue take
        /// scenario ids on this class.
        /// </summary>
        public override double GetDoubleValue(int id)
        {
            return GetScenearioReturnPeriod(id);
        }

        public override string Name
        {
            get { return "StormEventScenarioReturnPeriodField"; }
        }

        #endregion

        private double GetScenearioReturnPeriod(int scenarioId)
        {
            // The id must refer to a scenario element, because the result is cast to IScenario.
            IScenario scenario = (IScenario)this.DomainDataSet.ScenarioManager.Element(scenarioId);
            int alternativeId = scenario.AlternativeID(ElementID.StormReturnEvent);
            return GetAlternativeReturnPeriod(alternativeId);

        }
    }
}
