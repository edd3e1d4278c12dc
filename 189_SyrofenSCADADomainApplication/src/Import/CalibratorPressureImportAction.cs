/*
 * Imports SCADA pressure readings into a calibration project snapshot. The constructor forwards
 * every argument to CalibratorUnitizedImportActionBase. Unlike the pressure valve setting import,
 * it adds no elevation or specific-gravity transform; it only names the unit field used for
 * conversion.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class CalibratorPressureImportAction : CalibratorUnitizedImportActionBase
    {
        #region Constructors 

        public CalibratorPressureImportAction(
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

        protected override string ScadaUnitFieldName
        {
            // Also used by PressureImportAction. CalibratorPressureValveSettingImportAction
            // instead reads the hydraulic grade setting unit field.
            get { return "ScadaUnit_Pressure"; }
        }
    }
}
