using System;
using System.Collections.Generic;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
  /// <summary>
  /// This is a template class for managers that need to store ribbon info.
  /// </summary>
  public abstract class RibbonCustomizationManagerBase: ElementListManagerBase, IObjectListManager, IDisconnectedElementManager, IStorageElement
  {
    #region "Fields"

    IList<INamable> m_defaultElements;

    #endregion "Fields"

    #region "Abstract Properties"

    public abstract Type ElementType { get; }

    #endregion "Abstract Properties"

    #region "Abstract Methods"

    public abstract object Add(object[] arguments);

    #endregion

    #region "Constructors"

    public RibbonCustomizationManagerBase(int storageElementId, string managerName, int managerVersion, string elementLabel, string elementCountLabel, int capacity)
            : base(capacity)
    {
      this.Id = storageElementId;         
      this.ManagerName = managerName;
      this.ManagerVersion = managerVersion;
      this.ElementLabel = elementLabel;
      this.ElementCountLabel = elementCountLabel;
      this.InitialCapacity = capacity;
    }

    #endregion "Constructors"

    #region "Properties"

    protected string ManagerName { get; set; }
    protected int ManagerVersion { get; set; }
    protected IList<INamable> DefaultElements
    {
      get
      {
        // Created on first use with the capacity passed to the constructor, so subclasses never
        // see a null list.
        if (m_defaultElements == null) {
          m_defaultElements = new List<INamable>(InitialCapacity);
        }

        return m_defaultElements;
      }
    }

    private string ElementLabel { get; set; }
    private string ElementCountLabel { get; set; }
    private int InitialCapacity { get; set; }

    #endregion "Properties"

    #region "Public Methods"

    /// <summary>Calls base.Elements().</summary>
    System.Collections.IList IObjectListManager.Elements()
    {
      return base.Elements();
    }

    #endregion "Public Methods"

    #region "IDisconnectedElementManager Members"

    /// <summary>
    /// The id under which this Manager will be written to or read from a station.
    /// </summary>
    /// <value>The id.</value>
    public Int32 Id { get; private set; }

    /// <summary>
    /// Indicates whether deserialization of child elements can be completed before all parent 
    /// objects are fully loaded.
    /// </summary>
    /// <value>The lazy read.</value>
    public Boolean LazyRead
    {
      // Elements are always read in full when the manager is read, never deferred.
      get { return false; }
    }

    /// <summary>
    /// The name under which this Manager will be written to or read from a station.
    /// </summary>
    /// <value>The name.</value>
    public String Name
    {
      get { return ManagerName; }
    }

    /// <summary>
    /// The version under which this Manager will be written to or read from a station.
    /// </summary>
    /// <value>The version.</value>
    public Int32 Version
    {
      get { return ManagerVersion; }
    }

    /// <summary>Commits until all children root element managers are committed.</summary>
    /// <returns>the number of children root element managers dirty at the time the method was 
    /// called.</returns>
    public Int32 Commit()
    {
      // No children are tracked, so nothing is ever reported as dirty.
      return 0;
    }

    /// <summary>This method has a default implementation that does nothing.</summary>
    public virtual void PostRead()
    {
    }

    /// <summary>Writes the specified storage write stream in XML format for version 10.</summary>
    /// <param name="stream">The storage write stream.</param>
    public virtual void Write(IStorageWriteStream stream)
    {
      // Any stream that is not an IStorageXmlWriteStream gives null here, and the first write call
      // then throws.
      IStorageXmlWriteStream xmlStream = stream as IStorageXmlWriteStream;

      // Start Manager
      xmlStream.WriteStartElement(ManagerName);
      // The count written here is what GetNumberOfElementsToRead later reads back through
      // ReadIntAttribute, so ElementCountLabel must stay the same between writing and reading.
      xmlStream.WriteAttribute(ElementCountLabel, Convert.ToInt32(Count));

      // Each element must implement IStorageAtom or the cast throws partway through writing, after
      // the manager start node has already been written.
      foreach (var element in base.Elements()) {
        IStorageAtom storageAtom = (IStorageAtom)element;

        // Start Ribbon
        xmlStream.WriteStartElement(ElementLabel);

        // Write Element
        storageAtom.Write(stream);

        // End Ribbon
        xmlStream.WriteEndElement(); 
      }

      xmlStream.WriteEndElement();
    }

    /// <summary>Reads the specified storage read stream in XML format for version 10.</summary>
    /// <param name="stream">The storage read stream.</param>
    /// <param name="version">The 2D version in the stream according to the file version.</param>
    public virtual void Read(IStorageReadStream stream, Int32 version)
    {
      // Existing elements are dropped before reading, so a failed read never leaves a mix of old
      // and partly read elements; the catch below refills from the cached defaults.
      base.Elements().Clear();

      try {
        IStorageXmlReadStream readStream = GetStorageXmlReadStream(stream);
        // A stream without the manager node throws here, so the catch below resets to defaults; a
        // stored count of 0 skips the loop and leaves the manager empty.
        int numberOfElementsToRead = GetNumberOfElementsToRead(readStream);

        for (int i = 0; i < numberOfElementsToRead; i++) {
          // Add() must run before the atom is fetched, because GetNextStorageAtom(i) reads the
          // element just appended at index i; any exception here, including a missing element
          // node, falls through to the defaults.
          Add();
          CheckNextContentNode(readStream);
          IStorageAtom storageAtom = GetNextStorageAtom(i);
          storageAtom.Read(stream, version);
        }
      } catch {
        // Our previously saved settings could not be loaded for whatever reason. Default to 
        // original settings.
        DoResetToDefaults();
      }
    }

    #endregion "IDisconnectedElementManager Members"

    #region "Public Methods"

    /// <summary>Resets the manager object to its defaults.</summary>
    public void ResetToDefaults()
    {
      BeforeResetToDefaults();
      DoResetToDefaults();
    }

    /// <summary>
    /// Call this once the elements hold the default layout; DoResetToDefaults clones from this
    /// list, and if it is empty a reset leaves the manager with no elements.
    /// </summary>
    public void CacheDefaultElements()
    {
      DefaultElements.Clear();

      foreach (var element in base.Elements()) {
        INamable namable = (INamable)element;
        DefaultElements.Add(namable);
      }
    }

    #endregion "Public Methods"

    #region "Protected Methods"

    /// <summary>
    /// This method can be override to do anything before restoring original settings.
    /// </summary>
    protected virtual void BeforeResetToDefaults()
    {
    }

    protected IStorageXmlReadStream GetStorageXmlReadStream(IStorageReadStream stream)
    {
      IStorageXmlReadStream readStream = stream as IStorageXmlReadStream;

      // The check runs on the original stream instead of the cast result; a failed cast gives null
      // and this throws.
      if (!(stream is IStorageXmlReadStream)) {
        throw new StorageException("Expected IStorageXmlReadStream in RibbonCustomizationManagerBase::Read()");
      }

      return readStream;
    }

    #endregion "Protected Methods"
    
    #region "Private Methods"

    /// <summary>
    /// Resets to default settings without optional elements.
    /// </summary>
    private void DoResetToDefaults()
    {
      // Defaults are added back through each element's AddClone, so the cached default instances
      // are never placed in the list themselves.
      base.Elements().Clear();

      foreach (var element in DefaultElements) {
        ((ICloneableElement)element).AddClone();
      }
    }

    private IStorageAtom GetNextStorageAtom(int index)
    {
      IStorageAtom storageAtom = ElementAt(index) as IStorageAtom;

      if (storageAtom == null) {
        throw new StorageException("Element must implement IStorageAtom in RibbonCustomizationManagerBase::Read()");
      }

      return storageAtom;
    }

    private int GetNumberOfElementsToRead(IStorageXmlReadStream readStream)
    {
      // Note: We cannot use ReadNumberOfObjects() because it uses ReadInt()
      //       to read the integer instead of ReadIntAttribute() and so it
      //       does not advance the read node. It was written with
      //       non-self-describing streams in mind in that the underlying
      //       count is expected to be written in a non-self-describing node.
      //       This Read needs to handle a stream with buttons and menu tools
      //       in the way our XML streams are designed to do: as low-level
      //       self-describing nodes.
      //       Poor Man's Version of Read ... Length is not used.
      readStream.NextContentNode();

      // There can be some content before the manager start node. Without this code, the very first bit
      // of content -- a start node -- would be ignored and the number of elements to read would not 
      // be found.

      // ... unless we are reading the old style format without a manager name and element count. 
      //     If we can't find both of those then default elements.
      int numberOfElementsToRead = -1;

      // The manager node may come one content node later, because some content can precede it. If
      // it is not found after two steps, the stream is treated as the old format, which has no
      // count, and an exception is thrown so the caller restores the defaults.
      if (readStream.Name != ManagerName) {
        readStream.NextContentNode();

        if (readStream.Name != ManagerName) {
          throw new StorageException("Expected node " + ManagerName + " in RibbonCustomizationManagerBase::GetNumberOfElementsToRead()");
        } else {
          // This keeps -1 as the marker that the manager node was found and its count attribute
          // must be read.
          numberOfElementsToRead = -1;
        }
      }

      if (numberOfElementsToRead == -1) {
        numberOfElementsToRead = readStream.ReadIntAttribute(ElementCountLabel);
      }

      return numberOfElementsToRead;
    }

    private void CheckNextContentNode(IStorageXmlReadStream readStream)
    {
      readStream.NextContentNode();

      if (readStream.Name != ElementLabel) {
        throw new StorageException("Expected node " + ElementLabel + " in RibbonCustomizationManagerBase::CheckNextContentNode()");
      }
    }
    #endregion "Private Methods"
  }
}
