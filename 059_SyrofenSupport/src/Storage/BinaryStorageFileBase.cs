/*
 * Stores storage elements in a binary file that can be read in any order, with an index that maps
 * each element Id to where it sits in the file. On write, opening only works out the header size
 * and seeks past that space. Each element header then records its stream position in ElementMap.
 * Close appends the map, then seeks back to offset 0 and writes the header with the first-element
 * and map offsets filled in. On read, the header supplies those offsets: the map is loaded first,
 * then the reader is placed on the first element, and later element reads seek through the map.
 */
#region Using directives

using System;
using System.Collections;
using System.IO;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;

#endregion

namespace Syrofen.Support.Storage
{
  /// <summary>
  /// Implementation of StorageFileBase for binary persistence
  /// </summary>
  public class BinaryStorageFileBase : StorageFileBase
  {
    /// <summary>
    /// Non-null only between OpenStreamWrite and Close; IsWriting is derived from it, so clearing
    /// it is what ends write mode.
    /// </summary>
    private BinaryWriter m_binarywriter;
    private BinaryReader m_binaryreader;
    /// <summary>
    /// Maps an int element Id to the long position of that element's header. A fresh table is made
    /// on each open.
    /// </summary>
    private IDictionary m_hashtable;

    public BinaryStorageFileBase(string asLabel, string astringPath)
      : base(asLabel, astringPath)
    {
      return;
    }

    #region methods

    // methods:IStorageFile

    public override bool Contains(IStorageElement aelement)
    {
      // A Hashtable indexer returns null for a missing key, so this is true only for Ids already
      // written in this session or loaded from the file's map.
      return ElementMap[aelement.Id] != null;
    }

    // methods:StorageFileBase

    public override void Close()
    {
      if (IsOpen)
      {
        if (IsWriting)
        {
          // The stream now stands just past the last element, so that position becomes the map's
          // start. This must run before WriteElementMap, or the header would point past the map.
          UpdateElementMapOffset();
          WriteElementMap();
          // The header goes last because only now are both offsets known. It overwrites the gap
          // reserved at open, so it must serialize to exactly TotalStoredSize bytes.
          WriteFileHeader_Close();
        }
        // All per-open state is dropped, so IsWriting is false after Close.
        m_hashtable = null;
        m_binaryreader = null;
        m_binarywriter = null;
      }
      base.Close();
    }

    public override IStorageFileHeader OpenRead()
    {
      IStorageFileHeader istoragefileheaderReturn = base.OpenRead();
      // The map offset comes from the header just read, so the header must be read before the map.
      // Reading the map moves the stream, which is why it is then reset to the first element.
      SetReadToElementMap();
      ReadElementMap();
      SetReadToFirstElement();
      return istoragefileheaderReturn;
    }

    public override void ReadUsing(IDictionary aidictionary)
    {
      // Binary files support seeking, so reads go through the Id-to-position map and not in file
      // order.
      ReadRandomUsing(aidictionary);
    }

    #endregion methods

    #region properties

    protected BinaryStorageFileHeaderBase BinaryStorageFileHeader
    {
      get
      {
        return (BinaryStorageFileHeaderBase) StorageFileHeader;
      }
    }

    protected IDictionary ElementMap
    {
      get
      {
        return m_hashtable;
      }
    }

    protected bool IsWriting
    {
      get
      {
        return m_binarywriter != null;
      }
    }

    #endregion properties

    #region implementation

    protected override StorageFileHeaderBase NewStorageFileHeader(string asLabel)
    {
      BinaryStorageFileHeaderBase binarystoragefileheader = new BinaryStorageFileHeaderBase(asLabel);
      return binarystoragefileheader;
    }

    protected override void OpenStreamRead()
    {
      base.OpenStreamRead();
      m_binaryreader = new BinaryReader(FileStream);
      StorageStream = new BinaryStorageReadStream(StorageFileHeader, m_binaryreader);
      m_hashtable = new Hashtable();
    }

    protected override void OpenStreamWrite()
    {
      base.OpenStreamWrite();
      m_binarywriter = new BinaryWriter(FileStream);
      StorageStream = new BinaryStorageWriteStream(StorageFileHeader, m_binarywriter);
      m_hashtable = new Hashtable();
    }

    protected override void ReadElement(IStorageElement aelement, IStorageElementHeader aheader)
    {
      BinaryStorageReadStream binarystoragereadstream = (BinaryStorageReadStream) StorageStream;
      // Marks the element's start position on the stream before the base class consumes the header
      // and body.
      binarystoragereadstream.StoreElementStartPosition();
      base.ReadElement(aelement, aheader);
    }

