/*
 * Draws a solid rectangle that fills the whole bounding box. It has DXF block FILLED_SQUARE and
 * nine alpha-mask image keys.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class FilledSquareDrawingSymbol : DrawingSymbolBase
	{
		public FilledSquareDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.FilledSquare; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// The corners are four x,y pairs in the order top-left, top-right, bottom-right,
			// bottom-left. The shape is a true square only when HalfWidth equals HalfHeight.
			recorder.DrawSolidRectangle(-HalfWidth, HalfHeight, HalfWidth, HalfHeight, HalfWidth, -HalfHeight, -HalfWidth, -HalfHeight);
		}
		
		protected override string DXFBlockName
		{
			get { return "FILLED_SQUARE"; }
		}
		
		protected override string[] ImageKeys
		{
			get { 
				return new string[] { "filledSquareAlphaMask256x256",  "filledSquareAlphaMask128x128", "filledSquareAlphaMask64x64",
    				"filledSquareAlphaMask32x32",  "filledSquareAlphaMask16x16", "filledSquareAlphaMask8x8",
    				"filledSquareAlphaMask4x4",  "filledSquareAlphaMask2x2",  "filledSquareAlphaMask1x1" };
			}
		}
	}
}
