namespace Syrofen.Domain.LibraryObjects
{
   /// <summary>
   /// Storm Event Data Type enum
   /// </summary>
   public enum StormEventDataType
   {
      /// <summary>
      /// These members mirror StormEventType in the same order, so values only line up while both
      /// stay in step.
      /// </summary>
      IntensityStormEvent,
      DepthStormEvent,
      IDFStormEvent
   }
}
