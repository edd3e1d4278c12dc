/*
 * Draws a single horizontal line across the full symbol width through the centre. It has DXF block
 * LINE and nine alpha-mask image keys.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class LineDrawingSymbol : DrawingSymbolBase
	{
		public LineDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.LineSymbol; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// HalfHeight is not used here, so the symbol's height has no effect on its vector
			// form.
			recorder.DrawLine(-HalfWidth, 0, HalfWidth, 0);
		}
		
		protected override string DXFBlockName
		{
			get { return "LINE"; }
		}
		
		protected override string[] ImageKeys
		{
			get { 
				return new string[] { "lineSymbolAlphaMask256x256",  "lineSymbolAlphaMask128x128", "lineSymbolAlphaMask64x64",
    				"lineSymbolAlphaMask32x32",  "lineSymbolAlphaMask16x16", "lineSymbolAlphaMask8x8",
    				"lineSymbolAlphaMask4x4",  "lineSymbolAlphaMask2x2",  "lineSymbolAlphaMask1x1" };
			}
		}
	}
}
