/*
 * Draws a solid five-sided shape with a flat bottom between ±HalfWidth/2, widest at mid-height and
 * peaked at the top. It has DXF block POLYGON and nine alpha-mask image keys.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class PolygonDrawingSymbol : DrawingSymbolBase
	{
		public PolygonDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.PolygonSymbol; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// Holds half of HalfWidth and is used as the x of the two bottom corners.
			double middleYLocation = HalfWidth * 0.5d;
			double[] xPts = new double[] { -middleYLocation, -HalfWidth, 0,
				HalfWidth, middleYLocation };
			
			// The points go bottom-left, left, top, right, bottom-right. HalfWidth 4 and
			// HalfHeight 3 give (-2,-3), (-4,0), (0,3), (4,0), (2,-3).
			double[] yPts = new double[] { -HalfHeight, 0, HalfHeight, 0, -HalfHeight };
			
			recorder.DrawSolidPolygon(xPts, yPts, true);
		}
		
		protected override string DXFBlockName
		{
			get { return "POLYGON"; }
		}
		
		protected override string[] ImageKeys
		{
			get { 
				return new string[] { "polygonSymbolAlphaMask256x256",  "polygonSymbolAlphaMask128x128", "polygonSymbolAlphaMask64x64",
    				"polygonSymbolAlphaMask32x32",  "polygonSymbolAlphaMask16x16", "polygonSymbolAlphaMask8x8",
    				"polygonSymbolAlphaMask4x4",  "polygonSymbolAlphaMask2x2",  "polygonSymbolAlphaMask1x1" };
			}
		}
	}
}
