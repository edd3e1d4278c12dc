using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Framework;

namespace Syrofen.Drawing
{
	/// <summary>
	/// Structure to hold data for color coding legends.
	/// </summary>
	public struct ColorCodingLegendDrawingData
	{
		/// <summary>
		/// Value type: each assignment or pass by value copies these fields, so setting a property
		/// on a copy leaves the original unchanged.
		/// </summary>
		private uint m_drawingId;
		private GeometryPoint m_location;
		private double m_width;
		private double m_height;
		
		/// <summary>
		/// Copies all four values as given; no range check is made, so zero or negative sizes are
		/// stored unchanged.
		/// </summary>
		public ColorCodingLegendDrawingData(uint drawingId, GeometryPoint location, double width, double height)
		{
			m_drawingId = drawingId;
			m_location = location;
			m_width = width;
			m_height = height;
		}
				
		/// <summary>
		/// The ID of the drawing object (line, point, or polygon) this data is associated
		/// with.
		/// </summary>
		public uint DrawingID
		{
			get
			{
				return m_drawingId;
			}

			set
			{
				m_drawingId = value;
			}
		}
		
		/// <summary>
		/// Stores the upper left location of the drawing object.
		/// </summary>
		public GeometryPoint Location
		{
			get
			{
				return m_location;
			}

			set
			{
				m_location = value;
			}
		}
		
		/// <summary>
		/// The width of the drawing object (in drawing units).
		/// </summary>
		public double Width
		{
			get
			{
				return m_width;
			}

			set
			{
				m_width = value;
			}
		}
		
		/// <summary>
		/// The height of the drawing object (in drawing units).
		/// </summary>
		public double Height
		{
			get
			{
				return m_height;
			}

			set
			{
				m_height = value;
			}
		}		
	}
}
