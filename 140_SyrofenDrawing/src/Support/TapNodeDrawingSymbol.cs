/*
 * Records the tap node symbol as one small outline circle at the origin; it has no image keys.
 */
using System;
using System.Drawing;

using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.Support
{
   public class TapNodeDrawingSymbol : DrawingSymbolBase
   {
      public TapNodeDrawingSymbol()  : base()
      {   // constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.TapNode; }
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         // The radius is a fifth of the smaller side of Size, so it fits the narrower direction.
         // For Size 10 by 6 the radius is 1.2.
         recorder.DrawOutlineCircle(0,0,Math.Min(Size.X,Size.Y)*0.20,40);
      }

      protected override string DXFBlockName
      {
         get { return "TAPNODE"; }
      }

      protected override string[] ImageKeys
      {
         get
         {
            return new string[0];
         }
      }
   }
}
