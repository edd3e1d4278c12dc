/*
 * A sealed data transformation whose constructor passes the field, its attributes and the exchange
 * straight to DataTransformationBase; nothing more is declared here.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed class EpanetExDateToHourStringDataTransformation : DataTransformationBase
	{
		//==================================================
		public EpanetExDateToHourStringDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange )
			: base( field, fieldAttributes, dataExchange )
		{
		}
	}
}
