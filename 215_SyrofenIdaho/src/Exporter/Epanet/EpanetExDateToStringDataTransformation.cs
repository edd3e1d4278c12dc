/*
 * A sealed data transformation that hands its field, field attributes and data exchange unchanged
 * to DataTransformationBase and declares nothing more here.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed class EpanetExDateToStringDataTransformation : DataTransformationBase
	{
		public EpanetExDateToStringDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange )
			: base( field, fieldAttributes, dataExchange )
		{
		}
	}
}
