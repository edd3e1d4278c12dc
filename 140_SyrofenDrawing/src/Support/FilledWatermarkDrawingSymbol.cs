/*
 * Draws a solid downward-pointing triangle, the filled triangle mirrored about the x axis. It has
 * DXF block FILLED_WATERMARK and nine alpha-mask image keys.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class FilledWatermarkDrawingSymbol : DrawingSymbolBase
	{
		public FilledWatermarkDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.FilledWatermark; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// This is the filled triangle's call with every y negated. The tip is at (0,
			// -HalfHeight) and the flat edge lies along the top of the box.
			recorder.DrawSolidTriangle(0.0, -HalfHeight, HalfWidth, HalfHeight, -HalfWidth, HalfHeight);
		}
		
		protected override string DXFBlockName
		{
			get { return "FILLED_WATERMARK"; }
		}
		
		protected override string[] ImageKeys
		{
			get { 
				return new string[] { "filledWatermarkAlphaMask256x256",  "filledWatermarkAlphaMask128x128", "filledWatermarkAlphaMask64x64",
    				"filledWatermarkAlphaMask32x32",  "filledWatermarkAlphaMask16x16", "filledWatermarkAlphaMask8x8",
    				"filledWatermarkAlphaMask4x4",  "filledWatermarkAlphaMask2x2",  "filledWatermarkAlphaMask1x1" };
			}
		}
	}
}
