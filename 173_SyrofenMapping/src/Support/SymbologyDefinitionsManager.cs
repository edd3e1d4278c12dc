/*
 * Keeps the project's ordered list of symbology definitions, tracks which one is active, and saves
 * or loads them as one XML element with a child element per definition. The constructor adds a
 * default definition labeled from the text resources and marks it active. New entries come from
 * NewElement, which generates the next ID when given no arguments, and m_lastId follows the
 * highest ID seen so that generated IDs keep rising. Changing the active ID raises a notification
 * wrapped in a feature-update bracket unless events are suppressed, as they are during Read.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Application;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Mapping.Support
{
  public class SymbologyDefinitionsManager : ObjectListManagerBase, IStorageAtom, INamable
  {
    #region Fields

    /// <summary>
    /// The selection set of a symbology definition that shows every element of its type.
    /// </summary>
    public const int InvalidSelectionSetID = -1;

    private IMappingApplicationModel m_mappingApplicationModel;
    private IMappingProject m_mappingProject;

    private FieldCollection m_fields;
    /// <summary>
    /// Holds the highest ID handed out or seen. GetNextID pre-increments it, so with 3 stored the
    /// next generated ID is 4.
    /// </summary>
    private int m_lastId;
    /// <summary>
    /// Holds 0 when no definition is active; Read falls back to 0 only when the file has neither an
    /// active ID nor any definitions.
    /// </summary>
    private int m_activeSymbologyDefinitionId;

    #endregion

    #region Constructors

    /// <summary>
    /// Without a model and a project, active-ID changes still update state but raise no
    /// notification, because OnActiveSymbologyDefinitionIDChanged needs both.
    /// </summary>
    public SymbologyDefinitionsManager()
      : this(null, null)
    {
    }

    public SymbologyDefinitionsManager(IMappingApplicationModel mappingApplicationModel, IMappingProject mappingProject)
    {
      m_mappingApplicationModel = mappingApplicationModel;
      m_mappingProject = mappingProject;
      InitializeWithDefaultSymbologyDefinition();
    }

    #endregion

    #region Properties

    public string Name
    {
      get { return "SymbologyDefinitionsManager"; }
    }

    public override Type ElementType
    {
      get { return typeof(SymbologyDefinition); }
    }

    public int ActiveSymbologyDefinitionID
    {
      get { return m_activeSymbologyDefinitionId; }
      private set { m_activeSymbologyDefinitionId = value; }
    }

    #endregion

    #region IStorageAtom Implementation

    /// <summary>
    /// Expects the stream to sit just before the manager element or one node earlier; the name
    /// check skips one extra node to reach it.
    /// </summary>
    public void Read(IStorageReadStream stream, int version)
    {
      IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)stream;

      int lastId = 0;

      xmlStream.NextContentNode();
      if (xmlStream.Name != "SymbologyDefinitionsManager")
      {
        xmlStream.NextContentNode();
      }

      int activeSymbologyDefinitionId = xmlStream.ReadIntAttribute("ActiveSymbologyDefinitionID", 0);

      int count = xmlStream.ReadIntAttribute("Count", 0);

      // Existing definitions, including the default one from the constructor, are cleared only
      // when the file holds some; with a Count of 0 the default definition stays.
      if (count > 0)
      {
        Elements().Clear();
      }

      for (int i = 0; i < count; i++)
      {
        xmlStream.NextContentNode();
        // Adding with an empty array takes NewElement's zero-argument branch, which assigns a
        // generated ID before Read loads the stored data into the new entry.
        var symbologyDefinition = (SymbologyDefinition)Add(new object[0]);
        symbologyDefinition.Read(stream, version);
        // Tracks the largest ID read so that m_lastId can be set to it afterwards; for example,
        // stored IDs 2, 5 and 3 leave lastId at 5.
        lastId = Math.Max(lastId, symbologyDefinition.ID);
      }

      if (count > 0)
      {
        // Steps past the list's closing node, which is only present when children were read.
        xmlStream.NextContentNode(); // end of list
      }

      // Events are suppressed so that loading notifies no listeners. A stored active ID is used as
      // it is, without a lookup in the loaded list; otherwise the first loaded definition becomes
      // active.
      if (activeSymbologyDefinitionId > 0)
      {
        SetActiveSymbologyDefinitionID(activeSymbologyDefinitionId, true);
      }
      else if (count > 0)
      {
        SetActiveSymbologyDefinitionID(((SymbologyDefinition)Elements()[0]).ID, true);
      }
      else
      {
        SetActiveSymbologyDefinitionID(0, true);
      }

      // Sets m_lastId to the highest stored ID, so the next generated ID is one above it; for
      // example, a stored maximum of 5 gives 6.
      if (count > 0)
      {
        m_lastId = lastId;
      }
    }

    /// <summary>
    /// Writes the active ID and Count before the children, which is the order Read consumes them.
    /// Each definition writes its own attributes inside a SymbologyDefinition element opened and
    /// closed here.
    /// </summary>
    public void Write(IStorageWriteStream stream)
    {
      IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)stream;

      IList elements = Elements();

      xmlStream.WriteStartElement("SymbologyDefinitionsManager");

      xmlStream.WriteAttribute("ActiveSymbologyDefinitionID", ActiveSymbologyDefinitionID);

      xmlStream.WriteAttribute("Count", elements.Count);
      foreach (SymbologyDefinition element in elements)
      {
        xmlStream.WriteStartElement("SymbologyDefinition");
        element.Write(stream);
        xmlStream.WriteEndElement();
      }

      xmlStream.WriteEndElement();
    }

    #endregion

    #region IObjectListManager Implementation

    /// <summary>
    /// Builds the field collection lazily on the first request and returns the same instance
    /// afterwards.
    /// </summary>
    public override FieldCollection SupportedFields()
    {
      if (m_fields == null)
      {
        InitializeFieldCollection();
      }
      return Fields;
    }

    #endregion

    #region Public Methods

    public void SetActiveSymbologyDefinitionID(int symbologyDefinitionId)
    {
      SetActiveSymbologyDefinitionID(symbologyDefinitionId, false);
    }

    /// <summary>
    /// Does nothing when the ID is unchanged, so setting the same ID twice raises no event. The ID
    /// is not checked against the list.
    /// </summary>
    public void SetActiveSymbologyDefinitionID(int symbologyDefinitionId, bool suppressEvents)
    {
      int oldActiveSymbologyDefinitionId = ActiveSymbologyDefinitionID;
      if (oldActiveSymbologyDefinitionId != symbologyDefinitionId)
      {
        ActiveSymbologyDefinitionID = symbologyDefinitionId;
        if (!suppressEvents)
        {
          OnActiveSymbologyDefinitionIDChanged(oldActiveSymbologyDefinitionId, symbologyDefinitionId);
        }
      }
    }

    /// <summary>
    /// Performs a linear search by ID and returns null when no definition matches, so
    /// GetActiveSymbologyDefinition can also return null.
    /// </summary>
    public SymbologyDefinition GetSymbologyDefinition(int symbologyDefinitionId)
    {
      SymbologyDefinition symbologyDefinition = null;
      IList elements = Elements();
      for (int i = 0; i < elements.Count; ++i)
      {
        SymbologyDefinition temp = (SymbologyDefinition)elements[i];
        if (temp.ID == symbologyDefinitionId)
        {
          symbologyDefinition = temp;
          break;
        }
      }
      return symbologyDefinition;
    }

    public SymbologyDefinition GetActiveSymbologyDefinition()
    {
      return GetSymbologyDefinition(ActiveSymbologyDefinitionID);
    }

    public void ForEachSymbologyDefinition(Action<SymbologyDefinition> action)
    {
      IList elements = Elements();
      for (int i = 0; i < elements.Count; i++)
      {
        action((SymbologyDefinition)elements[i]);
      }
    }

    public bool SymbologyDefinitionExists(int symbologyDefinitionId)
    {
      return GetSymbologyDefinition(symbologyDefinitionId) != null;
    }

    /// <summary>
    /// Returns the IDs in list order; an empty list gives an empty array.
    /// </summary>
    public int[] GetSymbologyDefinitionIDs()
    {
      IList elements = Elements();
      var symbologyDefinitionIds = new int[elements.Count];

      for (int i = 0; i < elements.Count; ++i)
      {
        symbologyDefinitionIds[i] = ((SymbologyDefinition)elements[i]).ID;
      }

      return symbologyDefinitionIds;
    }

    #endregion

    #region Helpers

    protected IMappingApplicationModel MappingApplicationModel
    {
      get { return m_mappingApplicationModel; }
    }

    protected IMappingProject MappingProject
    {
      get { return m_mappingProject; }
    }

    /// <summary>
    /// Zero arguments generate the next ID, one argument supplies an explicit int ID, and two
    /// supply an ID and a label string. An argument of the wrong runtime type throws
    /// InvalidCastException.
    /// </summary>
    protected override object NewElement(object[] args)
    {
      if (args.Length != 0 && args.Length != 1 && args.Length != 2)
      {
        throw new InvalidOperationException("Parameters must have 0, 1, or 2 items.");
      }

      SymbologyDefinition symbologyDefinition;
      if (args.Length == 0)
      {
        symbologyDefinition = new SymbologyDefinition(GetNextID());
      }
      else if (args.Length == 1)
      {
        symbologyDefinition = new SymbologyDefinition((int)args[0]);
      }
      else // args.Length==2
      {
        symbologyDefinition = new SymbologyDefinition((int)args[0], (string)args[1]);
      }

      // Keeps m_lastId at or above any explicit ID so that a later generated ID cannot reuse it;
      // for example, adding ID 10 when m_lastId is 4 makes the next generated ID 11.
      if (symbologyDefinition.ID > m_lastId)
      {
        m_lastId = symbologyDefinition.ID;
      }

      return symbologyDefinition;
    }

    protected override void SetDefaultValues(int position)
    {
      var symbologyDefinition = (SymbologyDefinition)Elements()[position];
      symbologyDefinition.Label = FindNextLabel();
    }

    /// <summary>
    /// Brackets the notification with BeginUpdateFeatures and EndUpdateFeatures, and the finally
    /// block ensures EndUpdateFeatures runs even if a listener throws. Either definition in the
    /// event arguments can be null when its ID has no match.
    /// </summary>
    protected void OnActiveSymbologyDefinitionIDChanged(int oldActiveSymbologyDefinitionId, int newActiveSymbologyDefinitionId)
    {
      if (MappingApplicationModel != null && MappingProject != null)
      {
        MappingApplicationModel.FeatureManager.BeginUpdateFeatures(MappingProject);

        try
        {
          SymbologyDefinition oldActiveSymbologyDefinition = GetSymbologyDefinition(oldActiveSymbologyDefinitionId);
          SymbologyDefinition newActiveSymbologyDefinition = GetSymbologyDefinition(newActiveSymbologyDefinitionId);
          MappingApplicationModel.SymbologyDefinitionEventChannel.NotifyActiveSymbologyDefinitionChanged(MappingProject, new ActiveSymbologyDefinitionChangedEventArgs(oldActiveSymbologyDefinition, newActiveSymbologyDefinition));
        }
        finally
        {
          MappingApplicationModel.FeatureManager.EndUpdateFeatures(MappingProject, false);
        }
      }
    }

    private FieldCollection Fields
    {
      get
      {
        return m_fields;
      }
    }

    private string FindNextLabel()
    {
      return NewElementLabel(TextManager.Current["NewSymbologyDefinition"], this);
    }

    /// <summary>
    /// Constructs a name for new element using <paramref name="typeName"/> and ensures that this name is not currently in use by any elements in <paramref name="manager"/>
    /// </summary>
    private string NewElementLabel(string typeName, IObjectListManager manager)
    {
      string uniqueName = CalcNextUntitledName(manager, TextManager.Current["NewSymbologyDefinitionTemplate", typeName]);
      return uniqueName;
    }

    /// <summary>
    /// The == comparison on strings is ordinal and case-sensitive, so labels that differ only in
    /// case count as distinct.
    /// </summary>
    private bool DoesNameExist(string name, IList elements)
    {
      bool doesExist = false;
      for (int i = 0; i < elements.Count; ++i)
      {
        var symbologyDefinition = (SymbologyDefinition)elements[i];

        if (symbologyDefinition.Label == name)
        {
          doesExist = true;
          break;
        }
      }
      return doesExist;
    }

    /// <summary>
    /// Appends 1, 2, 3 and so on to startName until no label matches exactly; if startName plus 1
    /// and startName plus 2 are both taken, it returns startName plus 3.
    /// </summary>
    private string CalcNextUntitledName(IObjectListManager manager, string startName)
    {
      int suffix = 1;
      string name = startName + suffix.ToString(CultureInfo.InvariantCulture);

      IList elements = manager.Elements();
      while (DoesNameExist(name, elements))
      {
        name = startName + (++suffix).ToString(CultureInfo.InvariantCulture);
      }

      return name;
    }

    private void InitializeFieldCollection()
    {
      // Exposes only a Label field, bound by name to each definition's Label property.
      m_fields = new FieldCollection(1);
      Fields.Add(new ObjectListAttributeModel(NewLabelAttributeDefinition(), this, "Label"));
    }

    private IAttributeDefinition NewLabelAttributeDefinition()
    {
      return new DisconnectedAttributeDefinition(
          "Label",
          typeof(string),
          string.Empty,
          Unit.None,
          ChoiceValidaterFactory.Current.None(),
          "SymbologyDefinitionLabel",
          string.Empty,
          null,
          string.Empty);
    }

    private int GetNextID()
    {
      return ++m_lastId;
    }

    /// <summary>
    /// Sets the backing field directly rather than calling SetActiveSymbologyDefinitionID, so no
    /// change notification is raised during construction. It relies on the list being empty at that
    /// point, which places the new entry at index 0.
    /// </summary>
    private void InitializeWithDefaultSymbologyDefinition()
    {
      Add();
      var symbologyDefinition = (SymbologyDefinition)Elements()[0];
      symbologyDefinition.Label = TextManager.Current["defaultSymbologyDefinitionLabel"];
      ActiveSymbologyDefinitionID = symbologyDefinition.ID;
    }
    #endregion
  }
}
