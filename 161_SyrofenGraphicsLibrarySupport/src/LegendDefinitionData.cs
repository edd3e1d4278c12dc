/*
 * LegendDefinitionData holds the definition of a colour coding legend exactly as it was passed in.
 * Afterwards only six values can change: the font, the three text multipliers, the drawing id and
 * the colour symbol id. GenerateColorCodingLegendDrawing builds one instance, has it laid out, and
 * then stores the generated id with SetDrawingId. UpdateColorSymbolDrawingIds swaps in another
 * device's symbol id through SetColorSymbolDrawingId. The copy constructor sends every field
 * through the main constructor and then restores the drawing id, which that constructor resets to
 * 0.
 */
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	/// <summary>
	/// What a colour coding legend shows: its title and description, one row per value with a
	/// colour, a symbol multiplier and a relation sign, and the font and text multipliers its text
	/// is measured with. DrawingId is the drawing the legend was generated under.
	/// </summary>
	public class LegendDefinitionData
	{
		private string m_title;
		private string m_description;
		/// <summary>
		/// Colors, multipliers and values are kept as the caller's arrays, not copies. Their
		/// lengths and nulls are never checked, so a legend with three rows needs all three arrays
		/// to be of length three.
		/// </summary>
		private DrawingColor[] m_colors;
		private double[] m_multipliers;
		private string m_inrangeRelationalSymbol;
		private string m_aboverangeRelationalSymbol;
		private string[] m_values;
		/// <summary>
		/// This id can be replaced later, when the legend is moved over to another device's
		/// symbology.
		/// </summary>
		private uint m_colorSymbolDrawingId;
		private double m_colorSymbolWidth;
		private double m_colorSymbolHeight;
		private double m_padding;
		private IFontInfo m_fontInfo;
		private double m_baseTextMultiplier;
		private double m_textMultiplier;
		private double m_textHeightMultiplier;
		/// <summary>
		/// When this is true, each row's multiplier is applied as a line width instead of as a
		/// scale.
		/// </summary>
		private bool m_multiplierAsLineWidth;
		/// <summary>
		/// This holds 0 until SetDrawingId stores the id of the generated drawing.
		/// </summary>
		private uint m_drawingId;

		public LegendDefinitionData(string title, string description, DrawingColor[] colors, double[] multipliers,
			string inrangeRelationalSymbol, string aboverangeRelationalSymbol, string[] values, uint colorSymbolDrawingId,
			double colorSymbolWidth, double colorSymbolHeight, double padding, IFontInfo fontInfo, double baseTextMultiplier,
			double textMultiplier, double textHeightMultiplier, bool multiplierAsLineWidth)
		{
			m_title = title;
			m_description = description;
			m_colors = colors;
			m_multipliers = multipliers;
			m_inrangeRelationalSymbol = inrangeRelationalSymbol;
			m_aboverangeRelationalSymbol = aboverangeRelationalSymbol;
			m_values = values;
			m_colorSymbolDrawingId = colorSymbolDrawingId;
			m_colorSymbolWidth = colorSymbolWidth;
			m_colorSymbolHeight = colorSymbolHeight;
			m_padding = padding;
			m_fontInfo = fontInfo;
			m_baseTextMultiplier = baseTextMultiplier;
			m_textMultiplier = textMultiplier;
			m_textHeightMultiplier = textHeightMultiplier;
			m_multiplierAsLineWidth = multiplierAsLineWidth;
			// The id is not a constructor argument, so every new definition starts at 0.
			m_drawingId = 0;
		}

		/// <summary>
		/// A copy that can be changed without touching the original; the arrays are shared.
		/// </summary>
		public LegendDefinitionData(LegendDefinitionData other)
			: this(other.m_title, other.m_description, other.m_colors, other.m_multipliers, other.m_inrangeRelationalSymbol,
				other.m_aboverangeRelationalSymbol, other.m_values, other.m_colorSymbolDrawingId, other.m_colorSymbolWidth,
				other.m_colorSymbolHeight, other.m_padding, other.m_fontInfo, other.m_baseTextMultiplier, other.m_textMultiplier,
				other.m_textHeightMultiplier, other.m_multiplierAsLineWidth)
		{
			// This must come after the chained constructor, because that constructor sets the
			// drawing id to 0.
			m_drawingId = other.m_drawingId;
		}

		public string Title { get { return m_title; } }
		public string Description { get { return m_description; } }
		/// <summary>
		/// The getter returns the stored array itself, so writing to an element changes this
		/// definition and every copy that shares the array.
		/// </summary>
		public DrawingColor[] Colors { get { return m_colors; } }
		public double[] Multipliers { get { return m_multipliers; } }
		public string InrangeRelationalSymbol { get { return m_inrangeRelationalSymbol; } }
		public string AboverangeRelationalSymbol { get { return m_aboverangeRelationalSymbol; } }
		public string[] Values { get { return m_values; } }
		public uint ColorSymbolDrawingId { get { return m_colorSymbolDrawingId; } }
		public double ColorSymbolWidth { get { return m_colorSymbolWidth; } }
		public double ColorSymbolHeight { get { return m_colorSymbolHeight; } }
		public double Padding { get { return m_padding; } }
		public IFontInfo FontInfo { get { return m_fontInfo; } }
		public double BaseTextMultiplier { get { return m_baseTextMultiplier; } }
		public double TextMultiplier { get { return m_textMultiplier; } }
		public double TextHeightMultiplier { get { return m_textHeightMultiplier; } }
		public bool MultiplierAsLineWidth { get { return m_multiplierAsLineWidth; } }
		public uint DrawingId { get { return m_drawingId; } }

		public void SetFontInfo(IFontInfo fontInfo)
		{
			// A StringDrawingData that is already laid out keeps its own font, so this change
			// affects only layouts made afterwards.
			m_fontInfo = fontInfo;
		}

		public void SetBaseTextMultiplier(double baseTextMultiplier)
		{
			m_baseTextMultiplier = baseTextMultiplier;
		}

		public void SetTextMultiplier(double textMultiplier)
		{
			m_textMultiplier = textMultiplier;
		}

		public void SetTextHeightMultiplier(double textHeightMultiplier)
		{
			m_textHeightMultiplier = textHeightMultiplier;
		}

		public void SetDrawingId(uint drawingId)
		{
			// This is called once the drawing exists, because the id comes from generating it;
			// before that, DrawingId reads 0.
			m_drawingId = drawingId;
		}

		public void SetColorSymbolDrawingId(uint colorSymbolDrawingId)
		{
			// Each laid-out row keeps its own copy of the symbol id, so
			// UpdateColorSymbolDrawingIds also writes the new id into every
			// ColorSymbolDrawingData.
			m_colorSymbolDrawingId = colorSymbolDrawingId;
		}
	}
}
