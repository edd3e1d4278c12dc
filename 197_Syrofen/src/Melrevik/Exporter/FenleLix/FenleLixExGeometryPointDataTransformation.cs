/*
 * Splits a GeometryPoint into its X and Y values so that one source field can fill two target
 * fields, and reports feet as the unit those values are shown in.
 */
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Collections;

namespace Syrofen.Melrevik.Exporter.FenleLix
{
	public class FenleLixExGeometryPointDataTransformation : DataTransformationBase, IUnitizedDataTransformation
	{
		public FenleLixExGeometryPointDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}


		#region IUnitizedDataTransformation Members

		/// <summary>
		/// Always feet, whatever unit the point arrived in; no conversion happens here.
		/// </summary>
		public Syrofen.Support.Units.Unit GetDisplayUnit()
		{
            return Unit.Feet;
		}

		#endregion

		/// <summary>
		/// The point's easting and northing, in that order (the target's GeometryX and GeometryY).
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			// The source must be a GeometryPoint; anything else fails the cast with
			// InvalidCastException.
			GeometryPoint point = (GeometryPoint)sourceValue;
			return new object[] { point.X, point.Y };
		}
	}
}
