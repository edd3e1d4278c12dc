/*
 * Graph model that adds a scenario id, fixed at construction, on top of GraphModelBase. The
 * presentation manager passes straight through to the base.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// ScenarioGraphModelBase.
    /// </summary>
    public abstract class ScenarioGraphModelBase : GraphModelBase
    {
        private int scenarioId;

        public ScenarioGraphModelBase(NumericPresentationManager numericPresentationManager, int scenarioId) : base(numericPresentationManager)
        {
            this.scenarioId = scenarioId;
        }

        public int ScenarioID
        {
            get
            {
                return scenarioId;
            }
        }
    }

}
