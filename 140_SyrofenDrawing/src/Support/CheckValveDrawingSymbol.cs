/*
 * Draws the check valve symbol as an outline and names its DXF block. It also lists nine
 * alpha-mask image keys, one for each size.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public class CheckValveDrawingSymbol : DrawingSymbolBase
    {
        public CheckValveDrawingSymbol()
        {
        }

        public override DrawingSymbol DrawingSymbol
        {
            get { return DrawingSymbol.CheckValve; }
        }

        protected override string DXFBlockName
        {
            get { return "CHECKVALVE"; }
        }

        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            // The three vertices trace an arrowhead whose point is at (HalfWidth, 0), on the right
            // edge of the box, with its open ends at the left corners.
            double[] xpoints = new double[] { 
				-HalfWidth, 
				 HalfWidth,
				-HalfWidth};

            double[] ypoints = new double[] { 
				 HalfHeight, 
				 0,
				-HalfHeight};

            recorder.DrawPolyline(xpoints, ypoints);

            // The vertical bar at x = HalfWidth runs through the arrow's tip across the full
            // height.
            recorder.DrawLine(HalfWidth, HalfHeight, HalfWidth, -HalfHeight);
        }

		/// <summary>
		/// The keys run from 256x256 down to 1x1, halving at each step.
		/// </summary>
		protected override string [] ImageKeys 
		{
			get {return new string[]{ "checkValveAlphaMask256x256","checkValveAlphaMask128x128", "checkValveAlphaMask64x64", "checkValveAlphaMask32x32", "checkValveAlphaMask16x16",
				"checkValveAlphaMask8x8", "checkValveAlphaMask4x4", "checkValveAlphaMask2x2", "checkValveAlphaMask1x1"};}
		}
    }
}
