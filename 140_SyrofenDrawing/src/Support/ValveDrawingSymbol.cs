/*
 * Records the base valve symbol as two triangles meeting tip to tip at the origin. Several valve
 * variants call this RecordSymbol before adding their own marks.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping;

namespace Syrofen.Drawing.Support
{
   public class ValveDrawingSymbol : DrawingSymbolBase
   {
      public ValveDrawingSymbol()
      {    // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.Valve; }
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         // x and y are paired by index: entries 0 and 1 are the left corners, and entries 2 and 3
         // are the right corners.
         double[] x = {-HalfWidth, -HalfWidth,
                       HalfWidth,  HalfWidth};
         double[] y = { HalfHeight, -HalfHeight,
                        HalfHeight, -HalfHeight};

         // The left triangle is filled and the right one is only outlined, so the two halves can
         // be told apart.
         recorder.DrawSolidTriangle(x[0],y[0],x[1],y[1],0,0);
         recorder.DrawOutlineTriangle(0,0,x[2],y[2],x[3],y[3]);
      }

      protected override string DXFBlockName
      {
         get { return "VALVE";}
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
