using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;
using Syrofen.Domain.DataExchange;

namespace Syrofen.Melrevik.Exporter.FenleLix
{
	public class FenleLixSquareFeetToHectareTransformation: DataTransformationBase 
	{
		public FenleLixSquareFeetToHectareTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}

		#region DataTransformationBase implementation

		/// <summary>
		/// Converts square feet to hectares, for example 107,639 ft² is about 1 ha.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) 
		{
			double actualValue = Convert.ToDouble(sourceValue);
			
			actualValue = Unit.Hectares.ConvertFrom(actualValue, Unit.SquareFeet);

			return actualValue;
		}

		#endregion
	}
}
