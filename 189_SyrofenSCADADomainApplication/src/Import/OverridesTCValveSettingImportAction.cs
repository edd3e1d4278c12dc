/*
 * Imports a historical series of throttle control valve settings as ThrottleControlSetting
 * overrides. Values pass through unchanged after the base's quality and MinimumRelativeChange
 * filtering.
 */
using Syrofen.Domain;
using Syrofen.Calculations.Support;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class OverridesTCValveSettingImportAction : OverridesUnitlessImportActionBase
    {
        public OverridesTCValveSettingImportAction(IDomainDataSet domainDataSet, HistoricalOverrideElementInfo targetElementInfo,
			                         ScadaAdapter scadaAdapter, ISCADAImportTarget scadaImportTarget,
			                         bool ignoreInactiveElements, ImportStatistics importStatistics, bool useQuestionableValues,
                                     double minimumRelativeChange)
            : base(domainDataSet, targetElementInfo, scadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics,
                   minimumRelativeChange)
        {
            this.ControlOverridesAttribute = ControlOverridesAttribute.ThrottleControlSetting;
            this.UseQuestionableSignalValues = useQuestionableValues;            
        }

        /// <summary>
        /// Returns true for every context, so this action adds no context check of its own.
        /// </summary>
        protected override bool IsActionValidForContext()
        {
            return true;
        }
    }
}
