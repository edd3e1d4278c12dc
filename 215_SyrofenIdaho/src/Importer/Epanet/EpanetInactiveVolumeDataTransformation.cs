/*
 * Declares a transformation that adds nothing to EpanetUnitizedDataTransformation, so its unit
 * conversion comes entirely from the base class.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Idaho.Importer.Epanet
{
	/// <summary>Summary description for EpanetInactiveVolumeDataTransformation.</summary>
	public class EpanetInactiveVolumeDataTransformation : EpanetUnitizedDataTransformation
	{
		#region constructor
		/// <summary>
		/// Passes everything to the base. It sets no source unit here, so m_fromUnit keeps whatever
		/// the base gives it.
		/// </summary>
		public EpanetInactiveVolumeDataTransformation( Support.Support.IField field, System.Collections.IDictionary fieldAttributes,
			DataExchangeBase importer )
			: base(field, fieldAttributes, importer)
		{}
		#endregion
	}

}
