/*
 * Imports SCADA flow-setting values into a calibration project snapshot. All ten constructor
 * arguments go unchanged to CalibratorUnitizedImportActionBase. The only thing this class supplies
 * is the unit field name the base uses to interpret incoming values.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class CalibratorFlowSettingImportAction : CalibratorUnitizedImportActionBase
	{
		#region Constructors 

		public CalibratorFlowSettingImportAction(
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
            // Flow settings use their own unit field, distinct from "ScadaUnit_Flow", so the two
            // can be given different units; FlowSettingImportAction returns the same name.
            get { return "ScadaUnit_FlowSetting"; }
        }
	}
}
