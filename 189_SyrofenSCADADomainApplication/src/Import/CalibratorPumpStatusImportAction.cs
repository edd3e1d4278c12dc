/*
 * Imports SCADA pump on/off status into a calibration project snapshot. The enumerated base
 * supplies the rest of the import. This class fills the status mapping for standard pumps and
 * reports the value type used for the import.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class CalibratorPumpStatusImportAction : CalibratorEnumeratedImportActionBase
	{
		#region Constructors 

		public CalibratorPumpStatusImportAction(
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

        protected override void InitializeTargetEnumerationMapping()
        {
            // Only StandardPumpElementManager targets receive mappings. For any other target type
            // this method adds nothing, so incoming statuses have no mapped domain value from
            // here.
            if (TargetElementInfo.TargetElementTypeID == (int)DomainElementType.StandardPumpElementManager)
            {
                // Each pair maps an integer transform status to a domain enum value stored as a
                // double; for example, PumpOn becomes PumpStatusEnum.PumpOnType.
                TargetEnumerationMapping.AddMappedValue((int)TransformPumpStatus.PumpOff, (double)PumpStatusEnum.PumpOffType);
                TargetEnumerationMapping.AddMappedValue((int)TransformPumpStatus.PumpOn, (double)PumpStatusEnum.PumpOnType);
            }
        }

        protected override ScadaValueType ScadaValueType
        {
            // Always PumpStatus, regardless of target type.
            get { return Domain.Application.ScadaValueType.PumpStatus; }
        }
	}
}
