/*
 * Draws an orifice from the same two mirrored outline polylines as the check-valve symbol, plus a
 * short vertical tick from each wall toward the centre. It has DXF block ORIFICE and an empty
 * image key list.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class OrificeDrawingSymbol : DrawingSymbolBase
	{
		public OrificeDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.Orifice; }
		}
		
		protected override string DXFBlockName
		{
			get { return "ORIFICE"; }
		}
		
		protected override string[] ImageKeys
		{
			get { return new string[] { }; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{	
			// Both halves share these x values: stubs reach out to ±HalfWidth, and the body sides
			// sit at ±HalfWidth/1.5.
			double[] xPts = new double[] { HalfWidth, HalfWidth/1.5, HalfWidth/1.5, -HalfWidth/1.5,
				-HalfWidth/1.5, -HalfWidth};
			
			double[] yPtsTop = new double[] { HalfHeight/5, HalfHeight/5,
				HalfHeight, HalfHeight, HalfHeight/5, HalfHeight/5 };
			double[] yPtsBottom = new double[] { -HalfHeight/5, -HalfHeight/5,
				-HalfHeight, -HalfHeight, -HalfHeight/5, -HalfHeight/5 };
				
			//outline
	        recorder.DrawPolyline(xPts, yPtsTop);
	        recorder.DrawPolyline(xPts, yPtsBottom);
	        
	        // The upper tick runs from HalfHeight down to HalfHeight/3, and the lower tick mirrors
	        // it. With HalfHeight 9 the ticks span 9 to 3 and -9 to -3, leaving a gap of 6.
	        recorder.DrawLine(0, HalfHeight, 0, HalfHeight/3);
	        recorder.DrawLine(0, -HalfHeight, 0, -HalfHeight/3);
	        
		}
	}
}
