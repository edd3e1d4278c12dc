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

	/// <summary>The rectangle the host draws on the display while the mouse drags it over the map.</summary>
	public interface INewEnvelopeFeedback
	{
		IScreenDisplay Display { get; set; }
		/// <summary>The rectangle starts at the map point.</summary>
		void Start(IPoint point);
		/// <summary>The rectangle's other corner follows the mouse to the map point.</summary>
		void MoveTo(IPoint point);
		/// <summary>Ends the drag: the rectangle between the start and the last point.</summary>
		IEnvelope Stop();
	}

	public class NewEnvelopeFeedbackClass : INewEnvelopeFeedback
	{
		private IPoint m_start;
		private IPoint m_stop;

		public IScreenDisplay Display { get; set; }

		public void Start(IPoint point)
		{
			m_start = m_stop = point;
		}

		public void MoveTo(IPoint point)
		{
			m_stop = point;
		}

		public IEnvelope Stop()
		{
			IEnvelope envelope = new EnvelopeClass();
			envelope.PutCoords(System.Math.Min(m_start.X, m_stop.X), System.Math.Min(m_start.Y, m_stop.Y),
				System.Math.Max(m_start.X, m_stop.X), System.Math.Max(m_start.Y, m_stop.Y));
			return envelope;
		}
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
