/*
 * Draws an outlined arrowhead pointing along +x as a closed four-point polyline. It has DXF block
 * FLOWARROW and nine alpha-mask image keys.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class FlowArrowDrawingSymbol : DrawingSymbolBase
	{
		public FlowArrowDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.FlowArrow; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// The points trace the tip (HalfWidth, 0), the lower barb (-HalfWidth, -HalfHeight),
			// the notch (-0.2*HalfWidth, 0) and the upper barb. With HalfWidth 10 the notch sits
			// at x = -2.
			double[] xPts = new double[] { HalfWidth, -HalfWidth, 
											-0.2 * HalfWidth,
											-HalfWidth };
											
			double[] yPts = new double[] { 0, -HalfHeight, 
											0,
											HalfHeight };
			
			// The loop call closes the shape back to the tip, so the tip point is not repeated at
			// the end of the arrays.
			recorder.DrawPolylineLoop(xPts, yPts);
		}
		
		protected override string DXFBlockName
		{
			get { return "FLOWARROW"; }
		}
		
		protected override string[] ImageKeys
		{
			get { 
				return new string[] { "flowArrowAlphaMask256x256",  "flowArrowAlphaMask128x128", "flowArrowAlphaMask64x64",
    				"flowArrowAlphaMask32x32",  "flowArrowAlphaMask16x16", "flowArrowAlphaMask8x8",
    				"flowArrowAlphaMask4x4",  "flowArrowAlphaMask2x2",  "flowArrowAlphaMask1x1" };
			}
		}
	}
}
