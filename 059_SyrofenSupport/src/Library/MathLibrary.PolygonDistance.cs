using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Support.Library
{
	public sealed partial class MathLibrary
	{
		/// <summary>
		/// The shortest distance between the outlines of two polygons that do not intersect: the
		/// nearest that a vertex of either comes to an edge of the other.
		/// </summary>
		public static double CalculateShortestDistanceBetweenNonIntersectingPolygons(GeometryPoint[] apolygon1, GeometryPoint[] apolygon2)
		{
			return Math.Min(ShortestDistanceToOutline(apolygon1, apolygon2), ShortestDistanceToOutline(apolygon2, apolygon1));
		}

		private static double ShortestDistanceToOutline(GeometryPoint[] avertices, GeometryPoint[] apolygon)
		{
			// The closing edge, from the last vertex back to the first, is an edge too.
			List<GeometryPoint> outline = new List<GeometryPoint>(apolygon);
			outline.Add(apolygon[0]);

			double shortest = double.MaxValue;
			foreach (GeometryPoint vertex in avertices)
			{
				int segment;
				double distance;
				CalculatePolylineClosestSegment(outline, vertex, out segment, out distance);
				shortest = Math.Min(shortest, distance);
			}

			return shortest;
		}
	}
}
