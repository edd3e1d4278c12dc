using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
   {
   /// <summary>
   /// This class is a placeholder for all attribute reading methods.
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
   public interface IStorageReadStream : IStorageStream
      {
      /// <summary>
      /// Each method reads one named attribute; the name must match the one used by WriteAttribute
      /// on write.
      /// </summary>
      bool        ReadBooleanAttribute(string asName);
      byte        ReadByteAttribute(string asName);
      char        ReadCharAttribute(string asName);
      System.DateTime      ReadDateTimeAttribute(string asName);

      double      ReadDoubleAttribute(string asName);
      DrawingColor        ReadDrawingColorAttribute(string asName);
      GeometryPoint       ReadGeometryPointAttribute(string asName);
      System.Guid         ReadGuidAttribute(string asName);
      int         ReadIntAttribute(string asName);

      long        ReadLongAttribute(string asName);
      /// <summary>
      /// Returns the named attribute as a string; names must match those used when writing.
      /// </summary>
      string      ReadStringAttribute(string asName);
      uint        ReadUintAttribute(string asName);
      Units.Unit        ReadUnitAttribute(string asName);
      System.Version       ReadVersionAttribute (string asName);
      }
   }
