/*
 * Turns a four-number coordinate array in meters into a two-element GeometryPoint array in feet.
 * The first pair becomes one point and the second pair the other.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;
using Syrofen.Domain.DataExchange;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public class FenleLixVerticesDataTransformation : DataTransformationBase
	{
		public FenleLixVerticesDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}

		#region DataTransformationBase implementation

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) 
		{
			double[] dPoints;
			int i;
			GeometryPoint[] geometryPoint;
			// The source must be an object array of boxed doubles; a boxed int or float fails the
			// unboxing cast.
			object[] coordinates = (object[])sourceValue;
			int length =  coordinates.Length;

			dPoints = new double[length];

			for(i = 0; i < length; i++)
			{
				dPoints[i] = (double)coordinates[i];
			}

			geometryPoint = new GeometryPoint[2];


			// Fewer than four values give two points at 0,0, and values past the fourth are
			// ignored.
			if ((dPoints == null) || (dPoints.Length < 4))
			{
				dPoints = new double[4];
				dPoints[0] = 0;
				dPoints[1] = 0;
				dPoints[2] = 0;
				dPoints[3] = 0;
			}

			// For example, {10, 20, 30, 40} in meters becomes points (32.81, 65.62) and (98.43,
			// 131.23) in feet.
			dPoints[0] = Unit.Feet.ConvertFrom(dPoints[0], Unit.Meters);
			dPoints[1] = Unit.Feet.ConvertFrom(dPoints[1], Unit.Meters);
			dPoints[2] = Unit.Feet.ConvertFrom(dPoints[2], Unit.Meters);
			dPoints[3] = Unit.Feet.ConvertFrom(dPoints[3], Unit.Meters);

			GeometryPoint geometryPoint1 = new GeometryPoint(dPoints[0], dPoints[1]);
			geometryPoint[0] = geometryPoint1;

			GeometryPoint geometryPoint2 = new GeometryPoint(dPoints[2], dPoints[3]);
			geometryPoint[1] = geometryPoint2;

			return geometryPoint;
		}

		#endregion
	}
}
