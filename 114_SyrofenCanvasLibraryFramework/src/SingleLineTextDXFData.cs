using System;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
	/// <summary>
	/// Value type holding the settings for a single line of DXF text; copies are independent, so
	/// setting a property on a copy does not change the original.
	/// </summary>
	internal struct SingleLineTextDXFData
	{
		private String m_text;
		private double m_x;
		private double m_y;
		/// <summary>
		/// Stored as a plain integer, not a DrawingColor, so any conversion must be done before
		/// construction.
		/// </summary>
		private Int32 m_color;
		private double m_scale;
		private double m_rotation;
		private Int32 m_horizontalJustification;
		private Int32 m_verticalJustification;

		/// <summary>
		/// Color and justifications are raw integers stored as given, with no range checks.
		/// </summary>
		public SingleLineTextDXFData(String text, double x, double y, Int32 color, double scale, double rotation, Int32 horizontalJustification, Int32 verticalJustification)
		{
			m_text = text;
			m_x = x;
			m_y = y;
			m_color = color;
			m_scale = scale;
			m_rotation = rotation;
			m_horizontalJustification = horizontalJustification;
			m_verticalJustification = verticalJustification;
		}

		/// <summary>
		/// Text Accesor Property
		/// </summary>
		public String Text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		/// <summary>
		/// X Accesor Property
		/// </summary>
		public double X
		{
			get { return m_x; }
			set { m_x = value; }
		}

		/// <summary>
		/// Y Accesor Property
		/// </summary>
		public double Y
		{
			get { return m_y; }
			set { m_y = value; }
		}

		/// <summary>
		/// Color Accesor Property
		/// </summary>
		public Int32 Color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		/// <summary>
		/// Scale Accesor Property
		/// </summary>
		public double Scale
		{
			get { return m_scale; }
			set { m_scale = value; }
		}

		/// <summary>
		/// Rotation Accesor Property
		/// </summary>
		public double Rotation
		{
			get { return m_rotation; }
			set { m_rotation = value; }
		}

		/// <summary>
		/// Horizontal Justification Accesor Property
		/// </summary>
		public Int32 HorizontalJustification
		{
			get { return m_horizontalJustification; }
			set { m_horizontalJustification = value; }
		}

		/// <summary>
		/// Vertical Justification Accesor Property
		/// </summary>
		public Int32 VerticalJustification
		{
			get { return m_verticalJustification; }
			set { m_verticalJustification = value; }
		}
	}
}
