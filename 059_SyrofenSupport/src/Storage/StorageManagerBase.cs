#region Using directives

using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.User;

#endregion // Using directives

namespace Syrofen.Support.Storage
{
	/// <summary>
	/// Helps an 'Enterprise' object read/write itself and any contained
	/// storage elements.
	/// </summary>
	public class StorageManagerBase : IStorageManager
  {
    #region private Class Data Members

    Hashtable m_hashtable;
    IStorageFile m_istoragefile;
    object m_objectLazyRequested;
    IProgressIndicator m_progressIndicator;

    #endregion

    #region Class Constructors

    public StorageManagerBase(IStorageFile astoragefile)
      : this(astoragefile, -1)
    {
      return;
    }

    /// <summary>
    /// A manager for reading or writing the file; which one follows from the call made (Read or
    /// Write), so the context asks for nothing more.
    /// </summary>
    public StorageManagerBase(IStorageFile astoragefile, OperationContext acontext)
      : this(astoragefile, -1)
    {
    }

    public StorageManagerBase(IStorageFile astoragefile, int acapacity)
    {
      // Any capacity of zero or less uses the Hashtable default.
      m_hashtable = (acapacity > 0) ? new Hashtable(acapacity) : new Hashtable();
      m_istoragefile = astoragefile;
    }

    #endregion // Class Constructors
    #region Class Properties

    public int Count
    {
      get
      {
        return ElementMap.Count;
      }
    }

    /// <summary>
    /// Gets and sets a class that allows the user to monitor the progress of the read/write storage process.
    /// </summary>
    /// <remarks>
    /// Use this property to set a <see cref="T:Syrofen.Support.User.IProgressIndicator"/> 
    /// instance that will be used to monitor the save process.  
    /// If progress monitoring is not required, leave the property set to null.
    /// </remarks>
    public IProgressIndicator ProgressIndicator
    {
      get
      {
        return m_progressIndicator;
      }
      set
      {
        m_progressIndicator = value;
      }
    }

    #endregion Class Properties
    #region Class Methods

    // methods:IStorageManager
    public void Close()
    {
      StorageFile.Close();
    }

    public void Register(IStorageElement aelement)
    {
      // Registering the same instance twice is allowed; a different element under a used Id
      // throws.
      if (ElementMap.Contains(aelement.Id) && ElementMap[aelement.Id] != aelement)
      {
        throw new StorageException(TextManager.Current["hssDuplicateIds", aelement.Id.ToString(), aelement.Name]);
      }
      ElementMap[aelement.Id] = aelement;
      // Registered elements change, so any cached lazy-read answer is stale.
      InvalidateLazyRequested();
    }

    public void Unregister(IStorageElement aelement)
    {
      ElementMap.Remove(aelement.Id);
      InvalidateLazyRequested();
    }

    public void Read(IStorageElement aelement)
    {
      // Opens lazily so elements can be read one at a time after Read() left the file open.
      if (!StorageFile.IsOpen)
      {
        StorageFile.OpenRead();
      }
      StorageFile.Read(aelement);
    }

    /// <summary>
    /// Ensures the file is open then read from it.
    /// </summary>
    /// <remarks><para>
    /// If lazy-read requests are pending for an element, the file is kept
    /// open, otherwise it is closed once read.
    /// </para></remarks>
    public void Read()
    {
      if (StorageFile.IsOpen)
      {
        throw new StorageException(TextManager.Current["hssReadOpen"]);
      }

      bool bRead = false;
      try
      {
        StorageFile.OpenRead();
        StorageFile.ReadUsing(ElementMap);
        bRead = true;
      }
      finally
      {
        // After a successful read, keep the file open for subsequent lazy-read requests 'Read(IStorageElement)'.
        if (!bRead || !LazyRequested)
        {
          StorageFile.Close();
        }
      }

      // Give elements a chance to construct/validate themselves.
      foreach (IStorageElement storageelement in Elements)
      {
        storageelement.PostRead();
      }
    }

    /// <summary>
    /// Ensures the file is open then writes to it.
    /// </summary>
    /// <remarks><para>
    /// An exception is thrown if the file is still open.
    /// </para></remarks>
    public void Write(IStorageWriteContext acontext)
    {
      if (StorageFile.IsOpen)
      {
        throw new StorageException(TextManager.Current["hssWriteOpen"]);
      }

      StorageFile.OpenWrite(acontext);
      try
      {
        // Elements are written in ascending Id order, which the sequential XML reader depends on;
        // Ids must be ints for the cast below.
        ArrayList arraylist = new ArrayList(ElementMap.Keys);
        arraylist.Sort();
        if (ProgressIndicator != null)
        {
          ProgressIndicator.AddTask(TextManager.Current["hssWritingElements"]);
          ProgressIndicator.IncrementTask();
          ProgressIndicator.BeginTask(arraylist.Count);
        }
        foreach (int iId in arraylist)
        {
          StorageFile.Write((IStorageElement)ElementMap[iId]);
          if (ProgressIndicator != null)
          {
            ProgressIndicator.IncrementStep();
            if (ProgressIndicator.IsAborted)
            {
              // Aborting still runs the finally block, so the file is closed with the elements
              // written so far.
              return;
            }
          }
        }
      }
      finally
      {
        StorageFile.Close();
        if (ProgressIndicator != null)
        {
          ProgressIndicator.EndTask();
        }
      }
    }

    #endregion Class Methods
    #region Class Methods (helpers)

    private IDictionary ElementMap
    {
      get
      {
        return m_hashtable;
      }
    }

    private ICollection Elements
    {
      get
      {
        return ElementMap.Values;
      }
    }

    /// <summary>
    /// Drops the cached value of LazyRequested.
    /// </summary>
    /// <remarks>
    /// Call when client adds/removes elements or changes what elements 
    /// are requesting lazy reads.
    /// </remarks>
    private void InvalidateLazyRequested()
    {
      m_objectLazyRequested = null;
    }

    /// <summary>
    /// Determines if any elements are requesting lazy reads.
    /// </summary>
    private bool LazyRequested
    {
      get
      {
        if (m_objectLazyRequested == null)
        {
          m_objectLazyRequested = false;
          foreach (IStorageElement storageelement in Elements)
          {
            if (storageelement.LazyRead)
            {
              m_objectLazyRequested = true;
              break;
            }
          }
        }
        return (bool) m_objectLazyRequested;
      }
    }

    private IStorageFile StorageFile
    {
      get
      {
        return m_istoragefile;
      }
    }
    #endregion // Class Methods (helpers)
  }
}
