/*
 * Calibrator import action that adds nothing of its own. It derives from
 * CalibratorUnitlessImportActionBase, so values are handled with no unit field. The constructor
 * passes all arguments, including the snapshot ID, straight through.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class CalibratorNullAttributeImportAction : CalibratorUnitlessImportActionBase
	{
		#region Constructors 

		/// <summary>
		/// It has no overrides, so every behaviour, including whether it applies to a context,
		/// comes from the unitless base.
		/// </summary>
		public CalibratorNullAttributeImportAction(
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
