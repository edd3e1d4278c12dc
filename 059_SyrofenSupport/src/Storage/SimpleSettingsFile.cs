using System.IO;

namespace Syrofen.Support.Storage
{
  /// <summary>
  /// An XML settings file that holds one storage element: a subclass says which element to make,
  /// Instantiate makes it and reads the file into it where the file exists, Save writes it.
  /// </summary>
  public abstract class SimpleSettingsFile : XmlStorageFileBase
  {
    public SimpleSettingsFile(string asLabel, string astringFullPath)
      : base(asLabel, astringFullPath)
    {
    }

    /// <summary>
    /// The element that the file is read into; the arguments are those given to Instantiate.
    /// </summary>
    protected abstract IStorageElement NewStorageElement(object[] aarrayArg);

    /// <summary>
    /// Called with the element once it has been read, before Instantiate returns it.
    /// </summary>
    protected virtual void ActivateStorageElement(IStorageElement aelement)
    {
    }

    /// <summary>
    /// A new element, read from the file when there is one, else with its default values.
    /// </summary>
    public IStorageElement Instantiate(params object[] aarrayArg)
    {
      IStorageElement element = NewStorageElement(aarrayArg);
      if (File.Exists(FullPath))
      {
        try
        {
          IStorageManager manager = new StorageManagerBase(this);
          manager.Register(element);
          manager.Read();
        }
        finally
        {
          if (IsOpen)
          {
            Close();
          }
        }
      }
      ActivateStorageElement(element);
      return element;
    }

    public bool Save(IStorageElement aelement, IStorageWriteContext acontext)
    {
      try
      {
        IStorageManager manager = new StorageManagerBase(this);
        manager.Register(aelement);
        manager.Write(acontext);
      }
      finally
      {
        if (IsOpen)
        {
          Close();
        }
      }
      return true;
    }
  }
}
