/*
 * Records the start control structure symbol. Two filled blocks sit above and below the centre and
 * are joined by a vertical line, all measured in fractions of the height. The class reports
 * LinkControlStructureType.Start and a DXF block name.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping;

namespace Syrofen.Drawing.Support
{
   public class StartControlStructureDrawingSymbol : ControlStructureSymbolBase
   {
      public StartControlStructureDrawingSymbol()
      {   // empty constructor required.
      }

      protected override void RecordSymbol(IDrawingRecorder recorder)
      {
         // Each block spans x from -EighthHeight to EighthHeight, so its width follows the height
         // rather than the width. The lower block mirrors the upper one across the x axis.
         recorder.DrawSolidRectangle(
            -EighthHeight,HalfHeight,
            -EighthHeight,QuarterHeight,
            EighthHeight,QuarterHeight,
            EighthHeight,HalfHeight);

         recorder.DrawSolidRectangle(
            -EighthHeight,-QuarterHeight,
            -EighthHeight,-HalfHeight,
            EighthHeight,-HalfHeight,
            EighthHeight,-QuarterHeight);

         // The connecting line stops EighthHeight short of each outer edge.
         recorder.DrawLine( 0, -HalfHeight + EighthHeight, 
                            0, HalfHeight - EighthHeight);
      }

      protected override LinkControlStructureType ControlStructureType
      {
         get { return LinkControlStructureType.Start;}
      }

      protected override string DXFBlockName
      {
         get {return "CONTROL_STRUCTURE_START"; }
      }
   }
}
