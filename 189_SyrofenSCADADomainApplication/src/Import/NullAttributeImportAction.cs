/*
 * Scenario import action that opts itself out. It derives from UnitlessImportActionBase and
 * forwards every constructor argument unchanged. Its one override reports the action as invalid
 * for any context.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application.Import
{
	public class NullAttributeImportAction : UnitlessImportActionBase
	{
		#region Constructors

		/// <summary>
		/// Construction still passes the observer and statistics to the base, even though the
		/// action reports itself as invalid afterwards.
		/// </summary>
		public NullAttributeImportAction(
			IDomainDataSet domainDataSet,
			int scenarioID,
			int scadaElementID,
            ScadaAdapter scadaAdapter,
			SCADAImportType scadaImportType,
			DateTime referenceDateTime,
			ISCADAImportTarget scadaImportTarget, 
			bool ignoreInactiveElements, 
			ImportStatistics importStatistics,
            ISCADAImportActionObserver actionObserver
			) :
				base(domainDataSet,
				     scenarioID,
				     scadaElementID,
                     scadaAdapter,
				     scadaImportType,
				     referenceDateTime,
				     scadaImportTarget,
				     ignoreInactiveElements,
				     importStatistics,
                     actionObserver)
		{
		}

		#endregion




		#region Protected Methods

		/// <summary>
		/// Whatever consults this check gets false every time, for any context, so it never treats
		/// this action as applicable.
		/// </summary>
		protected override bool IsActionValidForContext()
		{
			return false;
		}

		#endregion
	}
}
