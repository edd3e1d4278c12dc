/*
 * Holds an opaque state object that can be both read and replaced.
 */
namespace Syrofen.Support.Support
   {
   public interface IMemento
      {
      object State
         {
         get;
         set;
         }
      }
   }
