/*
 * Declares a single read-only Name, which IStorageAtom and IStorageElementHeader also inherit.
 */
namespace Syrofen.Support.Support
   {
   public interface INamable
      { 
      string Name {get ; }
      }   
   }
