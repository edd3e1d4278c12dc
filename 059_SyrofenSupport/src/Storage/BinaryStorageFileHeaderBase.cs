/*
 * Lays out the binary storage file header as a fixed sequence of fields: a magic number, identity
 * and product fields, two offsets locating the first element and the element map, an open count,
 * and 60 padding bytes. Read and Write must keep the same field order, and a wrong magic number
 * rejects the file. TotalStoredSize adds up the size of every field so the file can reserve
 * exactly that much space before the elements and write the header there last.
 */
using System;

using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
{
  /// <summary>
  /// Fulfills the IStorageFileHeader interface and offers read/write facilities
  /// for binary persistence.
  /// </summary>
  public class BinaryStorageFileHeaderBase : StorageFileHeaderBase
  {
    /// <summary>
    /// This value is written first and checked first on read. Any other value makes Read throw
    /// before any field is changed.
    /// </summary>
    private static readonly int HMI_FILE_MAGIC_NUMBER = 1960;
    /// <summary>
    /// Written as zeros and skipped on read. Read and Write must agree on this count.
    /// </summary>
    private static readonly int RESERVED_BYTES = 60;
    /// <summary>
    /// Per-field sizes from StoredSize; TotalStoredSize adds them, so each must match what the
    /// writer emits for that field.
    /// </summary>
    private static readonly int SIZEOF_MAGIC_NUMBER = StoredSize.OfInt;
    private static readonly int SIZEOF_ID = StoredSize.OfGuid;
    private static readonly int SIZEOF_VERSION = StoredSize.OfInt;
    private static readonly int SIZEOF_PRODUCT_CREATED = StoredSize.OfInt;
    private static readonly int SIZEOF_PRODUCT_LAST_MODIFIED = StoredSize.OfInt;
    private static readonly int SIZEOF_PRODUCT_VERSION_CREATED = StoredSize.OfVersion;
    private static readonly int SIZEOF_PRODUCT_VERSION_LAST_MODIFIED = StoredSize.OfVersion;
    private static readonly int SIZEOF_FIRST_ELEMENT_OFFSET = StoredSize.OfLong;
    private static readonly int SIZEOF_ELEMENT_MAP_OFFSET = StoredSize.OfLong;
    private static readonly int SIZEOF_TOTAL_NUMBER_OF_OPENS = StoredSize.OfUint;

    /// <summary>
    /// The offsets stay -1 until the owning file sets them, and -1 is what gets written if they
    /// never are.
    /// </summary>
    private long m_longOffsetFirstElement = -1;
    private long m_longOffsetElementMap = -1;

    #region Class Constructors

    public BinaryStorageFileHeaderBase(string asLabel)
      : base(asLabel)
    {
      return;
    }

    #endregion // Class Constructors

    #region Class Methods - StorageBinaryFileHeaderBase implementation

    // methods:IStorageFileHeader override

    public override void Read(IStorageReadStream aisrs, int aiVersion)
    {
      // The stream must implement the binary stream interface, or the cast throws
      // InvalidCastException.
      IStorageBinaryReadStream reader = (IStorageBinaryReadStream) aisrs;
      // Magic Number
      int iMagicNumber = reader.ReadInt();
      // make sure file is valid
      if (iMagicNumber != HMI_FILE_MAGIC_NUMBER)
      {
        throw new StorageException(TextManager.Current["hssNotValidFile"]);
      }
      // Fields are read in the exact order Write emits them. Changing either method alone breaks
      // existing files.
      m_guid = reader.ReadGuid();
      m_intVersion = reader.ReadInt();
      m_stringLabel = reader.ReadString();
      m_intProductCreated = reader.ReadInt();
      m_intProductLastModified = reader.ReadInt();
      m_versionProductCreated = reader.ReadVersion();
      m_versionProductLastModified = reader.ReadVersion();
      m_stringRegistrationNumberLastModified = reader.ReadString();
      m_longOffsetFirstElement = reader.ReadLong();
      m_longOffsetElementMap = reader.ReadLong();
      m_uintTotalNumberOfOpens = reader.ReadUint();
      // Padding is read and thrown away, which keeps the stream aligned on the first byte after
      // the header.
      reader.ReadBytes(RESERVED_BYTES);
    }

    public override void Write(IStorageWriteStream aisws)
    {
      IStorageBinaryWriteStream writer = (IStorageBinaryWriteStream) aisws;
      writer.Write(MagicNumber);
      writer.Write(Id);
      writer.Write(Version);
      writer.Write(Label);
      writer.Write(ProductCreated);
      writer.Write(ProductLastModified);
      writer.Write(ProductVersionCreated);
      writer.Write(ProductVersionLastModified);
      writer.Write(RegistrationNumberLastModified);
      // The long field is written directly, unlike the int-typed FirstElementOffset property.
      writer.Write(m_longOffsetFirstElement);
      writer.Write(ElementMapOffset);
      writer.Write(TotalNumberOfOpens);
      // A new byte array is all zeros, so the padding is always zero-filled.
      writer.Write(new byte[RESERVED_BYTES]);
    }

    protected override int CurrentFileVersion
    {
      get
      {
        // A file whose stored Version exceeds this value fails the base Validate check.
        return 1;
      }
    }

    #endregion // Class Methods - StorageBinaryFileHeaderBase implementation

    #region Class Methods

    // methods:BinaryStorageFileHeaderBase properties

    public int MagicNumber
    {
      get
      {
        return HMI_FILE_MAGIC_NUMBER;
      }
    }

    public long ElementMapOffset
    {
      get
      {
        return m_longOffsetElementMap;
      }
      set
      {
        m_longOffsetElementMap = value;
      }
    }

    public int FirstElementOffset
    {
      get
      {
        // The offset is exposed as int, the type BinaryWriter.Seek takes.
        return (int) m_longOffsetFirstElement;
      }
      set
      {
        m_longOffsetFirstElement = value;
      }
    }

    #endregion Class Methods

    #region Properties overrides

    public override string Name
    {
      get
      {
        return "BinaryStorageFileHeader";
      }
    }

    #endregion Properties overrides

    #region Class Properties

    public int TotalStoredSize
    {
      get
      {
        // The two string terms vary with their content, so a longer Label grows the total by the
        // difference in StoredSize.OfString. The other terms are fixed, including the 60 reserved
        // bytes.
        return
          SIZEOF_MAGIC_NUMBER +
            SIZEOF_ID +
            SIZEOF_VERSION +
            StoredSize.OfString(Label) +
            SIZEOF_PRODUCT_CREATED +
            SIZEOF_PRODUCT_LAST_MODIFIED +
            SIZEOF_PRODUCT_VERSION_CREATED +
            SIZEOF_PRODUCT_VERSION_LAST_MODIFIED +
            StoredSize.OfString(RegistrationNumberLastModified) +
            SIZEOF_FIRST_ELEMENT_OFFSET +
            SIZEOF_ELEMENT_MAP_OFFSET +
            SIZEOF_TOTAL_NUMBER_OF_OPENS +
            RESERVED_BYTES;
      }
    }

    #endregion // Class Properties
  }
}
