/*
 * Draws the inherited valve symbol, then adds horizontal extensions on both sides and an open
 * arrowhead on the right. It has DXF block HAMMERVALVETOATMOSPHERE and an empty image key list.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class HAMMERValveToAtmosphereDrawingSymbol : ValveDrawingSymbol
	{
		public HAMMERValveToAtmosphereDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.HAMMERValveToAtmosphere; }
		}
		
		protected override string DXFBlockName
		{
			get { return "HAMMERVALVETOATMOSPHERE"; }
		}
		
		protected override string[] ImageKeys
		{
			get { return new string[] { }; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{	
			// The base valve is drawn first, and the lines below lie outside its ±HalfWidth
			// extent.
			base.RecordSymbol(recorder);
		
			// The extension length is half of HalfWidth, so HalfWidth 8 gives lines out to x =
			// ±12.
			double radius = HalfWidth/2;
			
			// The arrowhead points back toward the valve. Its tip is at HalfWidth + radius/2 and
			// its arms end at the extension's end, radius/2 above and below the axis. HalfWidth 8
			// gives the tip at (10,0) and the arms at (12, ±2).
			double[] xPtsArrow = new double[] { HalfWidth + radius, HalfWidth + radius/2, HalfWidth + radius };
			double[] yPtsArrow = new double[] { radius/2, 0, -radius/2 };
			
			//atmosphere extension line
			recorder.DrawLine( HalfWidth, 0, HalfWidth + radius, 0 );
			
			//atmosphere extension line
			recorder.DrawLine( -HalfWidth, 0, -HalfWidth - radius, 0 );
			
			//arrow
	        recorder.DrawPolyline(xPtsArrow, yPtsArrow);
		}
	}
}
