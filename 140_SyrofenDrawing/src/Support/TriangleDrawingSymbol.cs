/*
 * Records the triangle symbol as an outline triangle filling the HalfWidth by HalfHeight extent,
 * with alpha mask keys.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
   public class TriangleDrawingSymbol : DrawingSymbolBase
   {
      public TriangleDrawingSymbol()
      {    // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.Triangle; }
      }
	
      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         // The apex is at the top centre, and the base spans the full width along y = -HalfHeight.
         recorder.DrawOutlineTriangle(0, HalfHeight,
            -HalfWidth,-HalfHeight, HalfWidth,-HalfHeight);
      }

      protected override string DXFBlockName
      {
         get { return "TRIANGLE"; }
      }

      /// <summary>
      /// There are nine keys, one per power-of-two size from 256 down to 1 pixel.
      /// </summary>
      protected override string[] ImageKeys
      {
         get
         {
            return new string[] { "triangleAlphaMask256x256", "triangleAlphaMask128x128", "triangleAlphaMask64x64", "triangleAlphaMask32x32", "triangleAlphaMask16x16", "triangleAlphaMask8x8", "triangleAlphaMask4x4", "triangleAlphaMask2x2", "triangleAlphaMask1x1" };
         }
      }
   }
}
