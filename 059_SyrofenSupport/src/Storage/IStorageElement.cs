namespace Syrofen.Support.Storage
   {
   /// <summary>
   /// This interface abstracts the behavior all of all lazily read storage
   /// objects which have an necessary for their use. Some parts of the 
   /// HAMMER program read its input from the stream, at once, while other 
   /// parts of the program do not use attributes of some input texts and
   /// read them only when neccesary. Obviously if a particular artifact is
   /// essential to the program's base operation, then it will be be read at
   /// once.
   /// 
   /// @see IStorageAtom
   /// @see LazyReadHashtable
   /// @see StorageHashtable
   /// @see StorageManager
   /// @see StorageRefPool
   /// </summary>
   public interface IStorageElement : IStorageAtom
      {
      /// <summary>
      /// Identifies the element within the file, so it must stay stable between write and read.
      /// </summary>
      int      Id        {get;}
      /// <summary>
      /// When true, the element may be read only when first needed rather than at open.
      /// </summary>
      bool     LazyRead  {get;}
      /// <summary>
      /// Version of this element's layout; passed to Read as aiVersion to choose the layout.
      /// </summary>
      int      Version   {get;}
      /// <summary>
      /// Called after Read completes, for work that needs all fields already loaded.
      /// </summary>
      void     PostRead  ();
      }
   }
