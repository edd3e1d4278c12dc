// Stand-in for ESRI ArcObjects' Display (outside GIS host library, not rebuilt): the map display and its
// transformation from window pixels to map coordinates, with only the members 219 calls.
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Display
{
	public interface IDisplayTransformation
	{
		IPoint ToMapPoint(int x, int y);
	}

	/// <summary>
	/// The window shows the map from VisibleLeft/VisibleTop down and right, Resolution map units a pixel.
	/// </summary>
	public class DisplayTransformationClass : IDisplayTransformation
	{
		public double VisibleLeft { get; set; }
		public double VisibleTop { get; set; }
		public double Resolution { get; set; } = 1.0;

		public IPoint ToMapPoint(int x, int y)
		{
			IPoint point = new PointClass();
			point.X = VisibleLeft + x * Resolution;
			point.Y = VisibleTop - y * Resolution;
			return point;
		}
	}

	public interface IScreenDisplay
	{
		IDisplayTransformation DisplayTransformation { get; }
	}

	public interface IAppDisplay : IScreenDisplay
	{
	}

	/// <summary>A rectangle of device pixels.</summary>
	public struct tagRECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}
}
