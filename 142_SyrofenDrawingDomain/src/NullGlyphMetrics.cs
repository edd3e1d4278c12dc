/*
 * Answers every measurement with width and height 1 and a zero pointer, so callers get fixed
 * nonzero sizes without measuring any text.
 */
using System;

using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Domain
{
	public class NullGlyphMetrics : IGlyphMetrics
	{
		public NullGlyphMetrics()
		{
		}

		public void MeasureString(string text, out double width, out double height)
		{
			width = 1;
			height = 1;
		}

		public void GetMaxCharacterWidthAndHeight(out double width, out double height)
		{
			width = 1;
			height = 1;
		}

		public void GetDifferenceInGlyphOrigin(char firstChar, char secondChar, out double width, out double height)
		{
			width = 1;
			height = 1;
		}

		public IntPtr GlyphMetricsFloatStruct
		{
			get { return IntPtr.Zero; }
		}
	}
}
