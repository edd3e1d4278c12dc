/*
 * Imports a historical series of pump settings as PumpSetting overrides. Readings are written as
 * they arrive, with no unit conversion or transform, once the base has filtered them by quality
 * and MinimumRelativeChange.
 */
using Syrofen.Domain;
using Syrofen.Calculations.Support;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class OverridesPumpSettingImportAction : OverridesUnitlessImportActionBase
    {
        public OverridesPumpSettingImportAction(IDomainDataSet domainDataSet, HistoricalOverrideElementInfo targetElementInfo,
			                         ScadaAdapter scadaAdapter, ISCADAImportTarget scadaImportTarget,
			                         bool ignoreInactiveElements, ImportStatistics importStatistics, bool useQuestionableValues,
                                     double minimumRelativeChange)
            : base(domainDataSet, targetElementInfo, scadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics,
                   minimumRelativeChange)
        {
            // Replaces the false that the base constructor sets for questionable values.
            this.ControlOverridesAttribute = ControlOverridesAttribute.PumpSetting;
            this.UseQuestionableSignalValues = useQuestionableValues;            
        }

        #region ImportActionBase Members
        
        protected override bool IsActionValidForContext()
        {
            return true;
        }
        #endregion
    }
}
