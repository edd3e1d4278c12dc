/*
 * Draws a check-valve outline from two mirrored polylines plus a diagonal stroke. It has DXF block
 * HAMMERCHECKVALVE and an empty image key list.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class HAMMERCheckValveDrawingSymbol : DrawingSymbolBase
	{
		public HAMMERCheckValveDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.HAMMERCheckValve; }
		}
		
		protected override string DXFBlockName
		{
			get { return "HAMMERCHECKVALVE"; }
		}
		
		protected override string[] ImageKeys
		{
			get { return new string[] { }; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{	
			// Both halves share these six x values: end stubs reach out to ±HalfWidth, and the
			// body sides sit at ±HalfWidth/1.5.
			double[] xPtsOutline = new double[] { HalfWidth, HalfWidth/1.5, HalfWidth/1.5, 
				-HalfWidth/1.5, -HalfWidth/1.5, -HalfWidth};
			
			// The top half runs at the stub height HalfHeight/5 and rises to the full HalfHeight
			// over the body. With HalfHeight 10 the stubs sit at y = 2.
			double[] yPtsTop = new double[] { HalfHeight/5, HalfHeight/5,
				HalfHeight, HalfHeight, HalfHeight/5, HalfHeight/5 };
			// The bottom half is the top half mirrored in y, so both arrays must keep the same
			// length and order as the x values.
			double[] yPtsBottom = new double[] { -HalfHeight/5, -HalfHeight/5,
				-HalfHeight, -HalfHeight, -HalfHeight/5, -HalfHeight/5 };
				
			//outline
	        recorder.DrawPolyline(xPtsOutline, yPtsTop);
	        recorder.DrawPolyline(xPtsOutline, yPtsBottom);
	        
	        //middle
	        recorder.DrawLine(-HalfWidth/1.5, HalfHeight, HalfWidth/1.5, -HalfHeight);
		}
	}
}
