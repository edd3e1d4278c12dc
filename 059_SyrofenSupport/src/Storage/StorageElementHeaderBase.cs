/*
 * Holds the id, version and element name that come before a stored element. Subclasses supply
 * Name, and Read and Write, which fill and emit these three fields in one stream format.
 */
using System;


using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
{
  public abstract class StorageElementHeaderBase : IStorageElementHeader, INamable, IStorageAtom
  {
    private int m_intId;
    private int m_intVersion;
    private string m_stringElementName = string.Empty;

    public abstract string Name
    {
      get;
    }
    public StorageElementHeaderBase()
    {
    }

    public StorageElementHeaderBase(int aiId, int aiVersion, string asNameElement)
    {
      Id = aiId;
      Version = aiVersion;
      ElementName = asNameElement;
    }

    public int Id
    {
      get { return m_intId; }
      set { m_intId = value; }
    }

    public int Version
    {
      get { return m_intVersion; }
      set { m_intVersion = value; }
    }

    public string ElementName
    {
      get { return m_stringElementName; }
      // A null name is stored as string.Empty, as the field initializer does for the parameterless
      // constructor, so Write implementations always receive a string to emit.
      set { m_stringElementName = (value != null) ? value : string.Empty; }
    }

    public abstract void Read(IStorageReadStream astream, int aiVersion);

    public abstract void Write(IStorageWriteStream astream);
  }
}
