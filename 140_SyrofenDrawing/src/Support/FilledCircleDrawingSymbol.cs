/*
 * Draws a filled disc. Its vector form is a solid circle, its DXF block is FILLED_CIRCLE, and it
 * lists nine alpha-mask image keys for its bitmap levels.
 */
using System;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class FilledCircleDrawingSymbol : DrawingSymbolBase
	{
		public FilledCircleDrawingSymbol()
		{
		}
		
		public override DrawingSymbol DrawingSymbol
		{
			get { return DrawingSymbol.FilledCircle; }
		}
		
		protected override void RecordSymbol(IDrawingRecorder recorder)
		{
			// The radius is the larger half extent. With HalfWidth 4 and HalfHeight 3 the radius
			// is 4, so the disc reaches past the box vertically.
			recorder.DrawSolidCircle(0.0, 0.0, Math.Max(HalfWidth, HalfHeight), 40);
		}
		
		protected override string DXFBlockName
		{
			get { return "FILLED_CIRCLE"; }
		}
		
		protected override string[] ImageKeys
		{
			get { 
				// The keys run from 256x256 down to 1x1, each size half the one before, for nine
				// levels.
				return new string[] { "filledCircleAlphaMask256x256",  "filledCircleAlphaMask128x128", "filledCircleAlphaMask64x64",
    				"filledCircleAlphaMask32x32",  "filledCircleAlphaMask16x16", "filledCircleAlphaMask8x8",
    				"filledCircleAlphaMask4x4",  "filledCircleAlphaMask2x2",  "filledCircleAlphaMask1x1" };
			}
		}
	}
}
