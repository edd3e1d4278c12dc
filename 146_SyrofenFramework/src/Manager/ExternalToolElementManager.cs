using System;
using System.Collections;
using System.Globalization;
using System.Xml.Serialization;
using System.IO;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Manager
  {
  /// <summary>
  /// Maintains and persists a list of user-defined external tools.
  /// </summary>
  [XmlRoot("ExternalTools", IsNullable=false)]
  public class ExternalToolElementManager : ElementListManagerBase, IStorageElement, IStorageAtom, INamable, IObjectListManager, IDisconnectedElementManager, IListManager
    {
    #region Constants

    /// <summary>
    /// The external tool element manager settings file
    /// </summary>
    public static readonly string SETTINGS_FILE = "Syrofen.Framework.Application.ExternalToolElementManager.xml";

    #endregion

    #region Construction/Destruction

    public ExternalToolElementManager(bool isEditable) : base(1)
      {
      m_cachedNewLabel = string.Empty;
      m_boolIsEditable = isEditable;
      }

    #endregion

    #region Public Implementation

    /// <summary>
    /// Computes a name that is not currently in use by another element in this manager.
    /// </summary>
    public string CalcNextUntitledName()
      {
      // Builds names such as "External Tool - 1", "External Tool - 2", taking the first number not
      // already used as a label.
      string prefixString = TextManager.Current["hfm.ExternalToolElementManagerNextUntitledExternalToolName", TextManager.Current["ExternalTool"]];
      int count = 1;
      string fullString = prefixString + " - " + count.ToString(CultureInfo.InvariantCulture);
      while (DoesNameExist(fullString))
        {
        fullString = prefixString + " - " + (++count).ToString(CultureInfo.InvariantCulture);
        }
      return fullString;
      }

    /// <summary>
    /// Add New. Create a new element and copy properties from the source element
    /// </summary>
    public int Add(ExternalToolElement element)
      {
      // Assigns a new id and then copies the four properties; the id and manager of the source
      // element are not copied.
      int returnValue = this.Add();
      ExternalToolElement newelInstance = (ExternalToolElement)this.ElementAt(returnValue);
      newelInstance.Copy(element);
      return returnValue;
      }

    /// <summary>
    /// CacheNextElementLabel
    /// </summary>
    public void CacheNextElementLabel(string label)
      {
      m_cachedNewLabel = label;
      }

    /// <summary>
    /// Saves to settings file.
    /// </summary>
    public void Save(string asDirectory, IStorageWriteContext acontext)
      {
      NewSettingsFile(asDirectory).Save(this, acontext);
      }

    /// <summary>
    /// Is this manager writable. If this manager was instantiated from a cache like
    /// folder, and the user cannot write to that folder then this will return false.
    /// </summary>
    public bool IsEditable
      {
      get { return m_boolIsEditable; }
      }

    #endregion
    #region Private Implementation

    /// <summary>
    /// Initializes a new element.
    /// </summary>
    /// <param name="position"></param>
    protected override void InitializeNewElement(int position)
      {
      // A cached label is used once for the next new element and then cleared; otherwise a
      // generated untitled name is used.
      if (m_cachedNewLabel == string.Empty)
        {
        ElementAt(position).Label = CalcNextUntitledName();
        }
      else
        {
        ElementAt(position).Label = m_cachedNewLabel;
        m_cachedNewLabel = string.Empty;
        }
      }

    /// <summary>
    /// Creates a new element of type.
    /// </summary>
    /// <returns>A new element of type.</returns>
    protected override IElementListManagerElement NewElement()
      {
      return new ExternalToolElement(GetNextID(), this);
      }

    /// <summary>
    /// Initializes the supported fields by adding them to SupportedFields().
    /// Only supported IEditFields can be edited through the property editor.
    /// </summary>
    protected override void InitializeSupportedFields()
      {
      SupportedFields().Clear();
      InitializeFieldCollection();
      }

    private bool DoesNameExist(string aName)
      {
      int index = 0;
      bool boolReturn = false;
      int count = Count;
      while (index < count)
        {
        // Comparison is exact and case-sensitive.
        if (ElementAt(index++).Label == aName)
          {
          boolReturn = true;
          break;
          }
        }
      return boolReturn;
      }

    private IAttributeDefinition NewLabelAttributeDefinition()
      {
      return new DisconnectedAttributeDefinition("Label", typeof(string), string.Empty, Syrofen.Support.Units.Unit.None,
          Framework.Support.ChoiceValidaterFactory.Current.None(),
          "Label",
          TextManager.Current["category_general"],
          null,       //can't be translated because the default shows up in the property editor
          CalcNextUntitledName());
      }

    private IAttributeDefinition NewCommandAttributeDefinition()
      {
      return new DisconnectedAttributeDefinition("CommandDisplayString", typeof(string), string.Empty, Syrofen.Support.Units.Unit.None,
          Framework.Support.ChoiceValidaterFactory.Current.None(),
          "CommandDisplayString",
          TextManager.Current["category_general"],
          null,       //can't be translated because the default shows up in the property editor
          0);
      }

    private IAttributeDefinition NewArgumentsAttributeDefinition()
      {
      return new DisconnectedAttributeDefinition("Arguments", typeof(string), string.Empty, Syrofen.Support.Units.Unit.None,
          Framework.Support.ChoiceValidaterFactory.Current.None(),
          "Arguments",
          TextManager.Current["category_general"],
          null,       //can't be translated because the default shows up in the property editor
          0);
      }

    private IAttributeDefinition NewInitialDirectoryAttributeDefinition()
      {
      return new DisconnectedAttributeDefinition("InitialDirectory", typeof(string), string.Empty, Syrofen.Support.Units.Unit.None,
          Framework.Support.ChoiceValidaterFactory.Current.None(),
          "InitialDirectory",
          TextManager.Current["category_general"],
          null,       //can't be translated because the default shows up in the property editor
          0);
      }

    private void InitializeFieldCollection()
      {
      m_fieldCollection = new FieldCollection();

      m_fieldCollection.Add(new ObjectListAttributeModel(NewLabelAttributeDefinition(), this, "Label"));
      m_fieldCollection.Add(new ObjectListAttributeModel(NewCommandAttributeDefinition(), this, "CommandDisplayString"));
      m_fieldCollection.Add(new ObjectListAttributeModel(NewArgumentsAttributeDefinition(), this, "Arguments"));
      m_fieldCollection.Add(new ObjectListAttributeModel(NewInitialDirectoryAttributeDefinition(), this, "InitialDirectory"));

      m_supportedFields = m_fieldCollection;
      }

    #endregion

    #region Static Functions

    /// <summary>
    /// Returns an instance of this class from XML in the directory
    /// </summary>
    /// <returns></returns>
    public static ExternalToolElementManager FromDirectory(string asDirectory)
      {
      // The settings file decides editability while creating the manager; see
      // ExternalToolsManagerSettingsFile.
      return (ExternalToolElementManager)NewSettingsFile(asDirectory).Instantiate(new object[1]);
      }

    private static ExternalToolsManagerSettingsFile NewSettingsFile(string asDirectory)
      {
      return new ExternalToolsManagerSettingsFile("ExternalToolElementManager", SettingsPath(asDirectory));
      }

    /// <summary>
    /// Saves settings as xml serialization
    /// </summary>
    private void SaveXmlSerialization(string asDirectory)
      {
      TextWriter sw = null;
      try
        {
        XmlSerializer xmls = new XmlSerializer(this.GetType());
        sw = new StreamWriter(SettingsPath(asDirectory));
        xmls.Serialize(sw, this);
        }
      catch (Exception e)
        {
        Syrofen.Support.Library.TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "Save", e, e.InnerException != null ? e.InnerException.Message : string.Empty);
        }
      finally
        {
        if (sw != null)
          {
          sw.Close();
          }
        }
      }

    /// <summary>
    /// Gets the settings path.
    /// </summary>
    /// <returns>The settings path.</returns>
    private static string SettingsPath(string asDirectory)
      {
      // A null directory leaves the bare file name, which resolves against the process working
      // folder.
      return asDirectory != null ? Path.Combine(asDirectory, SETTINGS_FILE) : SETTINGS_FILE;
      }

    #endregion

    #region IObjectListManager Members

    /// <summary>
    /// Returns a list containing all elements managed by this
    /// manager. Do not modify this list directly.
    /// </summary>
    IList IObjectListManager.Elements()
      {
      return Elements();
      }

    #endregion

    #region IDisconnectedElementManager Members

    /// <summary>
    /// Adds a new element with the specified constructor arguments.
    /// Returns the newly added element.
    /// </summary>
    object IDisconnectedElementManager.Add(object[] aarrayArgs)
      {
      int index = Add();
      ExternalToolElement elementRet = (ExternalToolElement)ElementAt(index);
      return elementRet;
      }

    /// <summary>
    /// Commit
    /// </summary>
    public int Commit()
      {
      return 0;
      }

    /// <summary>
    /// The type (interface or concrete class) of all the elements managed by this manager.
    /// Can be used to create new instances of elements (if their constructors are public).
    /// </summary>
    public Type ElementType
      {
      get { return typeof(ExternalToolElement); }
      }

    #endregion

  #region IListManager Members

  int Syrofen.Support.Support.IListManager.Count
    {
    get { return Count; }
    }
  void Syrofen.Support.Support.IListManager.Delete(int id)
    {
    Delete(id);
    }
  FieldCollection Syrofen.Support.Support.IListManager.SupportedFields()
    {
    // Builds the field list on first request if it has not been built yet.
    if (m_fieldCollection == null)
      InitializeFieldCollection();
    return m_fieldCollection;
    }
  int Syrofen.Support.Support.IListManager.Add()
    {
    return Add();
    }


    #endregion

    #region IStorage Members

    /// <summary>
    /// Gets the storage ID.
    /// </summary>
    /// <value>The storage ID.</value>
    public virtual int Id
      {
      // Fixed storage id and version; stored files depend on these values.
      get { return 23; }
      }

    /// <summary>
    /// Gets if lazy read has been performed.
    /// </summary>
    /// <value>If lazy read has been performed.</value>
    public bool LazyRead
      {
      get { return false; }
      }

    /// <summary>
    /// Gets the storage name.
    /// </summary>
    /// <value>The storage name.</value>
    public string Name
      {
      get { return "ExternalToolElementManager"; }
      }

    /// <summary>
    /// Gets the storage version.
    /// </summary>
    /// <value>The storage version.</value>
    public int Version
      {
      get { return 1; }
      }

    /// <summary>
    /// Executes post read functionality.
    /// </summary>
    public void PostRead()
      {
      // Nothing
      }

    /// <summary>
    /// Reads from the stream.
    /// </summary>
    /// <param name="astream">The astream.</param>
    /// <param name="aiVersion">The ai version.</param>
    public void Read(IStorageReadStream astream, int aiVersion)
      {
      // Reading replaces all existing elements.
      Elements().Clear();
      IStorageXmlReadStream sxrs = (IStorageXmlReadStream)astream;
      sxrs.NextContentNode();
      int limComponents = -1;
      // The manager node may be the first or the second content node; if neither, the count is
      // taken as zero and no elements are read.
      if (sxrs.Name != "ExternalToolElementManager")
        {
        sxrs.NextContentNode();
        if (sxrs.Name != "ExternalToolElementManager")
          {
          limComponents = 0;
          }
        else
          {
          limComponents = -1;
          }

        }
      if (limComponents != 0)
        {
        // The count attribute sets how many element nodes must follow; any node that is not an
        // ExternalToolElement aborts the read with a StorageException.
        limComponents = astream.ReadIntAttribute("CountOfExternalToolElements");
        }
      for (int index = 0; index < limComponents; index++)
        {
        // Add assumes the list was emptied above, so the new element sits at position index.
        this.Add();
        sxrs.NextContentNode();
        if (sxrs.Name != "ExternalToolElement")
          {
          throw new StorageException("Expecting: ExternalToolElement");
          }
        ((ExternalToolElement)ElementAt(index)).ReadElement(astream, aiVersion);
        }
      }

    /// <summary>
    /// Writes to the stream.
    /// </summary>
    /// <param name="astream">The astream.</param>
    public void Write(IStorageWriteStream astream)
      {
      IStorageXmlWriteStream sxws = (IStorageXmlWriteStream)astream;

      sxws.WriteStartElement("ExternalToolElementManager");
      // The count is written before the elements so that Read knows how many nodes to expect.
      sxws.WriteAttribute("CountOfExternalToolElements", this.Count);
      foreach (IElementListManagerElement element in this.Elements())
        {
        ExternalToolElement ocbe = (ExternalToolElement)element;
        sxws.WriteStartElement("ExternalToolElement");
        ocbe.WriteElement(astream);
        sxws.WriteEndElement();
        }

      sxws.WriteEndElement();
      }

    #endregion

    #region Fields
    private string m_cachedNewLabel;
    private FieldCollection m_fieldCollection;
    private bool m_boolIsEditable = true;
    #endregion
    }
  }
