// Its caller is the SWS import's conduit importer, which stores a closed user-defined section as an
// elevation-width curve. It undoes what DepthWidthsToStatElevationsConverter does for the export.
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Data
{
	/// <summary>
	/// Turns the channel and cover profiles of a closed section (station, elevation) into one
	/// elevation-width curve: X is the elevation and Y the width between the outermost stations at
	/// that elevation, lowest elevation first.
	/// </summary>
	public class PointsToDepthWidthConverter
	{
		public GeometryPoint[] GetDepthWidthCurveFromStationElevations(IEnumerable<GeometryPoint> channelPoints, IEnumerable<GeometryPoint> coverPoints)
		{
			return channelPoints.Concat(coverPoints ?? Enumerable.Empty<GeometryPoint>())
				.GroupBy(point => point.Y).OrderBy(row => row.Key)
				.Select(row => new GeometryPoint(row.Key, row.Max(point => point.X) - row.Min(point => point.X)))
				.ToArray();
		}
	}
}
