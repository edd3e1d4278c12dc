/*
 * Sets a scenario's active time increment from its saved animation settings. A negative saved
 * IncrementIndex is copied to the scenario unchanged. Any other value is replaced by the negated
 * custom-increment count from the animation options model, and the active time step is reset to 0
 * on both the scenario and the settings.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis
{
    public class GVFPressureUpdateActiveTimeStepAction : ActionBase<bool, IQueryApplicationState>
    {
        #region Constructor
        public GVFPressureUpdateActiveTimeStepAction(IQueryApplicationState applicationState, int activeScenarioID, IAnimationOptionsControlModel animationOptionsControlModel)
          : base("GVFPressureUpdateActiveTimeStepAction", applicationState)
        {
            this.ActiveScenarioID = activeScenarioID;
            this.AnimationOptionsControlModel = animationOptionsControlModel;
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Always returns true; the scenario and settings are changed in place.
        /// </summary>
        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            DomainProjectBase project = queryApplicationState.QueryCurrentProject<DomainProjectBase>();
            ScenarioAnimationSettingsElement animationSettings = project.GetScenarioAnimationSettings(this.ActiveScenarioID);
            // The scenario is looked up by the stored ID and cast to IScenario; both lookups are
            // keyed on that same ID.
            IScenario activeScenario = (IScenario)project.ScenarioManager.Element(this.ActiveScenarioID);
            if (animationSettings.IncrementIndex < 0)
            {                
                activeScenario.ActiveTimeIncrement = animationSettings.IncrementIndex;
            }
            else
            {
                // Example: with NumberOfCustomIncrements = 3 and IncrementIndex = 0,
                // ActiveTimeIncrement becomes -3 and both time steps become 0.
                activeScenario.ActiveTimeIncrement = 0 - this.AnimationOptionsControlModel.NumberOfCustomIncrements;
                activeScenario.ActiveTimeStep = 0;
                animationSettings.ActiveTimeStep = 0;
            }
        
            return true;
        }
        #endregion
        #region Properties
        private int ActiveScenarioID
        {
            get;
            set;
        }
        private IAnimationOptionsControlModel AnimationOptionsControlModel
        {
            get;
            set;
        }
        #endregion
    }
}
