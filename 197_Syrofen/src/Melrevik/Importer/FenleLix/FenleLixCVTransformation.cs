using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using System.Collections;
using System;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public class FenleLixCVTransformation : DataTransformationBase
	{
		public FenleLixCVTransformation( IField field, 
											IDictionary fieldAttributes, 
											DataExchangeBase importer )
											: base( field, fieldAttributes, importer )
		{

		}

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			// Convert from percentage to decimal.
			double transformedValue = Convert.ToDouble ( sourceValue ) / 100 ;

			return  transformedValue ;
		}
	}
}
