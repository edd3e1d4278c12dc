/*
 * Exports a value as its ToString text, so the field is written as a string whatever type it is
 * stored as.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public class EpanetExToStringDataTransformation : DataTransformationBase
	{
		//==================================================
		public EpanetExToStringDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange ): base( field, fieldAttributes, dataExchange )
		{}

		//==================================================
		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			// Only null maps to null; DBNull is not caught and goes through ToString like any
			// other value.
			if ( sourceValue == null ) 
				return null;
			
			return sourceValue.ToString();
		}
	}
}
