/*
 * Draws a hydrant from three solid parts: a horizontal bar, a vertical bar and a centre disc. It
 * has DXF block HYDRANT and an empty image key list.
 */
using System;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class HydrantDrawingSymbol : DrawingSymbolBase
	{
		public HydrantDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.Hydrant; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// The horizontal bar spans the full width and 40% of the height.
			recorder.DrawSolidRectangle(-HalfWidth, HalfHeight * 0.2, HalfWidth, HalfHeight * 0.2, HalfWidth, -HalfHeight * 0.2, -HalfWidth, -HalfHeight * 0.2);
			// The vertical bar is 40% of the width and spans the full height.
			recorder.DrawSolidRectangle(-HalfWidth * 0.2, HalfHeight, -HalfWidth * 0.2, -HalfHeight, HalfWidth * 0.2, -HalfHeight, HalfWidth * 0.2, HalfHeight);
			// The disc radius is 0.7 of the smaller half extent, so the disc stays inside the box.
			// HalfWidth 5 and HalfHeight 10 give a radius of 3.5.
			recorder.DrawSolidCircle(0.0, 0.0, Math.Min(HalfWidth, HalfHeight) * 0.7, 40);
		}
		
		protected override string DXFBlockName
		{
			get { return "HYDRANT"; }
		}
		
		protected override string[] ImageKeys
		{
			get { return new string[] { }; }
		}
	}
}
