/*
 * Draws a solid diamond whose vertices sit on the midpoints of the bounding box edges. It has DXF
 * block FILLED_DIAMOND and nine alpha-mask image keys.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class FilledDiamondDrawingSymbol : DrawingSymbolBase
	{
		public FilledDiamondDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.FilledDiamond; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// The x and y arrays pair up by index. The points go top, right, bottom, left: with
			// HalfWidth 2 and HalfHeight 3 they are (0,3), (2,0), (0,-3), (-2,0).
			double[] xPts = new double[] { 0, HalfWidth,  0, -HalfWidth };
			double[] yPts = new double[] { HalfHeight,  0, -HalfHeight, 0 };
			recorder.DrawSolidPolygon(xPts, yPts);
		}
		
		protected override string DXFBlockName
		{
			get { return "FILLED_DIAMOND"; }
		}
		
		protected override string[] ImageKeys
		{
			get { 
				// The largest mask comes first, halving down to 1x1.
				return new string[] { "filledDiamondAlphaMask256x256",  "filledDiamondAlphaMask128x128", "filledDiamondAlphaMask64x64",
    				"filledDiamondAlphaMask32x32",  "filledDiamondAlphaMask16x16", "filledDiamondAlphaMask8x8",
    				"filledDiamondAlphaMask4x4",  "filledDiamondAlphaMask2x2",  "filledDiamondAlphaMask1x1" };
			}
		}
	}
}
