using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
{
  /// <summary>
  /// Element reader and writer base.
  /// </summary>
  public abstract class StorageReaderWriter : InstanceStorageElementBase
  {
    private IStorageManager m_istoragemanager;

    /// <summary>
    /// No manager is created here, so Close does nothing for this instance.
    /// </summary>
    public StorageReaderWriter(int aiId)
      : base(aiId)
    {
      
    }

    /// <summary>
    /// Storage manager from file.
    /// </summary>
    public StorageReaderWriter(IStorageFile astoragefile)
    {
      // The lack of fault checking present here will have to do until 
      // we get an exception based storage model in place.
      m_istoragemanager = new StorageManagerBase(astoragefile);
    }

    /// <summary>
    /// Based on any old manager.
    /// </summary>
    /// <param name="amanager"></param>
    public StorageReaderWriter(IStorageManager amanager)
    {
      // Close on this object closes the supplied manager too.
      m_istoragemanager = amanager;
    }

    /// <summary>
    /// If we are going to lazily read the element, then we need to 
    /// keep the manager open. The user will be calling the post read
    /// logic afterwards to handle the termination of the manager.
    /// </summary>
    /// <returns></returns>
    public override bool LazyRead
    {
      // Always lazy, so ReadRandomUsing skips these elements and the manager stays open until
      // Close is called.
      get { return true; }
    }

    /// <summary>
    /// Close the Storage Manager if has one. This will only happen in the
    /// case of lazy reads of element. (but in that case we must guarantee this 
    /// at the end of the unit of work (i.e. save)).
    /// </summary>
    public void Close()
    {
      // Clearing the field after closing means a second Close does nothing.
      if (m_istoragemanager != null)
      {
        StorageManager.Close();
        m_istoragemanager = null;
      }
    }

    /// <summary>
    /// A post read operation on the element---most of the time there will
    /// be nothing to do.
    /// </summary>
    public override void PostRead()
    {
    }

    protected IStorageManager StorageManager
    {
      get { return m_istoragemanager; }
    }
  }
}
