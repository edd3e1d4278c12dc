using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Support.Library
{
	public sealed partial class MathLibrary
	{
		/// <summary>
		/// The direction in which a polygon's vertices run (with Y growing upward).
		/// </summary>
		public enum PolygonOrder
		{
			Clockwise,
			CounterClockwise
		}

		/// <summary>
		/// Clockwise when the polygon's signed area is negative; a polygon that encloses no area counts
		/// as counter-clockwise.
		/// </summary>
		public static PolygonOrder DeteriminePolygonOrdering(IList<GeometryPoint> apoints)
		{
			return (SignedArea(apoints) < 0) ? PolygonOrder.Clockwise : PolygonOrder.CounterClockwise;
		}
	}
}
