/*
 * Converts one mapped value from feet to millimeters: the source is coerced to a double, then
 * Unit.Millimeters.ConvertFrom rescales it.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;
using Syrofen.Domain.DataExchange;

namespace Syrofen.Melrevik.Exporter.FenleLix
{
	public class FenleLixExFeetToMillimeters: DataTransformationBase 
	{
		public FenleLixExFeetToMillimeters(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}

		#region DataTransformationBase implementation

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) 
		{
			double actualValue = Convert.ToDouble(sourceValue);
			
			// At 304.8 mm per foot, a source of 2.5 gives 762.
			actualValue = Unit.Millimeters.ConvertFrom(actualValue, Unit.Feet);

			return actualValue;
		}

		#endregion
	}
}
