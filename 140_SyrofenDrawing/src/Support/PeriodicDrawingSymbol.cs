/*
 * Draws a zig-zag as one six-point polyline across the full width. It has DXF block PERIODIC and
 * an empty image key list.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class PeriodicDrawingSymbol : DrawingSymbolBase
	{
		public PeriodicDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.Periodic; }
		}
		
		protected override string DXFBlockName
		{
			get { return "PERIODIC"; }
		}
		
		protected override string[] ImageKeys
		{
			get { return new string[] { }; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// The width is split into quarters so the x points fall at -4, -3, -1, 1, 3 and 4
			// units. HalfWidth 8 gives x = -8, -6, -2, 2, 6, 8, with y going 0, top, bottom, top,
			// bottom, 0.
			double unitX = HalfWidth/4;
		
			double[] xPts = new double[] { -(4*unitX), -(3*unitX), -unitX, unitX, 3*unitX, 4*unitX };
			
			double[] yPts = new double[] { 0, HalfHeight, -HalfHeight, HalfHeight, 
			    -HalfHeight, 0 };
			
			recorder.DrawPolyline(xPts, yPts);
		}
	}
}
