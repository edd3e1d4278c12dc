/*
 * Draws a circle outline that fits the symbol's box and has no image keys.
 */
using System;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
	public class CircleDrawingSymbol: DrawingSymbolBase
	{
		public CircleDrawingSymbol()
		{
		}

		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.Circle; }
		}

		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// The radius is half the smaller side, so the circle fits both dimensions. For
			// example, a Size of 10 x 6 gives a radius of 3.
			recorder.DrawOutlineCircle(0, 0, Math.Min(Size.X, Size.Y) * .5, 40);
		}

		protected override string DXFBlockName
		{
			get { return "CIRCLE"; }
		}

		protected override string[] ImageKeys
		{
			get { return new string[] {}; }
		}
	}
}
