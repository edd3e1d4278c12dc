/*
 * Adds Insert at a given position to the list manager, returning an int.
 */
namespace Syrofen.Support.Support
   {
   public interface IOrderedListManager : IListManager
      {
      int Insert (int position);
      }
   }
