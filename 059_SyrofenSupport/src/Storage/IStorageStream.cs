namespace Syrofen.Support.Storage  
   {
   /// <summary>
   /// This interface is placeholder interface for both read and write 
   /// streams.
   /// 
   /// @see IStorageBinaryReadStream
   /// @see IStorageBinaryWriteStream
   /// @see IStorageReadStream
   /// @see IStorageWriteStream
   /// @see LazyReadHashtable
   /// @see StorageHashtable
   /// @see StorageManager
   /// @see StorageRefPool
   /// </summary>
   public interface IStorageStream
      {
      /// <summary>
      /// Header of the file this stream belongs to.
      /// </summary>
      IStorageFileHeader   FileHeader  {get;}
      /// <summary>
      /// Free slot for caller-owned state carried along with the stream.
      /// </summary>
      object               Tag         {get;set;}
      }
   }
