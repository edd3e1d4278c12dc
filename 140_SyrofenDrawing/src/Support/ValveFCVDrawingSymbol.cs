/*
 * Records the FCV valve symbol by drawing the base valve and then adding an outline triangle above
 * it.
 */
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
   public class ValveFCVDrawingSymbol : ValveDrawingSymbol
   {
      public ValveFCVDrawingSymbol() : base()
      {   // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.ValveFCV; }
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         base.RecordSymbol(recorder);
         // The added triangle points down to the origin from a top edge at 1.2·HalfHeight that
         // spans 0.3·HalfWidth on each side. With HalfWidth 5 and HalfHeight 2 that edge runs from
         // (-1.5, 2.4) to (1.5, 2.4).
         double halfW = 0.3*HalfWidth;
         double h = 1.2*HalfHeight;
         recorder.DrawOutlineTriangle(0,0,-halfW,h,halfW,h);
      }

      protected override string DXFBlockName
      {
         get { return "VALVEFCV"; }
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
