/*
 * Draws the air valve symbol as vector geometry and maps it to the AIRVALVE block for DXF output;
 * it supplies no image keys.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
	public class AirValveDrawingSymbol: DrawingSymbolBase
	{
		public AirValveDrawingSymbol()
		{
		}

		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.AirValve; }
		}

		protected override string DXFBlockName
		{
			get { return "AIRVALVE"; }
		}

		protected override string[] ImageKeys
		{
			get { return new string[] {}; }
		}

		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// Both unit steps come from the symbol's half size. For example, a HalfWidth of 8
			// gives d = 2, so x runs from -8 to 8. A HalfHeight of 7 gives e = 2, so y runs from
			// -6 to 8.
			double d = HalfWidth/4;
			double e = HalfHeight/3.5;
			double[] xpoints = new double[] { 
				-3*d,
				-3*d,
				-4*d,
				-4*d,
				-3*d,
				-d,
				-d};

			double[] xpoints2 = new double[] { 
				-d,
				-d,
				 4*d,
				 4*d,
				 3*d,
				 d,
				 d};

			double[] ypoints = new double[] { 
				4*e,
				 3*e,
				 3*e,
				 e,
				-e,
				-2*e,
				-3*e};

			// Both polylines share ypoints, so the vertex at each index sits at the same height on
			// the left and right outlines.
			recorder.DrawPolyline(xpoints, ypoints);
			recorder.DrawPolyline(xpoints2, ypoints);
			// These two strokes form a T above the left outline: a horizontal bar at y = 2e and a
			// vertical stem at x = -2d that rises from that bar to 3.5e.
			recorder.DrawLine(-3.5*d,  2*e,
				-.5*d,  2*e);
			recorder.DrawLine(  -2*d,3.5*e,
				  -2*d,  2*e);
		}
	}
}
