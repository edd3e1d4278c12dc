/*
 * Opens a file through a FileStream for reading or writing and keeps a file header object that the
 * subclass creates. It reads or writes single elements, each with an element header in front. A
 * reader calls OpenRead, which reads and validates the file header, then Read or ReadRandomUsing,
 * then Close. A writer calls OpenWrite and then Write for each element. Subclasses supply the
 * header formats, the lookup and positioning of elements by id, and the StorageStream that
 * elements read from and write to.
 */
using System;
using System.Collections.Generic;
using System.IO;


using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Support.Storage
{
  public abstract class StorageFileBase : IStorageFile
  {
    public static readonly int INTERNAL_ELEMENT_VERSION;
    private string m_stringPath;
    private FileStream m_filestream;
    private StorageFileHeaderBase m_storagefileheaderbase;
    private IStorageStream m_istoragestream;

    public abstract bool Contains(IStorageElement aelement);
    public abstract void ReadUsing(IDictionary aidictionary);
    protected abstract StorageFileHeaderBase NewStorageFileHeader(string asLabel);
    protected abstract void ReadFileHeader();
    protected abstract void SetReadToElementHeader(int aiId);
    protected abstract void WriteFileHeader_Open();
    protected abstract IStorageElementHeader ReadElementHeader();
    protected abstract void WriteElementHeader(IStorageElement aelement);

    /// <summary>
    /// Open for reading.
    /// </summary>
    /// <param name="asLabel"></param>
    /// <param name="astringPath"></param>
    public StorageFileBase(string asLabel, string astringPath)
    {
      m_stringPath = astringPath;
      // NewStorageFileHeader is a virtual call made from the base constructor, so a subclass
      // override runs before that subclass's own constructor body.
      m_storagefileheaderbase = NewStorageFileHeader(asLabel);
    }

    public bool IsOpen
    {
      // Openness depends only on the FileStream reference, which Close sets back to null.
      get { return FileStream != null; }
    }

    public string Extension
    {
      get { return Path.GetExtension(FullPath); }

    }

    public string FullPath
    {
      get { return m_stringPath; }
      set { m_stringPath = value;}
    }

    public IStorageFileHeader Header
    {
      get { return StorageFileHeader; }
    }

    public virtual IStorageFileHeader OpenRead()
    {
      OpenStreamRead();
      // The stream must be open before the header is read, and Validate runs on the freshly read
      // values before the open count is incremented on the returned header.
      ReadFileHeader();

      StorageFileHeader.Validate();
      StorageFileHeader.TotalNumberOfOpens++;
      return StorageFileHeader;
    }

    public virtual void OpenWrite(IStorageWriteContext acontext)
    {
      // The header takes its values from the context before WriteFileHeader_Open writes it, so the
      // written header reflects this write.
      OpenStreamWrite();
      StorageFileHeader.UpdateFrom(acontext);
      WriteFileHeader_Open();
    }

    public virtual void Close()
    {
      if (IsOpen)
      {
        // There is no need to dispose of the StreamReader | StreamWriter as this 
        // is done by closing the backing FileStream.
        FileStream.Close();
        // Clearing both references makes IsOpen false, and a later open call starts with a new
        // stream.
        m_filestream = null;
        m_istoragestream = null;    
      }
    }

    public virtual void Read(IStorageElement aelement)
    {
      // If Contains reports the element as absent, Read returns without changing it.
      if (Contains(aelement))
      {
        // Set to the beginning of the element
        SetReadToElementHeader(aelement.Id);

        // Read the header for the element
        IStorageElementHeader header = ReadElementHeader();

        // Validating ensures that we are in the correct position.
        // (and by that, at the correct place)
        if (header.Id != aelement.Id)
        {
          // A mismatched id means positioning landed on a different element, so reading stops here
          // rather than decoding another element's data.
          string msg = TextManager.Current["hssCorruptedElementHeaderIdMatch"];
          throw new StorageException(msg);
        }

        try
        {
          ReadElement(aelement, header);
        }
        catch (StorageVersionException e)
        {
          // The version error is traced at Release level. If it is recoverable, Read returns
          // normally. Otherwise it is rethrown wrapped in a StorageException.
          TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Read", e);

          if (e.IsRecoverable == false)
          {
            throw new StorageException(e);
          }
        }
      }
    }

    public virtual void Write(IStorageElement aelement)
    {
      // The element header goes immediately before the body, matching Read, which reads the header
      // and then the body from that position.
      WriteElementHeader(aelement);
      WriteElement(aelement);
    }

    protected FileStream FileStream
    {
      get { return m_filestream; }
    }

    protected virtual void OpenStreamRead()
    {
      // FileMode.Open throws if the file does not exist.
      m_filestream = new FileStream(FullPath, FileMode.Open, FileAccess.Read);
    }

    protected virtual void OpenStreamWrite()
    {
      // FileLibrary.SetReadWriteSafely is called on the path first, and FileMode.Create then
      // replaces any existing contents.
      FileLibrary.SetReadWriteSafely(FullPath);
      m_filestream = new FileStream(FullPath, FileMode.Create, FileAccess.Write);
    }

    protected virtual void ReadElement(IStorageElement aelement, IStorageElementHeader aheader)
    {
      // The version comes from the stored header, not from the element's own Version, so the
      // element can decode data written under another version.
      aelement.Read((IStorageReadStream)this.StorageStream, aheader.Version);
    }

    protected void ReadRandomUsing(IDictionary aidictionary)
    {
      foreach (IStorageElement element in aidictionary.Values)
      {
        // Elements reporting LazyRead are skipped here. Only the dictionary's values are used, and
        // its keys are ignored.
        if (element.LazyRead == false)
        {
          Read(element);
        }
      }
    }

    protected StorageFileHeaderBase StorageFileHeader
    {
      get { return m_storagefileheaderbase; }
    }

    /// <summary>
    /// The storage stream shared by the storage file and the storage manager.
    /// </summary>
    protected IStorageStream StorageStream
    {
      get { return m_istoragestream; }
      set { m_istoragestream = value; }
    }

    protected virtual void WriteElement(IStorageElement aelement)
    {
      // StorageStream must also implement IStorageWriteStream, or this cast throws
      // InvalidCastException.
      aelement.Write((IStorageWriteStream)this.StorageStream);
    }

    protected virtual void WriteFileHeader_Close()
    {
    }
  }
}
