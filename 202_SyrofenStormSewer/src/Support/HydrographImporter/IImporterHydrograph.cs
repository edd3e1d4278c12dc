#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using System.Collections.Generic;

#endregion

namespace Syrofen.StormSewer.Support.HydrographImporter
{
   /// <summary>
   /// Read-only imported hydrograph with an element label and time and flow unit indexes. Its
   /// points can be read both by foreach, through IEnumerable, and by index with Count. The
   /// interface itself does not require the indexer and the enumeration to give the same order.
   /// </summary>
   public interface IImporterHydrograph : IEnumerable<IImporterHydrographPoint>
   {
      string ElementLabel { get; }

      Syrofen.Support.Units.UnitConversionManager.UnitIndex TimeUnit { get; }

      Syrofen.Support.Units.UnitConversionManager.UnitIndex FlowUnit { get; }

      int Count { get; }

      IImporterHydrographPoint this[int index] { get; }
   }
}
