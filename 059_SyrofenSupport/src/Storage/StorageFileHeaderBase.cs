using System;
using System.Globalization;

using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
{
  /// <summary>
  /// Base class for the persisted header of a storage file.
  /// </summary>
  public abstract class StorageFileHeaderBase : IStorageFileHeader, ILabeled, IStorageAtom, INamable
  {
    /// <summary>
    /// Sentinel for a header that no write context has ever stamped.
    /// </summary>
    private static readonly int NO_PRODUCT = -1;

    protected int m_intVersion;
    protected Guid m_guid;
    protected int m_intProductCreated = NO_PRODUCT;
    protected int m_intProductLastModified = NO_PRODUCT;
    protected Version m_versionProductCreated;
    protected Version m_versionProductLastModified;
    protected string m_stringLabel = string.Empty;
    protected string m_stringRegistrationNumberLastModified = string.Empty;
    protected uint m_uintTotalNumberOfOpens;

    /// <summary>
    /// A new header gets a fresh Guid; Read overwrites it with the stored one.
    /// </summary>
    public StorageFileHeaderBase(string asLabel)
    {
      m_intVersion = CurrentFileVersion;
      m_guid = Guid.NewGuid();
      m_stringLabel = asLabel;
    }
    #region Class Properties

    /// <summary>
    /// The version of the header's persisted format and content 
    /// </summary>
    public int Version
    {
      get
      {
        return m_intVersion;
      }
    }

    /// <summary>
    /// The unique identification number of the storage file.
    /// </summary>
    public Guid Id
    {
      get
      {
        return m_guid;
      }
    }

    /// <summary>
    /// An optional name for the storage file supplied by the client.
    /// </summary>
    public string Label
    {
      get
      {
        return m_stringLabel;
      }
    }

    /// <summary>
    /// The key of the application used to create the storage file.
    /// </summary>
    public int ProductCreated
    {
      get
      {
        return m_intProductCreated;
      }
    }

    /// <summary>
    /// The key of the last application used to modify the storage file.
    /// </summary>
    public int ProductLastModified
    {
      get
      {
        return m_intProductLastModified;
      }
    }

    /// <summary>
    /// The version of the application used to create the storage file.
    /// </summary>
    public Version ProductVersionCreated
    {
      get
      {
        return m_versionProductCreated;
      }
    }

    /// <summary>
    /// The version of the last application used to modify the storage file.
    /// </summary>
    public Version ProductVersionLastModified
    {
      get
      {
        return m_versionProductLastModified;
      }
    }

    /// <summary>
    /// The registration number of the last application used to modify
    /// the storage file.
    /// </summary>
    public string RegistrationNumberLastModified
    {
      get
      {
        return m_stringRegistrationNumberLastModified;
      }
    }

    public uint TotalNumberOfOpens
    {
      get
      {
        return m_uintTotalNumberOfOpens;
      }
      set
      {
        m_uintTotalNumberOfOpens = value;
      }
    }

    #endregion Class Properties
    #region Class Methods

    // methods:IStorageFileHeader

    public void UpdateFrom(IStorageWriteContext acontext)
    {
      AssertReadableVersion(acontext.Version);
      m_intProductLastModified = acontext.Product;
      m_versionProductLastModified = acontext.Version;
      m_stringRegistrationNumberLastModified = acontext.RegistrationNumber;
      // Creator fields are set only on the first update, so later saves keep the original creator
      // and change only the last-modified fields.
      if (m_intProductCreated == NO_PRODUCT)
      {
        m_intProductCreated = acontext.Product;
        m_versionProductCreated = acontext.Version;
      }
    }

    #endregion Class Methods
    #region Abstract Methods

    /// <summary>
    /// The Name of the header element as it appears in the XML format.
    /// </summary>
    /// <remarks>
    /// Required for XML format only.  Maps to XML tag names.
    /// </remarks>
    public abstract string Name {get;}

    /// <summary>
    /// Populates the values of the header from a persisted stream.
    /// </summary>
    public abstract void Read(IStorageReadStream astream, int aiVersion);

    /// <summary>
    /// Persists the header to a stream.
    /// </summary>
    public abstract void Write(IStorageWriteStream astream);

    /// <summary>
    /// The version of the header format as implemented by the client code.
    /// </summary>
    protected abstract int CurrentFileVersion { get; }

    /// <summary>
    /// Throws if the current client would be unable to read the file.
    /// </summary>
    public virtual void Validate()
    {
      // Files from a newer format than this code knows are refused; older or equal ones pass.
      if (Version > CurrentFileVersion)
      {
        throw new StorageException(TextManager.Current["hssUnableReadVersion", 
          Version.ToString(CultureInfo.InvariantCulture)]);
      }
    }

    private void AssertReadableVersion(Version aversion)
    {
    }

    #endregion Abstract Methods
  }
}
