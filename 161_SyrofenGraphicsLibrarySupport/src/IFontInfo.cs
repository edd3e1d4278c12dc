using System.Drawing;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IFontInfo

	/// <summary>
	/// This interface provides access to glyph metrics and generic font information.
	/// </summary>
	public interface IFontInfo
	{
		/// <summary>
		/// The glyph metrics for a particular font.
		/// </summary>
		IGlyphMetrics GlyphMetrics { get; }

		/// <summary>
		/// The font specification.
		/// </summary>
		System.Drawing.Font Font { get; }
	}

	#endregion
}
