/*
 * Adds a scenario animation settings element whose single-argument constructor supplies fixed
 * starting indices before the base class stores them.
 */
using Syrofen.Framework.Support;

namespace Syrofen.StormSewerProduct.Support.Application.Scenarios
{
        public class StormSewerProductScenarioAnimationSettingsElement : ScenarioAnimationSettingsElement
        {
                #region Constructors

                /// <summary>
                /// Forwards to the three-argument constructor with timeStepIndex 0 and
                /// incrementIndex -3.
                /// </summary>
                public StormSewerProductScenarioAnimationSettingsElement(int scenarioID)
                        : this(scenarioID, 0, -3)
                {
                }

                /// <summary>
                /// Passes all three values to the base constructor unchanged.
                /// </summary>
                public StormSewerProductScenarioAnimationSettingsElement(
                        int scenarioID, 
                        int timeStepIndex,
                        int incrementIndex)
                        : base(scenarioID, timeStepIndex, incrementIndex)
                {
                }
                #endregion //Constructors
        }
}
