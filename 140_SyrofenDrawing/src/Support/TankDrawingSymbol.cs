/*
 * Records a tank symbol as a full outline rectangle. Its upper part holds a downward triangle and
 * three horizontal lines that get shorter as they go down.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.Support
{
   public class TankDrawingSymbol : DrawingSymbolBase
   {
      public TankDrawingSymbol()
      {   // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.Tank;}
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         recorder.DrawOutlineRectangle(-HalfWidth, HalfHeight, 
                                        -HalfWidth, -HalfHeight, 
                                        HalfWidth, -HalfHeight, 
                                        HalfWidth, HalfHeight);
         // The triangle's top edge is at two thirds of HalfHeight and its tip is at one third,
         // touching the full-width line drawn next. For HalfHeight 3 these are y = 2 and y = 1.
         recorder.DrawOutlineTriangle(-HalfWidth/3, (2.0*HalfHeight/3), 
                                       HalfWidth/3,(2.0*HalfHeight/3),
                                       0,HalfHeight/3);
         recorder.DrawLine(-HalfWidth, HalfHeight/3, HalfWidth,HalfHeight/3);
         // The short lines sit at HalfHeight/3.75 and HalfHeight/4.5 and span ±HalfWidth/6 and
         // ±HalfWidth/12. For HalfWidth 6 and HalfHeight 3 that is y = 0.8 at ±1 and y ≈ 0.67 at
         // ±0.5.
         recorder.DrawLine(-HalfWidth/6, HalfHeight/3.75, HalfWidth/6,HalfHeight/3.75);
         recorder.DrawLine(-HalfWidth/12, HalfHeight/4.5, HalfWidth/12,HalfHeight/4.5);
      }

      protected override string DXFBlockName
      {
         get { return "TANK"; }
      }

      protected override string[] ImageKeys
      {
         get 
         {
            return new string [0];
         }
      }
   }
}