    protected override void WriteElement(IStorageElement aelement)
    {
      BinaryStorageWriteStream binarystoragewritestream = (BinaryStorageWriteStream) StorageStream;
      binarystoragewritestream.StoreElementStartPosition();
      base.WriteElement(aelement);
    }

    // implementation:abstract

    protected override IStorageElementHeader ReadElementHeader()
    {
      BinaryStorageElementHeaderBase binarystorageelementheader = new BinaryStorageElementHeaderBase();
      // Element headers are decoded with the internal format version, not with the element's own
      // version.
      binarystorageelementheader.Read((IStorageReadStream)StorageStream, StorageFileBase.INTERNAL_ELEMENT_VERSION);
      return binarystorageelementheader;
    }

    protected BinaryReader Reader
    {
      get
      {
        return m_binaryreader;
      }
    }

    protected void ReadElementMap()
    {
      // The map layout is an Int32 count followed by an Int32 Id and an Int64 position for each
      // entry, 12 bytes per entry. For example, three entries take 4 + 3×12 = 40 bytes.
      int icountEntries = Reader.ReadInt32();
      // A count of zero or less reads no entries.
      for (int i = icountEntries; i > 0; --i)
      {
        int idId = Reader.ReadInt32();
        long lPosition = Reader.ReadInt64();
        ElementMap[idId] = lPosition;
      }
    }

    protected override void ReadFileHeader()
    {
      BinaryStorageFileHeader.Read((IStorageReadStream)StorageStream, StorageFileBase.INTERNAL_ELEMENT_VERSION);
    }

    protected override void SetReadToElementHeader(int aiId)
    {
      // An Id that is not in the map yields null, and unboxing null to long throws
      // NullReferenceException.
      Reader.BaseStream.Position = (long) ElementMap[aiId];
    }

    protected void SetReadToElementMap()
    {
      Reader.BaseStream.Position = BinaryStorageFileHeader.ElementMapOffset;
    }

    protected void SetReadToFirstElement()
    {
      Reader.BaseStream.Position = BinaryStorageFileHeader.FirstElementOffset;
    }

    protected void SetWriteToFirstElement()
    {
      // Moves the writer past the space reserved for the header, which is filled in only on Close.
      Writer.Seek(BinaryStorageFileHeader.FirstElementOffset, SeekOrigin.Begin);
    }

    protected void UpdateElementMapOffset()
    {
      // Takes the file stream's current position, which the Close sequence expects to be just
      // after the last element.
      BinaryStorageFileHeader.ElementMapOffset = FileStream.Position;
    }

    protected void UpdateFirstElementOffset()
    {
      // The first element starts right after the header, whose size depends on the current Label
      // and RegistrationNumberLastModified.
      BinaryStorageFileHeader.FirstElementOffset = BinaryStorageFileHeader.TotalStoredSize;
    }

    protected override void WriteElementHeader(IStorageElement aelement)
    {
      // The position is taken before the header bytes are written, so the map points at the start
      // of the element header, which is where SetReadToElementHeader seeks.
      ElementMap[aelement.Id] = FileStream.Position;
      BinaryStorageElementHeaderBase binarystorageelementheader = 
        new BinaryStorageElementHeaderBase(aelement.Id, aelement.Version, aelement.Name);
      binarystorageelementheader.Write((IStorageWriteStream)StorageStream);
    }

    protected void WriteElementMap()
    {
      // Writes the same count-then-pairs layout that ReadElementMap expects.
      Writer.Write(ElementMap.Count);
      foreach (DictionaryEntry entry in ElementMap)
      {
        Writer.Write((int) entry.Key);
        Writer.Write((long) entry.Value);
      }
    }

    protected override void WriteFileHeader_Open()
    {
      // Nothing is written at open. The header's size is computed and that many bytes are skipped,
      // so the header can be written in place on Close.
      UpdateFirstElementOffset();
      SetWriteToFirstElement();
    }

    protected override void WriteFileHeader_Close()
    {
      // Returns to the file start so the finished header lands in the reserved gap.
      Writer.Seek(0, SeekOrigin.Begin);
      BinaryStorageFileHeader.Write((IStorageWriteStream)StorageStream);
    }

    protected BinaryWriter Writer
    {
      get
      {
        return m_binarywriter;
      }
    }
    #endregion implementation
  }
}
