/*
 * Records a rupture disk symbol. It draws a rectangle two thirds as wide as the symbol, a stub
 * line to its left, three lines fanning out to its right, and a broken vertical centre line.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
   public class RuptureDiskDrawingSymbol : DrawingSymbolBase
   {
      public RuptureDiskDrawingSymbol() 
      {   // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.RuptureDisk;}
      }

      protected override string DXFBlockName
      {
         get { return "RUPTUREDISK";}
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
         // The rectangle's corners run counter-clockwise from the top right, at x =
         // ±HalfWidth/1.5.
         recorder.DrawOutlineRectangle(
            HalfWidth / 1.5, HalfHeight,
            -HalfWidth / 1.5, HalfHeight,
            -HalfWidth / 1.5, -HalfHeight,
            HalfWidth / 1.5, -HalfHeight);

         recorder.DrawLine(-HalfWidth,0,-HalfWidth/1.5,0);
         // The upper fan line ends at HalfWidth/3 or HalfHeight, whichever is smaller, so it stays
         // within the symbol height. With HalfWidth 6 and HalfHeight 1.5 it ends at y = 1.5 rather
         // than 2. The next line mirrors it below the axis.
         recorder.DrawLine(HalfWidth/1.5,0,HalfWidth,HalfWidth/3 < HalfHeight? HalfWidth/3 : HalfHeight);
         recorder.DrawLine(HalfWidth/1.5,0,HalfWidth,-HalfWidth/3 > -HalfHeight ? -HalfWidth/3 : -HalfHeight );
         recorder.DrawLine(HalfWidth/1.5,0,HalfWidth,0);
         // The three vertical pieces leave gaps between 3/5 and 1/5 of HalfHeight on each side of
         // the centre, which gives the centre line its broken look.
         recorder.DrawLine(0, HalfHeight, 0, HalfHeight*3.0/5.0);
         recorder.DrawLine(0, HalfHeight/5, 0, -HalfHeight/5);
         recorder.DrawLine(0, -HalfHeight*3.0/5.0, 0, -HalfHeight);
      }
   }
}
