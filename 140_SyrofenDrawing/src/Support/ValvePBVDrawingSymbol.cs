/*
 * Records the PBV valve symbol as the base valve with a vertical line through its centre.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping;

namespace Syrofen.Drawing.Support
{
   public class ValvePBVDrawingSymbol : ValveDrawingSymbol
   {
      public ValvePBVDrawingSymbol() : base()
      {   // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.ValvePBV; }
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         base.RecordSymbol(recorder);
         // The line runs from -1.5·HalfHeight to 1.5·HalfHeight, past the valve's corners at both
         // ends. For HalfHeight 2 that is from -3 to 3.
         double h = 1.5 * HalfHeight;
         recorder.DrawLine(0,-h,0,h);
      }

      protected override string DXFBlockName
      {
         get { return "VALVEPBV"; }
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
