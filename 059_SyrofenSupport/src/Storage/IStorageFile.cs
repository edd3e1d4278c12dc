/*
 * Defines a storage file that is opened for reading or for writing with a write context, reads and
 * writes single storage elements, and is then closed.
 */
using System.Collections;

namespace Syrofen.Support.Storage
   {
   public interface IStorageFile
      {
      bool              IsOpen {get;}
      IStorageFileHeader        Header {get;}
      string            Extension {get;}
      string            FullPath {get;}
      /// <summary>
      /// OpenRead returns the header it reads, while OpenWrite returns nothing.
      /// </summary>
      IStorageFileHeader        OpenRead();
      void              OpenWrite (IStorageWriteContext acontext);
      bool              Contains (IStorageElement aelement);
      void              Read (IStorageElement aelement);
      void              ReadUsing (IDictionary aidictionary);
      void              Write (IStorageElement aelement);
      void              Close();
      }
   }
