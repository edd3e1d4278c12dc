/*
 * Converts one mapped length from meters to feet by coercing the source to a double and calling
 * Unit.Feet.ConvertFrom with Meters as the source unit.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;
using Syrofen.Domain.DataExchange;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public class FenleLixMeterToFeet : DataTransformationBase 
	{
		public FenleLixMeterToFeet(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}

		#region DataTransformationBase implementation

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) 
		{
			double actualValue = Convert.ToDouble(sourceValue);
			
			// At 3.28084 ft per meter, a source of 2 comes out near 6.562.
			actualValue = Unit.Feet.ConvertFrom(actualValue, Unit.Meters);

			return actualValue;
		}

		#endregion
	}
}
