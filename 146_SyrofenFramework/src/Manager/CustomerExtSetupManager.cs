/*
 * Keeps a list of external setup elements and stores them as XML. Write puts a Count attribute on
 * the current node, then writes one wrapping child per element, inside which the element writes
 * its own node. Read takes Count, appends that many new elements through Add and NewElement, and
 * has each one read itself from the stream. Read appends after any elements already present rather
 * than replacing them.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
  public class CustomerExtSetupManager : 
    ElementListManagerBase,IStorageElement
  {
    /// <summary>
    /// Starts with a capacity of 1.
    /// </summary>
    public CustomerExtSetupManager() : this(1)
    {
    }

    public CustomerExtSetupManager(int capacity) : base(capacity)
    {
    }

    #region IStorageElement Members

    public void Read(IStorageReadStream astream,int aiVersion)
    {
      IStorageXmlReadStream streamxml=(IStorageXmlReadStream)astream;

      // An empty element carries no Count and no children, so returning leaves the list unchanged.
      if(streamxml.IsEmptyElement)
      {
        return;
      }

      int count=streamxml.ReadIntAttribute("Count");

      for(int i = 0; i < count; i++)
      {
        Add();

        // The element just added is the last one, after any existing entries.
        CustomerExtSetupElement element=(CustomerExtSetupElement)ElementAt(Count-1);
        streamxml.NextContentNode();

        // The node must be named after the element's Name; any other node aborts the read with
        // StorageException, leaving the already added element in the list.
        if(streamxml.Name!=element.Name)
        {
          throw new StorageException("Expecting "+element.Name);
        }

        element.Read(astream,aiVersion);

        streamxml.NextContentNode();
      }
    }

    public void Write(IStorageWriteStream astream)
    {
      IStorageXmlWriteStream streamxml=(IStorageXmlWriteStream)astream;

      streamxml.WriteAttribute("Count",Count);

      for(int i = 0; i < Count; i++)
      {
        CustomerExtSetupElement element=(CustomerExtSetupElement)ElementAt(i);

        streamxml.WriteStartElement(element.Name);
        element.Write(astream);
        streamxml.WriteEndElement();
      }
    }

    public void PostRead()
    {
    }

    public int Id
    {
      get {return 0;}
    }

    public bool LazyRead
    {
      get
      {
        return false;
      }
    }

    public int Version
    {
      get {return 1;}
    }

    public string Name
    {
      get {return "CustomerExtSetupManager";}
    }
    #endregion

    protected override void InitializeSupportedFields()
    {
      //None yet.
    }

    protected override IElementListManagerElement NewElement()
    {
      // Each new element takes its id from GetNextID, with this manager as its owner.
      return new CustomerExtSetupElement(GetNextID(),this);
    }

    protected override void InitializeNewElement(int position)
    {
    }
  }
}
