/*
 * Imports a historical series of pipe open and closed states as PipeStatus overrides, reading the
 * signal as ScadaValueType.PipeStatus.
 */
using Syrofen.Domain;
using Syrofen.Calculations.Support;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class OverridesPipeStatusImportAction : OverridesEnumeratedImportActionBase
    {
        public OverridesPipeStatusImportAction(IDomainDataSet domainDataSet, HistoricalOverrideElementInfo targetElementInfo,
			                         ScadaAdapter scadaAdapter, ISCADAImportTarget scadaImportTarget,
			                         bool ignoreInactiveElements, ImportStatistics importStatistics, bool useQuestionableValues)
            : base(domainDataSet, targetElementInfo, scadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics)
        {
            // The attribute tells the import target which override each series value sets;
            // useQuestionableValues replaces the false that the base constructor sets.
            this.ControlOverridesAttribute = ControlOverridesAttribute.PipeStatus;
            this.UseQuestionableSignalValues = useQuestionableValues;
        }

        /// <summary>
        /// Only a target of type IdahoPipeElementManager gets mapping pairs, Closed to 0 and Open
        /// to 1. For any other type the mapping stays without entries.
        /// </summary>
        protected override void InitializeTargetEnumerationMapping()
        {
            if (TargetElementInfo.TargetElementTypeID == (int)DomainElementType.IdahoPipeElementManager)
            {
                TargetEnumerationMapping.AddMappedValue((int)TransformPipeStatus.Closed, 0d); // L-Lib Closed
                TargetEnumerationMapping.AddMappedValue((int)TransformPipeStatus.Open, 1d);   // L-Lib Open
            }
        }

        #region ImportActionBase Members

        /// <summary>
        /// Returns true for every context, so no context check is added here.
        /// </summary>
        protected override bool IsActionValidForContext()
        {
            return true;
        }

        #endregion

        #region EnumeratedImportActionBase Members

        protected override  ScadaValueType ScadaValueType { get { return ScadaValueType.PipeStatus; } }
        #endregion
    }
}
