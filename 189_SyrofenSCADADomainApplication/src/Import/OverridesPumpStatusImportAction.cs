/*
 * Imports a historical series of pump on and off states as PumpStatus overrides, reading the
 * signal as ScadaValueType.PumpStatus.
 */
using Syrofen.Domain;
using Syrofen.Calculations.Support;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class OverridesPumpStatusImportAction : OverridesEnumeratedImportActionBase
    {
        public OverridesPumpStatusImportAction(IDomainDataSet domainDataSet, HistoricalOverrideElementInfo targetElementInfo,
			                         ScadaAdapter scadaAdapter, ISCADAImportTarget scadaImportTarget,
			                         bool ignoreInactiveElements, ImportStatistics importStatistics, bool useQuestionableValues)
            : base(domainDataSet, targetElementInfo, scadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics)
        {
            // The attribute tells the import target which override each series value sets;
            // useQuestionableValues replaces the false that the base constructor sets.
            this.ControlOverridesAttribute = ControlOverridesAttribute.PumpStatus;
            this.UseQuestionableSignalValues = useQuestionableValues;            
        }

        /// <summary>
        /// Only a StandardPumpElementManager target gets pairs, PumpOff to 0 and PumpOn to 1. Any
        /// other target type leaves the mapping without entries.
        /// </summary>
        protected override void InitializeTargetEnumerationMapping()
        {
            if (TargetElementInfo.TargetElementTypeID == (int)DomainElementType.StandardPumpElementManager)
            {
                TargetEnumerationMapping.AddMappedValue((int)TransformPumpStatus.PumpOff, 0d); // L-Lib Off
                TargetEnumerationMapping.AddMappedValue((int)TransformPumpStatus.PumpOn, 1d);  // L-Lib On
            }
        }
                
        #region ImportActionBase Members
        
        protected override bool IsActionValidForContext()
        {
            return true;
        }
        
        #endregion

        #region EnumeratedImportActionBase Members
        
        protected override  ScadaValueType ScadaValueType { get { return ScadaValueType.PumpStatus; } }
        #endregion
    }
}
