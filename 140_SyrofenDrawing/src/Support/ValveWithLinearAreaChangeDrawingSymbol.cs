/*
 * Records the symbol for a valve with linear area change as the base valve with an open box above
 * its centre.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping;

namespace Syrofen.Drawing.Support
{
   public class ValveWithLinearAreaChangeDrawingSymbol : ValveDrawingSymbol
   {
      public ValveWithLinearAreaChangeDrawingSymbol() : base()
      {   // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.ValveWithLinearAreaChange; }
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         base.RecordSymbol(recorder);
         // The polyline draws three sides of a box 0.3·HalfWidth on each side of centre, rising
         // from a quarter of h up to h, and leaves the bottom open. With HalfWidth 5 and
         // HalfHeight 2, h is 2.4, x is ±1.5, and y runs from 0.6 to 2.4.
         double halfW = 0.3*HalfWidth;
         double h = 1.2*HalfHeight;
         double[] x = {-halfW,-halfW,halfW,halfW};
         double[] y = {  0.250*h, h,h,  0.250*h};
          recorder.DrawPolyline(x,y); 
      }

      protected override string DXFBlockName
      {
         get { return "VALVEWITHLINEARAREACHANGE"; }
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
