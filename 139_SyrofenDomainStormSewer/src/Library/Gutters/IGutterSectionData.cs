/*
 * Common data for every gutter cross section: station, invert, angle, slopes, roughness, depth,
 * point and shape, plus the points bounding a given spread.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.Gutters
{
	public interface IGutterSectionData
	{
		double Station { get; }

		double Invert { get; }

		double SectionAngle { get; }

		double LongitudinalSlope { get; }

		double Roughness { get; }

		double GutterDepth { get; }

		GeometryPoint Point { get; }

		GutterShapeTypeEnum GutterShape { get; }
		IList<GeometryPoint> CalculateBoundingSpreadPoints(double spread);
	}
}
