/*
 * Supplies a fixed 10-point Courier font and placeholder glyph metrics wherever an IFontInfo is
 * needed without a measured font.
 */
using System.Drawing;

using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Domain
{
	public class NullFontInfo : IFontInfo
	{
		public NullFontInfo()
		{
			GlyphMetrics = new NullGlyphMetrics();
			Font = new Font("Courier", 10);
		}

		public Font Font
		{
			get; private set;
		}

        public IGlyphMetrics GlyphMetrics
        {
			get; private set;
		}
	}
}
