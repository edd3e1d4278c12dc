/*
 * Makes transient scenario animation time steps use the registered name of the standard Time
 * numeric formatter.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
    public class TransientScenarioAnimationTimeStepElementManager : ScenarioAnimationTimeStepElementManager
    {
        protected override string GetTimeFormatter()
        {
            return NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time);
        }
    }
}
