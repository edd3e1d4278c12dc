#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives


#endregion

namespace Syrofen.StormSewer.Support.HydrographImporter
{
   /// <summary>
   /// One hydrograph sample as two read-only doubles with no unit of its own; the containing
   /// IImporterHydrograph declares TimeUnit and FlowUnit.
   /// </summary>
   public interface IImporterHydrographPoint
   {
      double Time { get; }

      double Flow { get; }
   }
}
