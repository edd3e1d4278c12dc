/*
 * Calibrator import action for throttle valve settings. It derives from
 * CalibratorUnitlessImportActionBase, so settings are imported with no unit field and no
 * conversion. The constructor forwards all arguments, including the calibration snapshot ID.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class CalibratorThrottleValeSettingImportAction : CalibratorUnitlessImportActionBase
    {
        #region Constructors 

        /// <summary>
        /// No members are overridden, so target resolution, value handling and context checks are
        /// exactly those of the unitless calibrator base.
        /// </summary>
        public CalibratorThrottleValeSettingImportAction(
            IDomainDataSet domainDataSet,
            int scenarioID,
            int scadaElementID,
            ScadaAdapter scadaAdapter,
            SCADAImportType scadaImportType,
            DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget,
            bool ignoreInactiveElements,
            ImportStatistics importStatistics,
            int targetCalibrationProjectSnapshotID)
            : base(domainDataSet,
              scenarioID,
              scadaElementID,
              scadaAdapter,
              scadaImportType,
              referenceDateTime,
              scadaImportTarget,
              ignoreInactiveElements,
              importStatistics,
              targetCalibrationProjectSnapshotID)
        {
        }

        #endregion
    }
}
