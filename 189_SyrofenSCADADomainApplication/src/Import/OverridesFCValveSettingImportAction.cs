/*
 * Imports a historical series of flow control valve settings as FlowControlSetting overrides. Each
 * reading is converted to cubic feet per second and then passed through the inherited
 * TargetTransform.
 */
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Calculations.Support;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class OverridesFCValveSettingImportAction : OverridesUnitizedImportActionBase
    {
        public OverridesFCValveSettingImportAction(IDomainDataSet domainDataSet, HistoricalOverrideElementInfo targetElementInfo,
			                         ScadaAdapter scadaAdapter, ISCADAImportTarget scadaImportTarget,
			                         bool ignoreInactiveElements, ImportStatistics importStatistics,
                                     bool useQuestionableValues, double minimumRelativeChange)
            : base(domainDataSet, targetElementInfo, scadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics,
                   minimumRelativeChange)
        {
            this.ControlOverridesAttribute = ControlOverridesAttribute.FlowControlSetting;
            this.UseQuestionableSignalValues = useQuestionableValues;
        }

        /// <summary>
        /// Returns true for every context, so this action adds no context check.
        /// </summary>
        protected override bool IsActionValidForContext()
        {
            return true;
        }

        /// <summary>
        /// Replaces the unit choice of the unitized base: the destination is fixed at CFS, whatever
        /// unit the target field or import target gives. The source unit comes from the signal's
        /// ScadaUnit_FlowSetting field.
        /// </summary>
        protected override bool TransformRawValue(double rawValue, int signalID, out double value)
        {
            UnitConversionManager.UnitIndex scadaUnitsForFlow = UnitConversionManager.UnitIndex.CFS;
            double dstValue = UnitConverter.ConvertFromScadaUnitToTargetUnit(DomainDataSet, signalID, ScadaUnitFieldName, rawValue, scadaUnitsForFlow);
            value = TargetTransform.TransformValue(dstValue);
            return true;
        }

        protected override string ScadaUnitFieldName { get { return "ScadaUnit_FlowSetting"; } }
    }
}
