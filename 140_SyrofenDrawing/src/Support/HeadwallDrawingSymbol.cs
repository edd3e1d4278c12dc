/*
 * Draws a headwall from three strokes: two slanted lines converging toward the right, and a short
 * vertical line joining their right ends. It has DXF block HEADWALL and an empty image key list.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class HeadwallDrawingSymbol : DrawingSymbolBase
	{
		public HeadwallDrawingSymbol()
		{
			
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.Headwall; }
		}

		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
		    // The line runs from the bottom left (-HalfWidth/2.5, -HalfHeight) to (HalfWidth/1.5,
		    // -HalfHeight/4). With HalfWidth 6 its x goes from -2.4 to 4.
		    recorder.DrawLine(-HalfWidth/2.5, -HalfHeight, HalfWidth/1.5,
		                      -(HalfHeight/4));
		    recorder.DrawLine(-HalfWidth/2.5, HalfHeight, HalfWidth/1.5, 
		                      (HalfHeight/4));
			// Joins the right ends of the two slanted lines, spanning ±HalfHeight/4.
			recorder.DrawLine(HalfWidth/1.5, -(HalfHeight/4),
		                      HalfWidth/1.5, (HalfHeight/4));
		    
		}
		
		protected override string DXFBlockName
		{
			get { return "HEADWALL"; }
		}
		
		protected override string[] ImageKeys
		{
			get { return new string[] { }; }
		}
		
	}
}
