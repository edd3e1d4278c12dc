/*
 * Records the PRV valve symbol as the base valve with an outline rectangle attached at the origin.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping;

namespace Syrofen.Drawing.Support
{
   public class ValvePRVDrawingSymbol : ValveDrawingSymbol
   {
      public ValvePRVDrawingSymbol() : base()
      {   // empty constructor required.
      }

      public override DrawingSymbol DrawingSymbol
      {
         get { return DrawingSymbol.ValvePRV; }
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         base.RecordSymbol(recorder);
         // One corner of the rectangle is at the origin, and it extends right to 1.5·HalfWidth and
         // up to 1.2·HalfHeight. For HalfWidth 4 and HalfHeight 2 it spans x from 0 to 6 and y
         // from 0 to 2.4.
         double w = 1.5*HalfWidth;
         double h = 1.2 * HalfHeight;
         recorder.DrawOutlineRectangle(0,0,0,h,w,h,w,0);
      }

      protected override string DXFBlockName
      {
         get { return "VALVEPRV"; }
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
