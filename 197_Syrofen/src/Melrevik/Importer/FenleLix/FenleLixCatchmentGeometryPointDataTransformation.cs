/*
 * Turns a catchment's coordinate pair into a closed polygon ring. The first two values, converted
 * from metres to feet, become the centre of a regular pentagon of radius 5. The pentagon is traced
 * clockwise from due east, and the ring is closed by repeating the first vertex. With fewer than
 * two values the pentagon is centred on the origin.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public class FenleLixCatchmentGeometryPointDataTransformation : DataTransformationBase
	{
		public FenleLixCatchmentGeometryPointDataTransformation( IField field,
																		IDictionary fieldAttributes,
																		DataExchangeBase importer)
											: base( field, fieldAttributes, importer )
		{
			
		}

		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			object[] fields = (object[])sourceValue;
			
			double[] inputValues = new double[ fields.Length ];
			for( int i = 0 ; i < fields.Length; i++ )
			{
				// Each element must be a boxed double; any other boxed type throws
				// InvalidCastException.
				inputValues[ i ] = (double)fields[ i ];
			}
			
			if( inputValues != null )
			{
                int inputValueLength = inputValues.Length;
                if (inputValueLength >= 2)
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

			GeometryPoint[] point = new GeometryPoint[6] ;
			// 72 degrees in radians. cos36 holds cos 36°, and sin72 holds sin 144°, which equals
			// sin 36°.
			double sidAngle = (2 * Math.PI) / 5.0;		
			double cosSidAngle = Math.Cos( sidAngle );
			double cos36 = Math.Cos( (sidAngle/2) );
			double sinSidAngle = Math.Sin( sidAngle );
			double sin72 = Math.Sin( (2* sidAngle) );

			// For centre (0, 0) the vertices are (5, 0), (1.545, -4.755), (-4.045, -2.939),
			// (-4.045, 2.939), (1.545, 4.755), then (5, 0) again.
			point[0] = new GeometryPoint( inputValues[0] + 5 , inputValues[1] + (5 * (0)) );
			double whyVal = sinSidAngle * 5 ;
			double xVal = cosSidAngle * 5 ;
			point[1] = new GeometryPoint( inputValues[0] + xVal ,
										inputValues[1] + whyVal * -1 );

			double yVal = sin72 * 5 ;  
			double xVal2 = cos36 * 5 * -1 ;
			point[2] = new GeometryPoint( inputValues[0] + xVal2 ,
										inputValues[1] + yVal * -1 );

			point[3] = new GeometryPoint( inputValues[0] + xVal2 ,
										inputValues[1] + ( yVal ) );

			point[4] = new GeometryPoint( inputValues[0] + xVal , inputValues[1] + whyVal );

			point[5] = new GeometryPoint( point[0].X, point[0].Y ) ;

			return ArrayLibrary.CreateJaggedPolygonRingArrayForManagedCPP( point );
		}
	}
}
