/*
 * Counts registered storage elements and offers reads of one element or of all, a write that takes
 * a context, and Close.
 */
using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
   {
   public interface IStorageManager
      {
      int           Count    { get ; }
      void          Register (IStorageElement aelement);
      void          Unregister (IStorageElement aelement);

      void          Close    ();
      void          Read     (IStorageElement aelement);
      void          Read     ();
      void          Write    (IStorageWriteContext acontext);
      }
   }
