/*
 * Imports SCADA hydraulic grade values into a calibration project snapshot. The constructor
 * forwards everything to CalibratorUnitizedImportActionBase. The only customisation is the unit
 * field name the base consults when converting incoming readings.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class CalibratorHydraulicGradeImportAction : CalibratorUnitizedImportActionBase
	{
		#region Constructors 

		public CalibratorHydraulicGradeImportAction(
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
            // Matches HydraulicGradeImportAction, so calibrator and scenario imports of hydraulic
            // grade share one unit field. A pressure valve setting import uses a different
            // grade-setting field.
            get { return "ScadaUnit_HydraulicGrade"; }
        }
	}
}
