/*
 * Records a symbol of two concentric outline circles at the origin, sized from the larger side of
 * Size. The class reports alpha mask keys ordered from largest to smallest.
 */
using System;
using System.Drawing;

using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.Support
{
   public class TwoConcentricCirclesDrawingSymbol : DrawingSymbolBase
   {
      public TwoConcentricCirclesDrawingSymbol()  : base()
      {   // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.TwoConcentricCircles; }
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
          // The outer radius is half the larger side and the inner radius a fifth of it. For Size
          // 10 by 6 that gives 5 and 2. The tap node uses the smaller side instead.
          recorder.DrawOutlineCircle(0, 0, Math.Max(Size.X, Size.Y) * 0.5, 40);
          recorder.DrawOutlineCircle(0, 0, Math.Max(Size.X, Size.Y) * 0.20, 40);
      }

      protected override string DXFBlockName
      {
         get { return "TWO_CONCENTRIC_CIRCLES"; }
      }

      /// <summary>
      /// The keys go from 256 down to 1 pixel, halving each time.
      /// </summary>
      protected override string[] ImageKeys
      {
         get
         {
            return new string[] { "twoConcentricCirclesAlphaMask256x256", "twoConcentricCirclesAlphaMask128x128", "twoConcentricCirclesAlphaMask64x64", "twoConcentricCirclesAlphaMask32x32", "twoConcentricCirclesAlphaMask16x16", "twoConcentricCirclesAlphaMask8x8", "twoConcentricCirclesAlphaMask4x4", "twoConcentricCirclesAlphaMask2x2", "twoConcentricCirclesAlphaMask1x1" };
         }
      }
   }
}
