namespace Syrofen.Domain.LibraryObjects
{
   /// <summary>
   /// Storm Event Type enum
   /// </summary>
   public enum StormEventType
   {
      /// <summary>
      /// This order matches StormEventDataType; reordering either one breaks any conversion by
      /// value.
      /// </summary>
      IntensityStormEvent,
      DepthStormEvent,
      IDFStormEvent,
      // The type of an event of a group that is neither depth nor intensity (202's IDF storm event tree); kept
      // apart from the values above so StormEventDataType still lines up with them.
      None = 42
   }
}
