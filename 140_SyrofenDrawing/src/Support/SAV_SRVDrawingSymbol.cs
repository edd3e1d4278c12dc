/*
 * Records the SAV_SRV symbol. A horizontal line sits at half of HalfHeight, a stem drops from the
 * centre area, and three slanted strokes sit above two filled triangles. Positions step across the
 * width in fifths of HalfWidth.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
   public class SAV_SRVDrawingSymbol : DrawingSymbolBase
   {
      public SAV_SRVDrawingSymbol()
      {    // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.SAV_SRV;}
      }

      protected override string DXFBlockName
      {
         get { return "SAV_SRV";}
      }

      protected override string[] ImageKeys
      {
         get
         {
            return new string[0];
         }
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {         
         // quarterWidth is one fifth of HalfWidth. With HalfWidth 5 it is 1, so the three strokes
         // start at x = -5, -3 and -1.
         double quarterWidth = HalfWidth/5.0;
         double quarterHeight = HalfHeight/5.0;

         double halfHeight = HalfHeight/2.0;

         // Each stroke runs from y = yBarMargin up to HalfHeight minus that margin. The margin is
         // a fixed 0.125 and does not grow with the symbol size.
         const double yBarMargin = 0.125;
         double upperYBar = yBarMargin;
         double lowerYBar = HalfHeight - yBarMargin;

         recorder.DrawLine(-quarterWidth,0, -quarterWidth, -HalfHeight );
         recorder.DrawLine(-HalfWidth,halfHeight,HalfWidth,halfHeight);

         recorder.DrawLine(-HalfWidth, upperYBar, -HalfWidth+quarterWidth,lowerYBar);
         recorder.DrawLine(-HalfWidth+2.0*quarterWidth, upperYBar, -HalfWidth+3.0*quarterWidth,lowerYBar);
         recorder.DrawLine(-HalfWidth+4.0*quarterWidth, upperYBar, -HalfWidth+5.0*quarterWidth,lowerYBar);

         // The first triangle's base lies on the x axis from -HalfWidth+quarterWidth to
         // 2·quarterWidth, with its peak at (-quarterWidth, halfHeight). The second has a vertical
         // base at x = 3·quarterWidth and its tip at (0, halfHeight).
         recorder.DrawSolidTriangle( -HalfWidth+quarterWidth,0, 2.0*quarterWidth,0,
            -quarterWidth, halfHeight);
         recorder.DrawSolidTriangle( 0, halfHeight,
            3.0*quarterWidth,0, 
            3.0*quarterWidth, HalfHeight);
      }
   }
}
