/*
 * Records a reservoir symbol as an open trapezoid basin with a downward triangle and three
 * horizontal lines inside it, all placed as fractions of HalfWidth and HalfHeight about the
 * origin. It has no image keys.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.Support
{
   public class ReservoirDrawingSymbol : DrawingSymbolBase
   {
      public ReservoirDrawingSymbol()
      { // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.Reservoir;}
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         // Left Side and Bottom and Right Side
         double height_to_width = HalfHeight/(double)HalfWidth;
         // xLineStub is a ninth of HalfWidth; it insets both ends of the long horizontal line
         // drawn below.
         double xLineStub = (double) 1.0*HalfWidth / 9.0;

         // The four points trace the left wall, a floor from -HalfWidth/3 to HalfWidth/3, and the
         // right wall, leaving the top open.
         double[] x = { -HalfWidth,-HalfWidth/3, HalfWidth/3,HalfWidth }; 
         double[] y = { HalfHeight,-HalfHeight,-HalfHeight,HalfHeight };

         recorder.DrawPolyline(x,y);


         // height_to_width times HalfWidth comes back to HalfHeight, so the triangle's top corners
         // sit at ±HalfHeight/3. For HalfWidth 6 and HalfHeight 3 they are at x = ±1, y = 3, with
         // the tip at y = 2.
         recorder.DrawOutlineTriangle(-height_to_width*HalfWidth/3, HalfHeight,
            height_to_width*HalfWidth/3,HalfHeight,
            0,2.0*HalfHeight/3);

         recorder.DrawLine(-HalfWidth+xLineStub, 2.0*HalfHeight/3,
            HalfWidth-xLineStub, 2.0*HalfHeight/3 );

         // The two short lines sit at 2·HalfHeight/3.75 and 2·HalfHeight/4.5, and the lower one is
         // half as wide as the upper.
         recorder.DrawLine(-height_to_width*HalfWidth/6, 2.0*HalfHeight/3.75,
            height_to_width*HalfWidth/6, 2.0*HalfHeight/3.75   );

         recorder.DrawLine(-height_to_width*HalfWidth/12, 2.0*HalfHeight/4.5,
            height_to_width*HalfWidth/12, 2.0*HalfHeight/4.5   );
      }

      protected override string DXFBlockName
      {
         get { return "RESERVOIR";}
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
