/*
 * Calibrator import action for pump settings. It derives from CalibratorUnitlessImportActionBase,
 * so values are imported with no unit field. The constructor only forwards its arguments, snapshot
 * ID included; all behaviour comes from the base.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class CalibratorPumpSettingImportAction : CalibratorUnitlessImportActionBase
	{
		#region Constructors 

		/// <summary>
		/// Adds no overrides, so target resolution and value writing are exactly those of the
		/// unitless calibrator base.
		/// </summary>
		public CalibratorPumpSettingImportAction(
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
