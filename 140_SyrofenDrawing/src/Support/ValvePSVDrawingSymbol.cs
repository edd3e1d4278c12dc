/*
 * Records the PSV valve symbol. The two valve triangles are drawn here directly instead of through
 * the base method, and an outline rectangle reaches left from the origin.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping;

namespace Syrofen.Drawing.Support
{
   public class ValvePSVDrawingSymbol : ValveDrawingSymbol
   {
      public ValvePSVDrawingSymbol() : base()
      {   // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.ValvePSV; }
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         // These are the same points as the base valve: the left triangle is filled and the right
         // one outlined.
         double[] x = {-HalfWidth, -HalfWidth,
                       HalfWidth,  HalfWidth};
         double[] y = { HalfHeight, -HalfHeight,
                        HalfHeight, -HalfHeight};

         recorder.DrawSolidTriangle(x[0],y[0],x[1],y[1],0,0);
         recorder.DrawOutlineTriangle(0,0,x[2],y[2],x[3],y[3]);

         // The negative w makes the rectangle extend to the left. With HalfWidth 4 and HalfHeight
         // 2 it spans x from -6 to 0 and y from 0 to 2.4.
         double w = -1.5*HalfWidth;
         double h = 1.2 * HalfHeight;
         recorder.DrawOutlineRectangle(0,0,0,h,w,h,w,0);
      }

      protected override string DXFBlockName
      {
         get { return "VALVEPSV"; }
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
