using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// MathLibrary's angle conversions and polygon bounds in the form their callers write them,
	/// 90.0.DegreesToRadians() and points.GetPolygonBoundingBox().
	/// </summary>
	public static class MathLibraryExtensions
	{
		public static double DegreesToRadians(this double adoubleDegrees)
		{
			return MathLibrary.DegreesToRadians(adoubleDegrees);
		}

		public static double RadiansToDegrees(this double adoubleRadians)
		{
			return MathLibrary.RadiansToDegrees(adoubleRadians);
		}

		public static GeometryRectangle GetPolygonBoundingBox(this IList<GeometryPoint> apoints)
		{
			return MathLibrary.GetPolygonBoundingBox(apoints);
		}
	}
}
