using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Support.Library
{
	public sealed partial class MathLibrary
	{
		/// <summary>
		/// True when an edge of the first polygon crosses an edge of the second. Unlike
		/// DoPolygonsIntersect, a polygon lying wholly inside the other does not count.
		/// </summary>
		public static bool DoPolygonEdgesIntersect(IList<GeometryPoint> apoints1, IList<GeometryPoint> apoints2)
		{
			for (int i = 0; i < apoints1.Count; i++)
			{
				GeometryPoint a1 = apoints1[i];
				GeometryPoint a2 = apoints1[(i + 1) % apoints1.Count];
				for (int j = 0; j < apoints2.Count; j++)
				{
					double x, y;
					if (SegmentIntersection(a1, a2, apoints2[j], apoints2[(j + 1) % apoints2.Count], out x, out y))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
