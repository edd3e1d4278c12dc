using System;
using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
   {
   /// <summary> 
   /// This is the binary format read interface from which all binary format 
   /// streams will inherit and implement.
   /// 
   /// @see IStorageBinaryWriteStream
   /// @see IStorageReadStream
   /// @see LazyReadHashtable
   /// @see StorageHashtable
   /// StorageManager
   /// @see StorageRefPool
   /// </summary>
   public interface IStorageBinaryReadStream : IStorageReadStream
      {
      // methods

      bool                ReadBoolean        ();
      /// <summary>
      /// Reads must come in the exact order and types the matching write stream used, since the
      /// binary format carries no field names.
      /// </summary>
      byte                ReadByte           ();
      byte[]              ReadBytes          (int aiCount);
      char                ReadChar           ();
      char[]              ReadChars          (int aiCount);
      DateTime            ReadDateTime       ();
      double              ReadDouble         ();
      float               ReadFloat          ();
      DrawingColor        ReadDrawingColor   ();
      GeometryPoint       ReadGeometryPoint  ();
      GeometryRectangle   ReadGeometryRectangle  ();
      Guid                ReadGuid           ();
      int                 ReadInt            ();
      short               ReadShort          ();
      long                ReadLong           ();
      string              ReadString         ();
      uint                ReadUint           ();
      Units.Unit          ReadUnit           ();
      Version             ReadVersion        ();
      /// <summary>
      /// Moves the read position; later reads start from this offset, so a wrong position misaligns
      /// every field after it.
      /// </summary>
      void                Seek               (long alongPosition);
      }
   }
