using System ;
using System.Collections ;
using Syrofen.Support.Support ;
using Syrofen.Support.Units ;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public class FenleLixHectareToAcreTransformation : DataTransformationBase
	{
		public FenleLixHectareToAcreTransformation( IField field,
			IDictionary fieldAttributes,
			DataExchangeBase importer )
			: base ( field, fieldAttributes, importer )
		{

		}

		/// <summary>
		/// Treats the value as hectares and returns acres, for example 1 ha is about 2.471 ac.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			double dblArea = Convert.ToDouble ( sourceValue ) ;

			dblArea = Unit.Acres.ConvertFrom( dblArea, Unit.Hectares ) ;
			 
			return dblArea;
		}
	}
}
