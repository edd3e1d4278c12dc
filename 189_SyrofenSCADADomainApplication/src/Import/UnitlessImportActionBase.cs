/*
 * Base for initial-settings imports whose readings need no conversion. TransformRawValue returns
 * each raw value unchanged and reports success. EnumeratedImportActionBase builds on this class
 * and replaces that method with a code lookup.
 */
using System;
using Syrofen.Domain;
namespace Syrofen.SCADA.Domain.Application.Import
{
    public abstract class UnitlessImportActionBase : InitialSettingsImportActionBase
    {
        public UnitlessImportActionBase(IDomainDataSet domainDataSet, int scenarioID,
			                            int scadaElementID, ScadaAdapter scadaAdapter, SCADAImportType scadaImportType,
			                            DateTime referenceDateTime, ISCADAImportTarget scadaImportTarget, 
                                        bool ignoreInactiveElements, ImportStatistics importStatistics,
                                        ISCADAImportActionObserver actionObserver)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter, scadaImportType, referenceDateTime,
                   scadaImportTarget, ignoreInactiveElements, importStatistics, actionObserver)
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
        /// Empty because no unit is converted, so no SCADA unit field is consulted.
        /// </summary>
        protected override string ScadaUnitFieldName { get { return string.Empty; } }

        #endregion
    }
}
