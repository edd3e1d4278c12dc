/*
 * Reconciles model elements with linked external database tables and reports each outcome to a
 * status manager. Progress tasks are built per selected table link, in a fixed order of table
 * categories. For each table, one of two lookup tables is filled, keyed by element label or by an
 * internal or GIS key. These tables, the unprocessed-ID set and the cached label and enumeration
 * lookups are shared state that CleanCaches resets between tables. Add, update, delete and
 * reference-creation decisions go through yes/no/to-all prompts that can switch their option off
 * for the rest of the run. Status results become statistics plus messages, capped per result code
 * when limiting is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.ModelBuilder.Domain;

using Syrofen.Shapefile;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Holds the synchronization state for one external database link; DataSet or Project,
	/// StatusManager, StatusManagerToLogTo and YesNoToAllPrompt must be assigned before the methods
	/// that read them are called.
	/// </summary>
	public class HmDataSynchronizerBase : IStatusResultTracker
	{
     /// <summary>
     /// Receives all status results, statistics and messages; distinct from the status manager that
     /// supplies the progress indicator.
     /// </summary>
     protected Syrofen.Support.User.IStatusManager m_statusMgrToLogTo;

    /// <summary>
    /// Set directly or through the Project setter; every element manager and GIS-ID lookup is taken
    /// from it.
    /// </summary>
    private Syrofen.Domain.IDomainDataSet m_dataSet;
    private IExternalDatabaseLink m_exdblink;
    /// <summary>
    /// Supplies the progress indicator and receives the "no tables mapped" error.
    /// </summary>
    private Syrofen.Support.User.StatusManager m_statusmgr;
    /// <summary>
    /// Display name of the element type used in status texts; refreshed by UpdateElementTypeName
    /// only when the table's element type or collection field changes.
    /// </summary>
    private string m_CurrentElementTypeName;
    /// <summary>
    /// Per referenced element type ID, a Hashtable mapping labels to IDs or IDs to labels; created
    /// lazily and dropped by CleanCaches.
    /// </summary>
    private Hashtable m_CachedReferenceLabels;
    /// <summary>
    /// Per enumerated field ID, a Hashtable mapping labels to values or values to labels; created
    /// lazily and dropped by CleanCaches.
    /// </summary>
    private Hashtable m_CachedEnumerationLabels;
    
    /// <summary>
    /// Upper bound on how many messages of one SyncResult are logged while limiting is on; the 21st
    /// and later are suppressed.
    /// </summary>
    private int MAX_MESSAGE_COUNT = 20;
    /// <summary>
    /// Count of messages seen per SyncResult code; nothing in this class resets it, so the cap
    /// applies across every table of the run.
    /// </summary>
    private IDictionary<int, int> m_MessageIdToMessageCount = new Dictionary<int, int>();

    /// <summary>
    /// Starting value compared against each table link's element type so the display name is looked
    /// up again only when the type changes.
    /// </summary>
    private object m_CurrentElementType = DomainElementType.DomainProject;
    /// <summary>
    /// Collection field name of the last table whose type name was resolved; a change here also
    /// forces a new name lookup.
    /// </summary>
    private string m_CurrentCollectionFieldname = "";
    /// <summary>
    /// Label field of the current element manager, cached by ElementLabelField until CleanCaches is
    /// called with true.
    /// </summary>
    private IField m_ElementLabelField;
    /// <summary>
    /// Memo of domain type ID to whether the type has no sub-types; a missing entry means not yet
    /// computed.
    /// </summary>
    private Hashtable m_DomainTypeIsConcreteMap = new Hashtable();

    private Syrofen.Support.User.IYesNoToAllPrompt m_YesNoToAllPrompt;
    private Syrofen.Support.User.IMessageQuestionHandler m_MessageHandler;

    //State variables for a given element type
    private Hashtable m_UnprocessedIDs;
    /// <summary>
    /// Element manager for the table now being processed; set by InitializeDomainTableRecords and
    /// read through CurrentElementManager.
    /// </summary>
    private IModelingElementManager m_CurrentElementManager;
    /// <summary>
    /// Label to element ID, filled only by the basic initialization path; when labels repeat, the
    /// last element read wins.
    /// </summary>
    private IDictionary m_ElementLabelMap;
    /// <summary>
    /// Key string to all element IDs carrying that key, filled only for domain element tables that
    /// are not collection tables; one key can map to several IDs.
    /// </summary>
    private IDictionary<string, HmIDCollection> m_DomainElementKeysMap;

    private IDomainProject m_project;


    /// <summary>
    /// Stores only the database link; the other collaborators are assigned later through the
    /// protected properties.
    /// </summary>
    public HmDataSynchronizerBase(IExternalDatabaseLink aexdblink)
    {
      m_exdblink = aexdblink;
    }

    /// <summary>
    /// Reference and enumeration caches are always dropped; the label field, unprocessed IDs and
    /// both key maps survive when more tables for the same element type follow, so those tables
    /// share one set of lookups.
    /// </summary>
    protected virtual void CleanCaches(bool elementTypeFullyProcessed)
    {
      m_CachedReferenceLabels = null;
      m_CachedEnumerationLabels = null;

      // Pass the result of IsElementTypeFullyProcessed so per-type state is cleared only after the
      // last table for that type.
      if (elementTypeFullyProcessed)
      {
        //instance variables
        m_ElementLabelField = null;

        //state variables for a given element type
        m_UnprocessedIDs = null;
        m_ElementLabelMap = null;
        m_DomainElementKeysMap = null;
      }
    }


    /// <summary>
    /// Disposes the database type held by the link; call once synchronization has finished with it.
    /// </summary>
    protected virtual void FinishSynchronize()
    {
      ExternalDatabaseLink.ExternalDatabaseType.Dispose();
    }

    /// <summary>
    /// Identity hook: returns the same list; subclasses may override to reproject coordinates.
    /// </summary>
    protected virtual Syrofen.ModelBuilder.Support.ModelBuilderCoordinatesList TransformPointListIfNecessary(Syrofen.ModelBuilder.Support.ModelBuilderCoordinatesList points)
    {
      return points;
    }

    /// <summary>
    /// Identity hook for single points, kept alongside the list version.
    /// </summary>
    protected virtual Syrofen.ModelBuilder.Support.ModelBuilderCoordinates TransformPointIfNecessary(Syrofen.ModelBuilder.Support.ModelBuilderCoordinates point)
    {
      return point;
    }

    /// <summary>
    /// Returns null for a null or empty selection; otherwise a dictionary keyed by the selected IDs
    /// with null values, pruned of partly selected one-to-many groups.
    /// </summary>
    protected Syrofen.Support.Support.IHmIDToObjectDictionary GenerateSelectionSetIdsDict(Syrofen.Support.Support.HmIDCollection selectionSetIds)
    {
      Syrofen.Support.Support.IHmIDToObjectDictionary selectedElementIds = null;
      if (selectionSetIds != null && selectionSetIds.Count > 0)
      {
        selectedElementIds = DictionaryLibrary.NewHmIDToObjectDictionary(selectionSetIds.Count);
        foreach (int id in selectionSetIds)
        {
          selectedElementIds.Add(id, null);
        }

        // Must run after every ID is added, because the pruning checks whether all sibling IDs of
        // a GIS ID are present in the dictionary.
        RemovePartiallySelectedOneToManyElements(selectedElementIds);
      }

      return selectedElementIds;
    }

    /// <summary>
    /// Finds elements that are currently part of a one-to-many mapping and removes MBIDs from the selection set that are part of HmIDs in the MBID that should be updated
    /// </summary>
    protected void RemovePartiallySelectedOneToManyElements(Syrofen.Support.Support.IHmIDToObjectDictionary selectedElementIds)
    {
      // IDs are collected first and removed after the loop, so the dictionary is not changed while
      // its keys are enumerated.
      HashSet<int> idsToRemove = new HashSet<int>();
      foreach (int elementId in selectedElementIds.Keys)
      {
        // Members of a group already marked for removal need no second lookup.
        if (idsToRemove.Contains(elementId))
        {
          continue;
        }

        // The data set must implement the GIS-ID link interface; otherwise the cast throws
        // InvalidCastException.
        Syrofen.Domain.IDomainDataSetGISIDLinks dataSet = (Syrofen.Domain.IDomainDataSetGISIDLinks)DataSet;
        System.Collections.Specialized.StringCollection gisIds = dataSet.GetGISIDsForElementID(elementId);
        // Elements tied to none or to several GIS IDs are left in the selection untouched.
        if (gisIds.Count != 1)
        { // this one-to-many stuff doesn't work for one-to-one
          continue;
        }

        // All elements sharing the GIS ID; a count of one means a one-to-one mapping, which is
        // kept.
        Syrofen.Support.Support.HmIDCollection allIdsForGisId = dataSet.GetElementIDsForGISID(gisIds[0]);
        if (allIdsForGisId.Count <= 1)
        { // will have an MBID for each ID
          continue;
        }

        // Example: GIS ID G maps to elements 5, 6 and 7 and the selection is {5, 6}; 7 is missing,
        // so 5, 6 and 7 are marked and 5 and 6 are dropped. With {5, 6, 7} selected, nothing is
        // removed.
        bool removeAll = false;
        foreach (int id in allIdsForGisId)
        {
          if (!selectedElementIds.Contains(id))
          {
            removeAll = true;
            break;
          }
        }

        if (!removeAll)
        {
          continue;
        }

        // The whole group is marked, including IDs not in the selection; removing those later has
        // no effect.
        foreach (int id in allIdsForGisId)
        {
          idsToRemove.Add(id);
        }
      }

      foreach (int id in idsToRemove)
      {
        selectedElementIds.Remove(id);
      }

    }

    /// <summary>
    /// Moves to the next task and ends it at once, so a skipped table still advances the progress
    /// display.
    /// </summary>
    protected void SkipNextTask()
    {
      ProgressIndicator.IncrementTask();
      ProgressIndicator.EndTask();
    }

    /// <summary>
    /// Adds the initialization task, moves onto it and begins it with a single step.
    /// </summary>
    protected void InitializeProgressIndicatorTasks()
    {
      ProgressIndicator.AddTask(TextManager.Current["mb.InitializeRunTask"]);

      ProgressIndicator.IncrementTask();
      ProgressIndicator.BeginTask(1);
    }
    
    /// <summary>
    /// Adds tasks in the order support elements, nodes, links, polygons, collections; each
    /// AddProgressTask may add one or two tasks.
    /// </summary>
    protected void BuildProgressIndicatorTasks(SyncDirection syncDirection)
    {
      AddSupportElementProgressIndicatorTasks(syncDirection);
      AddNodeProgressIndicatorTasks(syncDirection);
      AddLinkProgressIndicatorTasks(syncDirection);
      AddPolygonProgressIndicatorTasks(syncDirection);
      AddCollectionProgressIndicatorTasks(syncDirection);

      // The count covers every task already on the indicator, so the error appears only when it is
      // empty.
      if (ProgressIndicator.Tasks.Count == 0)
      {
        this.StatusManager.MessageManager.AddErrorMessage(-1, TextManager.Current["MBNoTablesMapped"]);
      }
    }

    /// <summary>
    /// Creates an ordered list of selected external table links, such that pipe table links
    /// follow all other table links and directed node table links come last.
    /// </summary>
    /// <returns>
    /// IList of selected external table links with all other tables first, pipes second,
    /// directed nodes third.  The grouping inside each of those categories is maintained as before.
    /// </returns>
    protected IList OrderSelectedTableLinks( IList selectedTableLinks )
    {
      // Despite its name, this list receives the directed node links, which are appended last.
      List<IExternalTableLink> supportTableLinks = new List<IExternalTableLink>();
      List<IExternalTableLink> linkTableLinks = new List<IExternalTableLink>();
      List<IExternalTableLink> orderedTableLinks = new List<IExternalTableLink>();

      // Example: [DirectedNode A, Pipe B, Junction C, Pipe D] becomes [C, B, D, A]; input order is
      // kept within each group.
      for( int i = 0; i < selectedTableLinks.Count; i++ )
      {
        // Links are compared by DomainElementTypeID; only this pipe type goes to the middle group.
        if( ((IExternalTableLink)selectedTableLinks[i]).DomainElementTypeID == DomainElementType.IdahoPipeElementManager )
        {
          linkTableLinks.Add( (IExternalTableLink)selectedTableLinks[i] );
        }
        else if( ((IExternalTableLink)selectedTableLinks[i]).DomainElementTypeID == DomainElementType.DirectedNode )
        {
          supportTableLinks.Add( (IExternalTableLink)selectedTableLinks[i] );
        }
        else
        {
          orderedTableLinks.Add( (IExternalTableLink)selectedTableLinks[i] );
        }
      }

      // Pipes are appended after every other type, then directed nodes after pipes.
      orderedTableLinks.AddRange( linkTableLinks );
      orderedTableLinks.AddRange( supportTableLinks );
      return orderedTableLinks;
    }

		/// <summary>
		/// Only node tasks use the reordered list, so within nodes directed node tables come after
		/// the others.
		/// </summary>
		protected virtual void AddNodeProgressIndicatorTasks(SyncDirection syncDirection)
		{
            // Every item in this list is cast to IExternalTableLink.
            IList selectedTableLinks = ExternalDatabaseLink.GetGroupedExternalTableLinksSelected();
            selectedTableLinks = OrderSelectedTableLinks( selectedTableLinks );

          foreach (IExternalTableLink tablelink in selectedTableLinks)
          {
            if (IsTableForNodes(tablelink))
            {
              AddProgressTask(tablelink, syncDirection);
            }
          }
        }

		/// <summary>
		/// Uses the grouped selection in its stored order, unlike the node tasks.
		/// </summary>
		protected virtual void AddLinkProgressIndicatorTasks(SyncDirection syncDirection)
		{
            foreach (IExternalTableLink tablelink in ExternalDatabaseLink.GetGroupedExternalTableLinksSelected())
            {
                if (IsTableForPipes(tablelink))
                {
                    AddProgressTask(tablelink, syncDirection);
                }
            }
		}

    /// <summary>
    /// Same pattern as links, with polygon domain types.
    /// </summary>
    protected virtual void AddPolygonProgressIndicatorTasks(SyncDirection syncDirection)
    {
      foreach (IExternalTableLink tablelink in ExternalDatabaseLink.GetGroupedExternalTableLinksSelected())
      {
        if (IsTableForPolygons(tablelink))
        {
          AddProgressTask(tablelink, syncDirection);
        }
      }
    }

		/// <summary>
		/// Iterates ExternalTableLinksSelected rather than the grouped list the other task builders
		/// use.
		/// </summary>
		protected void AddCollectionProgressIndicatorTasks(SyncDirection syncDirection)
		{
			foreach (IExternalTableLink tablelink in ExternalDatabaseLink.ExternalTableLinksSelected)
			{
        if (IsSelectedCollectionTable(tablelink))
				{
					AddProgressTask(tablelink, syncDirection);
				}
			}
		}

    /// <summary>
    /// Support tables are added first by BuildProgressIndicatorTasks.
    /// </summary>
    protected void AddSupportElementProgressIndicatorTasks(SyncDirection syncDirection)
    {
      foreach (IExternalTableLink tablelink in ExternalDatabaseLink.GetGroupedExternalTableLinksSelected())
      {
        if (IsSelectedSupportTable(tablelink))
        {
          AddProgressTask(tablelink, syncDirection);
        }
      }
    }

    /// <summary>
    /// Each table gets one task named by its description.
    /// </summary>
    protected void AddProgressTask(IExternalTableLink tablelink, SyncDirection syncDirection)
    {
      ProgressIndicator.AddTask(tablelink.Description);
      // For sync out against a database type that reports commit progress, a second task follows
      // for the commit step, so such a table takes two tasks.
      if (syncDirection == SyncDirection.SyncOut && ExternalDatabaseLink.ExternalDatabaseType.SupportsProgressDuringSyncOutCommit)
      {
        ProgressIndicator.AddTask(TextManager.Current["mb.CommitProgressTask"]);
      }
    }


    /// <summary>
    /// True only for selected domain element tables whose element type the library reports as a
    /// node type.
    /// </summary>
    protected bool IsTableForNodes(IExternalTableLink tableLink)
    {
      return IsSelectedDomainTable(tableLink) && HmModelBuilderDomainLibrary.IsNodeDomainType(DataSet, tableLink.ElementType);
    }

    /// <summary>
    /// Same test for link types.
    /// </summary>
    protected bool IsTableForPipes(IExternalTableLink tableLink)
    {
      return IsSelectedDomainTable(tableLink) && HmModelBuilderDomainLibrary.IsLinkDomainType(DataSet, tableLink.ElementType);
    }

    /// <summary>
    /// Same test for polygon types.
    /// </summary>
    protected bool IsTableForPolygons(IExternalTableLink tableLink)
    {
      return IsSelectedDomainTable(tableLink) && HmModelBuilderDomainLibrary.IsPolygonDomainType(DataSet, tableLink.ElementType);
    }

    /// <summary>
    /// Both the data category and the selection flag must hold; the category checks below follow
    /// the same pattern.
    /// </summary>
    protected bool IsSelectedDomainTable(IExternalTableLink tableLink)
    {
      return (tableLink.TableDataType == Syrofen.ModelBuilder.TableDataType.DomainElement && tableLink.IsSelected);
    }

    protected bool IsSelectedSupportTable(IExternalTableLink tableLink)
    {
      return (tableLink.TableDataType == Syrofen.ModelBuilder.TableDataType.SupportElement && tableLink.IsSelected);
    }

    protected bool IsSelectedCollectionTable(IExternalTableLink tableLink)
    {
      return (tableLink.TableDataType == Syrofen.ModelBuilder.TableDataType.CollectionField && tableLink.IsSelected);
    }
    
    /// <summary>
    /// Maps enumeration labels to values or values to labels, depending on lookupType, with a
    /// lookup table built once per field and reused.
    /// </summary>
    protected object LookupEnumerationIDOrLabel(IEnumeratedField field, object key, IndirectLookupType lookupType)
    {
      Hashtable fieldLookup;

      // The cache key is the field ID alone, so the direction of a field's table is fixed by the
      // lookupType of the first call until CleanCaches drops it.
      if (!CachedEnumerationLabels.Contains(field.Id))
      {
        IEnumeratedMember[] members = field.GetEnumeratedMembers();
        Hashtable lookUpTable = new Hashtable(members.Length);

        for (int i = 0; i < members.Length; i++)
        {
          // Labels come from the library's naming of each member; when two members yield the same
          // label, the later one wins in the label-to-value table.
          string enumLabel = HmModelBuilderDomainLibrary.GetEnumeratedFieldName(field, members[i]);

          if (lookupType == IndirectLookupType.LookupIDForLabel)
            lookUpTable[enumLabel] = members[i].EnumerationValue;
          else
            lookUpTable[members[i].EnumerationValue] = enumLabel;
        }

        CachedEnumerationLabels.Add(field.Id, lookUpTable);
      }

      fieldLookup = (Hashtable)CachedEnumerationLabels[field.Id];
      object returnVal;

      // Misses return -1 for a value lookup and an empty string for a label lookup; callers test
      // for these to detect unknown keys.
      if (lookupType == IndirectLookupType.LookupIDForLabel)
        returnVal = -1;
      else
        returnVal = "";

      // Keys are matched by Hashtable equality, so a boxed value of another numeric type than the
      // stored one will not match.
      if (fieldLookup.Contains(key))
        returnVal = fieldLookup[key];

      return returnVal;
    }

    /// <summary>
    /// Same scheme as the enumeration lookup, using element IDs and their "Label" values for the
    /// referenced element type.
    /// </summary>
    protected object LookupElementIdOrLabel(IElementType referencedElementType, object key, IndirectLookupType lookupType)
    {
      Hashtable fieldLookup;

      // Cached per referenced type ID; as with enumerations, the first call's lookupType decides
      // the table's direction.
      if (!CachedReferenceLabels.Contains(referencedElementType.Id))
      {
        // Domain and support element types resolve to different managers.
        IModelingElementManager elementManager = GetReferencedTypeManager(referencedElementType);
        HmIDCollection elementIDs = elementManager.ElementIDs();
        Hashtable FieldLookUp = new Hashtable(elementIDs.Count);
        IField labelField = elementManager.ModelingElementField("Label");

        for (int i = 0; i < elementIDs.Count; i++)
        {
          // The label value is cast to string, so the "Label" field must hold strings.
          string label = (string)labelField.GetValue(elementIDs[i]);


          // Example: elements 4 "P-1" and 9 "P-1" with a label lookup; key "P-1" ends up mapped to
          // 9 because later writes replace earlier ones.
          if (lookupType == IndirectLookupType.LookupIDForLabel)
            FieldLookUp[label] = elementIDs[i];
          else
            FieldLookUp[elementIDs[i]] = label;

        }

        CachedReferenceLabels.Add(referencedElementType.Id, FieldLookUp);
      }

      fieldLookup = (Hashtable)CachedReferenceLabels[referencedElementType.Id];
      object returnVal;

      // Same miss values as the enumeration lookup: -1 or an empty string.
      if (lookupType == IndirectLookupType.LookupIDForLabel)
        returnVal = -1;
      else
        returnVal = "";

      if (fieldLookup.Contains(key))
        returnVal = fieldLookup[key];

      return returnVal;
    }

    
    /// <summary>
    /// Domain element types use the domain element manager; any other element type is treated as a
    /// support element type.
    /// </summary>
    protected IModelingElementManager GetReferencedTypeManager(IElementType referencedElementType)
    {
      IModelingElementManager em;
      if (referencedElementType is IDomainElementType)
      {
        em = DataSet.DomainElementManager(referencedElementType.Id);
      }
      else
      {
        em = DataSet.SupportElementManager(referencedElementType.Id);
      }

      return em;
    }

    /// <summary>
    /// Builds the list manager for the collection field of a collection table, bound to the
    /// alternative the active scenario uses for that field's alternative type.
    /// </summary>
    protected ICrossElementFieldListManager GetDomainCollectionFieldListManager(IExternalTableLink atablelink)
    {
      DomainElementShapeType elementShapeType = DataSet.DomainElementManager(atablelink.ElementType).DomainElementType().DomainElementShapeType();
      IDomainElementManager domainElementManager = DataSet.DomainElementManager(atablelink.ElementType);
      // The alternative ID is read through the active scenario, so the list reflects whichever
      // scenario is active at call time.
      int activeScenarioId = DataSet.ScenarioManager.ActiveScenarioID;
      IScenario activeScenario = (IScenario)DataSet.ScenarioManager.Element(activeScenarioId);
      int alternativeTypeId = DataSet.AlternativeManager(((DomainElementFieldNameProperties)atablelink.ElementTypeDefinition.CollectionFieldProperties).AlternativeTypeName).AlternativeType().Id;
      int alternativeId = activeScenario.AlternativeID(alternativeTypeId);
      
      // Name and alternative type name come from the table's collection field properties, which
      // must be DomainElementFieldNameProperties.
      return domainElementManager.CrossElementFieldListManager(
            ((DomainElementFieldNameProperties)atablelink.ElementTypeDefinition.CollectionFieldProperties).Name,
            ((DomainElementFieldNameProperties)atablelink.ElementTypeDefinition.CollectionFieldProperties).AlternativeTypeName,
            alternativeId,
            null,
            new FilterContextCollection());
    }

		/// <summary>
		/// Sets the current element manager and builds the lookup tables for the table about to be
		/// processed.
		/// </summary>
		protected void InitializeDomainTableRecords(IExternalTableLink tableLink, IExternalDatabaseLink databaseLink)
		{
            // Must be set first, because ElementLabelField reads CurrentElementManager when its
            // cache is empty.
            m_CurrentElementManager = tableLink.GetElementManager(DataSet);

            // Domain element tables build the key-to-IDs map; collection tables and support tables
            // build the label-to-ID map.
            if (m_CurrentElementManager is IDomainElementManager && !IsSelectedCollectionTable(tableLink))
            {
                InitializeDomainElementTableRecords(tableLink, databaseLink);
            }
            else
            {
                InitializeDomainTableRecordsBasic(tableLink, databaseLink);
            }
		}

    /// <summary>
    /// Fills the label-to-ID map and marks every element unprocessed; the key-to-IDs map is not
    /// touched here.
    /// </summary>
    private void InitializeDomainTableRecordsBasic(IExternalTableLink tableLink, IExternalDatabaseLink databaseLink)
		{
			// Element IDs come from CurrentElementManager, which InitializeDomainTableRecords has
			// just set.
			HmIDCollection elementIDs = CurrentElementManager.ElementIDs();

			// Replaced on every call, even when a previous table of the same type left state
			// behind.
			m_UnprocessedIDs = new Hashtable(elementIDs.Count);
			// The cached label field is reused if CleanCaches(false) kept it from an earlier
			// table.
			IField labelField = ElementLabelField;
			m_ElementLabelMap = new Hashtable(elementIDs.Count);
			for (int i = 0; i < elementIDs.Count; i++)
			{
				object label = labelField.GetValue(elementIDs[i]);
				// When labels repeat, the later element replaces the earlier one, so only one ID
				// per label can be found.
				m_ElementLabelMap[label] = elementIDs[i];
				m_UnprocessedIDs[elementIDs[i]] = true;
			}
		}

    /// <summary>
    /// Builds the map from key string to every element ID carrying it, and marks every element
    /// unprocessed.
    /// </summary>
    private void InitializeDomainElementTableRecords(IExternalTableLink tableLink, IExternalDatabaseLink databaseLink)
    {
      //Populate key to Model Element list based on the "Internal Key" field
      HmIDCollection elementIDs = CurrentElementManager.ElementIDs();

      // Both structures are recreated for each table, sized to the element count.
      m_UnprocessedIDs = new Hashtable(elementIDs.Count);
      IField labelField = ElementLabelField;
      
      // Put MBIDs for each GISID key - this lookup table is going to be populated one 
      // record at a time
      m_DomainElementKeysMap = new Dictionary<string, HmIDCollection>(elementIDs.Count);

      
      // A custom internal key field replaces the label field as the source of keys.
      if (tableLink.InternalKeyField != null && 
        tableLink.InternalKeyField.Name != "HMIModelingElementGISIDs" && 
        tableLink.InternalKeyField.Name != "Label")
      {
        // Example: an internal key field named "AssetID" makes each element's AssetID value its
        // key.
        labelField = tableLink.InternalKeyField;
      }
      else if (tableLink.InternalKeyField != null && tableLink.InternalKeyField.Name == "HMIModelingElementGISIDs")
      {
        // A null label field means keys are the element's GIS IDs, so one element may appear under
        // several keys.
        labelField = null;
      }

      // Cast needed for GIS-ID queries; it throws if the data set lacks that interface.
      Syrofen.Domain.IDomainDataSetGISIDLinks dataSet = (Syrofen.Domain.IDomainDataSetGISIDLinks)DataSet;
      System.Collections.Specialized.StringCollection keys = new System.Collections.Specialized.StringCollection();

      for (int i = 0; i < elementIDs.Count; i++)
      {
        // Reset before each element so keys from the previous element are not reused.
        keys.Clear();
        if (labelField == null)
        { // enumerate all GISIDs for current element
          // Reassigns keys to the collection returned for this element, which the next iteration
          // then clears.
          keys = dataSet.GetGISIDsForElementID(elementIDs[i]);
        }
        else
        {
          // GetValue must return non-null, since ToString is called on it.
          keys.Add(labelField.GetValue(elementIDs[i]).ToString());
        }

        foreach (string label in keys)
        {
          HmIDCollection modelElementIDs;
          // The first element seen with a key creates its collection; later ones append, giving
          // one-to-many groups.
          if (!m_DomainElementKeysMap.ContainsKey(label))
          { // create HmID Collection for key if not already created
            modelElementIDs = new HmIDCollection(1);
            m_DomainElementKeysMap[label] = modelElementIDs;
          }
          else
          {
            modelElementIDs = m_DomainElementKeysMap[label];
          }

          // Example: GIS ID "G" on elements 5 and 7 yields "G" mapped to [5, 7], in element order.
          modelElementIDs.Add(elementIDs[i]);
        }

        // Every element starts unprocessed; MarkElementRecordProcessed removes those that are
        // matched.
        m_UnprocessedIDs[elementIDs[i]] = true;
      }

    }

    /// <summary>
    /// Removes the ID from the unprocessed set if present; unknown or repeated IDs are ignored.
    /// </summary>
    protected void MarkElementRecordProcessed(int id)
		{
			if (UnprocessedIDs.ContainsKey(id))
			{
				UnprocessedIDs.Remove(id);
			}
		}

		/// <summary>
		/// Returns 0 when the label is not in the map; uses only the map built by the basic path.
		/// </summary>
		protected int GetElementIDFromLabel(string label)
		{
			int elementID = 0;
			if (m_ElementLabelMap.Contains(label))
			{
				elementID = (int)m_ElementLabelMap[label];
			}

			return elementID;
		}

    /// <summary>
    /// Returns a new empty collection on a miss, never null, so callers can iterate the result.
    /// </summary>
    protected HmIDCollection GetDomainElementIDsFromLabel(string label)
    {
      if (m_DomainElementKeysMap.ContainsKey(label))
        return m_DomainElementKeysMap[label];
      return new HmIDCollection(0);
    }

		/// <summary>
		/// Returns true only when deletion is enabled and either prompting is off or the user
		/// answers Yes or Yes to All.
		/// </summary>
		protected virtual bool ShouldDeleteRecord(string promptMessage)
		{
			HmSyncOptions syncOptions = ExternalDatabaseLink.SyncOptions;
			bool result = false;
			// With deletion turned off, no prompt is shown and the answer is false.
			if (syncOptions.DeleteElements)
			{
				if (syncOptions.PromptBeforeDeletingElements)
				{
					YesNoToAllPrompt.Title = TextManager.Current["mb.DeleteElementPromptTitle"];
					YesNoToAllPrompt.Message = promptMessage;
					// No is the default button here, unlike the add and update prompts.
					YesNoToAllPrompt.DefaultButton = DialogYesNoToAllResult.No;
					DialogYesNoToAllResult response = YesNoToAllPrompt.ShowMessage();
					if (response == DialogYesNoToAllResult.Yes)
					{
						result = true;
					}
					else if (response == DialogYesNoToAllResult.YesToAll)
					{
						// Yes to All turns prompting off in the shared options, so later deletions
						// proceed without asking.
						syncOptions.PromptBeforeDeletingElements = false;
						result = true;
					}
					else if (response == DialogYesNoToAllResult.NoToAll)
					{
						// No to All turns deletion off in the shared options, so every later call
						// returns false without a prompt; plain No refuses only this record.
						syncOptions.DeleteElements = false;
					}
				}
				else
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Same pattern as deletion, governed by the automatic reference creation and
		/// prompt-before-adding-components options, with Yes as the default button.
		/// </summary>
		protected bool ShouldCreateReferenceRecord(string promptMessage)
		{
			HmSyncOptions syncOptions = ExternalDatabaseLink.SyncOptions;
			bool result = false;
			if (syncOptions.CreateReferenceElementsAutomatically)
			{
				if (syncOptions.PromptBeforeAddingComponents)
				{
					YesNoToAllPrompt.Title = TextManager.Current["mb.AddElementPromptTitle"];
					YesNoToAllPrompt.Message = promptMessage;
					YesNoToAllPrompt.DefaultButton = DialogYesNoToAllResult.Yes;
					DialogYesNoToAllResult response = YesNoToAllPrompt.ShowMessage();
					if (response == DialogYesNoToAllResult.Yes)
					{
						result = true;
					}
					else if (response == DialogYesNoToAllResult.YesToAll)
					{
						// Later reference creations skip the prompt and return true.
						syncOptions.PromptBeforeAddingComponents = false;
						result = true;
					}
					else if (response == DialogYesNoToAllResult.NoToAll)
					{
						// Later reference creations return false without asking.
						syncOptions.CreateReferenceElementsAutomatically = false;
					}
				}
				else
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Same decision pattern for adding elements; to-all answers change AddElements or
		/// PromptBeforeAddingElements.
		/// </summary>
		protected bool ShouldAddRecord(string promptMessage)
		{
			HmSyncOptions syncOptions = ExternalDatabaseLink.SyncOptions;
			bool result = false;
			if (syncOptions.AddElements)
			{
				if (syncOptions.PromptBeforeAddingElements)
				{
					YesNoToAllPrompt.Title = TextManager.Current["mb.AddElementPromptTitle"];
					YesNoToAllPrompt.Message = promptMessage;
					YesNoToAllPrompt.DefaultButton = DialogYesNoToAllResult.Yes;
					DialogYesNoToAllResult response = YesNoToAllPrompt.ShowMessage();
					if (response == DialogYesNoToAllResult.Yes)
					{
						result = true;
					}
					else if (response == DialogYesNoToAllResult.YesToAll)
					{
						syncOptions.PromptBeforeAddingElements = false;
						result = true;
					}
					else if (response == DialogYesNoToAllResult.NoToAll)
					{
						syncOptions.AddElements = false;
					}
				}
				else
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Same decision pattern for updating elements; to-all answers change UpdateElements or
		/// PromptBeforeUpdatingElements.
		/// </summary>
		protected bool ShouldUpdateRecord(string promptMessage)
		{
			HmSyncOptions syncOptions = ExternalDatabaseLink.SyncOptions;
			bool result = false;
			if (syncOptions.UpdateElements)
			{
				if (syncOptions.PromptBeforeUpdatingElements)
				{
					YesNoToAllPrompt.Title = TextManager.Current["mb.UpdateElementPromptTitle"];
					YesNoToAllPrompt.Message = promptMessage;
					YesNoToAllPrompt.DefaultButton = DialogYesNoToAllResult.Yes;
					DialogYesNoToAllResult response = YesNoToAllPrompt.ShowMessage();
					if (response == DialogYesNoToAllResult.Yes)
					{
						result = true;
					}
					else if (response == DialogYesNoToAllResult.YesToAll)
					{
						syncOptions.PromptBeforeUpdatingElements = false;
						result = true;
					}
					else if (response == DialogYesNoToAllResult.NoToAll)
					{
						syncOptions.UpdateElements = false;
					}
				}
				else
				{
					result = true;
				}
			}

			return result;
		}
        

        //Gets IField for given FieldLink, checking if its a collection
        protected IField GetIFieldForFieldLink(HmExternalFieldLink fieldLink, ICollectionFieldListManager collectionManager)
        {
            // Collection attributes resolve through the collection manager by field name; any
            // other attribute is its own field.
            IField field = null;

            if (fieldLink.Attribute is CollectionFieldBase)
            {
                // The collection manager must be non-null whenever the link's attribute is a
                // collection field.
                field = collectionManager.Field(fieldLink.FieldNameProperties.Name);
            }
            else
            {
                field = fieldLink.Attribute;
            }

            return field;
        }

        /// <summary>
        /// The label is looked up only for non-OK results, since AddSimpleStatusResult logs nothing
        /// for SyncOK.
        /// </summary>
        public void AddSimpleStatusResultForElement(SyncResult result, IExternalTableLink tableLink, int elementID, params string[] additionalText)
        {
            string label = null;
            if (result != SyncResult.SyncOK)
                label = GetElementLabel(elementID, tableLink);

            AddSimpleStatusResult(result, elementID, label, additionalText);
        }

        /// <summary>
        /// Forwards with a one-entry additional text array, so cases that read its first entry can
        /// index it.
        /// </summary>
        public void AddStatusResult(SyncResult result, IExternalTableLink tableLink, int elementID, SyncElementOperation operation, string label)
        {
            AddStatusResult(result, tableLink, elementID, operation, label, new string[] { "" });
        }

        /// <summary>
        /// Logs results that carry no create, update or delete operation and does not refresh the
        /// current element type name.
        /// </summary>
        public void AddSimpleStatusResult(SyncResult result, int elementID, string label, params string[] additionalText)
        {
            IStatusManager monitoringStatus = this.StatusManagerToLogTo;

            // SyncOK produces no message or statistic.
            if (result != SyncResult.SyncOK)
            {
                switch (result)
                {
                    case SyncResult.SyncOpenTableFail:
                    {
                        string errorText = TextManager.Current["MBSyncErrorReadingTable", label];
                        if (additionalText.Length > 0)
                        {
                            // An extra detail, when given, is wrapped around the base error text.
                            errorText = TextManager.Current["MBSyncErrorWithAdditionalText", errorText, additionalText[0]];
                        }
                        AddErrorMessage(result, monitoringStatus, -1, errorText);
                        break;
                    }

                    case SyncResult.SyncFieldWriteError:
                    {
                        // The first additional text is required here; the second and third, when
                        // present, are appended in turn, the third in quotes.
                        string errorText = TextManager.Current["MBSyncErrorFieldWriteError", additionalText[0], label];
                        if (additionalText.Length > 1)
                        {
                            errorText = TextManager.Current["MBSyncErrorWithAdditionalText", errorText, additionalText[1]];
                        }
                        if (additionalText.Length > 2)
                        {
                            errorText = TextManager.Current["MBSyncErrorWithAdditionalText", errorText, "(\"" + additionalText[2] + "\")"];
                        }
                        AddErrorMessage(result, monitoringStatus, elementID, errorText);
                        break;
                    }

                    case SyncResult.SyncAmbiguousDirectedNode:
                        // Warnings pass a text key plus arguments; the helper formats it and
                        // applies the per-result cap.
                        AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningAmbiguousDirectedNode", label);
                        break;

                    case SyncResult.SyncUnableToCreateDownstreamLinkConnectionDueToWrongDirectedNode:
                        AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningUnableToCreateDownstreamLinkDueToWrongDirectedNode", additionalText[0], label);
                        break;

                    case SyncResult.SyncUnableToSetDownstreamLinkForDirectedNode:
                        AddWarningMessage(result, monitoringStatus, elementID, "MBSyncErrorUnableToSetDownstreamLinkForDirectedNode", label);
                        break;

                    case SyncResult.SyncUnableToSetSuctionElementForDirectedNode:
                        AddWarningMessage(result, monitoringStatus, elementID, "MBSyncErrorUnableToSetSuctionElementForDirectedNode", label);
                        break;

                    case SyncResult.SyncUnableToFindSuctionElement:
                        AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningUnableToFindSuctionElement", label);
                        break;
                    case SyncResult.SyncLinkNotConnectedToDirectedNode:
                        AddWarningMessage(result, monitoringStatus, elementID, "MBSyncErrorLinkNotConnectedToDirectedNode", label);
                        break;
                    case SyncResult.SyncUnableToUpdateDownstreamLinkForDirectedNode:
                        AddWarningMessage(result, monitoringStatus, elementID, "MBSyncErrorUnableToUpdateDownstreamLinkForDirectedNode", label);
                        break;
                    case SyncResult.SyncUnableToFindDownstreamEdge:
                        AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningUnableToFindDownstreamEdge", label);
                        break;
                    // These geometry results are accepted without any output on this path.
                    case SyncResult.SyncUnableToUpdateDownstreamLinkGeometry:
                    case SyncResult.SyncUnableToUpdateUpstreamLinkGeometry:
                        break;

                    case SyncResult.SyncReferencedElementCreated:
                        // Counted as a statistic only, with no message, so it is never capped.
                        monitoringStatus.IncrementStatistics(TextManager.Current["mb.SyncStatisticMessageReferencedElementCreated", label]);
                        break;

                    case SyncResult.RecordDeletionNotSupported:
                        AddWarningMessage(result, monitoringStatus, -1, "mb.RecordDeletionNotSupported", label);
                        break;
                    case SyncResult.SyncOutUnableToUpdateGeometryForGeometricNetwork:
                        AddWarningMessage(result, monitoringStatus, -1, TextManager.Current["mb.SyncOutUnableToUpdateGeometryForGeometricNetwork"]);
                        break;
                    case SyncResult.SyncOutUnableToCreateElementDueToReadOnlyKeyField:
                        AddErrorMessage(result, monitoringStatus, -1, "mb.SyncOutUnableToCreateElementDueToReadOnlyKeyField", label);
                        // Counts one unable-to-create and adds -1 to the created count for the
                        // current type name; the name is the one last set by AddStatusResult.
                        monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageUnableToCreate", m_CurrentElementTypeName]);
                        monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageCreated", m_CurrentElementTypeName], -1);
                        break;
                    // Read-only attributes produce nothing here; AddStatusResult does log them.
                    case SyncResult.SyncIgnoringReadOnlyAttributes:
                        break;
                    case SyncResult.SyncLinkTopologyStartNodeWriteError:
                    {
                        string errorText = TextManager.Current["MBSyncLinkTopologyStartNodeWriteError", label];
                        if (additionalText.Length > 0)
                        {
                            errorText = TextManager.Current["MBSyncErrorWithAdditionalText", errorText, additionalText[0]];
                        }
                        AddErrorMessage(result, monitoringStatus, elementID, errorText);
                        break;
                    }
                    case SyncResult.SyncLinkTopologyStopNodeWriteError:
                    {
                        string errorText = TextManager.Current["MBSyncLinkTopologyStopNodeWriteError", label];
                        if (additionalText.Length > 0)
                        {
                            errorText = TextManager.Current["MBSyncErrorWithAdditionalText", errorText, additionalText[0]];
                        }
                        AddErrorMessage(result, monitoringStatus, elementID, errorText);
                        break;
                    }
                    case SyncResult.SyncOutStringValueTrimmedForExceedingMaxLength:
                        AddWarningMessage(result, monitoringStatus, -1, "mb.SyncOutStringValueTrimmedFromExceedingMaxLength", additionalText[0], label);
                        break;
                    // Zero-point geodatabase lines produce nothing here, whereas AddStatusResult
                    // logs an error for them.
                    case SyncResult.SyncOutGeodatabaseZeroPointLineGeometry:
                        break;
                }
            }
        }

		/// <summary>
		/// Logs a result for a table record, then counts the operation; statistics are never
		/// capped, only messages are.
		/// </summary>
		public void AddStatusResult(SyncResult result, IExternalTableLink tableLink, int elementID, SyncElementOperation operation, string label, params string[] additionalText)
		{
			// Refreshes the element type name used in every text below.
			UpdateElementTypeName(tableLink);

            IStatusManager monitoringStatus = this.StatusManagerToLogTo;

			switch (result)
			{
				case SyncResult.SyncMissingKey:
					// Missing keys are only counted; the warning variant below logs a message
					// instead.
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageMissingKeyFieldValues"]);
					break;

				case SyncResult.SyncMissingKeyWarning:
					AddWarningMessage(result, monitoringStatus, -1, TextManager.Current["MBSyncWarningMissingKeyFieldValues"]);
					break;

				case SyncResult.SyncCreateFail:
				{
					// Creation failures log an error and count one unable-to-create for the type.
					string errorText = TextManager.Current["MBSyncErrorUnableToCreateElement", m_CurrentElementTypeName, label];
					if (additionalText.Length > 0)
					{
						errorText = TextManager.Current["MBSyncErrorWithAdditionalText", errorText, additionalText[0]];
					}
					AddErrorMessage(result, monitoringStatus, elementID, errorText);
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageUnableToCreate", m_CurrentElementTypeName]);
					break;
				}
                case SyncResult.SyncUnableToCreateDueToMissingGISID:
                {
                    string warningText = 
              TextManager.Current["MBSyncUnableToCreateDueToMissingGISID", m_CurrentElementTypeName, label];
                    
                    AddWarningMessage(result, monitoringStatus, elementID, warningText);
                    monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageUnableToCreate", m_CurrentElementTypeName]);
                    break;
                }
				case SyncResult.SyncCreateFailStatisticsOnly:
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageUnableToCreate", m_CurrentElementTypeName]);
					break;

				case SyncResult.SyncFailedDuplicateKeyFound:
                {
					// Duplicate keys stop creation, so a warning is logged and one
					// unable-to-create is counted.
					string warningText = TextManager.Current["MBSyncWarningDuplicateKeyFound", m_CurrentElementTypeName, label];
					AddWarningMessage(result, monitoringStatus, elementID, warningText);
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageUnableToCreate", m_CurrentElementTypeName]);
					break;
					}
				case SyncResult.SyncMissingGeometry:
				{
					AddErrorMessage(result, monitoringStatus, elementID, "MBSyncErrorMissingCoordinateData", m_CurrentElementTypeName, label);
					break;
				}
				case SyncResult.SyncMissingTopologyCreate:
				{
					AddErrorMessage(result, monitoringStatus, -1, "MBSyncWarningMissingTopolgyOnCreate", m_CurrentElementTypeName, label);
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageMissingTopologyOnCreate", m_CurrentElementTypeName]);
					break;
				}
				case SyncResult.SyncMissingTopologyUpdate:
				{
					AddErrorMessage(result, monitoringStatus, -1, "MBSyncWarningMissingTopologyOnUpdate", m_CurrentElementTypeName, label);
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageMissingTopologyOnUpdate", m_CurrentElementTypeName]);
					break;
				}
				case SyncResult.SyncCreateFailSameEndPoints:
				{
					// Element ID 0 is passed to the status manager for these endpoint and pipe
					// failures, and -1 for several table-level errors; both differ from a real
					// element's ID.
					AddErrorMessage(result, monitoringStatus, 0, "MBSyncErrorSyncCreateFailSameEndPoints", m_CurrentElementTypeName, label);
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageUnableToCreate", m_CurrentElementTypeName]);
					break;
				}
				case SyncResult.SyncUpdateFailSameEndPoints:
				{
					AddErrorMessage(result, monitoringStatus, 0, "MBSyncErrorSyncUpdateFailSameEndPoints", m_CurrentElementTypeName, label);
					break;
				}
				case SyncResult.SyncPipeCreateFail:
				{
					AddErrorMessage(result, monitoringStatus, 0, "MBSyncErrorPipeCreateFail", m_CurrentElementTypeName, label);
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageUnableToCreate", m_CurrentElementTypeName]);
					break;
				}
				case SyncResult.SyncPipeUpdateFail:
				{
					AddErrorMessage(result, monitoringStatus, 0, "MBSyncErrorPipeUpdateFail", m_CurrentElementTypeName, label);
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticPipeUpdateFail", m_CurrentElementTypeName]);
					break;
				}

                case SyncResult.SyncDeleteFail:
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageUnableToDelete", m_CurrentElementTypeName]);
					break;

				case SyncResult.SyncReferenceFieldValueNotFound:
				{
					// Both additional texts are required; they fill the message alongside the
					// label.
					string errorText = TextManager.Current["MBSyncWarningReferenceFieldValueNotFound", label, additionalText[0], additionalText[1]];
					AddWarningMessage(result, monitoringStatus, elementID, errorText);
					break;
				}
				case SyncResult.SyncEnumerationFieldValueNotFound:
				{
					string errorText = TextManager.Current["MBSyncWarningEnumerationFieldValueNotFound", additionalText[0], label, additionalText[1]];
					AddWarningMessage(result, monitoringStatus, elementID, errorText);
					break;
				}
				// Table-level errors pass the table name as label and use element ID -1.
				case SyncResult.SyncTableNotWritable:
				{
					string errorText = TextManager.Current["MBSyncErrorTableNotWritable", label];
					if (additionalText.Length > 0)
					{
						errorText = TextManager.Current["MBSyncErrorWithAdditionalText", errorText, additionalText[0]];
					}
					AddErrorMessage(result, monitoringStatus, -1, errorText);
					break;
				}
				case SyncResult.SyncOutNotSupportedByTable:
				{
					string errorText = TextManager.Current["MBSyncErrorSynchronizeOutNotSupportedByTable", label];
					if (additionalText.Length > 0)
					{
						errorText = TextManager.Current["MBSyncErrorWithAdditionalText", errorText, additionalText[0]];
					}
					AddErrorMessage(result, monitoringStatus, -1, errorText);
					break;
				}
        case SyncResult.SyncOutNotSupportedWithAutoLabelField:
        {
          string errorText = TextManager.Current["MBSyncErrorSynchronizeOutNotSupportedWithAutoLabelField", label];
          if (additionalText.Length > 0)
          {
            errorText = TextManager.Current["MBSyncErrorWithAdditionalText", errorText, additionalText[0]];
          }
          AddErrorMessage(result, monitoringStatus, -1, errorText);
          break;
        }
				case SyncResult.SyncOutRequiresOracleSequenceGenerator:
				{
					string errorText = TextManager.Current["MBSyncOutRequiresOracleSequenceGenerator", label];
					if (additionalText.Length > 0)
					{
						errorText = TextManager.Current["MBSyncErrorWithAdditionalText", errorText, additionalText[0]];
					}
					AddErrorMessage(result, monitoringStatus, -1, errorText);
					break;
				}
				case SyncResult.SyncUnableToUpdateDownstreamLinkGeometry:
					AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningUnableToUpdateDownstreamLinkGeometry", label);
					break;
				case SyncResult.SyncUnableToUpdateUpstreamLinkGeometry:
					AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningUnableToUpdateUpstreamLinkGeometry", label);
					break;
				case SyncResult.SyncIgnoringReadOnlyAttributes:
					// Expects one additional text naming the ignored attributes.
					AddWarningMessage(result, monitoringStatus, -1, "MBSyncWarningIgnoringReadOnlyAttributes", additionalText[0]);
					break;
				case SyncResult.SyncUnableToUpdateReferenceForReferenceNode:
					AddWarningMessage(result, monitoringStatus, elementID, "hm.MBSyncErrorUnableToUpdateReferenceForReferenceNode", additionalText[0], label);
					break;
				case SyncResult.SyncUnableToFindReferencedElement:
					AddWarningMessage(result, monitoringStatus, elementID, "hm.MBSyncWarningUnableToFindReferencedElementForReferenceNode", additionalText[0], label);
					break;
				case SyncResult.SyncUnableToLocateGeometry:
					AddErrorMessage(result, monitoringStatus, elementID, "MBSyncWarningUnableToLocateGeometry", label);
					break;
                case SyncResult.SyncNoStartNodeWithinTolerance:
                    AddInfoMessage(result, monitoringStatus, elementID, "MBSyncInfoNoStartNodeWithinTolerance", m_CurrentElementTypeName, label);
					break;
                case SyncResult.SyncNoStopNodeWithinTolerance:
                    AddInfoMessage(result, monitoringStatus, elementID, "MBSyncInfoNoStopNodeWithinTolerance", m_CurrentElementTypeName, label);
					break;
				case SyncResult.SyncCreateDefaultStartNode:
					// Default node creation logs the new node label and counts one missing node
					// created at link end points.
					AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningCreateDefaultStartNodeLabelForLinkTypeLinkLabel", additionalText[0], m_CurrentElementTypeName, label);
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageMissingNodesCreatedAtLinkEndPoints"]);
					break;
				case SyncResult.SyncCreateDefaultStopNode:
					AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningCreateDefaultStopNodeLabelForLinkTypeLinkLabel", additionalText[0], m_CurrentElementTypeName, label);
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageMissingNodesCreatedAtLinkEndPoints"]);
					break;
				case SyncResult.SyncUnableToCreateDefaultStartNode:
					AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningUnableToCreateDefaultStartNodeLabelForLinkTypeLinkLabel", additionalText[0], m_CurrentElementTypeName, label);
					break;
				case SyncResult.SyncUnableToCreateDefaultStopNode:
					AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningUnableToCreateDefaultStopNodeLabelForLinkTypeLinkLabel", additionalText[0], m_CurrentElementTypeName, label);
					break;
				case SyncResult.SyncReferencedElementNotFound:
					AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningUnableToFindReferencedElement", m_CurrentElementTypeName, label);
					break;
				case SyncResult.SyncUnableToUpdateGeometryDueToOneToManyMapping:
					AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningUnableToUpdateGeometryDueToOneToManyMapping", m_CurrentElementTypeName, label);
					break;
				case SyncResult.SyncUnableToUpdateGeometryDueToManyToManyMapping:
					AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningUnableToUpdateGeometryDueToManyToManyMapping", m_CurrentElementTypeName, label);
					break;
				case SyncResult.SyncUnableToUpdateTopologyDueToManyToManyMapping:
					AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningUnableToUpdateTopologyDueToManyToManyMapping", m_CurrentElementTypeName, label);
					break;
                case SyncResult.SyncUnableToUpdateTopologyDueToOneToManyMapping:
					AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningUnableToUpdateTopologyDueToOneToManyMapping", m_CurrentElementTypeName, label);
					break;
				case SyncResult.SyncSkippedCascadeOneToManyMappingsDisabled:
					AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningSkippedCascadeOneToManyMappingsDisabled", m_CurrentElementTypeName, label);
					break;
                case SyncResult.SyncCreateSkippedDueToDeletedGISID:
                    AddWarningMessage(result, monitoringStatus, elementID, "MBSyncWarningCreateSkippedDueToDeletedGISID", m_CurrentElementTypeName, label);
                    break;
                case SyncResult.SyncUnableToCreateReferencedElementMultipleTypesValid:
                    // The arguments go in the order label, second extra, type name, first extra,
                    // so both extra texts must be supplied.
                    AddWarningMessage(result, monitoringStatus, elementID, "MBSyncUnableToCreateReferencedElementMultipleTypesValid", label, additionalText[1], m_CurrentElementTypeName, additionalText[0]);
                    break;
				case SyncResult.SyncOutRecordWriteError:
					// Counts one unable-to-update and adds -1 to the updated count; with an update
					// operation, the +1 below balances it.
					AddErrorMessage(result, monitoringStatus, -1, "mb.SyncOutRecordWriteError", label, additionalText[0]);
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageUnableToUpdate", m_CurrentElementTypeName]);
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageUpdated", m_CurrentElementTypeName], -1);
					break;
				case SyncResult.SyncOutRecordCreateError:
					AddErrorMessage(result, monitoringStatus, -1, "mb.SyncOutRecordCreateError", label, additionalText[0]);
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageUnableToCreate", m_CurrentElementTypeName]);
					monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageCreated", m_CurrentElementTypeName], -1);
					break;
				case SyncResult.SyncMultiPartPipeVerticesDisconnected:
					AddWarningMessage(result, monitoringStatus, elementID, "mb.SyncMultiPartPipeVerticesDisconnected", label);
					break;

				case SyncResult.SyncOutOracleZeroPointLineGeometry:
					AddErrorMessage(result, monitoringStatus, elementID, "mb.SyncOutOracleZeroPointLineGeometry", label);
					break;
                case SyncResult.SyncOutGeodatabaseZeroPointLineGeometry:
                    AddErrorMessage(result, monitoringStatus, elementID, "mb.SyncOutGeoDatabaseZeroPointLineGeometry", label);
                    break;
				case SyncResult.SyncDuplicateKeyFound:
					AddWarningMessage(result, monitoringStatus, elementID, "mb.SyncDuplicateKeyFound", label);
					break;
                case SyncResult.SyncOutManyToOneLastOneWinsWarning:
					AddWarningMessage(result, monitoringStatus, elementID, "mb.SyncResultSyncOutManyToOneLastOneWinsWarning", label);
					break;
                case SyncResult.SyncSkippedDueToSelectionSet:
                    AddInfoMessage(result, monitoringStatus, elementID, "mb.SyncSkippedDueToSelectionSet", label);
                    break;
                case SyncResult.SyncSkippedDueToMissingGeoInformationForPipes:
                    AddInfoMessage(result, monitoringStatus, elementID, "mb.SyncSkippedDueToMissingGeoInformationForPipes", label);
                    break;
                case SyncResult.SyncOutGeometryNotSupportedForDiscontinuousOneToManyMapping:
                    AddWarningMessage(result, monitoringStatus, elementID, "mb.SyncOutGeometryNotSupportedForDiscontinuousOneToManyMapping", label);
                    break;
				// Unknown results add nothing here but still fall through to the operation count.
				default:
					break;
			}

			// Every call with a create, update, delete or restore operation adds one to that
			// statistic for the current type, regardless of the result code.
			if (operation == SyncElementOperation.SyncOperationCreated)
			{
				monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageCreated", m_CurrentElementTypeName]);
			}
			else if (operation == SyncElementOperation.SyncOperationUpdated)
			{
				monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageUpdated", m_CurrentElementTypeName]);
			}
			else if (operation == SyncElementOperation.SyncOperationDeleted)
			{
				monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageDeleted", m_CurrentElementTypeName]);
			}
			else if (operation == SyncElementOperation.SyncOperationRestored)
			{
				monitoringStatus.IncrementStatistics(TextManager.Current["MBSyncStatisticMessageRestored", m_CurrentElementTypeName]);
			}
		}

		/// <summary>
		/// A domain type is concrete when it has no sub-types; the answer is memoized per type ID.
		/// </summary>
		protected bool IsDomainTypeConcrete(int domainElementTypeId)
		{
			object val = m_DomainTypeIsConcreteMap[domainElementTypeId];
			// Null means not yet computed, since stored entries are always boxed booleans.
			if (val == null)
			{
				bool bval = (DataSet.DomainDataSetType().DomainElementType(domainElementTypeId).SubElementTypes().Count == 0);
				m_DomainTypeIsConcreteMap[domainElementTypeId] = bval;
				val = bval;
			}

			return (bool)val;
		}

		/// <summary>
		/// Returns the referenced type, or null when it is a domain type with sub-types, which
		/// callers cannot resolve to one manager.
		/// </summary>
		protected IElementType GetReferencedElementType(IDomainField domainField)
		{
			IElementType referencedElementType = domainField.FieldType.GetReferenceElementType();
			if (referencedElementType is IDomainElementType && !IsDomainTypeConcrete(referencedElementType.Id))
			{
				referencedElementType = null;
			}

			return referencedElementType;
		}

		/// <summary>
		/// Returns false when any later link in the list has the same element type and table data
		/// type, so per-type state must survive for it.
		/// </summary>
		protected bool IsElementTypeFullyProcessed(IList selectedTableLinks, int currentTableIndex)
		{
			IExternalTableLink currentTablelink = (IExternalTableLink)selectedTableLinks[currentTableIndex];
			// Example: links [Pipe/Domain, Junction/Domain, Pipe/Domain] at index 0 give false; at
			// index 2 they give true.
			for (int i = currentTableIndex + 1; i < selectedTableLinks.Count; i++)
			{
				IExternalTableLink tablelink = (IExternalTableLink)selectedTableLinks[i];
				if (tablelink.ElementType == currentTablelink.ElementType && tablelink.TableDataType == currentTablelink.TableDataType)
				{
					return false;
				}
			}

			return true;
		}

        /// <summary>
        /// Positive IDs read the element's label; zero or negative IDs read the key field value
        /// from the database type's current record.
        /// </summary>
        protected string GetElementLabel(int elementID, IExternalTableLink tableLink)
        {
            if (elementID > 0)
            {
                // Uses the cached label field, so it reflects the current element manager.
                return (ElementLabelField.GetValue(elementID)).ToString();
            }
            else
            {
                return (ExternalDatabaseLink.ExternalDatabaseType.GetFieldValue(tableLink.KeyField)).ToString();
            }
        }

		protected IDomainDataSet DataSet
		{
			get { return m_dataSet; }
			set { m_dataSet = value; }
		}

		protected IExternalDatabaseLink ExternalDatabaseLink
		{
			get { return m_exdblink; }
		}

		protected IDomainProject Project
		{
			get { return m_project; }
			// Setting the project also replaces the data set with the project's; setting DataSet
			// alone does not change Project.
			set
			{
				m_project = value;
				m_dataSet = m_project.DomainDataSet;
			}
		}

		protected StatusManager StatusManager
		{
			get { return m_statusmgr; }
			set { m_statusmgr = value; }
		}

		protected IStatusManager StatusManagerToLogTo
		{
			get { return m_statusMgrToLogTo; }
			set { m_statusMgrToLogTo = value; }
		}

		/// <summary>
		/// Reads through StatusManager, so StatusManager must be set first.
		/// </summary>
		protected IProgressIndicator ProgressIndicator
		{
			get { return StatusManager.ProgressIndicator; }
		}

		protected IModelingElementManager CurrentElementManager
		{
			get { return m_CurrentElementManager; }
		}

		/// <summary>
		/// Resolved lazily from the current element manager and kept until CleanCaches(true), so
		/// set the manager before first use.
		/// </summary>
		protected IField ElementLabelField
		{
			get
			{
				if (m_ElementLabelField == null)
				{
					m_ElementLabelField = CurrentElementManager.ModelingElementField("Label");
				}
				return m_ElementLabelField;
			}
		}

		/// <summary>
		/// Null until a table's records are initialized and again after CleanCaches(true).
		/// </summary>
		protected Hashtable UnprocessedIDs
		{
			get { return m_UnprocessedIDs; }
		}

		protected IYesNoToAllPrompt YesNoToAllPrompt
		{
			get { return m_YesNoToAllPrompt; }
			set { m_YesNoToAllPrompt = value; }
		}

		protected IMessageQuestionHandler MessageHandler
		{
			get { return m_MessageHandler; }
			set { m_MessageHandler = value; }
		}

		/// <summary>
		/// Created on demand, so callers never see null even after CleanCaches.
		/// </summary>
		protected Hashtable CachedReferenceLabels
		{
			get
			{
				if (m_CachedReferenceLabels == null)
				{
					m_CachedReferenceLabels = new Hashtable();
				}
				return m_CachedReferenceLabels;
			}
		}

		/// <summary>
		/// Returns the display name, not the type value.
		/// </summary>
		protected string CurrentElementType
		{
			get { return m_CurrentElementTypeName; }
		}

		/// <summary>
		/// The name lookup runs only when the element type or collection field name differs from
		/// the previous call.
		/// </summary>
		private void UpdateElementTypeName(IExternalTableLink tableLink)
		{
			object elementType = tableLink.GetElementTypeEnumerationValue();
			// Equals is used because element type values are boxed objects, for which == would
			// compare references.
			if (!m_CurrentElementType.Equals(elementType) || m_CurrentCollectionFieldname != tableLink.ElementTypeDefinition.CollectionFieldname)
			{
				m_CurrentElementTypeName = HmModelBuilderDomainLibrary.GetElementTypeName(m_dataSet, elementType);
				m_CurrentElementType = elementType;
				m_CurrentCollectionFieldname = tableLink.ElementTypeDefinition.CollectionFieldname;
			}
		}

		/// <summary>
		/// Created on demand like the reference label cache.
		/// </summary>
		private Hashtable CachedEnumerationLabels
		{
			get
			{
				if (m_CachedEnumerationLabels == null)
				{
					m_CachedEnumerationLabels = new Hashtable();
				}

				return m_CachedEnumerationLabels;
			}
		}
    /// <summary>
    /// Should synchronization messages be curtailed to 20 identical synchronization issues?
    /// </summary>
    private bool ShouldLimitSynchronizationMessages
    {
      // Read from the link on each call, so a change to the link's setting applies to the next
      // message.
      get { return ExternalDatabaseLink.ShouldLimitSynchronizationMessages; }
    }


    /// <summary>
    /// Returns true when the message must be dropped; counts only while limiting is on.
    /// </summary>
    private bool ShouldMessageBeLimited(SyncResult result)
    {
      bool processMessage = true;
      if (ShouldLimitSynchronizationMessages)
      {
        int resultId = (int)result;
        int curCount = 0;
        if (m_MessageIdToMessageCount.ContainsKey(resultId))
        {
          curCount = m_MessageIdToMessageCount[resultId];
        }
        // Example: the 20th message for a result gives count 20 and is logged; the 21st gives 21,
        // above the cap of 20, and is dropped.
        curCount++;
        m_MessageIdToMessageCount[resultId] = curCount;

        if (curCount > MAX_MESSAGE_COUNT)
        {
          processMessage = false;
        }
      }
      return (!processMessage);
    }
    /// <summary>
    /// Key-and-arguments form: the text is formatted only when the message is not capped.
    /// </summary>
    private void AddWarningMessage(SyncResult result, IStatusManager istatusManager, int elementID, string textKey, params string[] argstring)
    {
      if (!ShouldMessageBeLimited(result))
      {
        istatusManager.AddWarningMessage(elementID, TextManager.Current[textKey, argstring]);
      }
    }
    /// <summary>
    /// Preformatted form, chosen by overload resolution when only one string follows the element
    /// ID, so a bare key passed alone is logged as given.
    /// </summary>
    private void AddWarningMessage(SyncResult result, IStatusManager istatusManager, int elementID, string message)
    {
      if (!ShouldMessageBeLimited(result))
      {
        istatusManager.AddWarningMessage(elementID, message);
      }
    }
    /// <summary>
    /// Error counterpart of the key-and-arguments warning helper, sharing the same per-result
    /// count.
    /// </summary>
    private void AddErrorMessage(SyncResult result, IStatusManager istatusManager, int elementID, string textKey, params string[] argstring)
    {
      if (!ShouldMessageBeLimited(result))
      {
        istatusManager.AddErrorMessage(elementID, TextManager.Current[textKey, argstring]);
      }
    }
    /// <summary>
    /// Error counterpart of the preformatted warning helper.
    /// </summary>
    private void AddErrorMessage(SyncResult result, IStatusManager istatusManager, int elementID, string message)
    {
      if (!ShouldMessageBeLimited(result))
      {
        istatusManager.AddErrorMessage(elementID, message);
      }
    }
    /// <summary>
    /// Info counterpart of the key-and-arguments helpers; info messages share the same cap.
    /// </summary>
    private void AddInfoMessage(SyncResult result, IStatusManager istatusManager, int elementID, string textKey, params string[] argstring)
    {
      if (!ShouldMessageBeLimited(result))
      {
        istatusManager.AddInfoMessage(elementID, TextManager.Current[textKey, argstring]);
      }
    }
    /// <summary>
    /// Info counterpart of the preformatted helpers.
    /// </summary>
    private void AddInfoMessage(SyncResult result, IStatusManager istatusManager, int elementID, string message)
    {
      if (!ShouldMessageBeLimited(result))
      {
        istatusManager.AddInfoMessage(elementID, message);
      }
    }
  }
}
