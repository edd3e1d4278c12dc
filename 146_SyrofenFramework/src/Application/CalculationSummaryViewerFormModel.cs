/*
 * Summary form model that keeps the lazily built summary viewers of its base but offers no report:
 * CanReport is false and ShowReport always throws NotSupportedException.
 */
#region Using directives

using System;

using Syrofen.Framework.EditorModel;

#endregion

namespace Syrofen.Framework.Application
{
    public class CalculationSummaryViewerFormModel : CalculationSummaryViewerFormModelBase
    {
        public CalculationSummaryViewerFormModel(IApplicationModel aapplicationmodel, int aintActiveScenarioId, string astringEngineTypeName)
            : base(aapplicationmodel, aintActiveScenarioId, astringEngineTypeName)
            {
            }

        /// <summary>
        /// Callers are expected to test CanReport, which is false here, before calling this.
        /// </summary>
        public override void ShowReport(object aobjectOwnerWindow, object measureStringDelegate)
        {
            throw new NotSupportedException("ShowReport not supported at the Syrofen.Framework.Application level.");
        }

        public override bool CanReport
        {
            get { return false; }
        }
    }
}
