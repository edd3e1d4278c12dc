/*
 * Records the TCV valve symbol as the base valve with a T above it: a stem from the origin and a
 * crossbar across the full width.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping;

namespace Syrofen.Drawing.Support
{
   public class ValveTCVDrawingSymbol : ValveDrawingSymbol
   {
      public ValveTCVDrawingSymbol() : base()
      {   // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.ValveTCV; }
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         base.RecordSymbol(recorder);

         // The stem and the crossbar both use h = 1.2·HalfHeight, so the bar sits just above the
         // valve's top corners. With HalfHeight 2 the bar is at y = 2.4.
         double h = 1.2*HalfHeight;
         recorder.DrawLine(0,0,0,h);
         recorder.DrawLine(-HalfWidth,h,HalfWidth,h);
      }

      protected override string DXFBlockName
      {
         get { return "VALVETCV"; }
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
