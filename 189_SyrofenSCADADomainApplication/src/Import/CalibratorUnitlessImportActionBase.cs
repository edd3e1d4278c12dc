/*
 * Base for calibrator readings that are already in the target's terms. TransformRawValue hands
 * each raw value back unchanged and accepts it, with no unit lookup and no transform, so the value
 * written equals the value read.
 */
using System;
using Syrofen.Domain;
namespace Syrofen.SCADA.Domain.Application.Import
{
    public abstract class CalibratorUnitlessImportActionBase : CalibratorImportActionBase
    {
        #region Constructors

        public CalibratorUnitlessImportActionBase(IDomainDataSet domainDataSet, int scenarioID, int scadaElementID, ScadaAdapter scadaAdapter, SCADAImportType scadaImportType, DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget, bool ignoreInactiveElements, ImportStatistics importStatistics, int targetCalibrationProjectSnapshotID)
            : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget,
                   ignoreInactiveElements, importStatistics, targetCalibrationProjectSnapshotID)
        {
        }

        #endregion

        #region Protected Methods

        protected override bool TransformRawValue(double rawValue, int signalID, out double value)
        {
            // No conversion required.
            value = rawValue;
            return true;
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Empty because this class never converts units, so no SCADA unit field needs to be looked
        /// up.
        /// </summary>
        protected override string ScadaUnitFieldName { get { return string.Empty; } }

        #endregion
    }
}
