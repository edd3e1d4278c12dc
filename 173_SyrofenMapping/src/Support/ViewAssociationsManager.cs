/*
 * Keeps a fixed set of view slots, each pairing a scenario ID with a symbology definition ID, and
 * decides how a change to one slot spreads to the others. Each of the two IDs has its own mode. In
 * Synchronized mode, a change is copied to every view by the private helpers. In Independent mode,
 * only the addressed view changes. Changes report the indices of changed views, and where relevant
 * the new active ID, through the event channel unless suppressed. InitializeViews creates the
 * slots on first use and lines up the active view with the given IDs. Read and Write persist the
 * two modes and at most MaxViewAssociations elements as XML attributes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Mapping.Application;
using Syrofen.Domain;
using Syrofen.Framework.Support;

namespace Syrofen.Mapping.Support
{
  public class ViewAssociationsManager : ElementListManagerBase, IDisconnectedElementManager, IViewAssociationsManager, IStorageElement
  {
    /// <summary>
    /// Upper bound on stored views: InitializeViews creates this many, and Read and Write never
    /// handle more.
    /// </summary>
    private const int MaxViewAssociations = 8;

    private Syrofen.Support.Support.FieldCollection m_fieldCollection;
    private ViewAssociationsEventChannel m_viewAssociationsEventChannel;

    private ViewAssociationsMode m_scenarioViewMode = ViewAssociationsMode.Synchronized;
    private ViewAssociationsMode m_symbologyDefinitionsViewMode = ViewAssociationsMode.Synchronized;

    private ViewAssociation[] m_viewAssociations;
    /// <summary>
    /// Used by every method here that takes a negative view index, in place of that index.
    /// </summary>
    private int m_activeViewIndex = 0;

    public ViewAssociationsManager(ViewAssociationsEventChannel viewAssociationEventChannel)
      : base(MaxViewAssociations)
    {
      m_viewAssociationsEventChannel = viewAssociationEventChannel;
    }

    public ViewAssociationsEventChannel ViewAssociationsEventChannel { get { return m_viewAssociationsEventChannel; } }

    public ViewAssociationsMode ScenarioViewMode
    {
      get
      {
        return m_scenarioViewMode;
      }

      set
      {
        m_scenarioViewMode = value;
      }
    }

    public ViewAssociationsMode SymbologyDefinitionsViewMode
    {
      get
      {
        return m_symbologyDefinitionsViewMode;
      }
      set
      {
        m_symbologyDefinitionsViewMode = value;
      }
    }

    public int ActiveViewIndex
    {
      get
      {
        return m_activeViewIndex;
      }
      set
      {
        m_activeViewIndex = value;
      }
    }

    #region IStorageAtom Members

    /// <summary>
    /// Id, Name and Version identify this element to the storage layer.
    /// </summary>
    public int Id
    {
      get
      {
        return 44;
      }
    }

    public string Name
    {
      get
      {
        return "ViewAssociationsManager";
      }
    }

    public bool LazyRead { get { return false; } }

    public void PostRead()
    {
    }

    public int Version
    {
      get
      {
        return 1;
      }
    }

    #endregion

    #region IViewAssociationsManager Members

    /// <summary>
    /// A negative viewIndex means the active view. Other indices go straight to ElementAt, so they
    /// must be below Count.
    /// </summary>
    public int GetScenarioID(int viewIndex)
    {
      if (viewIndex < 0)
      {
        viewIndex = ActiveViewIndex;
      }
      ViewAssociationsElementManagerElement element = (ViewAssociationsElementManagerElement)ElementAt(viewIndex);
      return element.ScenarioID;
    }

    public int GetSymbologyDefinitionID(int viewIndex)
    {
      if (viewIndex < 0)
      {
        viewIndex = ActiveViewIndex;
      }
      ViewAssociationsElementManagerElement element = (ViewAssociationsElementManagerElement)ElementAt(viewIndex);
      return element.SymbologyDefinitionID;
    }

    /// <summary>
    /// The array is built from the current elements on the first call. Later calls return that same
    /// array without rebuilding it.
    /// </summary>
    public ViewAssociation[] GetViewAssociations()
    {
      if (m_viewAssociations == null)
      {
        m_viewAssociations = new ViewAssociation[Count];

        for (int i = 0; i < Count; i++)
        {
          ViewAssociationsElementManagerElement tempViewAssociation =
            (ViewAssociationsElementManagerElement)ElementAt(i);
          m_viewAssociations[i] = new ViewAssociation(i,
                                                    tempViewAssociation.ScenarioID,
                                                    tempViewAssociation.SymbologyDefinitionID);
        }
      }

      return m_viewAssociations;
    }

    public void SetScenarioID(int viewIndex, int newScenarioId, bool suppressEvents)
    {
      if (viewIndex < 0)
      {
        viewIndex = ActiveViewIndex;
      }
      // The previous value is read before any change so it can be compared against the new one and
      // decide which events fire.
      int previousScenarioID = ((ViewAssociationsElementManagerElement)ElementAt(viewIndex)).ScenarioID;

      List<int> viewsThatChanged = new List<int>();

      // When the new ID equals the current one, nothing changes, even in Synchronized mode where
      // other views may still hold different IDs.
      if (ScenarioViewMode == ViewAssociationsMode.Synchronized &&
        previousScenarioID != newScenarioId)
      {
        viewsThatChanged = SetScenarioIdHelper(viewIndex, newScenarioId);
      }
      else if (ScenarioViewMode == ViewAssociationsMode.Independent &&
              previousScenarioID != newScenarioId)
      {
        ((ViewAssociationsElementManagerElement)ElementAt(viewIndex)).ScenarioID = newScenarioId;
        viewsThatChanged.Add(viewIndex);
      }

      if (viewsThatChanged.Count > 0 && !suppressEvents)
      {
        ViewAssociationsEventChannel.NotifyViewAssociationsChanged(viewsThatChanged);

        // The active-ID event fires when the addressed view is the active one. It also fires in
        // Synchronized mode, because there every view, the active one included, now holds the new
        // ID.
        if (viewIndex == ActiveViewIndex || ScenarioViewMode == ViewAssociationsMode.Synchronized)
        {
          if (previousScenarioID != newScenarioId)
          {
            ViewAssociationsEventChannel.NotifyActiveScenarioIdChanged(newScenarioId);
          }
        }
      }
    }


    /// <summary>
    /// Same flow as SetScenarioID, applied to the symbology definition ID under
    /// SymbologyDefinitionsViewMode.
    /// </summary>
    public void SetSymbologyDefinitionID(int viewIndex, int newSymbologyDefinitionId, bool suppressEvents)
    {
      if (viewIndex < 0)
      {
        viewIndex = ActiveViewIndex;
      }
      int previousSymbologyDefinitionID
        = ((ViewAssociationsElementManagerElement)ElementAt(viewIndex)).SymbologyDefinitionID;

      List<int> viewsThatChanged = new List<int>();

      if (SymbologyDefinitionsViewMode == ViewAssociationsMode.Synchronized &&
        previousSymbologyDefinitionID != newSymbologyDefinitionId)
      {
        viewsThatChanged = SetSymbologyDefinitionsIdHelper(viewIndex, newSymbologyDefinitionId);
      }
      else if (SymbologyDefinitionsViewMode == ViewAssociationsMode.Independent &&
              previousSymbologyDefinitionID != newSymbologyDefinitionId)
      {
        ((ViewAssociationsElementManagerElement)ElementAt(viewIndex)).SymbologyDefinitionID = newSymbologyDefinitionId;
        viewsThatChanged.Add(viewIndex);
      }

      if (viewsThatChanged.Count > 0 && !suppressEvents)
      {
        ViewAssociationsEventChannel.NotifyViewAssociationsChanged(viewsThatChanged);

        if (viewIndex == ActiveViewIndex || SymbologyDefinitionsViewMode == ViewAssociationsMode.Synchronized)
        {
          if (previousSymbologyDefinitionID != newSymbologyDefinitionId)
          {
            ViewAssociationsEventChannel.NotifyActiveSymbologyDefinitionIdChanged(newSymbologyDefinitionId);
          }
        }
      }
    }

    /// <summary>
    /// The active index is set before the mode, so a switch into Synchronized copies the scenario
    /// from the newly chosen active view to all others. Re-applying the current mode fires no
    /// events and does no copying.
    /// </summary>
    public void SetScenarioViewMode(ViewAssociationsMode viewAssociationMode,
                                     int activeViewIndex)
    {
      if (activeViewIndex >= 0)
      {
        ActiveViewIndex = activeViewIndex;
      }

      ViewAssociationsMode lastAssociationMode = ScenarioViewMode;

      ScenarioViewMode = viewAssociationMode;

      if (lastAssociationMode != ScenarioViewMode)
      {
        ViewAssociationsEventChannel.NotifyScenarioViewModeChanged(ScenarioViewMode);
      }

      // Only a switch into Synchronized resyncs. NotifyViewAssociationsChanged is called even when
      // the returned list is empty.
      if ((lastAssociationMode != ViewAssociationsMode.Synchronized) &&
        (ScenarioViewMode == ViewAssociationsMode.Synchronized))
      {
        int scenarioId = ((ViewAssociationsElementManagerElement)ElementAt(ActiveViewIndex)).ScenarioID;

        List<int> values = SetScenarioIdHelper(ActiveViewIndex, scenarioId);
        ViewAssociationsEventChannel.NotifyViewAssociationsChanged(values);        
      }
    }

    /// <summary>
    /// Symbology counterpart of SetScenarioViewMode. The old mode is captured before anything is
    /// assigned, so the order of these first steps does not change the outcome.
    /// </summary>
    public void SetSymbologyDefinitionsViewMode(ViewAssociationsMode viewAssociationMode,
                                                 int activeViewIndex)
    {
      ViewAssociationsMode lastAssociationMode = SymbologyDefinitionsViewMode;

      SymbologyDefinitionsViewMode = viewAssociationMode;

      if (activeViewIndex >= 0)
      {
        ActiveViewIndex = activeViewIndex;
      }

      if (lastAssociationMode != SymbologyDefinitionsViewMode)
      {
        ViewAssociationsEventChannel.NotifySymbologyDefinitionViewModeChanged(SymbologyDefinitionsViewMode);
      }

      if ((lastAssociationMode != ViewAssociationsMode.Synchronized) &&
        (SymbologyDefinitionsViewMode == ViewAssociationsMode.Synchronized))
      {
        int symbologyDefinitionID = ((ViewAssociationsElementManagerElement)ElementAt(ActiveViewIndex)).SymbologyDefinitionID;

        List<int> values = SetSymbologyDefinitionsIdHelper(ActiveViewIndex, symbologyDefinitionID);
        ViewAssociationsEventChannel.NotifyViewAssociationsChanged(values);
      }
    }

    /// <summary>
    /// Repoints every view holding the deleted ID, or holding any ID that scenarioManager no longer
    /// reports as existing, to activeScenarioId. The change event fires even if no view changed.
    /// </summary>
    public void UpdateViewsOnScenarioDeletetion(int deletedId, int activeScenarioId, IScenarioManager scenarioManager)
    {
      List<int> viewsThatChanged = new List<int>();

      for (int i = 0; i < Count; i++)
      {
        ViewAssociationsElementManagerElement tempViewAssociation =
          (ViewAssociationsElementManagerElement)ElementAt(i);

        if (tempViewAssociation.ScenarioID == deletedId || !scenarioManager.Exists(tempViewAssociation.ScenarioID))
        {
          tempViewAssociation.ScenarioID = activeScenarioId;
          viewsThatChanged.Add(i);
        }
      }

      ViewAssociationsEventChannel.NotifyViewAssociationsChanged(viewsThatChanged);
    }

    /// <summary>
    /// Unlike the scenario case, only views holding exactly deletedId are repointed; no existence
    /// check is made.
    /// </summary>
    public void UpdateViewsOnSymbologyDefinitionDeletion(int deletedId, int activeSymbologyDefinitionId)
    {
      List<int> viewsThatChanged = new List<int>();

      for (int i = 0; i < Count; i++)
      {
        ViewAssociationsElementManagerElement tempViewAssociation =
          (ViewAssociationsElementManagerElement)ElementAt(i);

        if (tempViewAssociation.SymbologyDefinitionID == deletedId)
        {
          tempViewAssociation.SymbologyDefinitionID = activeSymbologyDefinitionId;
          viewsThatChanged.Add(i);
        }
      }

      ViewAssociationsEventChannel.NotifyViewAssociationsChanged(viewsThatChanged);
    }

    /// <summary>
    /// Element i is read into elements[i] right after Add, so the position matches the new element
    /// only when the list starts empty.
    /// </summary>
    public void Read(IStorageReadStream stream, int version)
    {
      IStorageXmlReadStream xmlIstream = (IStorageXmlReadStream)stream;

      IList elements = Elements();

      // The value returned here is not used.
      xmlIstream.ReadStringAttribute("ViewAssociationsManager");
      int numElements = xmlIstream.ReadIntAttribute("Count", 0);
      ScenarioViewMode = (ViewAssociationsMode)xmlIstream.ReadIntAttribute("ScenarioViewMode", (int)(ViewAssociationsMode.Synchronized));
      SymbologyDefinitionsViewMode = (ViewAssociationsMode)xmlIstream.ReadIntAttribute("SymbologyDefinitionsViewMode", (int)(ViewAssociationsMode.Synchronized));
      
      // Moves to the first element node; with no elements, the reader stays where it is.
      if (numElements > 0)
      {
        xmlIstream.NextContentNode();
      }

      for (int i = 0; i < numElements; i++)
      {
        // Extra stored elements beyond the limit are stepped over but not loaded. For example, a
        // stored Count of 10 loads 8 elements and skips 2 nodes.
        if (i < MaxViewAssociations)
        {
          Add();
          ((IStorageAtom)elements[i]).Read(stream, version);
        }

        xmlIstream.NextContentNode();
      }
    }

    public void Write(IStorageWriteStream stream)
    {
      IStorageXmlWriteStream xmlOStream = (IStorageXmlWriteStream)stream;

      IList elements = Elements();

      // The written Count is capped to match the number of elements the loop below writes, so Read
      // sees a consistent count.
      xmlOStream.WriteAttribute("Count", (Count > MaxViewAssociations) ? MaxViewAssociations : Count);
      xmlOStream.WriteAttribute("ScenarioViewMode", (int)ScenarioViewMode);
      xmlOStream.WriteAttribute("SymbologyDefinitionsViewMode", (int)SymbologyDefinitionsViewMode);

      for (int i = 0; i < Count && i < MaxViewAssociations; i++)
      {
        ((IStorageAtom)elements[i]).Write(stream);
      }
    }

    #endregion

    /// <summary>
    /// Linear search by exact, case-sensitive name; returns null when no field matches.
    /// </summary>
    public IField FieldNamed(string fieldName)
    {
      FieldCollection Fields = SupportedFields();

      for (int i = 0; i < Fields.Count; i++)
      {
        if (Fields[i].Name == fieldName)
        {
          return Fields[i];
        }
      }

      return null;
    }

    /// <summary>
    /// Slots are created only when the manager is empty. Each slot gets the active IDs with events
    /// suppressed. In Synchronized mode, each call also sweeps the slots added so far.
    /// </summary>
    public void InitializeViews(int activeScenarioId, int activeSymbologyDefinitionId, int activeViewIndex)
    {
      if (Count < 1)
      {
        for (int i = 0; i < MaxViewAssociations; i++)
        {
          Add();
          SetScenarioID(i, activeScenarioId, true);
          SetSymbologyDefinitionID(i, activeSymbologyDefinitionId, true);
        }
      }

      ActiveViewIndex = activeViewIndex;

      // This call runs with events enabled, so a mismatch between the active view and the given
      // IDs is announced to listeners.
      UpdateInformationInCaseActiveScenarioAndSymbologyAreDifferent(activeScenarioId, activeSymbologyDefinitionId);
      // Both calls re-apply the current modes. Because the mode passed equals the stored one, they
      // raise no mode event and do no resync; their effect is reasserting ActiveViewIndex.
      InitializeScenarioViewMode();
      InitializeSymbologyDefinitionViewMode();
    }

    public void OnScenarioIDUpdated(int viewIndex, int scenarioId)
    {
      SetScenarioID(viewIndex, scenarioId, false);
    }

    public void OnSymbologyDefinitionIDUpdated(int viewIndex, int symbologyDefinitionID)
    {
      SetSymbologyDefinitionID(viewIndex, symbologyDefinitionID, false);
    }

    protected override void InitializeNewElement(int position)
    {
    }

    protected override void InitializeSupportedFields()
    {
      SupportedFields().Clear();

      InitializeFieldCollection();
    }

    /// <summary>
    /// IDs for new elements come from the base class counter.
    /// </summary>
    protected override IElementListManagerElement NewElement()
    {
      return new ViewAssociationsElementManagerElement(base.GetNextID(), this);
    }

    private void InitializeFieldCollection()
    {
      m_fieldCollection = new Syrofen.Support.Support.FieldCollection();

      m_fieldCollection.Add(new ViewAssociationsScenarioField(this));
      m_fieldCollection.Add(new ViewAssociationsSymbologyDefinitionsField(this));

      // The new collection becomes the base class's supported fields, which FieldNamed searches.
      m_supportedFields = m_fieldCollection;
    }

    /// <summary>
    /// Writes scenarioId into every view that differs and returns the indices changed; views
    /// already holding it are not listed.
    /// </summary>
    private List<int> SetScenarioIdHelper(int activeViewIndex, int scenarioId)
    {
      List<int> viewsThatChanged = new List<int>();

      for (int i = 0; i < Count; i++)
      {
        ViewAssociationsElementManagerElement view = (ViewAssociationsElementManagerElement)ElementAt(i);

        if (view.ScenarioID != scenarioId)
        {
          view.ScenarioID = scenarioId;
          viewsThatChanged.Add(i);
        }
      }

      return viewsThatChanged;
    }

    private List<int> SetSymbologyDefinitionsIdHelper(int activeViewIndex, int symbologyDefinitionID)
    {
      List<int> viewsThatChanged = new List<int>();

      for (int i = 0; i < Count; i++)
      {
        ViewAssociationsElementManagerElement view = (ViewAssociationsElementManagerElement)ElementAt(i);

        if (view.SymbologyDefinitionID != symbologyDefinitionID)
        {
          view.SymbologyDefinitionID = symbologyDefinitionID;
          viewsThatChanged.Add(i);
        }
      }

      return viewsThatChanged;
    }


    private void InitializeScenarioViewMode()
    {
      SetSymbologyDefinitionsViewMode(SymbologyDefinitionsViewMode, ActiveViewIndex);
    }

    private void InitializeSymbologyDefinitionViewMode()
    {
      SetScenarioViewMode(ScenarioViewMode, ActiveViewIndex);
    }

    /// <summary>
    /// Only the active view is compared. Any update goes through the normal setters, so mode rules
    /// and events apply.
    /// </summary>
    private void UpdateInformationInCaseActiveScenarioAndSymbologyAreDifferent(int activeScenarioId, int activeSymbologyDefinitionId)
    {
      int scenarioId = ((ViewAssociationsElementManagerElement)ElementAt(ActiveViewIndex)).ScenarioID;
      if (scenarioId != activeScenarioId)
      {
        SetScenarioID(ActiveViewIndex, activeScenarioId, false);
      }

      int symbologyDefinitionId = ((ViewAssociationsElementManagerElement)ElementAt(ActiveViewIndex)).SymbologyDefinitionID;
      if (symbologyDefinitionId != activeSymbologyDefinitionId)
      {
        SetSymbologyDefinitionID(ActiveViewIndex, activeSymbologyDefinitionId, false);
      }
    }

    #region disconnected element requirements
    /// <summary>
    /// Add creates nothing and returns null; Commit does no work and returns 1.
    /// </summary>
    public Object Add(Object[] aarrayArgs)
    {
      return null;
    }

    public Int32 Commit()
    {
      return 1;
    }

    public Type ElementType
    {
      get { return typeof(ViewAssociationsElementManagerElement); }
    }

    #endregion

  }
}
