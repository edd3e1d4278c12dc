/*
 * Base for override imports whose readings are already in the target's terms. TransformRawValue
 * passes each raw value through and accepts it. Which values get written is decided by the quality
 * and relative-change filtering in OverridesImportActionBase and by CheckRawValueIsValid.
 */
using Syrofen.Domain;
namespace Syrofen.SCADA.Domain.Application.Import
{
	public abstract class OverridesUnitlessImportActionBase : OverridesImportActionBase
    {
        public OverridesUnitlessImportActionBase(IDomainDataSet domainDataSet,
                                                 HistoricalOverrideElementInfo targetElementInfo,
                                                 ScadaAdapter scadaAdapter,
                                                 ISCADAImportTarget scadaImportTarget,
                                                 bool ignoreInactiveElements,
                                                 ImportStatistics importStatistics,
                                                 double minimumRelativeChange)
            : base(domainDataSet, targetElementInfo, scadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics,
                   minimumRelativeChange)
        {
        }

        #region ImportActionBase Members

        protected override bool TransformRawValue(double rawValue, int signalID, out double value)
        {
            // No conversion required.
            value = rawValue;
            return true;
        }
        
        #endregion

        #region Protected Properties

        /// <summary>
        /// Empty because no conversion takes place, so no SCADA unit field needs to be looked up.
        /// </summary>
        protected override string ScadaUnitFieldName { get { return string.Empty; } }

        #endregion
    }
}
