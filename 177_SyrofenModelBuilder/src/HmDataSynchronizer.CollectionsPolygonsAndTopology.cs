/*
 * Synchronizes records from an external database into the model data set for three kinds of data:
 * collection tables, polygon elements, and directed-node downstream links. Each table-level method
 * walks the selected table links and steps through the records with MoveNext on
 * ExternalDatabaseLink.ExternalDatabaseType. It reports a result for each record through
 * AddStatusResultForElement or AddSimpleStatusResult, and finishes each table with CleanCaches.
 * Records are matched to model elements by a key field. Depending on the sync options, an element
 * can be created automatically, restored from a deleted element with the same GIS ID, or found by
 * spatial matching (polygons only). The element creation helpers store the key either as a GIS ID
 * link or in the internal key field. A shared map of implicit downstream link IDs is filled by
 * UpdateImplicitDownstreamLinkIDMap and later written to directed nodes whose downstream link is
 * still unset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.LicensingFacade;
using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;
using Bentley.Ogc.Geometry;
using Syrofen.Shapefile;

namespace Syrofen.ModelBuilder
{
  public partial class HmDataSynchronizer : HmDataSynchronizerBase, IDataSynchronizer
  {
    /// <summary>
    /// Adds a new support element of the given type and labels it. If the manager returns no
    /// element for the new ID, the method returns null and the label is not set.
    /// </summary>
    private ISupportElement CreateSupportElement(string label, int elementType)
    {
      ISupportElementManager seManager = DataSet.SupportElementManager(elementType);
      int seid = seManager.Add();
      ISupportElement se = (ISupportElement)seManager.Element(seid);
      if (se != null)
        se.Label = label;
      return se;
    }

    /// <summary>
    /// Builds one collection list per parent element by accumulating consecutive records that share
    /// a parent, then writes the list with SyncFieldInBasic when the parent changes and once more
    /// after the last record. Records for one element form a single list only when they arrive back
    /// to back, which is why SynchronizeCollections applies the table's sort order before calling
    /// this. The caller must already have read the source data and begun a progress task.
    /// </summary>
    private void SynchronizeCollectionOld(IExternalTableLink atablelink)
    {
      IExternalDatabaseType extDBType = ExternalDatabaseLink.ExternalDatabaseType;

      // This is also the logic used in ProcessCollectionTables()
      ICollectionFieldListManager collectionListManager = null;
      ICollectionField collectionField = atablelink.ElementTypeDefinition.CollectionField;

      // Decides whether GetElements searches pipes, polygons, nodes or support elements for the
      // key.
      ElementTypeToHandle etype = GetElementTypeToHandle(atablelink);

      // currgisid is the ID of the parent element whose list is being accumulated; 0 means no list
      // has been started yet.
      int currgisid = 0;
      // Index of the current row within the current element's list. It is reset to 0 when a new
      // parent starts and incremented after every record. For example, rows for elements A, A, B
      // get indexes 0, 1 and then 0.
      int recordnumber = 0;
      while (extDBType.MoveNext())
      {
        if (ProgressIndicator.IsAborted)
          return;

        ProgressIndicator.IncrementStep();

        SyncResult returnstatus = SyncResult.SyncOK;

        SyncElementOperation operation = SyncElementOperation.SyncOperationNone;

        object keyvalue = extDBType.GetFieldValue(atablelink.KeyField);
        string key = keyvalue.ToString();

        // An empty key skips all element lookup, but the record is still counted and reported.
        if (key.Length == 0)
          returnstatus = SyncResult.SyncMissingKey;
        else
        {
          // If several elements share the key, only the first is used.
          ModelingElementCollection elements = GetElements(atablelink.ElementType, key, etype);

          // Must be a one to one relationship, but this way is safer...
          IModelingElement delement = (elements == null || elements.Count == 0) ? null : elements[0];

          // Create the record
          if (delement == null)
          {
            // Automatic creation depends on both the sync option and the answer to the prompt;
            // otherwise the record is reported as having no referenced element.
            if (ExternalDatabaseLink.SyncOptions.CreateReferenceElementsAutomatically)
            {
              string prompt = GetAddElementPrompt(key, atablelink);
              if (ShouldCreateReferenceRecord(prompt))
                delement = AddCollectionParentElement(atablelink, key);
            }
          }

          if (delement != null)
          {
            // Just making sure the collection manager is prepared for the next ID...	
            int elementid = delement.Id;
            // A change of parent element ends the previous group. Its list is written and the
            // record is marked as an update before a fresh empty list is started for the new
            // element.
            if (elementid != currgisid)
            { // to avoid setting empty collection lists and then having to reset them...
              if (collectionListManager != null)
              {
                SyncFieldInBasic((IEditField)collectionField, currgisid, collectionListManager);
                operation = SyncElementOperation.SyncOperationUpdated;
              }

              // Now begin a new one...
              collectionListManager = collectionField.GetEmptyCollectionFieldListManager();
              // Remembers the new parent so that following records with the same element ID are
              // added to the same list.
              currgisid = elementid;
              recordnumber = 0;
            }

            // This is where the magic is...
            collectionListManager.Add();

            // Now do the collection manager field list links...
            SyncFieldLinksIn(atablelink, extDBType, recordnumber, collectionListManager,
                elementid);
          }
          else
            returnstatus = SyncResult.SyncReferencedElementNotFound;
        }

        // The status is recorded against currgisid, the parent element of the list currently being
        // built.
        AddStatusResultForElement(returnstatus, atablelink, currgisid, operation);

        recordnumber++;
      }
      // Need to make a final call, if there was one...
      if (collectionListManager != null && currgisid != 0)
      {
        // Writes the list for the last group, which the loop itself never flushes because no later
        // parent change follows it.
        SyncFieldInBasic((IEditField)collectionField, currgisid, collectionListManager);

        AddStatusResultForElement(SyncResult.SyncOK, atablelink, currgisid,
                      SyncElementOperation.SyncOperationUpdated);
      }

      ProgressIndicator.EndTask();

      // Passing true clears the caches as for a fully processed table.
      CleanCaches(true);
    }

    /// <summary>
    /// Processes every selected collection table. For each one it validates field links, reads the
    /// source data, applies the table's OrderByField sort when one is set, starts a progress task
    /// sized to the record count, and then synchronizes the records. An aborted progress indicator
    /// stops the whole run, not just the current table.
    /// </summary>
    private void SynchronizeCollections()
    {
      foreach (IExternalTableLink atablelink in ExternalDatabaseLink.ExternalTableLinksSelected)
      {
        if (ProgressIndicator.IsAborted)
        {
          return;
        }

        // Tables that are not collection tables are skipped before any progress task is counted
        // for them.
        if (!IsSelectedCollectionTable(atablelink))
        {
          continue;
        }

        ProgressIndicator.IncrementTask();

        ValidateFieldLinks(atablelink);

        // If the source data cannot be read, the table is skipped without adding a status result
        // here.
        if (!ReadSourceData(atablelink, true))
        {
          continue;
        }

        IExternalDatabaseType extDBType = ExternalDatabaseLink.ExternalDatabaseType;

        // The sort matters because SynchronizeCollectionOld groups records by consecutive parent
        // keys, so this sort field is what brings records of one parent together.
        if (!HmExternalDatabaseLibrary.IsNoneField(atablelink.ElementTypeDefinition.OrderByField))
        {
          extDBType.AddSortOrder(atablelink.ElementTypeDefinition.OrderByField, atablelink.ElementTypeDefinition.SortAscending);
        }

        ProgressIndicator.BeginTask(extDBType.GetNumRecords());

        if (IsSelectedCollectionTable(atablelink))
        {
          SynchronizeCollectionOld(atablelink);
          continue;
        }

        int domainID = 0;
        ICrossElementFieldListManager collectionListManager = GetDomainCollectionFieldListManager(atablelink);
        ElementTypeToHandle etype = GetElementTypeToHandle(atablelink);

        while (extDBType.MoveNext())
        {
          if (ProgressIndicator.IsAborted)
          {
            return;
          }
          ProgressIndicator.IncrementStep();

          SyncResult returnstatus = SyncResult.SyncOK;
          SyncElementOperation operation = SyncElementOperation.SyncOperationNone;
          IDatabaseRecordAccessor dbrAccessor = extDBType;

          object keyvalue = dbrAccessor.GetFieldValue(atablelink.KeyField);
          string key = keyvalue.ToString();

          if (key.Length == 0)
          {
            returnstatus = SyncResult.SyncMissingKey;
          }
          else
          {
            ModelingElementCollection elements = GetElements(atablelink.ElementType, key, etype);
            IModelingElement  delement = (elements == null || elements.Count == 0) ? null : elements[0];            

            if (delement == null && ExternalDatabaseLink.SyncOptions.CreateReferenceElementsAutomatically && ShouldCreateReferenceRecord(GetAddElementPrompt(key, atablelink)))
            {
              delement = AddCollectionParentElement(atablelink, key);
            }

            if (delement != null)
            {
              domainID = delement.Id;
              collectionListManager.ActiveElementID = domainID;
              int dummyRecordCount = collectionListManager.Add();

              SyncFieldLinksIn(atablelink, dbrAccessor, dummyRecordCount, collectionListManager, domainID);
            }
            else
            {
              returnstatus = SyncResult.SyncReferencedElementNotFound;
            }
          }

          AddStatusResultForElement(returnstatus, atablelink, domainID, operation);
        }

        ProgressIndicator.EndTask();

        CleanCaches(true);
      }
    }

    /// <summary>
    /// Maps the table's element manager to a lookup category. Polyline domain types become Pipe,
    /// polygon types become Polygon, and every other domain shape becomes Node. A manager that is
    /// not a domain element manager yields Support.
    /// </summary>
    private ElementTypeToHandle GetElementTypeToHandle(IExternalTableLink tableLink)
    {
      ElementTypeToHandle etype = ElementTypeToHandle.Support;
      IModelingElementManager domainManager = tableLink.GetElementManager(DataSet);
      if (domainManager is IDomainElementManager)
      {
        DomainElementShapeType shapetype = ((IDomainElementManager)domainManager).DomainElementType().DomainElementShapeType();
        if (shapetype == DomainElementShapeType.Polyline)
        {
          etype = ElementTypeToHandle.Pipe;
        }
        else if (shapetype == DomainElementShapeType.Polygon)
        {
          etype = ElementTypeToHandle.Polygon;
        }
        else
        {
          etype = ElementTypeToHandle.Node;
        }
      }
      return etype;
    }

    /// <summary>
    /// Restores every deleted element that was linked to the GIS ID and has the requested domain
    /// element type, and returns the restored elements. Deleted IDs that belong to other element
    /// types are left deleted. If nothing matches, the returned collection is empty but not null.
    /// </summary>
    protected ModelingElementCollection RestoreDeletedElements(string gisID, int domainElementTypeID)
    {
      ModelingElementCollection restoredElements = new ModelingElementCollection();
      HmIDCollection deletedElementIDs = ((IDomainDataSetGISIDLinks)DataSet).GetDeletedElementIDsForGISID(gisID);
      IDomainElementManager tempManager;
      foreach (int anelementid in deletedElementIDs)
      {
        // Only domain elements have a domain element type, so other modeling element kinds are
        // filtered out before the type is compared.
        if (DataSet.ModelingElementType(anelementid) == ModelingElementType.DomainElement)
        {
          if (DataSet.DomainElementTypeID(anelementid) == domainElementTypeID)
          {
            tempManager = DataSet.DomainElementManager(domainElementTypeID);
            tempManager.Restore(anelementid);
            restoredElements.Add(tempManager.Element(anelementid));
          }
        }
      }

      return restoredElements;
    }

    /// <summary>
    /// Resolves the manager for the domain type and delegates to the overload that takes a manager.
    /// </summary>
    private IDomainElement CreateNode(string label, DomainElementType domainElementType)
    {
      IDomainElementManager elementManager = DataSet.DomainElementManager((int)domainElementType);
      return CreateNode(elementManager, label);
    }

    /// <summary>
    /// Adds a new link element and records it in DomainElementsAdded. It sets the active flag if
    /// needed, then stores the label as the element's key and label. The start and stop node IDs
    /// are not applied here; SetTopology sets them.
    /// </summary>
    protected IDomainElement CreateLink(string label, int startid, int stopid, DomainElementType domainElementType)
    {
      IDomainElementManager elementManager = DataSet.DomainElementManager((int)domainElementType);
      int elementID = elementManager.Add();
      DomainElementsAdded.Add(elementID);

      IEditField editField = (IEditField)GetCachedIsActivePipeField((int)domainElementType);
      bool isFieldMapped = GetIsActiveFieldMapped((int)domainElementType);
      // The active flag is forced to true only when no external field is mapped to it, so a mapped
      // value from the source data is not overwritten here.
      if ((editField != null) && (!isFieldMapped))
      {
        SyncFieldInBasic(editField, elementID, true);
      }

      IDomainElement element = (IDomainElement)elementManager.Element(elementID);
      if (element != null)
      {
        // With the GIS ID key field, the label becomes a GIS ID link in the data set's link table.
        // Any other editable key field gets the label written as its value.
        IField keyField = GetInternalKeyField((int)domainElementType);
        if (keyField is IEditField)
        {
          if (keyField.Name == "HMIModelingElementGISIDs")
          {
            ((IDomainDataSetGISIDLinks)DataSet).AddGISIDToElementID(element.Id, label);
          }
          else
          {
            ((IEditField)keyField).SetValue(element.Id, label);
          }

          // When the key field is Label itself, the value was already written above, so assigning
          // Label again is not needed.
          if (keyField.Name != "Label")
          {
            // setting the key field as the "Label" is common, so we don't need this step when that is the
            // case...
            element.Label = label;
          }
        }
        else
        {
          element.Label = label;
        }
      }

      return element;
    }

    /// <summary>
    /// Deletes a link element through the manager for its own domain type. When GIS IDs are the
    /// internal key, the GIS ID links are removed first so that none stays attached to the deleted
    /// element's ID.
    /// </summary>
    protected void RemoveLinkElement(IDomainElement pipeElementToRemove)
    {
      IDomainElementManager elementManager = DataSet.DomainElementManager(pipeElementToRemove.DomainElementTypeID);

      // clear out all old GISID's...
      if (ExternalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs")
      {

        ((IDomainDataSetGISIDLinks)DataSet).DeleteAllGISIDs(pipeElementToRemove.Id);
      }

      elementManager.Delete(pipeElementToRemove.Id);
    }

    /// <summary>
    /// Same steps as CreateLink, but it uses the polygon active-flag field.
    /// </summary>
    private IDomainElement CreatePolygon(string label, DomainElementType domainElementType)
    {
      IDomainElementManager elementManager = DataSet.DomainElementManager((int)domainElementType);
      int elementID = elementManager.Add();
      DomainElementsAdded.Add(elementID);
      IEditField editField = GetCachedIsActivePolygonField((int)domainElementType);
      bool isFieldMapped = GetIsActiveFieldMapped((int)domainElementType);
      if ((editField != null) && (!isFieldMapped))
      {
        SyncFieldInBasic(editField, elementID, true);
      }

      IDomainElement element = (IDomainElement)elementManager.Element(elementID);
      if (element != null)
      {
        IField keyField = GetInternalKeyField((int)domainElementType);
        if (keyField is IEditField)
        {
          if (keyField.Name == "HMIModelingElementGISIDs")
          {
            ((IDomainDataSetGISIDLinks)DataSet).AddGISIDToElementID(element.Id, label);
          }
          else
          {
            ((IEditField)keyField).SetValue(element.Id, label);
          }

          if (keyField.Name != "Label")
          {
            // setting the key field as the "Label" is common, so we don't need this step when that is the
            // case...
            element.Label = label;
          }
        }
        else
        {
          element.Label = label;
        }
      }

      return element;
    }

    /// <summary>
    /// Writes the start and stop node IDs into the link's topology fields. wasModified is true if
    /// either write changed a value, because the two sync results are combined with OR.
    /// </summary>
    protected bool SetTopology(IDomainElement linkElement, int domainElementType, int startid, int stopid, out bool wasModified)
    {
      wasModified = false;

      IEditField f = (IEditField)GetCachedStartNodeIDField(domainElementType);
      bool wasSyncd;
      SyncFieldInBasic(f, linkElement.Id, startid, out wasSyncd);
      wasModified |= wasSyncd;

      IEditField g = (IEditField)GetCachedStopNodeIDField(domainElementType);
      SyncFieldInBasic(g, linkElement.Id, stopid, out wasSyncd);
      wasModified |= wasSyncd;

      return true;
    }

    /// <summary>
    /// Maps a directed node ID to the ID of its downstream link. A negative value means conflicting
    /// candidates were seen for that node.
    /// </summary>
    private Hashtable ImplicitDownstreamLinkIDMap
    {
      get { return m_implicitDownstreamLinkIDMap; }
    }



    /// <summary>
    /// Records a candidate downstream link for a node. The first candidate is stored as is. A
    /// later, different candidate stores the negated first ID to mark the node ambiguous. For
    /// example, 12 then 12 stays 12, but 12 then 17 gives -12. After that, Math.Abs keeps comparing
    /// against 12, so the value never turns positive again.
    /// </summary>
    protected void UpdateImplicitDownstreamLinkIDMap(
      int anodeid, int adownstreamid)
    {
      if (ImplicitDownstreamLinkIDMap.ContainsKey(anodeid))
      {
        int previousID = Math.Abs((int)ImplicitDownstreamLinkIDMap[anodeid]);
        if (previousID != adownstreamid)
        { // now we don't know who is downstream...
          ImplicitDownstreamLinkIDMap[anodeid] = -1 * previousID;
        }
      }
      else
      {
        ImplicitDownstreamLinkIDMap[anodeid] = adownstreamid;
      }
    }

    /// <summary>
    /// Applies the implicit downstream map to every domain element type whose shape is a directed
    /// node.
    /// </summary>
    private void UpdateImplicitDownstreamLinkIDs()
    {
      ArrayList etypes = GetElementTypesForShapeType(DomainElementShapeType.DirectedNode);
      for (int i = 0; i < etypes.Count; i++)
      {
        UpdateImplicitDownstreamLinkIDsForElementType(DataSet.DomainElementManager((int)etypes[i]));
      }
    }

    /// <summary>
    /// For each directed node whose HMITopologyDownstreamLinkID is still null, writes the link from
    /// the implicit map. Nodes with a value already set are left untouched.
    /// </summary>
    private void UpdateImplicitDownstreamLinkIDsForElementType(IDomainElementManager directedNodeElementManager)
    {
      IEditField downstreamNodeIDField = (IEditField)directedNodeElementManager.DomainElementField(
        "HMITopologyDownstreamLinkID", "HMIDataSetTopology");

      foreach (IModelingElement element in directedNodeElementManager.Elements())
      {
        IDomainElement directedNodeElement = (IDomainElement)element;
        object downstreamNodeID = downstreamNodeIDField.GetValue(directedNodeElement.Id);
        if (downstreamNodeID == null)
        {
          // needs to be synchronized...
          int actualDownstreamLinkID;
          // A node with no map entry is given -1, so it is reported as ambiguous in the same way
          // as a node with conflicting entries.
          if (ImplicitDownstreamLinkIDMap.ContainsKey(directedNodeElement.Id))
            actualDownstreamLinkID = (int)ImplicitDownstreamLinkIDMap[directedNodeElement.Id];
          else
            actualDownstreamLinkID = -1;
          // Values of zero or below are treated as ambiguous, and the field is not written.
          if (actualDownstreamLinkID <= 0)
          {
            AddSimpleStatusResult(SyncResult.SyncAmbiguousDirectedNode, directedNodeElement.Id, directedNodeElement.Label);
          }
          else
          {
            // A failure to write the field is reported for that node, and the loop continues with
            // the next node.
            try
            {
              SyncFieldInBasic(downstreamNodeIDField, directedNodeElement.Id, actualDownstreamLinkID);
            }
            catch
            {
              AddSimpleStatusResult(SyncResult.SyncUnableToSetDownstreamLinkForDirectedNode, directedNodeElement.Id, directedNodeElement.Label);
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets domain pipe ID's sorted by the distance of the corresponding geometry 
    /// from the starting og the geography.
    /// </summary>
    protected SortedList GetPipesSortedByDistance(GeometryPolylineDictionary ageomap)
    {
      // Delegates to SortByDistance on the geometry dictionary.
      return ageomap.SortByDistance();
    }

    /// <summary>
    /// Runs SyncPolygon for each record of each selected polygon table in grouped order. Returns
    /// true if any element was created, restored, updated or deleted. Elements missing from the
    /// source are deleted only when the whole element type has been processed.
    /// </summary>
    private bool SynchronizePolygons()
    {
      bool elementsModified = false;

      IList tableLinks = ExternalDatabaseLink.GetGroupedExternalTableLinksSelected();
      // Starts as true and is then carried from the previous table into ReadSourceDataAndGeometry,
      // so each table read sees whether the earlier tables for its element type were fully
      // processed.
      bool fullyProcessed = true;
      for (int i = 0; i < tableLinks.Count; i++)
      {
        IExternalTableLink atablelink = (IExternalTableLink)tableLinks[i];

        if (ProgressIndicator.IsAborted)
          return elementsModified;
        if (!IsTableForPolygons(atablelink))
          continue;

        bool hadMissingKeyWarnings = false;

        ProgressIndicator.IncrementTask();

        ValidateFieldLinks(atablelink);

        SyncElementOperation operation;
        IDictionary geomap;
        // Reads the records and builds the polygon geometry map for the table. If reading fails,
        // the table is skipped.
        if (!ReadSourceDataAndGeometry<System.Collections.IDictionary>(atablelink, out geomap, fullyProcessed, GetPolygonGeometryMap))
        {
          continue;
        }
        IExternalDatabaseType extDBType = ExternalDatabaseLink.ExternalDatabaseType;

        HmClosestMatchingGeometrySearcher searcher = null;
        // With a spatial join, the searcher matches records to existing polygons by geometry
        // within the tolerance before the main loop. It reads through the records, so the record
        // pointer is reset afterwards so that MoveNext starts again from the first record.
        if (ExternalDatabaseLink.SyncOptions.SpatialJoin)
        {
          int etype = (int)atablelink.DomainElementTypeID;
          IGeometryPolygonField geometryField = GetCachedGeometryPolygonField(etype);
          GeometryPolylineDictionaryAdapter dictionary = new GeometryPolylineDictionaryAdapter(geomap);
          ModelingElementCollection enumer = DataSet.DomainElementManager(etype).Elements();
          searcher = new HmClosestMatchingGeometrySearcher(geometryField, enumer, extDBType,
              atablelink.KeyField, dictionary);
          searcher.Search(ExternalDatabaseLink.SyncOptions.SpatialJoinTolerance);
          extDBType.ResetRecordPointer();
        }

        int numrecords = extDBType.GetNumRecords();

        ProgressIndicator.BeginTask(numrecords);

        var modelBuilderActions = UseBulkLoadTechniquesIfNeeded(numrecords);

        // An abort answer sets IsAborted, so the loop returns at its first record without
        // synchronizing anything.
        if (modelBuilderActions == ModelBuilderSyncAction.Abort)
        {
          ProgressIndicator.IsAborted = true;
        }

        while (extDBType.MoveNext())
        {
          if (ProgressIndicator.IsAborted)
            return elementsModified;

          ProgressIndicator.IncrementStep();

          IDictionary<int, bool> addedElementIDs;
          SyncResult returnstatus = SyncPolygon(extDBType, atablelink, geomap, out operation, out addedElementIDs, searcher);
          AddStatusResultForElement(returnstatus, atablelink, addedElementIDs, operation);
          // Only a successful record that produced an operation counts as a model change.
          // SyncCreateFail results are collected into a single missing-key warning for the table.
          if ((returnstatus == SyncResult.SyncOK) && (operation != SyncElementOperation.SyncOperationNone))
            elementsModified = true;
          else if (returnstatus == SyncResult.SyncCreateFail)
            hadMissingKeyWarnings = true;
        }

        // there may be records in the external database that were not in the selection set, but we do not want them
        // to generate missing key warnings! Only show this warning if ALL records in this table will be processed!
        fullyProcessed = IsElementTypeFullyProcessed(tableLinks, i);

        // Deleting unmatched elements is limited to fully processed element types, so records
        // outside the selection set do not cause deletions.
        if (fullyProcessed && DeleteElementsFromModel(atablelink))
          elementsModified = true;

        if (hadMissingKeyWarnings)
          AddStatusResult(
              SyncResult.SyncMissingKeyWarning,
              atablelink, -1, SyncElementOperation.SyncOperationNone, string.Empty);

        ProgressIndicator.EndTask();

        // The flag tells CleanCaches whether the table's element type was fully processed.
        CleanCaches(fullyProcessed);
      }
      return elementsModified;
    }

    /// <summary>
    /// Synchronizes one polygon record. It first resolves the key to existing polygons, using the
    /// selection filter, a snapshot diff or the spatial searcher. Failing that, it restores a
    /// deleted element or creates a new one. It then syncs the field links, and syncs geometry when
    /// exactly one polygon matches. elementIDs maps each affected element ID to whether it was
    /// touched; operation tells the caller what happened.
    /// </summary>
    private SyncResult SyncPolygon(IDatabaseRecordAccessor databaseAccessor, IExternalTableLink tableLink,
      IDictionary geomap, out SyncElementOperation operation, out IDictionary<int, bool> elementIDs, HmClosestMatchingGeometrySearcher searcher)
    {
      IDomainElement element = null;
      elementIDs = new Dictionary<int, bool>();
      operation = SyncElementOperation.SyncOperationNone;

      object keyvalue = databaseAccessor.GetFieldValue(tableLink.KeyField);
      string key = keyvalue.ToString();

      bool wasRecreated = false;

      // An empty key returns SyncMissingKey before the key is recorded in the duplicate-key map.
      if (key.Length == 0)
      {
        return SyncResult.SyncMissingKey;
      }

      //for duplicate keys
      SyncResult returnstatus = SyncResult.SyncOK;
      // A repeated key only changes the status that is finally returned. The record is still fully
      // synchronized.
      if (HasElementKeyBeenAddedInThisRun(key, HmEnumExternalTableLinkTypes.Polygon))
      {
        //duplicate keys found
        returnstatus = SyncResult.SyncDuplicateKeyFound;
        //do not exit, because it is possible to have duplicate keys, and it is ok, should not affect the current logic
      }
      else
      {
        AddNewElementKeyToMap(key, HmEnumExternalTableLinkTypes.Polygon);
      }

      

      // first see if it is in there alreay
      ModelingElementCollection polygons = GetPolygons(tableLink.DomainElementTypeID, key);
      // With a selection set, only polygons inside it are kept. If none remain, including the case
      // where the key matched nothing, the record is reported as OK and nothing is created.
      if (m_selectionSetIdsDict != null)
      {
        // this means we need to filter the collection...
        ModelingElementCollection filteredElementCollection = new ModelingElementCollection();
        if (polygons != null)
        {
          foreach (IModelingElement element2 in polygons)
          {
            if (m_selectionSetIdsDict.Contains(element2.Id))
              filteredElementCollection.Add(element2);
          }
        }

        if (filteredElementCollection.Count == 0)
          return SyncResult.SyncOK;

        polygons = filteredElementCollection;

      }

      // If ProcessSnapshotDiffRow handles the record, the method returns OK without syncing fields
      // or geometry.
      if (ProcessSnapshotDiffRow(databaseAccessor, polygons))
      {
        return SyncResult.SyncOK;
      }

      // With a searcher, the spatial match replaces the key lookup result entirely.
      if (searcher != null)
      {
        ModelingElementCollection closestMatchingElements = searcher.MatchingElementsInModel(databaseAccessor);
        polygons = closestMatchingElements;
      }

      if ((polygons == null) || (polygons.Count == 0))
      {
        bool isDeleted = IsDeletedGISID(key);
        // When the key belongs to a deleted element and recreation is turned off, the record is
        // skipped instead of being restored or recreated.
        if (!(ExternalDatabaseLink.SyncOptions.RecreateDeletedGISIDs) & isDeleted)
          return SyncResult.SyncCreateSkippedDueToDeletedGISID;

        if (isDeleted)
        {
          // Restored elements go into the polygon map and DomainElementsAdded, and the operation
          // is marked as restored. The else branch below then marks them processed with
          // wasRecreated set to true.
          polygons = RestoreDeletedElements(key, (int)tableLink.DomainElementTypeID);
          if (polygons.Count > 0)
          {
            foreach (IModelingElement helement in polygons)
            {
              IDomainElement delelement = (IDomainElement)helement;
              AddPolygonToMap(delelement);
              DomainElementsAdded.Add(delelement.Id);
            }

            wasRecreated = true;
            operation = SyncElementOperation.SyncOperationRestored;
          }
        }
      }
      if ((polygons == null) || (polygons.Count == 0))
      {
        // If the prompt declines the new element, the result is SyncCreateFailStatisticsOnly. If
        // creation throws, the result is SyncCreateFail, which SynchronizePolygons turns into a
        // missing-key warning.
        if (ShouldAddRecord(GetAddElementPrompt(key, tableLink)))
        {
          try
          {
            element = CreatePolygon(key, tableLink.DomainElementTypeID);
            wasRecreated = true;
          }
          catch
          {
            return SyncResult.SyncCreateFail;
          }

          if (element != null)
          {
            operation = SyncElementOperation.SyncOperationCreated;
            AddPolygonToMap(element);

            // Here polygons is null or an empty collection, and it is filled in either case. With a
            // searcher, the new element is wrapped directly. Without a searcher, it is re-fetched
            // by key.
            if ((polygons == null) || (polygons.Count == 0))
            {
              if (searcher != null)
              {
                polygons = new ModelingElementCollection();
                polygons.Add(element);
              }
              else
              {
                polygons = GetPolygons(tableLink.DomainElementTypeID, key);
              }
            }
          }
        }
        else
        {
          return SyncResult.SyncCreateFailStatisticsOnly;
        }
      }
      else
      {
        // Existing or restored elements are marked processed, which keeps them out of the deletion
        // pass. The first one becomes the element whose geometry may be synchronized.
        foreach (IModelingElement helement in polygons)
        {
          IDomainElement delelement = (IDomainElement)helement;
          elementIDs[delelement.Id] = wasRecreated;
          MarkElementRecordProcessed(delelement.Id);
        }
        element = (IDomainElement)polygons[0];
      }
      // A newly created element has no entry yet, so it is added here and flagged as touched.
      if ((element != null) && (elementIDs.Count == 0))
      {
        elementIDs[element.Id] = true;
      }
      // Associates the primary polygon with the current record.
      AssociatePolygonWithRow(element, databaseAccessor);
      bool isGISIDSKey = (ExternalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs");
      foreach (IModelingElement helement in polygons)
      {
        IDomainElement delelement = (IDomainElement)helement;
        if (wasRecreated)
        {
          ShouldUpdateRecordAnswersMap[delelement.Id] = true;
        }
        // With GIS IDs as the key, an element linked to several GIS IDs has its fields synced only
        // from the record for its first GIS ID.
        if (isGISIDSKey && !IsFirstGISIDForElement(delelement.Id, key))
        { // don't update if it's been done already...
          continue;
        }
        bool wasFieldModified;
        SyncFieldLinksIn(tableLink, databaseAccessor, key, delelement.Id, out wasFieldModified);
        // A field change on an element that already existed counts as an update. Field changes on
        // created or restored elements are already covered by their own operation.
        if (wasFieldModified && !wasRecreated)
        {
          DomainElementsModified.Add(delelement.Id);
          elementIDs[delelement.Id] = true;
          operation = SyncElementOperation.SyncOperationUpdated;
        }
      }

      if (polygons.Count == 1)
      {
        // Geometry is synced only for a single match, and under GIS ID keys only when the element
        // has exactly one GIS ID. This way a shared element is not reshaped by each of its
        // records.
        if(ExternalDatabaseLink.SyncOptions.InternalKeyField != "HMIModelingElementGISIDs" ||
                    (int)GISIDCountField.GetValue(element.Id) == 1)
        {
          bool geometryModified;
          // True when the polygon was created by this record. A geometry failure on a new element
          // removes it instead of leaving it without a shape.
          bool failedSync = operation == SyncElementOperation.SyncOperationCreated;
          if (!SynchronizePolygonGeometry(tableLink, geomap, (IExternalDatabaseType)databaseAccessor, element, failedSync, out geometryModified))
          {
            // A geometry failure on an existing element is ignored unless the database supports
            // implicit pipe topology. In that case the record is reported as missing geometry with
            // no affected elements.
            if (failedSync || ((IExternalDatabaseType)databaseAccessor).SupportsImplicitPipeTopology)
            {
              if (failedSync) // delete the pipe...
                DataSet.DomainElementManager(element.DomainElementTypeID).Delete(element.Id);

              elementIDs.Clear();
              operation = SyncElementOperation.SyncOperationNone;
              return SyncResult.SyncMissingGeometry;
            }
          }
          else if (geometryModified)
          {
            elementIDs[element.Id] = true;

            if (!wasRecreated)
            {
              operation = SyncElementOperation.SyncOperationUpdated;

              // Compared only with the last entry, so consecutive updates of the same element from
              // the field sync and the geometry sync add it once.
              if (DomainElementsModified.Count == 0 || DomainElementsModified[DomainElementsModified.Count - 1] != element.Id)
              {
                DomainElementsModified.Add(element.Id);
              }
            }
          }
        }
      }
      return returnstatus;
    }

    /// <summary>
    /// For each selected node table whose element type is a directed node, reads the downstream
    /// edge key from each record and finds that link in m_pipemap. If one of the link's end nodes
    /// is this node, its ID is written to the node's HMITopologyDownstreamLinkID field. Each
    /// failure is reported as a status for the node.
    /// </summary>
    private void SynchronizeDirectedNodeTopology()
    {
      foreach (IExternalTableLink atablelink in ExternalDatabaseLink.ExternalTableLinksSelected)
      {
        if (ProgressIndicator.IsAborted)
          return;

        if (!IsTableForNodes(atablelink))
          continue;
        if (!(Syrofen.ModelBuilder.Domain.HmModelBuilderDomainLibrary.IsDirectedNode(DataSet, atablelink.ElementType)))
          continue;

        if (!atablelink.IsSelected)
          continue;

        IDatabaseRecordAccessor extDBType = ExternalDatabaseLink.ExternalDatabaseType;
        try
        {
          // If the records cannot be initialized, the error is traced and only this table is
          // skipped.
          InitializeTableRecords(extDBType, atablelink, true);
        }
        catch (Exception exc)
        {
          TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SynchronizeDirectedNodeTopology",
            exc);
          continue;
        }

        while (ExternalDatabaseLink.ExternalDatabaseType.MoveNext())
        {
          Application.DoEvents(); // remedies deadlock.
          object keyvalue = extDBType.GetFieldValue(atablelink.KeyField);
          string key = keyvalue.ToString();

          // Records whose key matches no node are skipped without a status. If several nodes share
          // the key, the first is used.
          ModelingElementCollection nodes = GetNodes(atablelink.DomainElementTypeID, key);
          if (nodes == null || nodes.Count == 0)
          {
            continue;
          }

          IDomainElement domainElement = (IDomainElement)nodes[0];

          // Without a downstream edge field, the table gives no explicit link, so the node is left
          // to the implicit map.
          if (HmExternalDatabaseLibrary.IsNoneField(atablelink.ElementTypeDefinition.DownstreamEdgeField))
          {
            // we don't need to further establish implict topology onto this node...
            continue;
          }

          keyvalue = extDBType.GetFieldValue(atablelink.ElementTypeDefinition.DownstreamEdgeField);
          key = keyvalue.ToString();

          // The downstream value is looked up in the pipe map and must resolve to exactly one
          // link; zero or several matches are reported as not found.
          ModelingElementCollection links = m_pipemap[key];

          if (links == null || links.Count != 1)
          {
            AddSimpleStatusResult(SyncResult.SyncUnableToFindDownstreamEdge, domainElement.Id, domainElement.Label);
            continue;
          }

          IDomainElement linkElement = (IDomainElement)links[0];

          try
          {
            int etype = linkElement.DomainElementTypeID;
            IField startNodeField = GetCachedStartNodeIDField(etype);
            // A missing or non-integer start or stop node value makes the cast throw. The catch
            // below reports that as an update failure for the node.
            int startID = (int)startNodeField.GetValue(linkElement.Id);
            IField stopNodeField = GetCachedStopNodeIDField(etype);
            int stopID = (int)stopNodeField.GetValue(linkElement.Id);

            // The start node is checked first, and the stop node only when the start node is of
            // another type. When the end node has the table's element type, the link is accepted
            // only if that node's label equals this node's label; otherwise it is reported as the
            // wrong directed node.
            if (DataSet.DomainElementTypeID(startID) == atablelink.ElementType)
            {
              if (DataSet.DomainElementManager(atablelink.ElementType).Element(startID).Label == domainElement.Label)
              {
                IEditField f = (IEditField)DataSet.DomainElementManager(domainElement.DomainElementTypeID).
                  DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology");
                SyncFieldInBasic(f, domainElement.Id, linkElement.Id);
              }
              else
              {
                AddSimpleStatusResult(SyncResult.SyncUnableToCreateDownstreamLinkConnectionDueToWrongDirectedNode, domainElement.Id, domainElement.Label, linkElement.Label);
              }
            }
            else if (DataSet.DomainElementTypeID(stopID) == atablelink.ElementType)
            {
              if (DataSet.DomainElementManager(atablelink.ElementType).Element(stopID).Label == domainElement.Label)
              {
                IEditField f = (IEditField)DataSet.DomainElementManager(domainElement.DomainElementTypeID).
                  DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology");
                SyncFieldInBasic(f, domainElement.Id, linkElement.Id);
              }
              else
              {
                AddSimpleStatusResult(SyncResult.SyncUnableToCreateDownstreamLinkConnectionDueToWrongDirectedNode, domainElement.Id, domainElement.Label, linkElement.Label);
              }
            }
            else
            {
              // Neither end node has the table's element type, so the link is not attached to a
              // directed node of this table.
              AddSimpleStatusResult(SyncResult.SyncLinkNotConnectedToDirectedNode, domainElement.Id, domainElement.Label);
            }
          }
          catch
          {
            AddSimpleStatusResult(SyncResult.SyncUnableToUpdateDownstreamLinkForDirectedNode, domainElement.Id, domainElement.Label);
          }
        }
        // Caches are cleared after each table.
        CleanCaches(true);
      }
    }
  }
}
