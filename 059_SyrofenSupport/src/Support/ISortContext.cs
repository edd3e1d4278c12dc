/*
 * Defines a sort context: field, direction and alternative id.
 */
namespace Syrofen.Support.Support
   {
   public enum SortOrder
      {
      /// <summary>
      /// Ascending starts at 1, so an unset SortOrder of 0 names no direction.
      /// </summary>
      Ascending = 1,
      Descending
      }

   public interface ISortContext
      {
      IField Field {get; set;}
      SortOrder SortOrder {get; set;}
      int AlternativeID {get; set;}
      }
   }
