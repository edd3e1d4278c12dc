/*
 * Provides two element header formats. The binary one frames the id, version and name with a fixed
 * sentinel Guid and a reserved block. The XML one stores the same three fields as attributes. Each
 * casts the generic stream to its own format's stream type, so pairing a header with the other
 * format's stream throws InvalidCastException.
 */
using System;


using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
{
  public class BinaryStorageElementHeaderBase : StorageElementHeaderBase
  {
    /// <summary>
    /// Sixteen zero bytes are written after the name and skipped on read, keeping Read and Write
    /// aligned. Changing this count stops files written with the old count from reading correctly.
    /// </summary>
    static readonly int RESERVED_BYTES = 16;

    public BinaryStorageElementHeaderBase()
    {
    }

    public BinaryStorageElementHeaderBase(int aiId, int aiVersion, string asLabel)
      : base(aiId, aiVersion, asLabel)
    { 
    }

    public override string Name
    {
      get { return "BinaryStorageElementHeader"; }
    }

    public Guid Sentinel
    {
      // Each binary header starts with this constant. Read compares against it, which detects a
      // stream that is not positioned at a header.
      get { return new Guid("{CC8EF316-609F-41db-A3C2-EB348A8D583A}"); }
    }

    public override void Read(IStorageReadStream aisrs, int aiVersion)
    {
      IStorageBinaryReadStream stream = (IStorageBinaryReadStream)aisrs;
      Guid guid = stream.ReadGuid();
      if (guid != Sentinel)
      {
        throw new StorageException(TextManager.Current["hssCorruptedElementHeader"]);
      }

      Id = stream.ReadInt();
      Version = stream.ReadInt();
      ElementName = stream.ReadString();
      stream.ReadBytes(RESERVED_BYTES);
    }

    public override void Write(IStorageWriteStream aisws)
    {
      IStorageBinaryWriteStream stream = (IStorageBinaryWriteStream)aisws;

      stream.Write(Sentinel);
      stream.Write(Id);
      stream.Write(Version);
      stream.Write(ElementName);
      stream.Write(new byte[RESERVED_BYTES]);
    }
  }

  public class XmlStorageElementHeaderBase : StorageElementHeaderBase
  {
    public XmlStorageElementHeaderBase()
    {
    }

    public XmlStorageElementHeaderBase(int aiId, int aiVersion, string asLabel)
      : base(aiId, aiVersion, asLabel)
    { 
    }

    public override string Name
    {
      get { return "StorageElementHeader"; }
    }

    public override void Read(IStorageReadStream aisrs, int aiVersion)
    {
      IStorageXmlReadStream stream = (IStorageXmlReadStream)aisrs;

      // The attribute names here must match those written in Write, or the fields will not be
      // found on read.
      Id = stream.ReadIntAttribute("Id");
      Version = stream.ReadIntAttribute("Version");
      ElementName = stream.ReadStringAttribute("ElementName");
    }

    public override void Write(IStorageWriteStream aisws)
    {
      IStorageXmlWriteStream stream = (IStorageXmlWriteStream)aisws;

      stream.WriteAttribute("Id", Id);
      stream.WriteAttribute("Version", Version);
      stream.WriteAttribute("ElementName", ElementName);
    }
  }
}
