/*
 * Draws the flap-gate control-structure symbol as a solid triangle plus a vertical bar. It reports
 * LinkControlStructureType.FlapGate and is written as DXF block CONTROL_STRUCTURE_FLAPGATE.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping;

namespace Syrofen.Drawing.Support
{
	public class FlapGateControlStructureDrawingSymbol : ControlStructureSymbolBase
	{
		public FlapGateControlStructureDrawingSymbol()
		{
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// The triangle's tip is at the origin and its base is on the left edge, spanning
			// -QuarterHeight to QuarterHeight, which is half the box height.
			recorder.DrawSolidTriangle(0, 0, -HalfWidth, QuarterHeight, -HalfWidth, -QuarterHeight);
			// A full-height vertical line passes through the triangle's tip.
			recorder.DrawLine(0, -HalfHeight, 0, HalfHeight);
		}
		
		protected override LinkControlStructureType ControlStructureType 
		{
			get { return LinkControlStructureType.FlapGate; }
		}
		
		protected override string DXFBlockName
		{
			get { return "CONTROL_STRUCTURE_FLAPGATE"; }
		}
	}
}
