/*
 * Records a solid ring symbol as one filled ring centred on the origin. The class reports the DXF
 * block name SOLIDRING and nine alpha mask keys, ordered from 256 down to 1 pixel.
 */
using System;

using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.Support
{
   public class SolidRingDrawingSymbol : DrawingSymbolBase
   {
      public SolidRingDrawingSymbol() : base()
      {   // constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.SolidRing; }
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         // The outer radius is the larger half-extent and the inner radius is 0.6 of it. For
         // HalfWidth 5 and HalfHeight 3 the radii are 5 and 3, which leaves a band two units wide.
         recorder.DrawSolidRing(0,0,Math.Max(HalfWidth,HalfHeight),Math.Max(HalfWidth*0.600000,HalfHeight*0.600000),40);
      }

      protected override string DXFBlockName
      {
         get { return "SOLIDRING"; }
      }

      protected override string[] ImageKeys
      {
         get
         {
            return new string[] { "solidRingAlphaMask256x256", "solidRingAlphaMask128x128", "solidRingAlphaMask64x64", "solidRingAlphaMask32x32", "solidRingAlphaMask16x16", "solidRingAlphaMask8x8", "solidRingAlphaMask4x4", "solidRingAlphaMask2x2", "solidRingAlphaMask1x1" };
         }
      }
   }
}
