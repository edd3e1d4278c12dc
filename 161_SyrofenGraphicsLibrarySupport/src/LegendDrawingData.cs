using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	/// <summary>
	/// The laid-out parts of one legend, in legend coordinates centred on the legend: border,
	/// title, description, separator line and body rows, with the legend's outer size. The
	/// definition it was laid out from comes with it.
	/// </summary>
	public class LegendDrawingData
	{
		private LegendDefinitionData m_legendDefinitionData;
		private BorderDrawingData m_border;
		private StringDrawingData m_title;
		private StringDrawingData m_description;
		private GeometryPoint[] m_seperator;
		private BodyDrawingData m_body;
		private double m_width;
		private double m_height;

		public LegendDrawingData(LegendDefinitionData legendDefinitionData, BorderDrawingData border, StringDrawingData title,
			StringDrawingData description, GeometryPoint[] seperator, BodyDrawingData body, double width, double height)
		{
			m_legendDefinitionData = legendDefinitionData;
			m_border = border;
			m_title = title;
			m_description = description;
			m_seperator = seperator;
			m_body = body;
			m_width = width;
			m_height = height;
		}

		public LegendDefinitionData LegendDefinitionData { get { return m_legendDefinitionData; } }
		public BorderDrawingData Border { get { return m_border; } }
		public StringDrawingData Title { get { return m_title; } }
		public StringDrawingData Description { get { return m_description; } }
		/// <summary>
		/// The two ends of the line under the header.
		/// </summary>
		public GeometryPoint[] Seperator { get { return m_seperator; } }
		public BodyDrawingData Body { get { return m_body; } }
		public double Width { get { return m_width; } }
		public double Height { get { return m_height; } }

		/// <summary>
		/// The four corners of the legend's frame.
		/// </summary>
		public class BorderDrawingData
		{
			private GeometryPoint m_lowerLeft;
			private GeometryPoint m_upperLeft;
			private GeometryPoint m_lowerRight;
			private GeometryPoint m_upperRight;

			public BorderDrawingData(GeometryPoint lowerLeft, GeometryPoint upperLeft, GeometryPoint lowerRight, GeometryPoint upperRight)
			{
				m_lowerLeft = lowerLeft;
				m_upperLeft = upperLeft;
				m_lowerRight = lowerRight;
				m_upperRight = upperRight;
			}

			public GeometryPoint LowerLeft { get { return m_lowerLeft; } }
			public GeometryPoint UpperLeft { get { return m_upperLeft; } }
			public GeometryPoint LowerRight { get { return m_lowerRight; } }
			public GeometryPoint UpperRight { get { return m_upperRight; } }
		}

		/// <summary>
		/// One piece of text: its font, its lower-left position and its x and y scale.
		/// </summary>
		public class StringDrawingData
		{
			private IFontInfo m_fontInfo;
			private string m_text;
			private GeometryPoint m_location;
			private GeometryPoint m_scale;

			public StringDrawingData(IFontInfo fontInfo, string text, GeometryPoint location, GeometryPoint scale)
			{
				m_fontInfo = fontInfo;
				m_text = text;
				m_location = location;
				m_scale = scale;
			}

			public IFontInfo FontInfo { get { return m_fontInfo; } }
			public string Text { get { return m_text; } }
			public GeometryPoint Location { get { return m_location; } }
			public GeometryPoint Scale { get { return m_scale; } }
		}

		/// <summary>
		/// One row's symbol: where its centre is, its colour, the recorded symbol drawn, and how
		/// the multiplier applies (as a scale, or with MultiplierAsLineWidth as a line width).
		/// </summary>
		public class ColorSymbolDrawingData
		{
			private GeometryPoint m_location;
			private DrawingColor m_color;
			private uint m_colorSymbolDrawingId;
			private double m_multiplier;
			private bool m_multiplierAsLineWidth;
			private double m_widthMultiplier;

			public ColorSymbolDrawingData(GeometryPoint location, DrawingColor color, uint colorSymbolDrawingId, double multiplier,
				bool multiplierAsLineWidth, double widthMultiplier)
			{
				m_location = location;
				m_color = color;
				m_colorSymbolDrawingId = colorSymbolDrawingId;
				m_multiplier = multiplier;
				m_multiplierAsLineWidth = multiplierAsLineWidth;
				m_widthMultiplier = widthMultiplier;
			}

			public GeometryPoint Location { get { return m_location; } }
			public DrawingColor Color { get { return m_color; } }
			public uint ColorSymbolDrawingId
			{
				get { return m_colorSymbolDrawingId; }
				set { m_colorSymbolDrawingId = value; }
			}
			public double Multiplier { get { return m_multiplier; } }
			public bool MultiplierAsLineWidth { get { return m_multiplierAsLineWidth; } }
			public double WidthMultiplier { get { return m_widthMultiplier; } }
		}

		/// <summary>
		/// The rows: the i-th entry of each array belongs to row i.
		/// </summary>
		public class BodyDrawingData
		{
			private ColorSymbolDrawingData[] m_colorSymbolDrawingData;
			private StringDrawingData[] m_relationalSymbolDrawingData;
			private StringDrawingData[] m_valueDrawingData;

			public BodyDrawingData(ColorSymbolDrawingData[] colorSymbolDrawingData, StringDrawingData[] relationalSymbolDrawingData,
				StringDrawingData[] valueDrawingData)
			{
				m_colorSymbolDrawingData = colorSymbolDrawingData;
				m_relationalSymbolDrawingData = relationalSymbolDrawingData;
				m_valueDrawingData = valueDrawingData;
			}

			public ColorSymbolDrawingData[] ColorSymbolDrawingData { get { return m_colorSymbolDrawingData; } }
			public StringDrawingData[] RelationalSymbolDrawingData { get { return m_relationalSymbolDrawingData; } }
			public StringDrawingData[] ValueDrawingData { get { return m_valueDrawingData; } }
		}
	}
}
