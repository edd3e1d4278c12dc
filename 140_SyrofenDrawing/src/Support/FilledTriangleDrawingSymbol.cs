/*
 * Draws a solid upward-pointing triangle. It has DXF block FILLED_TRIANGLE and nine alpha-mask
 * image keys.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class FilledTriangleDrawingSymbol : DrawingSymbolBase
	{
		public FilledTriangleDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.FilledTriangle; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// The apex is at top centre (0, HalfHeight), and the base runs along the box bottom
			// from (HalfWidth, -HalfHeight) to (-HalfWidth, -HalfHeight).
			recorder.DrawSolidTriangle(0.0, HalfHeight, HalfWidth, -HalfHeight, -HalfWidth, -HalfHeight);
		}
		
		protected override string DXFBlockName
		{
			get { return "FILLED_TRIANGLE"; }
		}
		
		protected override string[] ImageKeys
		{
			get { 
				return new string[] { "filledTriangleAlphaMask256x256",  "filledTriangleAlphaMask128x128", "filledTriangleAlphaMask64x64",
    				"filledTriangleAlphaMask32x32",  "filledTriangleAlphaMask16x16", "filledTriangleAlphaMask8x8",
    				"filledTriangleAlphaMask4x4",  "filledTriangleAlphaMask2x2",  "filledTriangleAlphaMask1x1" };
			}
		}
	}
}
