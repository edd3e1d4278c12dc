/*
 * Records a square symbol as an outline rectangle over the full HalfWidth by HalfHeight extent
 * about the origin, with alpha mask image keys.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
   public class SquareDrawingSymbol : DrawingSymbolBase
   {
      public SquareDrawingSymbol()
      {    // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.Square; }
      }
	
      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         // The corners go counter-clockwise from the top left. When HalfWidth and HalfHeight
         // differ, the shape drawn is a rectangle.
         recorder.DrawOutlineRectangle(-HalfWidth, HalfHeight,
            -HalfWidth, -HalfHeight, HalfWidth, -HalfHeight,HalfWidth, HalfHeight);
      }

      protected override string DXFBlockName
      {
         get { return "SQUARE"; }
      }

      /// <summary>
      /// The nine keys run from 256 by 256 down to 1 by 1, halving at each step.
      /// </summary>
      protected override string[] ImageKeys
      {
         get
         {
            return new string[] { "squareAlphaMask256x256", "squareAlphaMask128x128", "squareAlphaMask64x64", "squareAlphaMask32x32", "squareAlphaMask16x16", "squareAlphaMask8x8", "squareAlphaMask4x4", "squareAlphaMask2x2", "squareAlphaMask1x1" };
         }
      }
   }
}
