/*
 * Exposes measurements for a bitmap font: the size of a string, the largest character size, the
 * origin offset between two characters, and a raw pointer to the glyph metrics structure.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IGlyphMetrics

	/// <summary>
	/// This interface gives information about the bitmap font's glyph metrics.
	/// </summary>
    public interface IGlyphMetrics
    {

        IntPtr GlyphMetricsFloatStruct { get; }


        void MeasureString(string text, out double width, out double height);


        void GetMaxCharacterWidthAndHeight(out double width, out double height);


        void GetDifferenceInGlyphOrigin([MarshalAs(UnmanagedType.U2)] char firstChar, [MarshalAs(UnmanagedType.U2)] char secondChar, out double width, out double height);
    }
	#endregion
}
