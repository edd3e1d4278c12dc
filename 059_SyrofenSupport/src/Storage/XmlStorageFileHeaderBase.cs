/*
 * Stores the storage file header as attributes of one element named StorageFileHeader. Read fills
 * every field from an attribute of the same name, and Write emits the same set. Unlike the binary
 * header, there is no magic number, offsets or padding, because the XML file is read in order. Its
 * format version is 1.
 */
using System;

using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
{
  /// <summary>
  /// Fulfills the IStorageFileHeader interface and offers read/write facilities
  /// for XML persistence.
  /// </summary>
  public class XmlStorageFileHeaderBase : StorageFileHeaderBase
  {
    /// <summary>
    /// Must match the tag that ReadStorageAtom requires when the header is read.
    /// </summary>
    public static readonly string HEADER_NAME = "StorageFileHeader";

    public XmlStorageFileHeaderBase(string asLabel)
      : base(asLabel)
    {
      return;
    }

    #region Properties overrides

    public override string Name
    {
      get
      {
        return HEADER_NAME;
      }
    }

    #endregion Properties overrides

    #region Class Methods

    // methods:IStorageFileHeader override

    public override void Read(IStorageReadStream aisrs, int aiVersion)
    {
      IStorageXmlReadStream xmlReadStream = (IStorageXmlReadStream) aisrs;
      // The constructor's Version is replaced by the stored one, so Validate compares the file's
      // version against 1.
      m_intVersion = xmlReadStream.ReadIntAttribute("Version");
      m_guid = xmlReadStream.ReadGuidAttribute("Id");
      m_stringLabel = xmlReadStream.ReadStringAttribute("Label");
      m_intProductCreated = xmlReadStream.ReadIntAttribute("ProductCreated");
      m_intProductLastModified = xmlReadStream.ReadIntAttribute("ProductLastModified");
      m_versionProductCreated = xmlReadStream.ReadVersionAttribute("ProductVersionCreated");
      m_versionProductLastModified = xmlReadStream.ReadVersionAttribute("ProductVersionLastModified");
      m_stringRegistrationNumberLastModified = xmlReadStream.ReadStringAttribute("RegistrationNumberLastModified");
      // This is the only attribute read with a supplied default, 0.
      m_uintTotalNumberOfOpens = xmlReadStream.ReadUintAttribute("TotalNumberOfOpens", 0);
    }

    public override void Write(IStorageWriteStream aisws)
    {
      IStorageXmlWriteStream xmlWriteStream = (IStorageXmlWriteStream) aisws;
      // Write covers the same nine attributes Read expects, so a field added to one must be added
      // to the other.
      xmlWriteStream.WriteAttribute("Version", Version);
      xmlWriteStream.WriteAttribute("Id", Id);
      xmlWriteStream.WriteAttribute("Label", Label);
      xmlWriteStream.WriteAttribute("ProductCreated", ProductCreated);
      xmlWriteStream.WriteAttribute("ProductLastModified", ProductLastModified);
      xmlWriteStream.WriteAttribute("ProductVersionCreated", ProductVersionCreated);
      xmlWriteStream.WriteAttribute("ProductVersionLastModified", ProductVersionLastModified);
      xmlWriteStream.WriteAttribute("RegistrationNumberLastModified", RegistrationNumberLastModified);
      xmlWriteStream.WriteAttribute("TotalNumberOfOpens", TotalNumberOfOpens);
    }

    #endregion // Class Methods

    #region Abstract Methods

    protected override int CurrentFileVersion
    {
      get
      {
        // A stored Version above this value fails the base Validate check.
        return 1;
      }
    }

    #endregion // Abstract Methods
  }
}
