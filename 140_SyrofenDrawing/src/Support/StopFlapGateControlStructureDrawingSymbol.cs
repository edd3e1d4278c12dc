/*
 * Records the stop flap gate control structure symbol. It has the same two filled blocks and
 * centre line as the stop symbol, plus a filled triangle whose tip rests on the centre.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping;

namespace Syrofen.Drawing.Support
{
   public class StopFlapGateControlStructureDrawingSymbol : ControlStructureSymbolBase
   {
      public StopFlapGateControlStructureDrawingSymbol()
      {   // empty constructor required.
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         recorder.DrawSolidRectangle(-EighthHeight,HalfHeight,
            -EighthHeight,QuarterHeight,
            EighthHeight,QuarterHeight,
            EighthHeight,HalfHeight);

         recorder.DrawSolidRectangle(
            -EighthHeight,-QuarterHeight,
            -EighthHeight,-HalfHeight,
            EighthHeight,-HalfHeight,
            EighthHeight,-QuarterHeight);

         recorder.DrawLine(0,-HalfHeight + EighthHeight, 0, HalfHeight - EighthHeight);

         // The triangle's base is the left edge from -QuarterHeight to QuarterHeight, and its tip
         // is the origin, where it meets the centre line.
         recorder.DrawSolidTriangle(0,0,-HalfWidth,QuarterHeight,-HalfWidth,-QuarterHeight);
      }

      protected override LinkControlStructureType ControlStructureType
      {
         // StopFlapGateMask is the reported type; the DXF block name below is a separate value.
         get { return LinkControlStructureType.StopFlapGateMask;}
      }

      protected override string DXFBlockName
      {
         get { return "CONTROL_STRUCTURE_STOPFLAPGATE"; }
      }
   }
}
