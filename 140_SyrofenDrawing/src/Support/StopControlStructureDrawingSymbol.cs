/*
 * Records the stop control structure symbol. Two filled blocks sit above and below the centre and
 * are joined by a vertical line. The class reports LinkControlStructureType.Stop and its DXF block
 * name.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping;

namespace Syrofen.Drawing.Support
{
   public class StopControlStructureDrawingSymbol : ControlStructureSymbolBase
   {
      public StopControlStructureDrawingSymbol()
      {   // empty constructor required.
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         // The blocks span ±EighthHeight in x, so their width follows the height. The upper block
         // covers QuarterHeight to HalfHeight, and the lower block is its mirror image.
         recorder.DrawSolidRectangle(-EighthHeight,HalfHeight,
            -EighthHeight,QuarterHeight,EighthHeight,QuarterHeight,EighthHeight,HalfHeight);

         recorder.DrawSolidRectangle(
            -EighthHeight,-QuarterHeight,
            -EighthHeight,-HalfHeight,
            EighthHeight,-HalfHeight,
            EighthHeight,-QuarterHeight);

         // The centre line is trimmed by EighthHeight at both ends.
         recorder.DrawLine(0,-HalfHeight + EighthHeight, 0, HalfHeight - EighthHeight);
      }

      protected override LinkControlStructureType ControlStructureType
      {
         get { return LinkControlStructureType.Stop;}
      }

      protected override string DXFBlockName
      {
         get { return "CONTROL_STRUCTURE_STOP"; }
      }
   }
}
