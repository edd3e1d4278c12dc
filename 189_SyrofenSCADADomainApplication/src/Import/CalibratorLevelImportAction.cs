/*
 * Imports SCADA level readings into a calibration project snapshot. The constructor hands every
 * argument to CalibratorUnitizedImportActionBase unchanged. The class supplies only the unit field
 * name used to interpret the values.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class CalibratorLevelImportAction : CalibratorUnitizedImportActionBase
	{
		#region Constructors 

		public CalibratorLevelImportAction(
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
            // DepthImportAction and LevelImportAction return this same name, so level and depth
            // imports share one unit setting.
            get { return "ScadaUnit_Level"; }
        }
	}
}
