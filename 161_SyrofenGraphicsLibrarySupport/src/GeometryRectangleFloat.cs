using System.Runtime.InteropServices;

namespace Syrofen.GraphicsLibrary.Support
{
	/// <summary>
	/// A bounding box in single precision, kept as four floats (xmin, xmax, ymin, ymax) in the
	/// native bounding-box buffers of the background drawings.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GeometryRectangleFloat
	{
		public float XMin;
		public float XMax;
		public float YMin;
		public float YMax;

		public GeometryRectangleFloat(float xmin, float xmax, float ymin, float ymax)
		{
			XMin = xmin;
			XMax = xmax;
			YMin = ymin;
			YMax = ymax;
		}
	}
}
