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
      IDFStormEvent
   }
}
