using System;
using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
   {
   /// <summary>
   /// This is the binary format write interface from which all binary format 
   /// streams will inherit and implement.
   /// 
   /// @see IStorageBinaryReadStream
   /// @see IStorageWriteStream
   /// @see LazyReadHashtable
   /// @see StorageHashtable
   /// StorageManager
   /// @see StorageRefPool
   /// </summary>
   public interface IStorageBinaryWriteStream : IStorageWriteStream
      {
      /// <summary>
      /// Each overload writes one value; the read side must call the matching Read method in the
      /// same order to decode it.
      /// </summary>
      void         Write            (bool abool);
      void         Write            (byte abyte);
      void         Write            (byte[] aarray);
      void         Write            (char achar);
      void         Write            (char[] aarray);
      void         Write            (DateTime adatetime);
      void         Write            (double adouble);
      /// <summary>
      /// Named WriteFloat rather than a Write overload, so a float argument is not silently widened
      /// into the double overload.
      /// </summary>
      void         WriteFloat       (float afloat);
      void         Write            (DrawingColor adrawingcolor);
      void         Write            (GeometryPoint ageometrypoint);
      void         Write            (GeometryRectangle ageometryrectangle);
      void         Write            (Guid aguid);
      void         Write            (int aint);
      void         Write            (long along);
      void         Write            (string astring);
      void         Write            (uint auint);
      void         Write            (Units.Unit aunit);
      void         Write            (Version aversion);
      /// <summary>
      /// Moves the write position; values written afterwards overwrite or extend the stream from
      /// this offset.
      /// </summary>
      void         Seek             (long alongPosition);
      }
   }
