using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public class FenleLixDiameterTransformation : DataTransformationBase
	{
		public FenleLixDiameterTransformation( IField field,
			IDictionary fieldAttributes,
			DataExchangeBase importer )
			: base ( field, fieldAttributes, importer )
		{
		}

		/// <summary>
		/// Treats the value as millimeters and converts it to feet, for example 304.8 mm becomes 1
		/// ft.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			double dblDiameter = Convert.ToDouble ( sourceValue ) ;

			dblDiameter = Unit.Feet.ConvertFrom( dblDiameter, Unit.Millimeters ) ;

			return  dblDiameter ;
		}
	}
}
