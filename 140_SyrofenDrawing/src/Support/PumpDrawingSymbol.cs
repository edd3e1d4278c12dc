/*
 * Records a pump symbol as a partial circle shifted up and left plus an outlet polyline.
 * Coordinates are centred on the origin and scaled by HalfWidth and HalfHeight. The class also
 * reports the DXF block name PUMP and nine alpha mask image keys, ordered from 256 down to 1
 * pixel.
 */
using System;

using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.Support
{
   public class PumpDrawingSymbol : DrawingSymbolBase
   {
      public PumpDrawingSymbol()
      {    // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.Pump;}
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         // The arc is centred at (-HalfWidth/6, HalfHeight/6) with a radius of five sixths of the
         // larger half-extent. With HalfWidth 6 and HalfHeight 3 that is centre (-1, 0.5) and
         // radius 5. The 90 and 300 degree angles are converted to radians first.
         recorder.DrawOutlinePartialCircle(-HalfWidth / 6, HalfHeight / 6,
            Math.Max(HalfWidth,HalfHeight) * 0.8333333333333333333333333333,
              90.0.DegreesToRadians(),300.0.DegreesToRadians(),35 );

         // The outlet starts on the top edge at x = -HalfWidth/6, runs right to the corner, drops
         // to HalfHeight/3, then turns back in to two thirds of HalfWidth. x and y are paired by
         // index.
         double[] x = { -HalfWidth/6, HalfWidth,HalfWidth,HalfWidth*0.6666666666666666 };
         double[] y = { HalfHeight,HalfHeight,HalfHeight/3,HalfHeight/3 };
         recorder.DrawPolyline(x,y);
      }

      protected override string DXFBlockName
      {
         get { return "PUMP";}
      }

      protected override string[] ImageKeys
      {
         get
         {
            return new string[] { "pumpAlphaMask256x256", "pumpAlphaMask128x128", "pumpAlphaMask64x64", "pumpAlphaMask32x32", "pumpAlphaMask16x16", "pumpAlphaMask8x8", "pumpAlphaMask4x4", "pumpAlphaMask2x2", "pumpAlphaMask1x1" };
         }
      }
   }
}
