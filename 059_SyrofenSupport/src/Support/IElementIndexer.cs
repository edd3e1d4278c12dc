/*
 * Gives positional access: a Count, plus ElementAt returning an untyped object.
 */
namespace Syrofen.Support.Support
   {
   public interface IElementIndexer
      {
      int    Count     { get ; }
      object ElementAt (int aiPosition);
      }
   }
