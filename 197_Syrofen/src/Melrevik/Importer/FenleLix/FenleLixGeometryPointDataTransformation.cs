/*
 * Turns a coordinate pair read from the file into a GeometryPoint on import. Each value must be a
 * boxed double and is converted from metres to feet. Values beyond the second are converted but
 * not used, and fewer than two values give the origin.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Units;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public class FenleLixGeometryPointDataTransformation : DataTransformationBase
	{
		public FenleLixGeometryPointDataTransformation( IField field,
			IDictionary fieldAttributes,
			DataExchangeBase importer)
			: base( field, fieldAttributes, importer )
		{
			
		}

		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{

			// An empty array also yields (0, 0) through the short-input branch.
			object[] fields = (object[])sourceValue;

			double[] inputValues = new double[ fields.Length ];
			for( int i = 0 ; i < fields.Length; i++ )
			{
				inputValues[ i ] = (double)fields[ i ];
			}
			
			if( inputValues != null )
			{
                int inputValueLength = inputValues.Length;
                if( inputValueLength >= 2 )
                {
                    for (int indiex = 0; indiex < inputValues.Length; indiex++)
                    {
                        inputValues[indiex] = Unit.Feet.ConvertFrom(inputValues[indiex], Unit.Meters);
                    }
                }
                else
                {
                    inputValues = new double[2];

                    inputValues[0] = 0;
                    inputValues[1] = 0;
                }
			}

            GeometryPoint gpoint = new GeometryPoint(inputValues[0], inputValues[1]);
			return gpoint;
		}
	}
}
