/*
 * Converts one mapped length from millimeters to feet by coercing the source to a double and
 * calling Unit.Feet.ConvertFrom with Millimeters as the source unit.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;
using Syrofen.Domain.DataExchange;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public class FenleLixMillimetersToFeet : DataTransformationBase 
	{
		public FenleLixMillimetersToFeet(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}

		#region DataTransformationBase implementation

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) 
		{
			double actualValue = Convert.ToDouble(sourceValue);
			
			// At 304.8 mm per foot, a source of 609.6 gives 2.
			actualValue = Unit.Feet.ConvertFrom(actualValue, Unit.Millimeters);

			return actualValue;
		}

		#endregion
	}
}
