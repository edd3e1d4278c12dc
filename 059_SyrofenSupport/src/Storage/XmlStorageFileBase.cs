/*
 * Persists storage elements as an XML document that can only be read in order. Writing creates an
 * indented UTF-8 writer, opens a root element, and writes the file header as its first child.
 * After that, each element's header goes out as an element, followed by a sibling element holding
 * the element's data. Close ends the root and the document. Reading checks for the XML declaration
 * and the root element, then steps through the nodes, matching each header's Id against the
 * caller's dictionary and reading or skipping the element that follows. The random-access
 * operations throw InvalidOperationException.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Text;
using System.Globalization;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;

namespace Syrofen.Support.Storage
{
  /// <summary>
  /// Implementation of IStorageFile for XML persistence.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Elements must be read in the same sequence as in which they were
  /// written.  If they are not, the Read functions will throw a
  /// StorageException.
  /// </para>
  /// </remarks>
  public class XmlStorageFileBase : StorageFileBase
  {
    /// <summary>
    /// Written as the xmlns attribute of the root element.
    /// </summary>
    public static readonly string HMI_URL = "http://www.storage-vendor.example";

    /// <summary>
    /// The root tag that is written on open and required on read.
    /// </summary>
    private static readonly string ROOT_ELEMENT_NAME = "StorageFile";

    /// <summary>
    /// At most one of the reader and writer is set per open, and IsWriting checks only the writer.
    /// </summary>
    private XmlTextReader m_xmltextreader;
    private XmlTextWriter m_xmltextwriter;

    public XmlStorageFileBase(string asLabel, string astringPath)
      : base(asLabel, astringPath)
    {
      return;
    }

    #region methods

    // methods:IStorageFile

    public override bool Contains(IStorageElement aelement)
    {
      // XML is read in order only, so membership cannot be checked without an index.
      throw new InvalidOperationException(TextManager.Current["hssRandomNotSupported"]);
    }

    // methods:StorageFileBase

    public override void Close()
    {
      if (IsOpen)
      {
        if (IsWriting)
        {
          // Closes the root element opened in OpenStreamWrite, then ends the document and flushes
          // before the base close.
          Writer.WriteEndElement();
          Writer.WriteEndDocument();
          Writer.Flush();
          Writer.Close();
        }
        m_xmltextreader = null;
        m_xmltextwriter = null;
      }
      base.Close();
    }

    public override void ReadUsing(IDictionary aidictionary)
    {
      ReadSequentialUsing(aidictionary);
    }

    #endregion methods

    #region properties

    protected bool IsWriting
    {
      get
      {
        return m_xmltextwriter != null;
      }
    }

    #endregion properties

    #region implementation

    protected void IncrementReaderToContent(string asExceptionMessage)
    {
      // A false result is treated as the file ending too early, and the message names what came
      // last.
      if (!((IStorageXmlReadStream) StorageStream).NextContentNode())
      {
        throw new StorageException(TextManager.Current["hssFileTruncatedAfter", asExceptionMessage]);
      }
    }

    protected override StorageFileHeaderBase NewStorageFileHeader(string asLabel)
    {
      XmlStorageFileHeaderBase xmlstoragefileheader = new XmlStorageFileHeaderBase(asLabel);
      return xmlstoragefileheader;
    }

    protected override void OpenStreamRead()
    {
      base.OpenStreamRead();
      m_xmltextreader = new XmlTextReader(FileStream);
      // With no resolver, external DTDs and entities are not fetched while parsing.
      m_xmltextreader.XmlResolver = null;
      StorageStream = new XmlStorageReadStream(StorageFileHeader, m_xmltextreader);

      // Check declaration node.

      bool boolIsNode = false;
      // A malformed start of the document surfaces as XmlException, which is rewrapped as
      // StorageException.
      try
      {
        boolIsNode = Reader.Read();
      }
      catch (XmlException e)
      {
        throw new StorageException(e);
      }
      // The first node must be the XML declaration, so a file that opens directly with the root
      // element is rejected.
      if (!(boolIsNode && Reader.NodeType == XmlNodeType.XmlDeclaration))
      {
        throw new StorageException(TextManager.Current["hssMissingXmlDeclaration"]);
      }

      // Check root node.

      IncrementReaderToContent(TextManager.Current["hssXmlDeclaration"]);
      if (!(Reader.NodeType == XmlNodeType.Element && Reader.Name == ROOT_ELEMENT_NAME))
      {
        throw new StorageException(TextManager.Current["hssMissingRootElement", ROOT_ELEMENT_NAME]);
      }

      // Leaves the reader on the first content node inside the root, which is where the header is
      // written.
      IncrementReaderToContent(TextManager.Current["hssRootElement"]);
    }

    protected override void OpenStreamWrite()
    {
      base.OpenStreamWrite();

      // Document.

      m_xmltextwriter = new XmlTextWriter(FileStream, Encoding.UTF8);
      // Indentation adds whitespace nodes, which the read loops either skip or pass over.
      m_xmltextwriter.Formatting = Formatting.Indented;
      StorageStream = new XmlStorageWriteStream(StorageFileHeader, m_xmltextwriter);
      Writer.WriteStartDocument();

      // Root node.

      Writer.WriteStartElement(ROOT_ELEMENT_NAME);
      Writer.WriteAttributeString("xmlns", HMI_URL);
    }

    protected IStorageElementHeader ReadAndValidateElementHeader()
    {
      // Each element's header is written as a sibling just before the element, so after the header
      // the next content node must carry the header's ElementName.
      IStorageElementHeader istorageelementheader = ReadElementHeader();

      // Check content node.

      IncrementReaderToContent(TextManager.Current["hssElementHeaderId", 
        istorageelementheader.Id.ToString(CultureInfo.InvariantCulture)]);
      // A mismatch means the header and its element are out of step, and reading stops.
      if (Reader.Name != istorageelementheader.ElementName)
      {
        throw new StorageException(TextManager.Current["hssMissingAfterHeader", 
          istorageelementheader.Id.ToString(CultureInfo.InvariantCulture)]);
      }

      return istorageelementheader;
    }
    // implementation:abstract

    protected override IStorageElementHeader ReadElementHeader()
    {
      XmlStorageElementHeaderBase xmlstorageelementheader = new XmlStorageElementHeaderBase();
      ReadStorageAtom(xmlstorageelementheader, StorageFileBase.INTERNAL_ELEMENT_VERSION);
      return xmlstorageelementheader;
    }

    protected override void ReadFileHeader()
    {
      ReadStorageAtom(XmlStorageFileHeader, StorageFileBase.INTERNAL_ELEMENT_VERSION);
    }

    /// <summary>
    /// Takes advantage of the fact that XML is a sequential access
    /// format to optimize the reading of data.
    /// </summary>
    protected void ReadSequentialUsing(IDictionary aidictionary)
    {
      // Only Element nodes start a header, while whitespace, text and end tags fall through to the
      // next Read.
      while (Reader.Read())
      {
        XmlNodeType xmlnodetype = Reader.NodeType;
        if (xmlnodetype == XmlNodeType.Element)
        {
          IStorageElementHeader istorageelementheader = ReadAndValidateElementHeader();
          // Headers whose Id is absent from the dictionary give null, and their element is
          // skipped.
          IStorageElement istorageelement = (IStorageElement) aidictionary[istorageelementheader.Id];
          if (istorageelement == null)
          {
            // Skip passes over the whole element, so its children are not mistaken for headers.
            Reader.Skip();
          }
          else
          {
            try
            {
              // The element's own stored version, taken from its header, is handed to its Read.
              ReadStorageAtom(istorageelement, istorageelementheader.Version);
            }
            catch (StorageVersionException e)
            {
              // Version exceptions early in the file would prevent reading of all elements --
              // So dump it.
              TraceLibrary.WriteLine(HmTraceLevel.Release, this, "ReadSequentialUsing", e);
              // Every version problem is traced. An unrecoverable one is rewrapped and aborts the
              // read, while a recoverable one skips just this element so later ones can still
              // load.
              if (!e.IsRecoverable) throw new StorageException(e);
              Reader.Skip();
            }
          }
        }
      }

    }

    protected void ReadStorageAtom(IStorageAtom aatom, int aiVersion)
    {
      // The reader must already stand on an element named after the atom, so read order must match
      // write order.
      if (Reader.Name != aatom.Name)
      {
        throw new StorageException(TextManager.Current["hssMissingElement", aatom.Name]);
      }
      aatom.Read((IStorageReadStream)StorageStream, aiVersion);
    }

    protected override void SetReadToElementHeader(int aiId)
    {
      throw new InvalidOperationException(TextManager.Current["hssRandomNotSupported"]);
    }

    protected void WriteStorageAtom(IStorageAtom aatom)
    {
      // Each atom becomes one element named by its Name, with its content written inside it.
      Writer.WriteStartElement(aatom.Name);
      aatom.Write((IStorageWriteStream)StorageStream);
      Writer.WriteEndElement();
    }

    protected override void WriteElement(IStorageElement aelement)
    {
      // The data element follows the header element written by WriteElementHeader, which is the
      // pairing ReadAndValidateElementHeader checks.
      WriteStorageAtom(aelement);
    }

    protected override void WriteElementHeader(IStorageElement aelement)
    {
      XmlStorageElementHeaderBase xmlstorageelementheader = 
        new XmlStorageElementHeaderBase(aelement.Id, aelement.Version, aelement.Name);
      WriteStorageAtom(xmlstorageelementheader);
    }

    protected override void WriteFileHeader_Open()
    {
      // The header is written immediately at open as the root's first child, since XML cannot be
      // rewound to fill it in later.
      WriteStorageAtom(XmlStorageFileHeader);
    }

    protected XmlStorageFileHeaderBase XmlStorageFileHeader
    {
      get
      {
        return (XmlStorageFileHeaderBase) StorageFileHeader;
      }
    }

    protected XmlTextReader Reader
    {
      get
      {
        return m_xmltextreader;
      }
    }

    protected XmlTextWriter Writer
    {
      get
      {
        return m_xmltextwriter;
      }
    }
    #endregion implementation
  }
}
