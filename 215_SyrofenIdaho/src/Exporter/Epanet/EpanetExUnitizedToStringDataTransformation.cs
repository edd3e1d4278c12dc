using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Exporter.Epanet
{
	/// <summary>
	/// Summary description for EpanetExUnitizedDataTransformation.
	/// </summary>
	public class EpanetExUnitizedToStringDataTransformation : EpanetExUnitizedDataTransformation
	{
		/// <summary>
		/// Adds nothing to the base class, so unit selection is the same.
		/// </summary>
		public EpanetExUnitizedToStringDataTransformation(IField field, IDictionary fieldAttributes, 
			DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
		}
	}
}
