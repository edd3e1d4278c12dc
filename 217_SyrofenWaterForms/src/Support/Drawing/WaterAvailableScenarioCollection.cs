/*
 * Supplies the water-specific entries for a scenario collection whose base class is built from
 * project and scenario event channels. The factory override wraps each scenario in a
 * WaterAvailableScenario, handing it the project's numeric presentation manager and a delegate
 * bound to IsProjectOpened, so the tooltip can check project state when it is generated.
 */
using Syrofen.Framework.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.Support.Drawing;

namespace Syrofen.Water.Forms.Support.Drawing
{
    public class WaterAvailableScenarioCollection : AvailableScenarioCollectionBase
    {
        #region Constructors
        public WaterAvailableScenarioCollection(IProjectEventChannel projectEventChannel, ScenarioEventChannel scenarioEventChannel)
            : base(projectEventChannel, scenarioEventChannel)
        {
            // nop
        }
        #endregion

        #region Virtual Methods
        protected override IAvailableScenario NewAvailableScenario(IScenario scenario)
        {
            return new WaterAvailableScenario(scenario, base.DomainProject.NumericPresentationManager, new IsProjectOpenDelegate(IsProjectOpened));
        }

        #endregion
    }
}
