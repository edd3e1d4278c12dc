using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
   {
   /// <summary>
   /// This interface abstract the behavior of all atomic storage objects. 
   /// The Read method is for reading atomic parts of the binary format. 
   /// The Write method is for writing out atomic parts of the binary format.
   /// Stream classes are responsible for maintaining the binary format,
   /// however each object is responsible for reading class specific data 
   /// from the stream.
   /// 
   /// @see IStorageBinaryReadStream
   /// @see IStorageBinaryWriteStream
   /// @see LazyReadHashtable
   /// @see StorageHashtable
   /// @see StorageManager
   /// @see StorageRefPool
   /// CollectionStorageElement
   /// </summary>
   public interface IStorageAtom : INamable
      {
      /// <summary>
      /// This method is called when a component needs to read in information from 
      /// a stream to satistfy a property or method request
      /// </summary>
      /// <param name="astream">the stream to read from</param>
      /// <param name="aiVersion"></param>
      /// <exception cref="System.IO.IOException"> if there is a problem reading from the stream.</exception>
      void    Read  (IStorageReadStream astream, int aiVersion) ;
      /// <summary>
      /// This method is called when a component needs to write out information
      /// to a stream to save this component.
      /// </summary>
      /// <param name="astream">the stream to read from</param>
      /// <exception cref="System.IO.IOException"> if there is a problem writing to the stream.</exception>
      void    Write (IStorageWriteStream astream) ;
      }

   }
