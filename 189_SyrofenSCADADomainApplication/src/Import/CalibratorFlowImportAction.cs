/*
 * Imports SCADA flow readings for a calibration project snapshot. The constructor passes every
 * argument unchanged to CalibratorUnitizedImportActionBase. The only behaviour added here is
 * naming the unit field that the base uses to interpret the values.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
	/// <summary>
	/// Its unit handling matches FlowImportAction, but it is tied to a calibration snapshot ID
	/// rather than an action observer.
	/// </summary>
	public class CalibratorFlowImportAction : CalibratorUnitizedImportActionBase
	{
		#region Constructors 

		public CalibratorFlowImportAction(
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
            // Returns the same field name as FlowImportAction, so both import paths resolve flow
            // units the same way.
            get { return "ScadaUnit_Flow"; }
        }
	}
}
