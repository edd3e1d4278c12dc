using System;

namespace Syrofen.Domain.LibraryObjects
{
   /// <summary>
   /// Storm Event Depth Type Enum - Represents the type of storm event depth data
   /// </summary>
   public enum StormEventDepthType
   {
      /// <summary>
      /// Members take implicit values 0 and 1, so inserting a member shifts every later value.
      /// </summary>
      IncrementalDepth,
      CumulativeDepth
   }
}
