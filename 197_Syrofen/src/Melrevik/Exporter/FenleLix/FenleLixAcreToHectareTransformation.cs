/*
 * Converts one mapped field value from acres to hectares: the source is coerced to a double and
 * passed to Unit.Hectares.ConvertFrom with Acres as the source unit.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;
using Syrofen.Domain.DataExchange;

namespace Syrofen.Melrevik.Exporter.FenleLix
{
	public class FenleLixAcreToHectareTransformation: DataTransformationBase 
	{
		public FenleLixAcreToHectareTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}

		#region DataTransformationBase implementation

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) 
		{
			// A null source becomes 0, and text that is not a number throws FormatException.
			double actualValue = Convert.ToDouble(sourceValue);
			
			actualValue = Unit.Hectares.ConvertFrom(actualValue, Unit.Acres);

			return actualValue;
		}

		#endregion
	}
}
