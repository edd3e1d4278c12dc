/*
 * Imports SCADA pipe open/closed status into a calibration project snapshot. After the base is
 * constructed, the enumerated base calls back into this class for two things: the status mapping
 * and the SCADA value type. The mapping is filled only for one element type.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class CalibratorPipeStatusImportAction : CalibratorEnumeratedImportActionBase
	{
		#region Constructors 
		public CalibratorPipeStatusImportAction(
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
            // Only IdahoPipeElementManager targets get mapped values. For any other target type
            // this method leaves TargetEnumerationMapping untouched, so no incoming status gets a
            // domain value from here.
            if (TargetElementInfo.TargetElementTypeID == (int)DomainElementType.IdahoPipeElementManager)
            {
                // Each call pairs an integer transform status with the domain enum value stored as
                // a double. For example, a SCADA reading of TransformPipeStatus.Closed is written
                // as PipeStatusEnum.ClosedType.
                TargetEnumerationMapping.AddMappedValue((int)TransformPipeStatus.Closed, (double)PipeStatusEnum.ClosedType);
                TargetEnumerationMapping.AddMappedValue((int)TransformPipeStatus.Open, (double)PipeStatusEnum.OpenType);
            }
        }


        /// <summary>
        /// Always PipeStatus, whatever the target type.
        /// </summary>
        protected override ScadaValueType ScadaValueType
        {
            get { return Domain.Application.ScadaValueType.PipeStatus; }
        }
	}
}
