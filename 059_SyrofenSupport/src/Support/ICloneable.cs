/*
 * Declares a Clone method typed by TType rather than object.
 */
namespace Syrofen.Support.Support
   {
   public interface ICloneable<TType>
      {
      TType Clone ();
      }
   }
