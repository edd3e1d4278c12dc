/*
 * Converts one mapped length from feet to meters by coercing the source to a double and calling
 * Unit.Meters.ConvertFrom with Feet as the source unit.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;
using Syrofen.Domain.DataExchange;

namespace Syrofen.Melrevik.Exporter.FenleLix
{
	public class FenleLixExFeetToMeter: DataTransformationBase 
	{
		public FenleLixExFeetToMeter(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}

		#region DataTransformationBase implementation

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) 
		{
			double actualValue = Convert.ToDouble(sourceValue);
			
			// At 0.3048 m per foot, a source of 10 comes out as 3.048.
			actualValue = Unit.Meters.ConvertFrom(actualValue, Unit.Feet);

			return actualValue;
		}

		#endregion
	}
}
