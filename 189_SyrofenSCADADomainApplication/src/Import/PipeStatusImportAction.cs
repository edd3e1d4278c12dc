/*
 * Imports SCADA pipe open/closed status into a scenario, reporting to an action observer. The
 * enumerated base drives the import and calls back here for two things: the status mapping, which
 * covers Idaho pipe targets only, and the value type, which is always PipeStatus.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class PipeStatusImportAction : EnumeratedImportActionBase
	{
		#region Constructors 
		/// <summary>
		/// All arguments are passed straight to EnumeratedImportActionBase.
		/// </summary>
		public PipeStatusImportAction(
				IDomainDataSet domainDataSet, 
				int scenarioID, 
				int scadaElementID,
                ScadaAdapter scadaAdapter,
				SCADAImportType scadaImportType, 
				DateTime referenceDateTime,
				ISCADAImportTarget scadaImportTarget,
				bool ignoreInactiveElements, 
				ImportStatistics importStatistics,
				ISCADAImportActionObserver actionObserver)
                : base(domainDataSet, scenarioID, scadaElementID, scadaAdapter, scadaImportType, referenceDateTime, scadaImportTarget, ignoreInactiveElements, importStatistics, actionObserver)
		{
		}
		#endregion

 
		#region Protected Methods
		protected override void InitializeTargetEnumerationMapping()
		{
			// For any other target type, this method adds no entries, so incoming statuses have no
			// mapped domain value from here.
			if (TargetElementInfo.TargetElementTypeID == (int)DomainElementType.IdahoPipeElementManager)
			{
				// Maps the integer transform status to a domain enum stored as a double; for
				// example, Open becomes PipeStatusEnum.OpenType. This is the same pairing
				// CalibratorPipeStatusImportAction uses.
				TargetEnumerationMapping.AddMappedValue((int)TransformPipeStatus.Closed, (double)PipeStatusEnum.ClosedType);
				TargetEnumerationMapping.AddMappedValue((int)TransformPipeStatus.Open, (double)PipeStatusEnum.OpenType);
			}
		}

		protected override ScadaValueType ScadaValueType
		{
            get { return Domain.Application.ScadaValueType.PipeStatus; }
		}
		#endregion
	}
}
