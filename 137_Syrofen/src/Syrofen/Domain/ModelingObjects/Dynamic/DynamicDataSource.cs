/*
 * Opens and schema-updates model stores for dynamic products built on the generic data source.
 * Before the base open runs, InitializePreNanjingDataSet reads the file's data set type and old
 * schema version through a second, non-updating source. It may then run an external updater and,
 * when the product asks for it, open a temp copy of the untouched file as PreNanjingDataSet. The
 * base open then calls UpdateDataSetTypeSchemaImpl, which applies version-gated metadata edits
 * before the base update and data migrations after it, and AfterUpdateDataSetTypeSchema then lets
 * a pump update create pump stations. The schema string map and pump id map left behind answer the
 * IDataSourceSchemaUpdateResults queries; Close and Dispose release the temp copy, the engines'
 * result connections and the current data set.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Data;
  using System.Diagnostics;
  using System.IO;
  using System.Reflection;
  using Syrofen.Domain.DataObjects;
  using Syrofen.Domain.LibraryObjects;
  using Syrofen.Domain.ModelingObjects.Water;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
  using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
  using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps;
  using Syrofen.Support.Library;
  using Syrofen.Support.Storage;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;
  using Syrofen.Support.User;

  /// <summary>
  /// The IDataSourceSchemaUpdateResults members below answer from two pieces of state that the
  /// schema update leaves behind: m_NanjingSchemaStringMap for renamed fields and the pump update's
  /// id map for renumbered pumps.
  /// </summary>
  public abstract class DynamicDataSource : GenericDataSource, IDataSourceSchemaUpdateResults, IWaterDataSource
  {
    #region fields
    /// <summary>
    /// Becomes true only in UpdateDataSetTypeSchemaImpl, at the same moment the schema string map
    /// is built, and is never reset here; HasFieldChanges exposes it.
    /// </summary>
    private bool m_boolHasFieldChanges = false;
    /// <summary>
    /// Set through CurrentDataSet; Dispose reads it to find the engines whose result connections to
    /// close and then clears it.
    /// </summary>
    private IDomainDataSet m_currentdataset;
    /// <summary>
    /// Lazily filled by UpdateSharedEnumMembersBuild207FielNamesCache and then reused; only its
    /// keys matter, because ShouldRemoveAlternativeFieldType only tests Contains.
    /// </summary>
    private IDictionary updateSharedEnumMembersBuild207FielNamesCache;
    /// <summary>
    /// Backs DatasourceOpen: Open sets it before the base open runs and Close clears it after the
    /// base close.
    /// </summary>
    private bool m_boolOpen;
    /// <summary>
    /// Created by StoreOldInflowCollection and read, closed and deleted by
    /// ReadOldInflowCollectionStoreAsNew; it stays null if no store step ran.
    /// </summary>
    private IStorageFile m_storageFileInflowList;
    /// <summary>
    /// Created on first use by StoredElementIDs; it holds the Triplet entries that
    /// StoreOldInflowCollection records and ReadOldInflowCollectionStoreAsNew reads back in the
    /// same order.
    /// </summary>
    private IList m_idsStored;
    /// <summary>
    /// Starts true and is read and written only through the ShouldExecuteSchemaUpdate property.
    /// </summary>
    private bool m_boolShouldExecuteSchemaUpdate = true;

    /// <summary>
    /// Created once with the object; NotificationsGeneratedDuringOpen returns this same list
    /// instance, so what callers add to it stays here.
    /// </summary>
    private List<IUserNotification> _NotificationsGeneratedDuringOpen = new List<IUserNotification>();

    /// <summary>
    /// Set by derived classes through PumpUpdate; while it is null there is no pump id remapping
    /// and AfterUpdateDataSetTypeSchema creates no pump stations.
    /// </summary>
    private PumpToStandardPumpUpdate _PumpUpdate;
    /// <summary>
    /// Opened on a temp copy of the file in InitializePreNanjingDataSet; PreNanjingDataSet reads
    /// through it and CleanUpPreNanjingDataSet closes it.
    /// </summary>
    private DomainFacade _NanjingDomainFacade;
    /// <summary>
    /// Null until CreateSchemaStringMap runs; the three field-information queries below call it
    /// directly, so they need a schema update (or an explicit CreateSchemaStringMap call) to have
    /// built it first.
    /// </summary>
    private NanjingGarvivikSchemaStringMap m_NanjingSchemaStringMap = null;
    #endregion

    #region abstract/virtual members
    public abstract void UpdateAllCachedMinorlosses();

    /// <summary>
    /// The typed data set that most update steps here work on: hydrograph and inflow transfers,
    /// minimum Tc reset and rim elevation updates all read and write through it.
    /// </summary>
    public abstract DynamicDomainDataSet DynamicDomainDataSet
    {
      get;
    }

    protected abstract string ProductLabel
    {
      get;
    }

    /// <summary>
    /// Asked once per open, with the data set type name and schema version read from the file
    /// before any update; true makes InitializePreNanjingDataSet copy the file and open the copy as
    /// PreNanjingDataSet.
    /// </summary>
    protected abstract bool WillPerformNanjingSchemaUpdate(string dataSetTypeName, Version preUpdatedSchemaVersion);

    /// <summary>
    /// The name under which this part's assembly embeds the product's schema table (its engine),
    /// read before the dynamic types when a new data set type is made.
    /// </summary>
    protected abstract string ProductSchemaResourceName
    {
      get;
    }

    /// <summary>
    /// The schema version of a new model of the product: the newest that this part's updaters and
    /// checks know, so that a new model is taken as current rather than as an older model to update.
    /// </summary>
    protected abstract Version NewModelSchemaVersion
    {
      get;
    }
    #endregion

    #region new data set types
    /// <summary>
    /// As 136's initialized data set: a base scenario just made is made active, so that the
    /// alternative fields of a new model can be read and set.
    /// </summary>
    protected override void VerifyInitializedDataSet(IDomainDataSet domainDataSet, string defaultEngineTypeName)
    {
      base.VerifyInitializedDataSet(domainDataSet, defaultEngineTypeName);
      // An ActiveScenarioID of 0 means no scenario is active; the Count check keeps an empty
      // scenario manager from being indexed, and the first id ElementIDs returns is the one made
      // active.
      if (domainDataSet.ScenarioManager.ActiveScenarioID == 0 && domainDataSet.ScenarioManager.Count > 0)
      {
        domainDataSet.ScenarioManager.ActiveScenarioID = domainDataSet.ScenarioManager.ElementIDs()[0];
      }
    }

    /// <summary>
    /// A new data set type gets the product's engine (its schema table) and then the dynamic
    /// types (DynamicSchema.txt), both read by 136's DomainDataSetTypeSchema, and the product's
    /// current schema version. A low impact development's parent catchment is a field of the
    /// element itself, outside any alternative (as the SWMM export and the hydrology loaders read
    /// it), which the schema table has no form for.
    /// </summary>
    protected override void AddStandardTypesImpl(IDomainDataSetType domainDataSetType)
    {
      // The base types go in first; both schema resources below are then read into the same data
      // set type, the product's engine table before the dynamic types.
      base.AddStandardTypesImpl(domainDataSetType);
      DomainDataSetTypeSchema.AddTypes(domainDataSetType, typeof(DynamicDataSource).Assembly, ProductSchemaResourceName,
        DataConnection.SupportElementFieldTypeDataBroker);
      DomainDataSetTypeSchema.AddTypes(domainDataSetType, typeof(DynamicDataSource).Assembly, "Syrofen.Domain.ModelingObjects.Dynamic.DynamicSchema.txt",
        DataConnection.SupportElementFieldTypeDataBroker);
      // This needs the LID and Catchment element types, which come from the schema resources read
      // above, so it has to follow both AddTypes calls; the field is referenced, pointing at
      // Catchment elements.
      IFieldType parentCatchment = domainDataSetType.DomainElementType("LID").AddFieldType("LID_ParentCatchment", FieldDataType.Referenced);
      parentCatchment.Label = "LID_ParentCatchment";
      parentCatchment.SetReferenceElementType(domainDataSetType.DomainElementType("Catchment"));
      // Set last, after every type is in place, so a new data set type carries the newest version
      // and no update step is chosen for it.
      domainDataSetType.SetSchemaVersion(NewModelSchemaVersion);
    }
    #endregion

    #region constructors
    public DynamicDataSource()
    {
    }

    /// <summary>
    /// The private setter means only this constructor assigns PresentationUnitsManager; a source
    /// built with the parameterless constructor keeps it null.
    /// </summary>
    public DynamicDataSource(IPresentationUnitsManager presentationManager)
    {
      PresentationUnitsManager = presentationManager;
    }
    #endregion

    #region Open and Close
    public override void Open()
    {
      // As the base open does, an open source (as Create leaves it) is closed first; here before
      // the file is read for its schema version, so that no second connection reads it meanwhile.
      if (IsOpen())
        Close();
      // Must run before base.Open, because the base open may update the schema in place; this step
      // reads the old version and copies the untouched file first.
      InitializePreNanjingDataSet();
      try
      {
        // Set before base.Open so that it already reads true while the base open and its schema
        // update run.
        DatasourceOpen = true;
        base.Open();
      }
      catch
      {
        // Any failure in the base open closes the temp copy's facade so it does not outlive the
        // failed open; the original exception is rethrown unchanged.
        CleanUpPreNanjingDataSet();
        throw;
      }
    }

    public override void Close()
    {
      base.Close();
      DatasourceOpen = false;
      // Runs after the base close; CleanUpPreNanjingDataSet does nothing when no temp copy was
      // opened.
      CleanUpPreNanjingDataSet();
    }
    #endregion

    #region IDataSourceSchemaUpdateResults

    /// <summary>
    /// Only ids of the pump element type are remapped, and only when a pump update recorded the old
    /// id; for example, with old pump 12 mapped to 40, pump 12 returns 40, while catchment 12 or an
    /// unmapped pump returns its own id.
    /// </summary>
    public int GetNewElementIdForOldElementId(int elementTypeId, int oldElementId)
    {
      if (elementTypeId == (int)DomainElementType.PumpElementManager && NanjingOldPumpIDToNewPumpID != null &&
          NanjingOldPumpIDToNewPumpID.ContainsKey(oldElementId))
      {
        return NanjingOldPumpIDToNewPumpID[oldElementId];
      }

      return oldElementId;
    }

    public IUpdatedFieldInformation GetUpdatedDomainFieldInformation(int elementTypeId, string oldFieldName)
    {
      // The int is cast straight to DomainElementType and looked up in the schema string map,
      // which must already exist.
      return m_NanjingSchemaStringMap.GetNewDomainElementString((DomainElementType)elementTypeId, oldFieldName, false);
    }

    public IUpdatedFieldInformation GetUpdatedSupportFieldInformation(int elementTypeId, string oldFieldName)
    {
      // Same as the domain lookup, but the id is read as a SupportElementType.
      return m_NanjingSchemaStringMap.GetNewSupportElementString((SupportElementType)elementTypeId, oldFieldName);
    }

    public IList<string> GetOldDomainFieldNamesThatHaveChanged(int elementTypeId)
    {
      // Returns the map's list of old field names for the element type; like the other lookups it
      // relies on CreateSchemaStringMap having run.
      return m_NanjingSchemaStringMap.GetOldDomainFieldNamesThatHaveChanged((DomainElementType)elementTypeId);
    }


    /// <summary>
    /// Assigned only by the constructor that takes a presentation manager; the parameterless
    /// constructor leaves it null.
    /// </summary>
    public IPresentationUnitsManager PresentationUnitsManager
    {
      get;
      private set;
    }

    public bool ElementIdsWereChanged
    {
      // True whenever a pump update is set and its map is not null; it does not check whether the
      // map holds any entries.
      get
      {
        return NanjingOldPumpIDToNewPumpID != null;
      }
    }

    public bool HasFieldChanges
    {
      // Reads true only after an update of a schema at or below the version that builds the string
      // map.
      get { return m_boolHasFieldChanges; }
    }
    #endregion

    #region protected and private members
    protected override bool RequiresGhostSchemaUpdate(IDomainDataSetType domainDataSetType)
    {
      Version preUpdatedSchemaVersion = GetExpectedSchemaVersionImpl(domainDataSetType.Name);

      Version version = new Version(10, 2, 0, 22);

      if (preUpdatedSchemaVersion < version)
        return false;

      if (!domainDataSetType.ResultRecordTypeExists("GravityDerivedCapacityResults"))
        return false;

      IResultRecordType gravityDerivedConduitResultRecordType = domainDataSetType.ResultRecordType("GravityDerivedConduitResults");
      if (!gravityDerivedConduitResultRecordType.FieldTypeExists("GravityDerivedConduitResults_StartGroundElevation"))
        return false;

      IFieldTypeUI startGroundElevationField =
        gravityDerivedConduitResultRecordType.FieldType("GravityDerivedConduitResults_StartGroundElevation") as IFieldTypeUI;

      // A field type that is not an IFieldTypeUI skips this block and ends at the final return
      // false.
      if (startGroundElevationField != null)
      {
        IList<string> numericalEngineTypeNamesFilter = startGroundElevationField.GetFilteringByNumericalEngineType();
        // For example, a filter of only "SwmmEngine" returns false, while an empty filter or one
        // naming only other engines returns true.
        if (!numericalEngineTypeNamesFilter.Contains("CivilStormDynamicEngine") && !numericalEngineTypeNamesFilter.Contains("SwmmEngine"))
          return true;
      }

      return false;
    }

    protected virtual void PerformExternalSchemaUpdateIfNeeded(string filename, Version currentVersion, string dataSetTypeName)
    {
      if (dataSetTypeName != "GarvivikDataSet") return;
      if (currentVersion > new Version(1,1,31,0)) return;

      // The updater executable is looked for in a SchemaUpdater folder next to the executing
      // assembly; if it is absent the open continues after a release-level trace.
      string currentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      string schemaUpdateDirectory = Path.Combine(currentDirectory, "SchemaUpdater");
      string pathToUpdater = Path.Combine(schemaUpdateDirectory, "Syrofen.CivilStormSS1Updater.exe");
      if (!File.Exists(pathToUpdater))
      {
        TraceLibrary.WriteLine(HmTraceLevel.Release, pathToUpdater + " not found");
        return;
      }

      Process updateProcess = new Process();
      updateProcess.StartInfo.FileName = pathToUpdater;
      // The file path is wrapped in quotes so a path with spaces reaches the updater as one
      // argument; the working directory is the updater's own folder.
      updateProcess.StartInfo.Arguments = "\"" + filename + "\"";
      updateProcess.StartInfo.WorkingDirectory = schemaUpdateDirectory;
      updateProcess.Start();
      // Waits for the process to end, so the updater is done before the caller copies the file and
      // the base open reads it.
      ProcessLibrary.WaitForExit(updateProcess);
      // A non-zero exit code is only traced; nothing is thrown, so the open goes on with the file
      // as the updater left it.
      if (updateProcess.ExitCode != 0)
      {
        TraceLibrary.WriteLine(HmTraceLevel.Release, "External Schema Update failed with error code "+updateProcess.ExitCode);
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Result connections are closed only for a live, open source outside unit tests. Each engine
      // is tried on its own, so one failure is traced and the other engines are still closed.
      // The engines are those of the product's data set that this source handed out (the first
      // data set of the store need not have the standard id 1); none was handed out, none is open.
      if (disposing && !TestUnitPermission.IsTestUnitRunning() && IsOpen() && m_currentdataset != null)
      {
        IDomainDataSet domainDataSet = m_currentdataset;
        NumericalEngineTypeCollection numericalEngineTypes = domainDataSet.DomainDataSetType().NumericalEngineTypes();
        for (int count = 0; count < numericalEngineTypes.Count; count++)
        {
          INumericalEngine numericalEngine = null;
          try
          {
            numericalEngine = domainDataSet.NumericalEngine(numericalEngineTypes[count].Name);
            IConnection connection = numericalEngine.ResultDataConnection as IConnection;
            if (connection != null)
            {
              connection.CloseConnection();
            }
          }
          catch
          {
            TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Dispose", "Attempted to close SCADA connections but failed to retrieve one or more engines.");
          }
        }
      }
      // Cleared whether or not connections were closed, so a disposed source no longer holds a
      // data set; the base dispose runs last.
      m_currentdataset = null;
      base.Dispose(disposing);
    }

    /// <summary>
    /// Copies the time and flow rows of each hydrograph-load item in InflowList into the matching
    /// inflow hydrograph list, for every element of seven element types that has inflow items, in
    /// every InfiltrationAndInflow alternative where the element's record is local.
    /// </summary>
    protected void TransferHydrographLoadListToInflowHydrographList()
    {
      // Makes the first scenario active when none is; unlike VerifyInitializedDataSet there is no
      // Count check, so at least one scenario must exist.
      if (DynamicDomainDataSet.ScenarioManager.ActiveScenarioID == 0)
        DynamicDomainDataSet.ScenarioManager.ActiveScenarioID = DynamicDomainDataSet.ScenarioManager.ElementIDs()[0];

      IDomainDataSet domainDataSet = DynamicDomainDataSet;

      // Build into DomainElementType Collection List
      HmIDCollection domainElementTypeList = new HmIDCollection();
      // The seven element types walked below; each is addressed by its standard name to build
      // field lookups.
      domainElementTypeList.Add((int)DomainElementType.CatchBasinElementManager);
      domainElementTypeList.Add((int)DomainElementType.CatchmentElementManager);
      domainElementTypeList.Add((int)DomainElementType.BaseNodeElementManager);
      domainElementTypeList.Add((int)DomainElementType.OutfallElementManager);
      domainElementTypeList.Add((int)DomainElementType.PondElementManager);
      domainElementTypeList.Add((int)DomainElementType.ManholeElementManager);
      domainElementTypeList.Add((int)DomainElementType.PumpStationElementManager);

      for (int domainCount = 0; domainCount < domainElementTypeList.Count; domainCount++)
      {
        int domainElementTypeId = domainElementTypeList[domainCount];

        string domainElementTypeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeId);

        // Get the Inflow List Field and InflowListCount Field. Query the Domain .p2k Data set for
        // Inflow givens that are local and that have an inflow list count greater than zero only.

        IInflowListCollectionField inflowListField =
          (IInflowListCollectionField)domainDataSet.FieldManager.DomainElementField("InflowList", "InfiltrationAndInflow", domainElementTypeName);

        IField inflowListCountField =
          domainDataSet.FieldManager.DomainElementField("InflowListCount", "InfiltrationAndInflow", domainElementTypeName);

        // The SQL filter keeps only elements whose InflowListCount is above zero; the map tells
        // the filter which field that column name belongs to.
        FilterContextCollection filterContext = new FilterContextCollection();
        filterContext.AdditionalFilterSQL = "InflowListCount > 0";
        filterContext.AdditionalFilterStringToFieldsMap[inflowListCountField.Name] = inflowListCountField;

        // Used the Alternative Manager to get all Alternative IDs that are inflow and that have an inflow list greater than 
        // zero (see above).
        HmIDCollection elementIdsForDomainElementType;
        // The delayed selection is copied into a plain HmIDCollection before the using block
        // disposes it; the copy is disposed in the finally below.
        using (IHmIDDelayedCollection elementIdCollection = domainDataSet.DomainElementManager(domainElementTypeId).
                                     SelectElementIDs(new SortContextCollection(), filterContext))
        {
          elementIdsForDomainElementType = new HmIDCollection((HmIDCollection)elementIdCollection);
        }
        IAlternativeManager inflowAlternativeManager = domainDataSet.AlternativeManager("InfiltrationAndInflow");
        HmIDCollection inflowAlternativeIds = inflowAlternativeManager.ElementIDs();

        IFieldType inflowListFieldType = domainDataSet.DomainDataSetType().FieldType(inflowListField.Name);
        // This return leaves the whole method, so no later element type in the list is visited
        // once one lacks the HydrographLoadList collection.
        if (!inflowListFieldType.CollectionFieldTypeExists("HydrographLoadList"))
        {
          return;
        }

        try
        {
          for (int alternativeIdCount = 0; alternativeIdCount < inflowAlternativeIds.Count; alternativeIdCount++)
          {
            // The IsLocal field is bound to one alternative, so elements that inherit their inflow
            // data in that alternative are skipped and only local records are rewritten.
            IField isLocalField =
              domainDataSet.FieldManager.AlternativeField("IsLocal", "InfiltrationAndInflow", domainElementTypeName, inflowAlternativeIds[alternativeIdCount]);

            for (int elementIdCount = 0; elementIdCount < elementIdsForDomainElementType.Count; elementIdCount++)
            {
              if ((bool)isLocalField.GetValue(elementIdsForDomainElementType[elementIdCount]))
              {
                // Get the Inflow List Collection Field to get the number of "inflow line items".
                ICollectionFieldListManager inflowListValues =
                  (ICollectionFieldListManager)inflowListField.GetValue(elementIdsForDomainElementType[elementIdCount]);

                IField inflowTypeListField =
                  inflowListValues.Field("InflowType");

                IField hydrographIndexListField =
                  inflowListValues.Field("HydrographLoadType_HydrographIndex");

                for (int inflowTypeCount = 0; inflowTypeCount < inflowListValues.Count; inflowTypeCount++)
                {
                  // Each row's inflow type is read, and the next statement writes the same value
                  // back to the row before the hydrograph index is read.
                  InflowTypeEnum inflowType = (InflowTypeEnum)inflowTypeListField.GetValue(inflowTypeCount);

                  ((IEditField)inflowTypeListField).SetValue(inflowTypeCount, (InflowTypeEnum)inflowTypeListField.GetValue(inflowTypeCount));

                  // The index picks which hydrograph field GetHydrographFieldFor returns for this
                  // element, so each hydrograph-load item lands in its own target list.
                  int hydrographIndex = (int)hydrographIndexListField.GetValue(inflowTypeCount);

                  // Only hydrograph-load rows carry time and flow rows to copy; other rows only
                  // take part in the InflowList write-back below.
                  if (inflowType == InflowTypeEnum.HydrographLoadType)
                  {
                    IField domainHydrographLoadField = inflowListValues.Field("HydrographLoadList");

                    ICollectionFieldListManager inflowHydrographList =
                      (ICollectionFieldListManager)domainHydrographLoadField.GetValue(inflowTypeCount);

                    IInflowHydrographListCollectionField inflowHydrographListFieldValues =
                      inflowListField.GetHydrographFieldFor(elementIdsForDomainElementType[elementIdCount], hydrographIndex);

                    ICollectionFieldListManager inflowHydrographListValues =
                      (ICollectionFieldListManager)inflowHydrographListFieldValues.GetValue(elementIdsForDomainElementType[elementIdCount]);

                    // Old and new time fields are both set to seconds and both flow fields to
                    // cubic metres per second, so numbers pass through without conversion; a 2
                    // hour point is read as 7200 and written as 7200.
                    IField oldHydrographTimeField = inflowHydrographList.Field("HydrographLoadList_HydrographTime");
                    (oldHydrographTimeField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

                    IField oldHydrographFlowField = inflowHydrographList.Field("HydrographLoadList_HydrographFlow");
                    (oldHydrographFlowField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;

                    IEditField newHydrographTimeField =
                      (IEditField)inflowHydrographListValues.Field("InflowHydrographList_HydrographTime");
                    (newHydrographTimeField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

                    IEditField newHydrographFlowField =
                      (IEditField)inflowHydrographListValues.Field("InflowHydrographList_HydrographFlow");
                    (newHydrographFlowField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;

                    // Add the ICollectionFieldListManager row to Inflow's hydrograph.

                    for (int loadTypeCount = 0; loadTypeCount < inflowHydrographList.Count; loadTypeCount++)
                    {
                      double time = (double)oldHydrographTimeField.GetValue(loadTypeCount);
                      double flow = (double)oldHydrographFlowField.GetValue(loadTypeCount);

                      // Each old row appends a new row, so rows already in the target list stay
                      // and the copies follow them.
                      int rowToAdd = inflowHydrographListValues.Add();
                      newHydrographTimeField.SetValue(rowToAdd, time);
                      newHydrographFlowField.SetValue(rowToAdd, flow);
                    }

                    // The edited target list is written back to the element's hydrograph field for
                    // this item's index.
                    inflowHydrographListFieldValues.SetValue(elementIdsForDomainElementType[elementIdCount], inflowHydrographListValues);
                  }

                  // InflowList is written back after every row, including rows that are not
                  // hydrograph loads.
                  inflowListField.SetValue(elementIdsForDomainElementType[elementIdCount], inflowListValues);
                }
              }
            }
          }
        }
        finally
        {
          // The selected ids are disposed even when a copy step throws.
          elementIdsForDomainElementType.Dispose();
        }

      }
    }

    /// <summary>
    /// Saves every local DryLoad InflowList value of eight element types into a binary temp file,
    /// one storage element per value under a generated key. The keys and alternative ids go to
    /// StoredElementIDs so ReadOldInflowCollectionStoreAsNew can load the values back into
    /// InfiltrationAndInflow fields later; DeleteBinaryInflowCollectionFieldType removes the
    /// DryLoad fields, so this has to run before it.
    /// </summary>
    protected void StoreOldInflowCollection(SchemaVersion currentSchemaVersion)
    {
      IDomainDataSet domainDataSet = this.DynamicDomainDataSet;
      IFieldManager fieldManager = domainDataSet.FieldManager;
      // The cast needs the field manager to be a GarvivikFieldManager; IsSchemaUpdating stays true
      // for the whole store and is reset in the finally even on failure.
      try
      {
        ((GarvivikFieldManager)fieldManager).IsSchemaUpdating = true;
        // Build into DomainElementType Collection List
        HmIDCollection domainElementTypeIdList = new HmIDCollection();
        // Eight element types; any that the data set type lacks is traced and skipped, not treated
        // as an error.
        domainElementTypeIdList.Add((int)DomainElementType.BaseNodeElementManager);
        domainElementTypeIdList.Add((int)DomainElementType.CatchBasinElementManager);
        domainElementTypeIdList.Add((int)DomainElementType.ManholeElementManager);
        domainElementTypeIdList.Add((int)DomainElementType.OutfallElementManager);
        domainElementTypeIdList.Add((int)DomainElementType.PumpStationElementManager);
        domainElementTypeIdList.Add((int)DomainElementType.CatchmentElementManager);
        domainElementTypeIdList.Add((int)DomainElementType.PondElementManager);
        domainElementTypeIdList.Add((int)DomainElementType.WetWellElementManager);

        // The temp file has a fixed name in the user's temp folder and is kept in
        // m_storageFileInflowList so the read step can find, close and delete it.
        string binFileNamePath = Path.Combine(Path.GetTempPath(), "InflowList.bin");
        m_storageFileInflowList = new BinaryStorageFileBase("OldInflow", binFileNamePath);
        IStorageManager storageManagerInflowList = new StorageManagerBase(InflowListStorageFile);
        HmIDCollection generatedIds = new HmIDCollection();
        IAlternativeManager alternativeManagerDryLoad = domainDataSet.AlternativeManager("DryLoad");
        // Every DryLoad alternative is visited for every element type, so a value is stored per
        // element and alternative.
        HmIDCollection dryLoadScenariosID = alternativeManagerDryLoad.ElementIDs();
        for (int count = 0; count < domainElementTypeIdList.Count; count++)
        {
          int domainElementTypeId = domainElementTypeIdList[count];
          string domainElementTypeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeId);
          if (!domainDataSet.DomainDataSetType().DomainElementTypeExists(domainElementTypeIdList[count]))
          {
            TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "StoreOldInflowCollection",
              "DomainElementTypeName " + domainElementTypeName + " not found.");
            continue;
          }
          for (int dryLoadScenarioIdCount = 0; dryLoadScenarioIdCount < dryLoadScenariosID.Count; dryLoadScenarioIdCount++)
          {
            int dryLoadAlternativeId = dryLoadScenariosID[dryLoadScenarioIdCount];
            // These fields are bound to the alternative id, so values come from that alternative's
            // records, and the count field drives the same InflowListCount > 0 filter as the
            // hydrograph transfer.
            IField isLocalField = fieldManager.AlternativeField("IsLocal", "DryLoad", domainElementTypeName, dryLoadAlternativeId);
            IField dryloadInflowListField = fieldManager.AlternativeField("InflowList", "DryLoad", domainElementTypeName, dryLoadAlternativeId);
            IField dryloadInflowListCountField = fieldManager.AlternativeField("InflowListCount", "DryLoad", domainElementTypeName, dryLoadAlternativeId);
            FilterContextCollection filterContext = new FilterContextCollection();
            filterContext.AdditionalFilterSQL = "InflowListCount > 0";
            filterContext.AdditionalFilterStringToFieldsMap[dryloadInflowListCountField.Name] = dryloadInflowListCountField;

            ISelectableManager elementManager = domainDataSet.DomainElementManager(domainElementTypeId);
            // The selection is cast to HmIDCollection and disposed in the finally below.
            HmIDCollection idCollectionSelectedElements = (HmIDCollection)elementManager.SelectElementIDs(new SortContextCollection(), filterContext);

            // The collision table is new for each element type and alternative, so duplicate keys
            // are only caught within that group; generatedIds spans all groups.
            var tripletKeyCacheMap = new Hashtable(idCollectionSelectedElements.Count);
            try
            {
              // For any present-day clock the tick count is far above Int32.MaxValue, so the first
              // branch applies and the seed is Int32.MaxValue; the else branch covers only small
              // tick counts.
              int maxIndex = Int32.MaxValue;
              long ticks = DateTime.Now.Ticks;
              int iSeed = 1;
              if (ticks > maxIndex)
                iSeed = maxIndex;
              else
                iSeed = Convert.ToInt32(ticks);
              System.Random random = new System.Random(iSeed);

              for (int idCollectionSelectedElementsCount = 0; idCollectionSelectedElementsCount < idCollectionSelectedElements.Count; idCollectionSelectedElementsCount++)
              {
                int domianElementId = idCollectionSelectedElements[idCollectionSelectedElementsCount];
                if ((bool)isLocalField.GetValue(domianElementId))
                {
                  var tripletValue = new Pair(dryLoadAlternativeId, domianElementId);

                  // NextDouble values a and b give a*1000 * b*100000 / 100, rounded to an int
                  // below 1,000,000; for example a = 0.5 and b = 0.2 give 500 * 20000 / 100 =
                  // 100000.
                  double doubleVal = Convert.ToInt32(random.NextDouble() * 1000 * (random.NextDouble() * 100000) / 100);
                  if (doubleVal > maxIndex)
                  {
                    throw new IndexOutOfRangeException();
                  }
                  int randomInt = Convert.ToInt32(doubleVal);

                  // The key is the absolute hash of the (alternative id, element id) pair plus the
                  // random offset; a key already in the table leads to one retry with a fresh
                  // seed.
                  int key = Math.Abs(tripletValue.GetHashCode()) + randomInt;
                  if (!tripletKeyCacheMap.Contains(key))
                    tripletKeyCacheMap.Add(key, key);
                  else
                  {
                    // The retry seed uses integer division: with a tick count near 6.4e17, ticks /
                    // maxIndex is about 3e8, maxIndex / roundedValue is 7, and ticks / 7 /
                    // maxIndex comes out near 4e7, within Int32 range.
                    ticks = DateTime.Now.Ticks;
                    iSeed = 1;
                    if (ticks > maxIndex)
                    {
                      double division = ticks / maxIndex;
                      int roundedValue = Convert.ToInt32(Math.Round(division, 0));
                      iSeed = Convert.ToInt32(ticks / (maxIndex / roundedValue) / maxIndex);
                    }
                    else
                      iSeed = Convert.ToInt32(ticks);
                    random = new Random(iSeed);
                    // The retry draw uses a multiplier of 10000 instead of 100000, so its offset
                    // stays below 100,000.
                    doubleVal = Convert.ToInt32(random.NextDouble() * 1000 * (random.NextDouble() * 10000) / 100);

                    if (doubleVal > maxIndex)
                    {
                      throw new IndexOutOfRangeException();
                    }
                    randomInt = Convert.ToInt32(doubleVal);

                    key = Math.Abs(tripletValue.GetHashCode()) + randomInt;
                    // A second collision throws IndexOutOfRangeException; that is not an
                    // ApplicationException, so the catch below does not trace it and it leaves the
                    // method.
                    if (tripletKeyCacheMap.Contains(key))
                    {
                      throw new IndexOutOfRangeException();
                    }
                  }

                  // The key becomes the storage element's object id; the read step finds the
                  // stored value again through this same id.
                  generatedIds.Add(key);
                  var newElement = new InflowCollectionStorageElement(generatedIds[generatedIds.Count - 1], dryLoadAlternativeId, domianElementId, dryloadInflowListField);
                  // Converting a NextDouble value to int rounds it to 0 or 1 (0.5 itself rounds to
                  // 0), so the pair's second member is always 0 or 1.
                  randomInt = Convert.ToInt32(random.NextDouble());

                  var pair = new Pair(domainElementTypeId, Math.Abs(randomInt));
                  // Each Triplet holds (element type id paired with that 0 or 1, generated key,
                  // DryLoad alternative id); the read step uses the type id, the key and the
                  // alternative id.
                  var triplet = new Triplet(pair, generatedIds[generatedIds.Count - 1], dryLoadAlternativeId);
                  StoredElementIDs.Add(triplet);
                  // Registration only queues the element; the single Write below serializes all of
                  // them at once.
                  storageManagerInflowList.Register(newElement);
                }
              }
            }
            finally
            {
              idCollectionSelectedElements.Dispose();
            }
          }
        }
        // Nothing is written when no element was registered. The version passed takes the schema's
        // Revision as its third part and its Build as its fourth.
        if (storageManagerInflowList.Count > 0)
        {
          storageManagerInflowList.Write(new StorageWriteContext((int)HmiProductBeta.Ixsalio,
            new Version(currentSchemaVersion.Major, currentSchemaVersion.Minor, currentSchemaVersion.Revision, currentSchemaVersion.Build),
            String.Empty));
        }
      }
      catch (ApplicationException exception)
      {
        // ApplicationException failures are traced and swallowed, so the update carries on with
        // whatever the file holds; other exception types propagate.
        TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "StoreOldInflowCollection", exception);
      }
      finally
      {
        ((GarvivikFieldManager)fieldManager).IsSchemaUpdating = false;
      }
    }

    protected void ReadOldInflowCollectionStoreAsNew()
    {
      IDomainDataSet domainDataSet = this.DynamicDomainDataSet;
      // Returns quietly when no store step ran or its file is gone, leaving the inflow fields
      // untouched.
      if (InflowListStorageFile == null) return;
      if (!File.Exists(InflowListStorageFile.FullPath)) return;
      IStorageManager storageManagerInflowList = new StorageManagerBase(InflowListStorageFile);
      try
      {

        // One storage element is registered per stored Triplet, in the order the store step
        // recorded them.
        for (int idPairCounter = 0; idPairCounter < StoredElementIDs.Count; idPairCounter++)
        {
          var triplet = (Triplet)StoredElementIDs[idPairCounter];
          var pair = (Pair)triplet.First; // (domainElementTypeId, ModelingElementFieldIndex)
          int domainElementTypeId = (int)pair.First;
          int generatedObjectId = (int)triplet.Second;
          int dryLoadAlternativeId = (int)triplet.Third;
          string domainElementTypeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeId);
          // The DryLoad alternative id recorded at store time is used unchanged as an
          // InfiltrationAndInflow alternative id, and the value goes into that alternative's
          // InflowList field.
          IInflowListCollectionField inflowListField = (IInflowListCollectionField)domainDataSet.FieldManager.AlternativeField("InflowList", "InfiltrationAndInflow", domainElementTypeName, dryLoadAlternativeId);
          // Built with the generated key so Read can match it to the value that was written under
          // the same id.
          var newElement = new InflowCollectionStorageElement(generatedObjectId, inflowListField);
          storageManagerInflowList.Register(newElement);
        }
        // Read fills every registered field from the file; afterwards the file is closed and
        // deleted so a later open starts without it.
        if (storageManagerInflowList.Count > 0)
          storageManagerInflowList.Read();
        InflowListStorageFile.Close();
        if (File.Exists(InflowListStorageFile.FullPath))
          File.Delete(InflowListStorageFile.FullPath);
        return;
      }
      catch (ApplicationException exception)
      {
        // The trace reuses the store method's name; after such a failure the temp file is left on
        // disk.
        TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, this, "StoreOldInflowCollection", exception);
      }
    }

    /// <summary>
    /// Renames the physical alternative's Physical_SupplyNode field type to
    /// Physical_SuctionElementID; when the field type is absent FieldType gives null and nothing
    /// changes.
    /// </summary>
    protected void UpdateRenameSupplyNodeToSuctionElement(IDomainDataSetType domainDataSetType)
    {
      IFieldType supplyNodeFieldType = domainDataSetType.AlternativeType("Physical").
                                        FieldType("Physical_SupplyNode");
      if (supplyNodeFieldType != null)
        (supplyNodeFieldType as IElementTypeUpdatable).SetName("Physical_SuctionElementID");
    }

    protected void UpdateSupportElementToProfileManager(IDomainDataSetType domainDataSetType)
    {
    }

    /// <summary>
    /// Renames Physical_IsUserDefined to Physical_IsUserDefinedLength if present. For a 1.0 schema
    /// below build 138 the field is looked for under the alternative type named "Physical2"; for
    /// example build 120 uses Physical2, while build 150, or any Minor above 0, uses the standard
    /// physical alternative id.
    /// </summary>
    protected void UpdateRenameIsUserDefinedField(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema)
    {
      int physicalAlternativeId = (int)AlternativeType.PhysicalAlternative;
      if (currentSchema.Major == 1 && currentSchema.Minor == 0)
      {
        // was on this tag but not on branch
        if (currentSchema.Build < 138)
          physicalAlternativeId = domainDataSetType.AlternativeType("Physical2").Id;
      }
      if (domainDataSetType.AlternativeType(physicalAlternativeId).FieldTypeExists("Physical_IsUserDefined"))
      {
        IFieldType isUserDefinedFieldType =
          domainDataSetType.AlternativeType(physicalAlternativeId).
            FieldType("Physical_IsUserDefined");
        (isUserDefinedFieldType as IElementTypeUpdatable).
          SetName("Physical_IsUserDefinedLength");
      }
    }

    /// <summary>
    /// Runs the product's version-gated steps around the base update. Metadata deletions and
    /// renames come before base.UpdateDataSetTypeSchemaImpl so the base update sees the edited
    /// schema; data migrations come after it so they work on the updated schema. Each test reads
    /// the version the file had before the update, so an old file goes through every step it
    /// qualifies for, in the order written.
    /// </summary>
    protected override void UpdateDataSetTypeSchemaImpl(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema)
    {
      // Deletes the ControlStructure field type, with any field types hanging off its enumerated
      // members; FieldType may give null here and then nothing is deleted.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 103)
      {
        IAlternativeType physicalAlternative = domainDataSetType.AlternativeType("Physical");
        IFieldType controlStructureFieldType = physicalAlternative.FieldType("ControlStructure");
        if (controlStructureFieldType != null)
        {
          DeleteMetaDataFieldType(currentSchema.MetaDataCache, controlStructureFieldType.Id);
          // AcceptChanges commits the removed rows in the metadata cache before the next step
          // reads it.
          currentSchema.MetaDataCache.AcceptChanges();
        }
      }
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 103)
      {
        MetaDataCache.NumericalEngineTypeDataTable neTypeCollection = currentSchema.MetaDataCache.NumericalEngineType;
        // Only a cache listing exactly two engine types is touched; both names are read before any
        // deletion, and DeleteNumericalEngineType removes their calculation option field types,
        // not the engine type rows.
        if (neTypeCollection.Count == 2)
        {
          string ieTypeName = neTypeCollection[0].Name;
          string seTypeName = neTypeCollection[1].Name;
          // was wrong name in prior releases
          DeleteNumericalEngineType(currentSchema.MetaDataCache, ieTypeName);
          DeleteNumericalEngineType(currentSchema.MetaDataCache, seTypeName);
          currentSchema.MetaDataCache.AcceptChanges();
        }
      }
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 156)
      {
        // Works on the standard data set type rather than the parameter; the IsActive field is
        // then looked up by its old name on the already renamed alternative type.
        IAlternativeType existingAlternativeType =
          DomainDataSetType((int)Syrofen.Domain.DomainDataSetType.Standard).AlternativeType("ActiveTopology");
        (existingAlternativeType as IElementTypeUpdatable).SetName("HMIActiveTopology");
        IFieldType isActiveFieldType = existingAlternativeType.FieldType("ActiveTopology_IsActive");
        (isActiveFieldType as IElementTypeUpdatable).SetName("HMIActiveTopologyIsActive");
      }

      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 182)
      {
        // Despite the variable name, this holds the ConduitShape field type's id; its enumerated
        // members are cleaned in the database before the base update runs.
        int elementTypeID = domainDataSetType.AlternativeType("Physical").FieldType("ConduitShape").Id;
        ((IFieldTypeDataBrokerEx)DataConnection.DomainElementFieldTypeDataBroker).CleanUpEnumeratedMembersDbSchema(elementTypeID);
      }
      
      // The base update sits between the two groups: metadata edits above reach it already
      // applied, and the data steps below see its result.
      base.UpdateDataSetTypeSchemaImpl(domainDataSetType, currentSchema, expectedSchema);

      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 148)
      {
        UpdateWaterQualityAlternativeBuild148();
      }

      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 182)
      {
        UpdateRainfallCurvesToStormEventsBuild182(domainDataSetType);
      }

      // Uses less-or-equal, so build 194 itself is included, unlike the strict tests around it.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build <= 194)
      {
        UpdateOutfallInvertElevationsBuild194();
      }

      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 207)
      {
        UpdateSharedEnumMembersBuild207();
      }

      // Runs for any Major below 2, or for 2.2 with Revision under 4; for example 2.2 revision 3
      // runs it, while 2.2 revision 4 or 2.1 of any revision does not.
      if (currentSchema.Major < 2 || (currentSchema.Major == 2 && currentSchema.Minor == 2 && currentSchema.Revision < 4))
      {
        ResetScaledLengths();
      }

      // Each part is tested on its own; for example Major 2, Minor 3, Revision 29 runs it, and
      // Revision 30 does not.
      if (currentSchema.Major <= 2 && currentSchema.Minor <= 3 && currentSchema.Revision < 30)
      {
        UpdateRimElevationsToGroundElevations();
      }

      if (currentSchema <= new SchemaVersion(8, 11, 3, 215))
      {
        UpdateFormulaFieldsToProductEngine(domainDataSetType);
      }

      if (currentSchema <= new SchemaVersion(8, 11, 3, 235))
      {
        // The map is built, HasFieldChanges is raised and the formula warning may be shown, in
        // that order, so the results interface can answer as soon as the open finishes.
        CreateSchemaStringMap();
        m_boolHasFieldChanges = true;
        PromptReviewFormulaFieldsWithFieldChangesIfNeeded(domainDataSetType);
      }
    }

    /// <summary>
    /// Public and virtual; it replaces any earlier map with a fresh one from
    /// NewNanjingSchemaStringmap, which derived products override to supply their own map type.
    /// </summary>
    public virtual void CreateSchemaStringMap()
    {
      m_NanjingSchemaStringMap = NewNanjingSchemaStringmap();
    }

    protected virtual NanjingGarvivikSchemaStringMap NewNanjingSchemaStringmap()
    {
      return new NanjingGarvivikSchemaStringMap();
    }

    /// <summary>
    /// Keeps field types that later update steps still read: on 1.0 schemas below build 182 any
    /// RainfallRunoff field (read when rainfall curves become storm events), and below build 207
    /// any name in the shared-member cache. Every other field type returns true and may be removed.
    /// </summary>
    protected override bool ShouldRemoveAlternativeFieldType(IFieldType fieldType)
    {
      // The version comes from the data connection, which during the update still reports the
      // file's pre-update schema.
      SchemaVersion currentSchema = DataConnection.CurrentSchemaVersion;

      if (currentSchema.Major == 1
          && currentSchema.Minor == 0
          && currentSchema.Build < 182
          && fieldType.Name.StartsWith("RainfallRunoff"))
      {
        return false;
      }

      if (currentSchema.Major == 1 &&
          currentSchema.Minor == 0 &&
          currentSchema.Build < 207 &&
          UpdateSharedEnumMembersBuild207FielNamesCache.Contains(fieldType.Name))
      {
        return false;
      }


      return true;
    }


    /// <summary>
    /// Removes InflowList and then InflowListCount from the DryLoad alternative; both must exist,
    /// and since StoreOldInflowCollection reads them, storing has to come first.
    /// </summary>
    protected void DeleteBinaryInflowCollectionFieldType(IDomainDataSetType domainDataSetType)
    {
      IAlternativeType dryLoadAlternativeType = domainDataSetType.AlternativeType("DryLoad");
      IDomainElementFieldType inflowlist = dryLoadAlternativeType.FieldType("InflowList");
      dryLoadAlternativeType.DeleteFieldType(inflowlist.Id);
      inflowlist = dryLoadAlternativeType.FieldType("InflowListCount");
      dryLoadAlternativeType.DeleteFieldType(inflowlist.Id);
    }

    /// <summary>
    /// Pump stations are data, not schema. Schema editing is closed while they are created and
    /// reopened afterwards, because the caller expects it to still be open. Only a product whose
    /// update path converts pumps (the storm and sewer product's) has a pump update.
    /// </summary>
    protected override void AfterUpdateDataSetTypeSchema(SchemaVersion expectedSchema)
    {
      base.AfterUpdateDataSetTypeSchema(expectedSchema);
      if (PumpUpdate != null && PumpUpdate.HasBeenRun)
      {
        EndSchemaEdit();
        PumpUpdate.CreatePumpStations(DynamicDomainDataSet);
        BeginSchemaEdit();
      }
    }

    /// <summary>
    /// Sets the minimum Tc option to 0 on every calculation options element of the engine that
    /// DynamicDomainHelper names for this data set; the field is found by its schema name and
    /// written as a double.
    /// </summary>
    protected void ResetMinimumTc()
    {
      ICalculationOptionsManager calculationOptionsManager = DynamicDomainDataSet.ScenarioManager.CalculationOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(DynamicDomainDataSet));

      HmIDCollection calculationOptionElementIDs = calculationOptionsManager.ElementIDs();

      IEditField minimumTcField = calculationOptionsManager.CalculationOptionsField(
          "PondPackNumericalEngine_MiniumumTc") as IEditField;
      for (int i = 0; i < calculationOptionElementIDs.Count; i++)
      {
        minimumTcField.SetValue(calculationOptionElementIDs[i], 0d);
      }
    }

    protected DynamicDomainDataSet CurrentDataSet
    {
      get
      {
        // The stored data set is cast on read, so the getter only works if the stored value is a
        // DynamicDomainDataSet.
        return (DynamicDomainDataSet)m_currentdataset;
      }
      set
      {
        m_currentdataset = value;
      }
    }

    protected bool ShouldExecuteSchemaUpdate
    {
      get
      {
        return m_boolShouldExecuteSchemaUpdate;
      }
      set
      {
        m_boolShouldExecuteSchemaUpdate = value;
      }
    }

    protected bool DatasourceOpen
    {
      get
      {
        return m_boolOpen;
      }
      set
      {
        m_boolOpen = value;
      }
    }

    /// <summary>
    /// Shows one warning when the updated schema has any result field type with a non-empty
    /// Expression; it stays silent for other data set type classes, when no message handler is set,
    /// or while unit tests run.
    /// </summary>
    private void PromptReviewFormulaFieldsWithFieldChangesIfNeeded(IDomainDataSetType domainDataSetType)
    {
      if (!(domainDataSetType is DomainDataSetTypeBase))
        return;
      if (MessageQuestionHandler == null) 
        return;
      if (TestUnitPermission.IsTestUnitRunning()) 
        return;

      SchemaVersion schema = ((DomainDataSetTypeBase) domainDataSetType).GetSchema();
      // The Select string is a DataTable filter expression; Len(Expression) > 0 keeps rows whose
      // Expression text is not empty.
      MetaDataCache.ResultRecordFieldTypeRow[] udxFormulaFieldTypesRows = (MetaDataCache.ResultRecordFieldTypeRow[]) schema.MetaDataCache.ResultRecordFieldType.Select("Len(Expression) > 0");
      if (udxFormulaFieldTypesRows.Length == 0)
        return;

      MessageQuestionHandler.ShowWarning(TextManager.Current["hdmd_warning_UDXFormulaFieldsMayNeedReview"]);
    }

    /// <summary>
    /// Makes every formula result field (non-empty Expression) supported by IxsalioProductEngine.
    /// A data set type without that engine is left unchanged.
    /// </summary>
    private void UpdateFormulaFieldsToProductEngine(IDomainDataSetType domainDataSetType)
    {
      if (!domainDataSetType.NumericalEngineTypeExists("IxsalioProductEngine"))
        return;

      if (!(domainDataSetType is DomainDataSetTypeBase))
        return;

      SchemaVersion schema = ((DomainDataSetTypeBase) domainDataSetType).GetSchema();
      MetaDataCache.ResultRecordFieldTypeRow[] udxFormulaFieldTypesRows = (MetaDataCache.ResultRecordFieldTypeRow[]) schema.MetaDataCache.ResultRecordFieldType.Select("Len(Expression) > 0");
      if (udxFormulaFieldTypesRows.Length == 0) 
        return;

      INumericalEngineType productEngineType = domainDataSetType.NumericalEngineType("IxsalioProductEngine");
      foreach (MetaDataCache.ResultRecordFieldTypeRow udxFormulaFieldTypeRow in udxFormulaFieldTypesRows)
      {
        // Only missing support is added, so running the step again on the same schema adds
        // nothing.
        if (!productEngineType.SupportsFieldType(udxFormulaFieldTypeRow.ResultFieldTypeID))
          productEngineType.AddResultFieldType(udxFormulaFieldTypeRow.ResultFieldTypeID);
      }
    }

    private void UpdateSupportElementToProfileManagerBasic(IDomainDataSet dataSet)
    {
      ISupportElementManager profileSupportManager =
        dataSet.SupportElementManager("Profile");

      IField profileSupportField =
        profileSupportManager.SupportElementField("ProfileElements");

      HmIDCollection profileIDs = profileSupportManager.ElementIDs();
      IEditField profileCollection =
        ((IEditField)(dataSet.ProfileManager.ModelingElementField("SelectionSetElementIDs")));

      for (int count = 0; count < profileIDs.Count; count++)
      {
        int id = dataSet.ProfileManager.Add();

        ICollectionFieldListManager selectionSetValues = (ICollectionFieldListManager)profileSupportField.GetValue(profileIDs[count]);

        IField selectedDomainElementIDs = selectionSetValues.Field("DomainElementID");

        HmIDCollection selectedIds = new HmIDCollection(selectionSetValues.Count);
        for (int childCount = 0; childCount < selectionSetValues.Count; childCount++)
        {
          int selectedObjectId = (int)selectedDomainElementIDs.GetValue(childCount);
          selectedIds.Add(selectedObjectId);
        }

        profileCollection.SetValue(id, selectedIds);
      }
    }

    /// <summary>
    /// Rewrites each conduit's HMIGeometry value with its own current value, in the geometry
    /// alternative of the standard data set's first scenario; Elements()[0] needs at least one
    /// scenario.
    /// </summary>
    private void ResetScaledLengths()
    {
      IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet((int)Syrofen.Domain.DomainDataSetType.Standard);
      IScenario activeScenario = (IScenario)domainDataSet.ScenarioManager.Elements()[0];
      int alternativeId = activeScenario.AlternativeID((int)AlternativeType.HmiDataSetGeometryAlternative);

      // The field is bound to the base link element type and one alternative, and conduit ids are
      // then used with it.
      IAlternativeField geometryField =
        (IAlternativeField)domainDataSet.FieldManager.AlternativeField("HMIGeometry",
                                  (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.BaseLinkElementManager, alternativeId);

      HmIDCollection conduitIds = domainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs();
      for (int count = 0; count < conduitIds.Count; count++)
      {
        int conduitId = conduitIds[count];
        (geometryField as IEditField).SetValue(conduitId, geometryField.GetValue(conduitId));
      }
    }

    /// <summary>
    /// Gives every scenario without a WaterQuality alternative (id 0) one: the first existing base
    /// alternative if any, otherwise a single new one labelled with the base alternative text. For
    /// example, three scenarios and no alternatives yield one new alternative assigned to all
    /// three.
    /// </summary>
    private void UpdateWaterQualityAlternativeBuild148()
    {
      IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet((int)Syrofen.Domain.DomainDataSetType.Standard);
      IScenarioManager scenarioManager = domainDataSet.ScenarioManager;
      IAlternativeManager waterQualityAlternativeManager = domainDataSet.AlternativeManager(domainDataSet.DomainDataSetType().AlternativeType("WaterQuality").Id);

      ModelingElementCollection existingWaterQualityAlternatives = waterQualityAlternativeManager.BaseElements();

      ModelingElementCollection allScenarios = scenarioManager.Elements();

      int newWaterQualityAlternativeID = 0;
      if (existingWaterQualityAlternatives.Count > 0)
      {
        newWaterQualityAlternativeID = existingWaterQualityAlternatives[0].Id;
      }

      for (int count = 0; count < allScenarios.Count; count++)
      {
        IScenario scenario = (IScenario)allScenarios[count];
        if (scenario.AlternativeID((int)AlternativeType.WaterQualityAlternative) == 0)
        {
          // The new alternative is created at most once; later scenarios reuse its id.
          if (newWaterQualityAlternativeID == 0)
          {
            newWaterQualityAlternativeID = waterQualityAlternativeManager.Add();
            IEditField labelField = (IEditField)waterQualityAlternativeManager.ModelingElementField("Label");
            labelField.SetValue(newWaterQualityAlternativeID, TextManager.Current["basealternativename"]);
          }
          scenario.AlternativeID((int)AlternativeType.WaterQualityAlternative, newWaterQualityAlternativeID);
        }
      }
    }

    /// <summary>
    /// In each standard data set, converts rainfall curves into storm events and repoints
    /// references: the system-level curve of each RainfallRunoff alternative and the curve of each
    /// catchment in that alternative. Each curve turns into one storm event per data set, shared by
    /// all its users.
    /// </summary>
    private void UpdateRainfallCurvesToStormEventsBuild182(IDomainDataSetType domainDataSetType)
    {
      ISupportElementType rainfallCurveType = domainDataSetType.SupportElementType("RainfallCurve");
      ISupportElementType storageEventType = domainDataSetType.SupportElementType("StormEvent");
      IAlternativeType rainfallAlternativeType = domainDataSetType.AlternativeType("RainfallRunoff");
      IDomainElementType catchmentType = domainDataSetType.DomainElementType("Catchment");

      DomainDataSetCollection dataSets = DomainDataSetManager.DomainDataSets((int)Syrofen.Domain.DomainDataSetType.Standard);
      for (int j = 0; j < dataSets.Count; j++)
      {
        IDomainDataSet dataSet = dataSets[j];
        ISupportElementManager rainfallCurveManager = dataSet.SupportElementManager("RainfallCurve");
        ISupportElementManager stormEventTypeManager = dataSet.SupportElementManager("StormEvent");

        // Maps curve id to new storm event id for this data set only; the first owner to reference
        // a curve decides the scaling factors, and later owners reuse that storm event.
        IDictionary rainfallCurvesStormEventsMap = new Hashtable();

        IAlternativeManager rainfallAlternativeManager = dataSet.AlternativeManager(rainfallAlternativeType.Id);

        ISystemRecordField systemRainfallCurveField = rainfallAlternativeManager.SystemRecordField("RainfallRunoff_SystemRainfallCurveID");
        ISystemRecordField systemStormEventField = rainfallAlternativeManager.SystemRecordField("RainfallRunoff_SystemStormEventID");
        IField systemReturnEventField = rainfallAlternativeManager.SystemRecordField("SystemReturnEvent");
        IField systemDepthField = rainfallAlternativeManager.SystemRecordField("SystemDepth");
        IField systemDurationField = rainfallAlternativeManager.SystemRecordField("SystemDuration");

        // Despite their names, these three fields read the alternative's ReturnEvent, Depth and
        // Duration values; they serve as the factor fields for catchment owners.
        IAlternativeField systemLabelField = (IAlternativeField)rainfallAlternativeManager
          .AlternativeField("RainfallRunoff_ReturnEvent", catchmentType.Id, 0);
        IAlternativeField systemIncrementField = (IAlternativeField)rainfallAlternativeManager
          .AlternativeField("RainfallRunoff_Depth", catchmentType.Id, 0);
        IAlternativeField systemNotesField = (IAlternativeField)rainfallAlternativeManager
          .AlternativeField("RainfallRunoff_Duration", catchmentType.Id, 0);

        HmIDCollection rainfallAlternativeIDs = rainfallAlternativeManager.ElementIDs();
        HmIDCollection catchmentIDs = dataSet.DomainElementManager("Catchment").ElementIDs();

        IAlternativeField stormEventTypeField = (IAlternativeField)rainfallAlternativeManager.AlternativeField("RainfallRunoff_StormEventID",
            (int)DomainElementType.CatchmentElementManager, 0);
        IAlternativeField rainfallTypeField = (IAlternativeField)rainfallAlternativeManager.AlternativeField("RainfallRunoff_RainfallCurveID",
            (int)DomainElementType.CatchmentElementManager, 0);

        for (int i = 0; i < rainfallAlternativeIDs.Count; i++)
        {
          object rainfallCurveID = systemRainfallCurveField.GetValue(rainfallAlternativeIDs[i]);
          // Only Int32 values are converted; a null or DBNull curve id leaves the system storm
          // event unset.
          if (rainfallCurveID is Int32)
          {
            int iRainfallCurveID = (int)rainfallCurveID;
            (systemStormEventField as IEditField).SetValue(rainfallAlternativeIDs[i],
              GetStormEventIDFromRainfallCurve(rainfallCurvesStormEventsMap, rainfallCurveManager, iRainfallCurveID,
                                               stormEventTypeManager,
                                               systemReturnEventField, systemDepthField, systemDurationField, rainfallAlternativeIDs[i]));
          }
          // All five alternative fields are switched to this alternative so the catchment reads
          // and writes below use its records.
          stormEventTypeField.ActiveAlternativeID = rainfallTypeField.ActiveAlternativeID = rainfallAlternativeIDs[i];
          systemLabelField.ActiveAlternativeID = systemIncrementField.ActiveAlternativeID = systemNotesField.ActiveAlternativeID = rainfallAlternativeIDs[i];
          for (int j2 = 0; j2 < catchmentIDs.Count; j2++)
          {
            object rainFallCurveId = rainfallTypeField.GetValue(catchmentIDs[j2]);
            if (rainFallCurveId is Int32)
            {
              int iRainFallCurveId = (int)rainFallCurveId;
              (stormEventTypeField as IEditField).SetValue(catchmentIDs[j2],
                GetStormEventIDFromRainfallCurve(rainfallCurvesStormEventsMap, rainfallCurveManager, iRainFallCurveId,
                  stormEventTypeManager,
                  systemLabelField, systemIncrementField, systemNotesField, catchmentIDs[j2]));
            }
          }
        }
      }
    }

    /// <summary>
    /// Works on the first standard data set only: for each outfall and physical alternative where
    /// the outfall's record is local, an invert elevation of exactly 0.0 is replaced by the ground
    /// elevation; for example invert 0 with ground 102.5 becomes 102.5, while invert 98 is kept.
    /// </summary>
    private void UpdateOutfallInvertElevationsBuild194()
    {
      DomainDataSetCollection dataSets = DomainDataSetManager.DomainDataSets((int)Syrofen.Domain.DomainDataSetType.Standard);
      IDomainDataSet dataSet = dataSets[0];
      IAlternativeType physicalAlternativeType = dataSet.DomainDataSetType().AlternativeType("Physical");
      IDomainElementType outfallType = dataSet.DomainDataSetType().DomainElementType("Outfall");
      IAlternativeField invertElevationField = (IAlternativeField)dataSet.FieldManager.AlternativeField("Physical_OutfallInvertElevation", physicalAlternativeType.Id, outfallType.Id, 0);
      IAlternativeField groundElevationField = (IAlternativeField)dataSet.FieldManager.AlternativeField("Physical_GroundElevation", physicalAlternativeType.Id, outfallType.Id, 0);

      HmIDCollection alternativeIds = dataSet.AlternativeManager(physicalAlternativeType.Id).ElementIDs();
      IDomainElementManager elementManager = dataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
      HmIDCollection ids = elementManager.ElementIDs();
      for (int i = 0; i < ids.Count; i++)
      {
        int id = ids[i];
        for (int j = 0; j < alternativeIds.Count; j++)
        {
          // Both fields follow the same alternative, so the ground value copied comes from the
          // same alternative as the invert it replaces.
          invertElevationField.ActiveAlternativeID = alternativeIds[j];
          groundElevationField.ActiveAlternativeID = alternativeIds[j];
          if (invertElevationField.AlternativeRecord().IsLocal(id))
          {
            double oldFrictionFactor = (double)invertElevationField.GetValue(id);
            if (oldFrictionFactor == 0.0)
            {
              (invertElevationField as IEditField).SetValue(id, groundElevationField.GetValue(id));
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the storm event id for a rainfall curve, creating the storm event the first time the
    /// curve is seen. Label and notes are copied, start, end and increment times are scaled by
    /// depthSmallFactor, the return event comes from the owner unchanged, and list values are
    /// scaled by depthLargeFactor. Both factors stay 1.0 unless the curve type changes them.
    /// </summary>
    private int GetStormEventIDFromRainfallCurve(IDictionary rainfallCurvesStormEventsMap, ISupportElementManager rainfallCurveMgr, int rainfallCurveID,
      ISupportElementManager stormEventTypeMgr, IField factorReturnEventFld, IField factorDepthFld, IField factorDurationFld, int ownerId)
    {
      if (!rainfallCurvesStormEventsMap.Contains(rainfallCurveID))
      {
        IField labelField = rainfallCurveMgr.ModelingElementField("Label");
        IField notesField = rainfallCurveMgr.ModelingElementField("Notes");

        IEditField newLabelField = ((IEditField)stormEventTypeMgr.ModelingElementField("Label"));
        IEditField newNotesField = ((IEditField)stormEventTypeMgr.ModelingElementField("Notes"));

        int newStormEventID = stormEventTypeMgr.Add();
        newLabelField.SetValue(newStormEventID, labelField.GetValue(rainfallCurveID));
        newNotesField.SetValue(newStormEventID, notesField.GetValue(rainfallCurveID));

        rainfallCurvesStormEventsMap[rainfallCurveID] = newStormEventID;

        IEditField newStormStartTimeField = (IEditField)stormEventTypeMgr.SupportElementField("StormEvent_StartTime");
        IEditField newStormEndtTimeField = (IEditField)stormEventTypeMgr.SupportElementField("StormEvent_EndTime");
        IEditField newStormIncrementField = (IEditField)stormEventTypeMgr.SupportElementField("StormEvent_Increment");
        IEditField newStormReturnEventField = (IEditField)stormEventTypeMgr.SupportElementField("StormEvent_ReturnEvent");
        IEditField newStormEventDepthTypeField = (IEditField)stormEventTypeMgr.SupportElementField("StormEventDataType");

        IField startTimeField = null;
        IField endTimeField = null;
        IField incrementField = null;

        string listFieldIndex = null;
        string numberFieldIndex = null;
        string depthListFieldIndex = "StormEventDepths";
        string depthNumberFieldIndex = "StormEventDepths_StormEventDepth";

        double depthSmallFactor = 1.0d;
        double depthLargeFactor = 1.0d;

        // Inches is the default working unit for the source values; the dimensionless types switch
        // to unitless and the intensity type to inches per hour.
        UnitConversionManager.UnitIndex depthUnitIndex = UnitConversionManager.UnitIndex.Inches;
        IField curveTypeField = rainfallCurveMgr.SupportElementField("RainfallCurveType");
        // A curve type other than 0 to 3 matches no case and leaves the source fields null, so the
        // reads below throw.
        int curveType = (int)curveTypeField.GetValue(rainfallCurveID);

        StormEventDataType dataType = StormEventDataType.DepthStormEvent;
        switch (curveType)
        {
          case 0:
            startTimeField = rainfallCurveMgr.SupportElementField("TimeDepthCurveTypeType_StartTime");
            endTimeField = rainfallCurveMgr.SupportElementField("TimeDepthCurveTypeType_EndTime");
            incrementField = rainfallCurveMgr.SupportElementField("TimeDepthCurveTypeType_Increment");

            IEditField newStormEvenetDataTypeField = (IEditField)stormEventTypeMgr.SupportElementField("StormEventDataType");
            IField staticDataTypeField = rainfallCurveMgr.SupportElementField("TimeDepthData");
            newStormEvenetDataTypeField.SetValue(newStormEventID, staticDataTypeField.GetValue(rainfallCurveID));

            listFieldIndex = "TimeDepthCurveList";
            numberFieldIndex = "TimeDepthCurveList_RainfallDepth";
            break;
          // Dimensionless depth: each fraction is multiplied by the owner's depth; for example a
          // fraction of 0.25 with a depth of 2.0 becomes 0.5.
          case 1:
            startTimeField = rainfallCurveMgr.SupportElementField("DimensionlessDepthCurveType_StartTime");
            endTimeField = rainfallCurveMgr.SupportElementField("DimensionlessDepthCurveType_EndTime");
            incrementField = rainfallCurveMgr.SupportElementField("DimensionlessDepthCurveType_Increment");

            listFieldIndex = "DimensionlessDepthCurveList";
            numberFieldIndex = "DimensionlessDepthCurveList_DepthFraction";
            depthLargeFactor = (double)factorDepthFld.GetValue(ownerId);
            depthUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            break;
          // Dimensionless time and depth: times are multiplied by the owner's duration and
          // fractions by its depth; for example a start fraction of 0.5 with a duration of 6
          // becomes 3.
          case 2:
            startTimeField = rainfallCurveMgr.SupportElementField("DimensionlessTimeDimensionlessDepthType_StartTimeFraction");
            endTimeField = rainfallCurveMgr.SupportElementField("DimensionlessTimeDimensionlessDepthType_EndTimeFraction");
            incrementField = rainfallCurveMgr.SupportElementField("DimensionlessTimeDimensionlessDepthType_IncrementFraction");
            listFieldIndex = "DimensionlessTimeDimensionlessDepthList";
            numberFieldIndex = "DimensionlessTimeDimensionlessDepthList_DepthFraction";
            depthLargeFactor = (double)factorDepthFld.GetValue(ownerId);
            depthSmallFactor = (double)factorDurationFld.GetValue(ownerId);
            depthUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            (startTimeField as IUnitizedField).WorkingUnitIndex = (incrementField as IUnitizedField).WorkingUnitIndex = (endTimeField as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            break;
          // Time-intensity values go to the intensity list unscaled, and the storm event is marked
          // as an intensity event.
          case 3:
            startTimeField = rainfallCurveMgr.SupportElementField("TimeIntensityType_TimeIntensityStartTime");
            endTimeField = rainfallCurveMgr.SupportElementField("TimeIntensityType_TimeIntensityEndTime");
            incrementField = rainfallCurveMgr.SupportElementField("TimeIntensityType_TimeIntensityIncrement");

            listFieldIndex = "TimeIntensityCurve";
            numberFieldIndex = "TimeIntensityCurve_Intensity";
            depthListFieldIndex = "StormEventIntensities";
            depthNumberFieldIndex = "StormEventIntensities_StormEventIntensity";
            depthUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
            dataType = StormEventDataType.IntensityStormEvent;
            break;
        }

        // Both factors are still 1.0 for curve types 0 and 3, so those times and values are copied
        // as stored.
        newStormStartTimeField.SetValue(newStormEventID, depthSmallFactor * (double)startTimeField.GetValue(rainfallCurveID));
        newStormEndtTimeField.SetValue(newStormEventID, depthSmallFactor * (double)endTimeField.GetValue(rainfallCurveID));
        newStormIncrementField.SetValue(newStormEventID, depthSmallFactor * (double)incrementField.GetValue(rainfallCurveID));
        newStormReturnEventField.SetValue(newStormEventID, factorReturnEventFld.GetValue(ownerId));
        newStormEventDepthTypeField.SetValue(newStormEventID, dataType);
        IField listField = rainfallCurveMgr.SupportElementField(listFieldIndex);
        ICollectionFieldListManager listValues = (ICollectionFieldListManager)listField.GetValue(rainfallCurveID);
        IField numberField = listValues.Field(numberFieldIndex);
        (numberField as IUnitizedField).WorkingUnitIndex = depthUnitIndex;

        IEditField newListField = (IEditField)stormEventTypeMgr.SupportElementField(depthListFieldIndex);
        ICollectionFieldListManager newListValues = (ICollectionFieldListManager)newListField.GetValue(newStormEventID);
        IEditField newNumberField = ((IEditField)newListValues.Field(depthNumberFieldIndex));
        // Each source row appends one row to the storm event's list, and the whole list is written
        // back afterwards.
        for (int count = 0; count < listValues.Count; count++)
        {
          int addedCount = newListValues.Add();
          newNumberField.SetValue(addedCount, depthLargeFactor * (double)numberField.GetValue(count));
        }
        newListField.SetValue(newStormEventID, newListValues);
      }

      // The same lookup returns the id whether the storm event was just made or already in the
      // map.
      return (int)rainfallCurvesStormEventsMap[rainfallCurveID];
    }

    /// <summary>
    /// Gives null when the alternative type lacks the field, so the lists passed to the
    /// shared-field merge carry null entries for shapes this schema does not define.
    /// </summary>
    private IField GetAlternativeFieldOrNull(IDomainDataSet domainDataSet, string name, IAlternativeType alternativeType, int domainElementTypeID, int alternativeID)
    {
      if (alternativeType.FieldType(name) == null)
        return null;
      return domainDataSet.FieldManager.AlternativeField(name, alternativeType.Id, domainElementTypeID, alternativeID);
    }

    /// <summary>
    /// For every physical alternative of the first standard data set, merges per-shape conduit
    /// fields (rise, span, barrels and the culvert parameters) into shared conduit fields, handing
    /// the migration library the ConduitShape field, the shared target and the per-shape sources.
    /// </summary>
    private void UpdateSharedEnumMembersBuild207()
    {
      DomainDataSetCollection dataSets = DomainDataSetManager.DomainDataSets((int)Syrofen.Domain.DomainDataSetType.Standard);
      IDomainDataSet dataSet = dataSets[0];
      IAlternativeType physicalAlternativeType = dataSet.DomainDataSetType().AlternativeType("Physical");
      IDomainElementType conduitElementType = dataSet.DomainDataSetType().DomainElementType("Conduit");
      IField conduitShapeField = dataSet.FieldManager.AlternativeField("ConduitShape", physicalAlternativeType.Id, conduitElementType.Id, 0);

      HmIDCollection alternativeIds = dataSet.AlternativeManager(physicalAlternativeType.Id).ElementIDs();
      for (int alternativeIdCounter = 0; alternativeIdCounter < alternativeIds.Count; alternativeIdCounter++)
      {
        int alternativeId = alternativeIds[alternativeIdCounter];
        (conduitShapeField as IAlternativeField).ActiveAlternativeID = alternativeId;

        DataSetTypeSchemaMigrationLibrary.UpdateDomainElementEnumFieldIntoSharedField(conduitShapeField,
          (IEditField)dataSet.FieldManager.AlternativeField("ConduitRise", physicalAlternativeType.Id, conduitElementType.Id, alternativeId),
          new IField[] {
            GetAlternativeFieldOrNull(dataSet, "RectangularChannelType_RectChannelRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "ParabolicChannelType_ParabolicRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "PowerChannelType_PowerRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "RectTriangleChannelType_RectTriangleRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "RectRoundChannelType_RectRoundRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "ModBasketHandleConduitType_ModBasketHandleRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "GothicConduitType_GothicRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "CatenaryConduitType_CatenaryRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "SemiCircularConduitType_SemiCircularRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "PipeArchConduitType_ArchRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "SemiEllipseConduitType_SemiEllipseRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "EggConduitType_EggRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "HorseshoeConduitType_HorseshoeRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "EllipseConduitType_EllipseRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "BasketHandleConduitType_BasketRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "BoxConduitType_BoxRise", physicalAlternativeType, conduitElementType.Id, alternativeId),
          });

        DataSetTypeSchemaMigrationLibrary.UpdateDomainElementEnumFieldIntoSharedField(conduitShapeField,
          (IEditField)dataSet.FieldManager.AlternativeField("ConduitSpan", physicalAlternativeType.Id, conduitElementType.Id, alternativeId),
          new IField[] {
            GetAlternativeFieldOrNull(dataSet, "RectangularChannelType_RectChannelSpan", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "ParabolicChannelType_ParabolicSpan", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "PowerChannelType_PowerSpan", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "RectTriangleChannelType_RectTriangleSpan", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "RectRoundChannelType_RectRoundSpan", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "ModBasketHandleConduitType_ModBasketHandleSpan", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "PipeArchConduitType_ArchSpan", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "SemiEllipseConduitType_SemiEllipseSpan", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "EggConduitType_EggSpan", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "HorseshoeConduitType_HorseshoeSpan", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "EllipseConduitType_EllipseSpan", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "BasketHandleConduitType_BasketSpan", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "BoxConduitType_BoxSpan", physicalAlternativeType, conduitElementType.Id, alternativeId),
          });

        DataSetTypeSchemaMigrationLibrary.UpdateDomainElementEnumFieldIntoSharedField(conduitShapeField,
          (IEditField)dataSet.FieldManager.AlternativeField("ConduitNumberOfBarrels", physicalAlternativeType.Id, conduitElementType.Id, alternativeId),
          new IField[] {
            GetAlternativeFieldOrNull(dataSet, "PipeArchConduitType_ArchNumBarrels", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "PipeCatalogConduitType_CatPipeNumBarrels", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "SemiEllipseConduitType_SemiEllNumBarrels", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "EggConduitType_EggNumBarrels", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "HorseshoeConduitType_HshoeNumBarrels", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "EllipseConduitType_EllipseNumBarrels", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "BasketHandleConduitType_BasketNumBarrels", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "BoxConduitType_BoxNumBarrels", physicalAlternativeType, conduitElementType.Id, alternativeId),
            GetAlternativeFieldOrNull(dataSet, "CircularConduitType_CircNumBarrels", physicalAlternativeType, conduitElementType.Id, alternativeId),
          });

        {
          // Culvert maps are keyed by the shape enum as an int; only box and circular shapes have
          // an inlet description source here.
          IDictionary culvertDescriptionMap = new Hashtable(3);
          IField boxCulvertField = dataSet.FieldManager.AlternativeField("BoxApplyCulvertType_BoxInletDescription", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField circleCulvertField = dataSet.FieldManager.AlternativeField("CircleApplyCulvertType_circleInletDescription", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          culvertDescriptionMap.Add((int)ConduitShapeEnum.BoxConduitType, boxCulvertField);
          culvertDescriptionMap.Add((int)ConduitShapeEnum.CircularConduitType, circleCulvertField);
          DataSetTypeSchemaMigrationLibrary.UpdateDomainElementEnumFieldIntoSharedField(conduitShapeField,
            (IEditField)dataSet.FieldManager.AlternativeField("InletDescription", physicalAlternativeType.Id, conduitElementType.Id, alternativeId),
            culvertDescriptionMap);
        }

        {
          IDictionary culvert_K_Map = new Hashtable(3);
          IField pipeCatCulvertField = dataSet.FieldManager.AlternativeField("CatPipeApplyCulvertType_PipeCatK", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField boxCulvertField = dataSet.FieldManager.AlternativeField("BoxApplyCulvertType_boxK", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField circleCulvertField = dataSet.FieldManager.AlternativeField("CircleApplyCulvertType_circleK", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          culvert_K_Map.Add((int)ConduitShapeEnum.PipeCatalogConduitType, pipeCatCulvertField);
          culvert_K_Map.Add((int)ConduitShapeEnum.BoxConduitType, boxCulvertField);
          culvert_K_Map.Add((int)ConduitShapeEnum.CircularConduitType, circleCulvertField);
          DataSetTypeSchemaMigrationLibrary.UpdateDomainElementEnumFieldIntoSharedField(conduitShapeField,
            (IEditField)dataSet.FieldManager.AlternativeField("CulvertK", physicalAlternativeType.Id, conduitElementType.Id, alternativeId),
            culvert_K_Map);
        }
        {
          IDictionary culvert_C_Map = new Hashtable(3);
          IField pipeCatCulvertField = dataSet.FieldManager.AlternativeField("CatPipeApplyCulvertType_PipeCatC", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField boxCulvertField = dataSet.FieldManager.AlternativeField("BoxApplyCulvertType_boxC", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField circleCulvertField = dataSet.FieldManager.AlternativeField("CircleApplyCulvertType_circleC", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          culvert_C_Map.Add((int)ConduitShapeEnum.PipeCatalogConduitType, pipeCatCulvertField);
          culvert_C_Map.Add((int)ConduitShapeEnum.BoxConduitType, boxCulvertField);
          culvert_C_Map.Add((int)ConduitShapeEnum.CircularConduitType, circleCulvertField);
          DataSetTypeSchemaMigrationLibrary.UpdateDomainElementEnumFieldIntoSharedField(conduitShapeField,
            (IEditField)dataSet.FieldManager.AlternativeField("CulvertC", physicalAlternativeType.Id, conduitElementType.Id, alternativeId),
            culvert_C_Map);
        }
        {
          IDictionary culvert_M_Map = new Hashtable(3);
          IField pipeCatCulvertField = dataSet.FieldManager.AlternativeField("CatPipeApplyCulvertType_PipeCatM", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField boxCulvertField = dataSet.FieldManager.AlternativeField("BoxApplyCulvertType_boxM", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField circleCulvertField = dataSet.FieldManager.AlternativeField("CircleApplyCulvertType_circleM", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          culvert_M_Map.Add((int)ConduitShapeEnum.PipeCatalogConduitType, pipeCatCulvertField);
          culvert_M_Map.Add((int)ConduitShapeEnum.BoxConduitType, boxCulvertField);
          culvert_M_Map.Add((int)ConduitShapeEnum.CircularConduitType, circleCulvertField);
          DataSetTypeSchemaMigrationLibrary.UpdateDomainElementEnumFieldIntoSharedField(conduitShapeField,
            (IEditField)dataSet.FieldManager.AlternativeField("CulvertM", physicalAlternativeType.Id, conduitElementType.Id, alternativeId),
            culvert_M_Map);
        }
        {
          IDictionary culvert_Y_Map = new Hashtable(3);
          IField pipeCatCulvertField = dataSet.FieldManager.AlternativeField("CatPipeApplyCulvertType_PipeCatY", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField boxCulvertField = dataSet.FieldManager.AlternativeField("BoxApplyCulvertType_boxY", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField circleCulvertField = dataSet.FieldManager.AlternativeField("CircleApplyCulvertType_circleY", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          culvert_Y_Map.Add((int)ConduitShapeEnum.PipeCatalogConduitType, pipeCatCulvertField);
          culvert_Y_Map.Add((int)ConduitShapeEnum.BoxConduitType, boxCulvertField);
          culvert_Y_Map.Add((int)ConduitShapeEnum.CircularConduitType, circleCulvertField);
          DataSetTypeSchemaMigrationLibrary.UpdateDomainElementEnumFieldIntoSharedField(conduitShapeField,
            (IEditField)dataSet.FieldManager.AlternativeField("CulvertY", physicalAlternativeType.Id, conduitElementType.Id, alternativeId),
            culvert_Y_Map);
        }
        {
          IDictionary culvert_slopeCorrection_Map = new Hashtable(3);
          IField boxCulvertField = dataSet.FieldManager.AlternativeField("BoxApplyCulvertType_boxSlopeCorrection", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField circleCulvertField = dataSet.FieldManager.AlternativeField("CircleApplyCulvertType_circleSlopeCorrection", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          culvert_slopeCorrection_Map.Add((int)ConduitShapeEnum.BoxConduitType, boxCulvertField);
          culvert_slopeCorrection_Map.Add((int)ConduitShapeEnum.CircularConduitType, circleCulvertField);
          DataSetTypeSchemaMigrationLibrary.UpdateDomainElementEnumFieldIntoSharedField(conduitShapeField,
            (IEditField)dataSet.FieldManager.AlternativeField("CulvertSlopeCorrection", physicalAlternativeType.Id, conduitElementType.Id, alternativeId),
            culvert_slopeCorrection_Map);
        }
        {
          IDictionary culvert_Ke_Map = new Hashtable(3);
          IField pipeCatCulvertField = dataSet.FieldManager.AlternativeField("CatPipeApplyCulvertType_PipeCatKe", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField boxCulvertField = dataSet.FieldManager.AlternativeField("BoxApplyCulvertType_boxKe", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField circleCulvertField = dataSet.FieldManager.AlternativeField("CircleApplyCulvertType_circleKe", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          culvert_Ke_Map.Add((int)ConduitShapeEnum.PipeCatalogConduitType, pipeCatCulvertField);
          culvert_Ke_Map.Add((int)ConduitShapeEnum.BoxConduitType, boxCulvertField);
          culvert_Ke_Map.Add((int)ConduitShapeEnum.CircularConduitType, circleCulvertField);
          DataSetTypeSchemaMigrationLibrary.UpdateDomainElementEnumFieldIntoSharedField(conduitShapeField,
            (IEditField)dataSet.FieldManager.AlternativeField("CulvertKe", physicalAlternativeType.Id, conduitElementType.Id, alternativeId),
            culvert_Ke_Map);
        }
        {
          IDictionary culvert_Kr_Map = new Hashtable(3);
          IField pipeCatCulvertField = dataSet.FieldManager.AlternativeField("CatPipeApplyCulvertType_PipeCatKr", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField boxCulvertField = dataSet.FieldManager.AlternativeField("BoxApplyCulvertType_boxKr", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField circleCulvertField = dataSet.FieldManager.AlternativeField("CircleApplyCulvertType_circleKr", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          culvert_Kr_Map.Add((int)ConduitShapeEnum.PipeCatalogConduitType, pipeCatCulvertField);
          culvert_Kr_Map.Add((int)ConduitShapeEnum.BoxConduitType, boxCulvertField);
          culvert_Kr_Map.Add((int)ConduitShapeEnum.CircularConduitType, circleCulvertField);
          DataSetTypeSchemaMigrationLibrary.UpdateDomainElementEnumFieldIntoSharedField(conduitShapeField,
            (IEditField)dataSet.FieldManager.AlternativeField("CulvertKr", physicalAlternativeType.Id, conduitElementType.Id, alternativeId),
            culvert_Kr_Map);
        }
        {
          // The isCulvert merge adds a transformation, so stored integer flags are turned into
          // booleans as they are copied.
          var isCulvertMap = new Hashtable(3);
          IField pipeCatCulvert = dataSet.FieldManager.AlternativeField("CatPipeApplyCulvertData", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField boxCulvert = dataSet.FieldManager.AlternativeField("BoxApplyCulvertData", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField circleCulvert = dataSet.FieldManager.AlternativeField("CircleApplyCulvertData", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);

          isCulvertMap.Add((int)ConduitShapeEnum.PipeCatalogConduitType, pipeCatCulvert);
          isCulvertMap.Add((int)ConduitShapeEnum.BoxConduitType, boxCulvert);
          isCulvertMap.Add((int)ConduitShapeEnum.CircularConduitType, circleCulvert);
          DataSetTypeSchemaMigrationLibrary.UpdateDomainElementEnumFieldIntoSharedField(conduitShapeField,
            (IEditField)dataSet.FieldManager.AlternativeField("isCulvert", physicalAlternativeType.Id, conduitElementType.Id, alternativeId),
            isCulvertMap, new DataTransformationHandler(UpdateSchema207ApplyCulvertDataToIsCulvertTransformation));
        }
        {
          IField pipeCatCulvertField = dataSet.FieldManager.AlternativeField("PipeCatEquationForm", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField boxCulvertField = dataSet.FieldManager.AlternativeField("circleEquationForm", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IField circleCulvertField = dataSet.FieldManager.AlternativeField("boxEquationForm", physicalAlternativeType.Id, conduitElementType.Id, alternativeId);
          IDictionary culvertEquationFormMap = new Hashtable(3);
          culvertEquationFormMap[(int)ConduitShapeEnum.PipeCatalogConduitType] = pipeCatCulvertField;
          culvertEquationFormMap[(int)ConduitShapeEnum.CircularConduitType] = boxCulvertField;
          culvertEquationFormMap[(int)ConduitShapeEnum.BoxConduitType] = circleCulvertField;
          DataSetTypeSchemaMigrationLibrary.UpdateDomainElementEnumFieldIntoSharedField(conduitShapeField,
            (IEditField)dataSet.FieldManager.AlternativeField("CulvertEquationForm", physicalAlternativeType.Id, conduitElementType.Id, alternativeId),
            culvertEquationFormMap);
        }
      }
    }

    /// <summary>
    /// Converts a stored int flag: 0 becomes true and 1 becomes false; any other int, or a value
    /// that is not an int, passes through unchanged, for example 2 stays 2.
    /// </summary>
    private object UpdateSchema207ApplyCulvertDataToIsCulvertTransformation(object obj)
    {
      if (obj is int)
      {
        int culvertDataIntValue = (int)obj;
        switch (culvertDataIntValue)
        {
          case 0:
            return true;
          case 1:
            return false;
          default:
            break;
        }
      }
      return obj;
    }

    /// <summary>
    /// Built on first access and then reused; its names match the source fields
    /// UpdateSharedEnumMembersBuild207 reads, so ShouldRemoveAlternativeFieldType keeps those field
    /// types on old schemas until the merge has read them.
    /// </summary>
    private IDictionary UpdateSharedEnumMembersBuild207FielNamesCache
    {
      get
      {
        if (updateSharedEnumMembersBuild207FielNamesCache == null)
        {
          updateSharedEnumMembersBuild207FielNamesCache = new Hashtable();

          updateSharedEnumMembersBuild207FielNamesCache.Add("RectangularChannelType_RectChannelRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("ParabolicChannelType_ParabolicRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("PowerChannelType_PowerRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("RectTriangleChannelType_RectTriangleRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("RectRoundChannelType_RectRoundRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("ModBasketHandleConduitType_ModBasketHandleRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("GothicConduitType_GothicRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CatenaryConduitType_CatenaryRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("SemiCircularConduitType_SemiCircularRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("PipeArchConduitType_ArchRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("SemiEllipseConduitType_SemiEllipseRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("EggConduitType_EggRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("HorseshoeConduitType_HorseshoeRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("EllipseConduitType_EllipseRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BasketHandleConduitType_BasketRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BoxConduitType_BoxRise", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("RectangularChannelType_RectChannelSpan", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("ParabolicChannelType_ParabolicSpan", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("PowerChannelType_PowerSpan", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("RectTriangleChannelType_RectTriangleSpan", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("RectRoundChannelType_RectRoundSpan", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("ModBasketHandleConduitType_ModBasketHandleSpan", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("PipeArchConduitType_ArchSpan", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("SemiEllipseConduitType_SemiEllipseSpan", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("EggConduitType_EggSpan", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("HorseshoeConduitType_HorseshoeSpan", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("EllipseConduitType_EllipseSpan", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BasketHandleConduitType_BasketSpan", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BoxConduitType_BoxSpan", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("PipeArchConduitType_ArchNumBarrels", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("PipeCatalogConduitType_CatPipeNumBarrels", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("SemiEllipseConduitType_SemiEllNumBarrels", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("EggConduitType_EggNumBarrels", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("HorseshoeConduitType_HshoeNumBarrels", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("EllipseConduitType_EllipseNumBarrels", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BasketHandleConduitType_BasketNumBarrels", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BoxConduitType_BoxNumBarrels", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CircularConduitType_CircNumBarrels", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CatPipeApplyCulvertData", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BoxApplyCulvertData", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CircleApplyCulvertData", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BoxApplyCulvertType_BoxInletDescription", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CircleApplyCulvertType_circleInletDescription", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CatPipeApplyCulvertType_PipeCatK", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BoxApplyCulvertType_boxK", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CircleApplyCulvertType_circleK", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CatPipeApplyCulvertType_PipeCatC", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BoxApplyCulvertType_boxC", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CircleApplyCulvertType_circleC", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CatPipeApplyCulvertType_PipeCatM", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BoxApplyCulvertType_boxM", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CircleApplyCulvertType_circleM", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CatPipeApplyCulvertType_PipeCatY", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BoxApplyCulvertType_boxY", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CircleApplyCulvertType_circleY", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BoxApplyCulvertType_boxSlopeCorrection", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CircleApplyCulvertType_circleSlopeCorrection", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CatPipeApplyCulvertType_PipeCatKe", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BoxApplyCulvertType_boxKe", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CircleApplyCulvertType_circleKe", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CatPipeApplyCulvertType_PipeCatKr", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("BoxApplyCulvertType_boxKr", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("CircleApplyCulvertType_circleKr", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("PipeCatEquationForm", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("circleEquationForm", true);
          updateSharedEnumMembersBuild207FielNamesCache.Add("boxEquationForm", true);
        }
        return updateSharedEnumMembersBuild207FielNamesCache;
      }
    }

    private void UpdateSupportElementToProfileManagerBuild503(IDomainDataSetType domainDataSetType)
    {
      UpdateSupportElementToProfileManager(domainDataSetType);
    }

    /// <summary>
    /// Finds the engine type row by name and deletes every CalculationOptions field type whose
    /// ElementTypeID is that engine's id; the name must match a row, since the first match is
    /// indexed directly.
    /// </summary>
    private void DeleteNumericalEngineType(MetaDataCache metaDataCache, string name)
    {
      MetaDataCache.NumericalEngineTypeRow[] numericalEngineTypes = (MetaDataCache.NumericalEngineTypeRow[])
        metaDataCache.NumericalEngineType.Select(String.Format("Name = '{0}'", name));

      MetaDataCache.ModelingElementFieldTypeRow[] existingSystemCalcOptionsField = (MetaDataCache.ModelingElementFieldTypeRow[])
        metaDataCache.ModelingElementFieldType.Select("ModelingElementType = 'CalculationOptions' AND ElementTypeID = " + numericalEngineTypes[0].NumericalEngineTypeID.ToString());
      for (int count = 0; count < existingSystemCalcOptionsField.Length; count++)
      {
        DeleteMetaDataFieldType(metaDataCache, existingSystemCalcOptionsField[count].FieldTypeID);
      }
    }

    /// <summary>
    /// Deletes a field type and, for enumerated types, first every field type whose parent is one
    /// of its members, recursively; for example a shape enum with a member owning a rise field
    /// loses the rise field before the shape field row is removed.
    /// </summary>
    private void DeleteMetaDataFieldType(MetaDataCache metaDataCache, int fieldTypeId)
    {
      MetaDataCache.FieldTypeRow fieldTypeRow = metaDataCache.FieldType.FindByFieldTypeID(fieldTypeId);
      if (fieldTypeRow.FieldDataType == (int)FieldDataType.Enumerated)
      {
        MetaDataCache.EnumeratedTypeMemberRow[] enumeratedTypeRows = fieldTypeRow.GetEnumeratedTypeMemberRows();

        for (int count = 0; count < enumeratedTypeRows.Length; count++)
        {
          MetaDataCache.FieldTypeRow[] fieldTypeRows =
            (MetaDataCache.FieldTypeRow[])metaDataCache.FieldType.Select("EnumeratedTypeMemberParentID = " + enumeratedTypeRows[count].EnumeratedTypeMemberID);

          for (int subCount = 0; subCount < fieldTypeRows.Length; subCount++)
          {
            DeleteMetaDataFieldType(metaDataCache, fieldTypeRows[subCount].FieldTypeID);
          }
        }
      }
      metaDataCache.FieldType.RemoveFieldTypeRow(fieldTypeRow);
    }

    private void UpdateWeirCoefficients()
    {
      int csWeirStructureTypeId = (int)CsControlStructureEnum.CsWeirStructureType;

      HmIDCollection csIdCollection = DynamicDomainDataSet.SupportElementManager((int)SupportElementType.ControlStructureElementElementManager).ElementIDs();
      IEditField controlStructureListField = (IEditField)DynamicDomainDataSet.FieldManager.SupportElementField("ConduitControlStructureListField", (int)SupportElementType.ControlStructureElementElementManager);
      IField controlStructureListCountField = DynamicDomainDataSet.FieldManager.SupportElementField("ConduitControlStructureListCountField", (int)SupportElementType.ControlStructureElementElementManager);
      for (int csIdCounter = 0; csIdCounter < csIdCollection.Count; csIdCounter++)
      {
        int csId = csIdCollection[csIdCounter];
        int csCollectionCount = (int)controlStructureListCountField.GetValue(csId);
        if (csCollectionCount > 0)
        {
          ICollectionFieldListManager ssFieldListManager = controlStructureListField.GetValue(csId) as ICollectionFieldListManager;
          IField csControlStructureField = ssFieldListManager.Field("CsControlStructure");
          for (int csCount = 0; csCount < csCollectionCount; csCount++)
          {
            int controlStructureType = (int)csControlStructureField.GetValue(csCount);
            if (controlStructureType == csWeirStructureTypeId)
            {
              IField weirCoefficientField = ssFieldListManager.Field("CsWeirStructureType_CsWeirCoefficient");
              IEditField sideWeirCoefficientField = (IEditField)ssFieldListManager.Field("CsWeirStructureType_CsSideWeirCoefficient");
              sideWeirCoefficientField.SetValue(csCount, weirCoefficientField.GetValue(csCount));
            }
          }
          controlStructureListField.SetValue(csId, ssFieldListManager);
        }
      }
    }

    /// <summary>
    /// For catch basins and then manholes whose rim is set to follow the ground, copies the ground
    /// elevation into the rim elevation wherever the two differ; for example rim 100.2 with ground
    /// 100.5 becomes 100.5.
    /// </summary>
    private void UpdateRimElevationsToGroundElevations()
    {
      IDomainElementManager elementManager = DynamicDomainDataSet.CatchBasinElementManager;

      IField rimIsSetToGroundField = elementManager.
                DomainElementField("Physical_SetRimToGroundElevation",
                "Physical");
      FilterContextCollection filterContext = new FilterContextCollection();
      filterContext.Add(rimIsSetToGroundField, ComparisonOperator.EqualTo, true);

      HmIDCollection elementIds = (HmIDCollection)elementManager.SelectElementIDs(new SortContextCollection(), filterContext);

      try
      {
        IUnitizedField groundElevationField =
          (IUnitizedField)elementManager.DomainElementField("Physical_GroundElevation", "Physical");

        IUnitizedField rimElevationField =
          (IUnitizedField)elementManager.DomainElementField("Physical_RimElevation", "Physical");
        // The rim field is read in the ground field's working unit so the comparison and the
        // written value share one unit.
        rimElevationField.WorkingUnitIndex = groundElevationField.WorkingUnitIndex;
        IHmIDToDoubleDictionary storeGroundElevations = (IHmIDToDoubleDictionary)groundElevationField.GetValues(elementIds);
        IHmIDToDoubleDictionary storeRimElevations = (IHmIDToDoubleDictionary)rimElevationField.GetValues(elementIds);
        var enumerator = storeGroundElevations.GetEnumerator();
        while (enumerator.MoveNext())
        {
          double groundValue = enumerator.DoubleValue;
          double priorRimValue = storeRimElevations[enumerator.Int32Key];
          if (priorRimValue != groundValue)
          {
            (rimElevationField as IEditField).SetValue(enumerator.Int32Key, groundValue);
          }
        }
      }
      finally
      {
        elementIds.Dispose();
      }

      // The manhole pass repeats the catch basin pass with its own selection and filter.
      elementManager = DynamicDomainDataSet.ManholeElementManager;
      rimIsSetToGroundField = elementManager.
                DomainElementField("Physical_SetRimToGroundElevation",
                "Physical");
      filterContext = new FilterContextCollection();

      filterContext.Add(rimIsSetToGroundField, ComparisonOperator.EqualTo, true);

      elementIds = (HmIDCollection)elementManager.SelectElementIDs(new SortContextCollection(),
                                                     filterContext);

      try
      {
        IUnitizedField groundElevationField =
            (IUnitizedField)elementManager.DomainElementField("Physical_GroundElevation", "Physical");
        IUnitizedField rimElevationField =
          (IUnitizedField)elementManager.DomainElementField("Physical_RimElevation", "Physical");
        rimElevationField.WorkingUnitIndex = groundElevationField.WorkingUnitIndex;

        IHmIDToDoubleDictionary storeGroundElevations = (IHmIDToDoubleDictionary)groundElevationField.GetValues(elementIds);
        IHmIDToDoubleDictionary storeRimElevations = (IHmIDToDoubleDictionary)rimElevationField.GetValues(elementIds);

        var enumerator = storeGroundElevations.GetEnumerator();
        while (enumerator.MoveNext())
        {
          double groundValue = enumerator.DoubleValue;
          double priorRimValue = storeRimElevations[enumerator.Int32Key];
          if (priorRimValue != groundValue)
          {
            (rimElevationField as IEditField).SetValue(enumerator.Int32Key, groundValue);
          }
        }

      }
      finally
      {
        elementIds.Dispose();
      }
    }

    /// <summary>
    /// Renumbers stored Tc method values in every hydrologic alternative's catchment Tc lists:
    /// values 3 to 9 and 11 to 13 are mapped to enum members, and any other value, 10 included, is
    /// left as it is.
    /// </summary>
    protected void UpdateTcMethodTypeValues(IDomainDataSet domainDataSet)
    {
      IDomainElementManager domainElementCatchment = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
      if (domainElementCatchment.Count > 0)
      {
        IAlternativeManager alternativeManager = domainDataSet.AlternativeManager((int)AlternativeType.HydrologicAlternative);
        HmIDCollection alternativeIds = alternativeManager.ElementIDs();
        for (int alternativeCount = 0; alternativeCount < alternativeIds.Count; alternativeCount++)
        {

          ICrossElementFieldListManager TcDataList = domainElementCatchment.
        CrossElementFieldListManager("TcDataList", "Hydrologic",
                                     alternativeIds[alternativeCount], new SortContextCollection(),
        new FilterContextCollection());
          IField elementIdField = TcDataList.Field("ElementID");
          IEditField tcMethodTypeField = TcDataList.Field("TcMethodType") as IEditField;

          // The loop does not use a row count; it stops at the first row whose ElementID reads as
          // DBNull.Value.
          for (int count = 0; elementIdField.GetValue(count) != DBNull.Value; count++)
          {
            TcMethodTypeEnum newValue = 0;
            switch ((int)tcMethodTypeField.GetValue(count))
            {
              case 3:
                newValue = TcMethodTypeEnum.FAARunwayCoeffA;
                break;
              case 4:
                newValue = TcMethodTypeEnum.FAArrunwayCoeffB;
                break;
              case 5:
                newValue = TcMethodTypeEnum.SlopedAreaFAArunwayCoeffA;
                break;
              case 6:
                newValue = TcMethodTypeEnum.SlopedAreaFAArunwayCoeffB;
                break;
              case 7:
                newValue = TcMethodTypeEnum.Bransby;
                break;
              case 8:
                newValue = TcMethodTypeEnum.RedundantBransbyWilliams;
                break;
              case 9:
                newValue = TcMethodTypeEnum.FixedTimes;
                break;
              case 11:
                newValue = TcMethodTypeEnum.ShockleySOS;
                break;
              case 12:
                newValue = TcMethodTypeEnum.Kinematic;
                break;
              case 13:
                newValue = TcMethodTypeEnum.AcceptableHMSV3_1;
                break;
            }
            if (newValue != 0)
            {
              tcMethodTypeField.SetValue(count, (int)newValue);
            }
          }
        }


      }


    }


    /// <summary>
    /// Runs only when the catchment type has the ILSAX soil value field. In each hydrologic
    /// alternative it selects catchments using the ILSAX runoff method with a CN pervious cover
    /// definition, then writes 1 to the definition and 3.0 to the soil value, passing whether the
    /// record is local in that alternative.
    /// </summary>
    protected void UpdateILSAXSoilType(IDomainDataSet domainDataSet)
    {
      IDomainElementType catchmentType = domainDataSet.DomainDataSetType().DomainElementType("Catchment");
      if (catchmentType.FieldTypeExists("NormalType_ILSAXSoilValue"))
      {
        IAlternativeManager alternativeManager = domainDataSet.AlternativeManager("Hydrologic");
        HmIDCollection alternativeIds = alternativeManager.ElementIDs();
        IDomainElementManager elementManager = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

        IField runoffMethodTypeField = domainDataSet.FieldManager.AlternativeField("RunoffMethodType", "Hydrologic",
                "Catchment", 0);

        IField pervioudDefinitionField = domainDataSet.FieldManager.AlternativeField("ILSAXPerviousCoverDefinitionType", "Hydrologic",
                "Catchment", 0);

        IField ilsaxSoilValueField = domainDataSet.FieldManager.AlternativeField("NormalType_ILSAXSoilValue", "Hydrologic",
           "Catchment", 0);

        for (int alternativeCount = 0; alternativeCount < alternativeIds.Count; alternativeCount++)
        {
          IAlternative alternative = alternativeManager.Element(alternativeIds[alternativeCount]) as IAlternative;
          IAlternativeRecord elementRecord = alternative.AlternativeRecord((int)DomainElementType.CatchmentElementManager);

          FilterContextCollection filterContext = new FilterContextCollection();

          (runoffMethodTypeField as IAlternativeField).ActiveAlternativeID = alternativeIds[alternativeCount];
          (pervioudDefinitionField as IAlternativeField).ActiveAlternativeID = alternativeIds[alternativeCount];
          (ilsaxSoilValueField as IAlternativeField).ActiveAlternativeID = alternativeIds[alternativeCount];
          
          // The three fields are switched to this alternative before the filter is built, so the
          // selection reads this alternative's values.
          filterContext.Add(
              runoffMethodTypeField, ComparisonOperator.EqualTo, (int)RunoffMethodTypeEnum.ILSAX
              );

          filterContext.Add(
          pervioudDefinitionField, ComparisonOperator.EqualTo, (int)ILSAXPerviousCoverDefinitionTypeEnum.CN
          );

          HmIDCollection elementIds = null;
          HmIDCollection ilsaxIds = null;
          try
          {

            elementIds = (HmIDCollection)elementManager.SelectElementIDs(new SortContextCollection(),
                                                          filterContext);
            // The ids are copied before the selection is disposed, so the copy stays usable in the
            // loop below.
            ilsaxIds = new HmIDCollection(elementIds);
          }
          finally
          {
            DisposeLibrary.SafeDispose(ref elementIds);
          }

          for (int i = 0; i < ilsaxIds.Count; i++)
          {
            bool value = elementRecord.IsLocal(ilsaxIds[i]);
            (pervioudDefinitionField as IEditDomainElementField).SetValue(ilsaxIds[i], value, 1);
            (ilsaxSoilValueField as IEditDomainElementField).SetValue(ilsaxIds[i], value, 3d);
          }

        }
      }
    }

    /// <summary>
    /// Null until StoreOldInflowCollection runs; the read step returns early when it is null.
    /// </summary>
    protected IStorageFile InflowListStorageFile
    {
      get
      {
        return m_storageFileInflowList;
      }
    }

    protected IList StoredElementIDs
    {
      get
      {
        // Created on first use and then shared by the store and read steps.
        if (m_idsStored == null)
        {
          m_idsStored = new ArrayList();
        }
        return m_idsStored;
      }
    }
    protected PumpToStandardPumpUpdate PumpUpdate
    {
      get { return _PumpUpdate; }
      set { _PumpUpdate = value; }
    }

    /// <summary>
    /// Null when no pump update is set; otherwise the pump update's own map, which
    /// GetNewElementIdForOldElementId and ElementIdsWereChanged read.
    /// </summary>
    public Dictionary<int, int> NanjingOldPumpIDToNewPumpID
    {
      get
      {
        if (_PumpUpdate == null)
        {
          return null;
        }
        return _PumpUpdate.OldPumpIDToNewPumpIDMap;
      }
    }

    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public List<IUserNotification> NotificationsGeneratedDuringOpen
    {
      get
      {
        return _NotificationsGeneratedDuringOpen;
      }
    }
    #endregion

    #region Pre Nanjing Data set
    /// <summary>
    /// Only SQLite connections are inspected. A second source opens the same file with schema
    /// update off, so the data set type name and its pre-update version can be read before the real
    /// open changes them. The product hooks then decide on the time warning and the temp copy, and
    /// the external updater may run in between.
    /// </summary>
    protected void InitializePreNanjingDataSet()
    {
      if ((ConnectionType)GetConnectionProperty(ConnectionProperty.ConnectionType) != ConnectionType.Sqlite)
        return;

      string filename = (string)GetConnectionProperty(ConnectionProperty.FileName);
      string originalFileName = Path.GetFileName(filename);

      Version preUpdatedSchemaVersion = new Version();

      bool shouldPerformNanjingSchemaUpdate = false;
      bool userFileVersionObtained = false;
      string dataSetTypeName = null;

      // The using block disposes the reading source before the external updater or the copy
      // touches the file.
      using (GenericDataSource genericDataSource = new GenericDataSource())
      {
        genericDataSource.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
        genericDataSource.SetConnectionProperty(ConnectionProperty.EnableSchemaUpdate, false);
        genericDataSource.SetConnectionProperty(ConnectionProperty.FileName, filename);
        genericDataSource.SetConnectionProperty(ConnectionProperty.ReadOnlyFlag, false);
        genericDataSource.SetConnectionProperty(ConnectionProperty.EnableSchemaUpdate, false);
        
        genericDataSource.Open();

        // A new store holds no data set type yet (the product's is added after the open), so
        // there is nothing to update.
        if (genericDataSource.SupportedDataSetTypes().Count == 0)
          return;

        dataSetTypeName = genericDataSource.ExpectedDomainDataSetTypeName;
        userFileVersionObtained = true;

        IDomainDataSetType preUpdateDomainDataSetType = genericDataSource.DomainDataSetType(dataSetTypeName);
        // Returns from the whole method, so neither the external updater nor the copy runs for a
        // store without this data set type.
        if (preUpdateDomainDataSetType == null)
          return;

        preUpdatedSchemaVersion = preUpdateDomainDataSetType.GetSchemaVersion();

        // A Cancel answer throws CancelledDatabaseOpenException before any copy exists, so nothing
        // is left to clean up.
        if (ShouldShowTimeConsumingMessage(dataSetTypeName, preUpdatedSchemaVersion))
        {
          ShowTimeConsumingMessage();
        }

        shouldPerformNanjingSchemaUpdate = WillPerformNanjingSchemaUpdate(dataSetTypeName, preUpdatedSchemaVersion);
      }


      // Runs whenever a version was read, even if no copy follows, and before the copy, so the
      // copy holds the file as the external updater left it.
      if (userFileVersionObtained)
      {
        PerformExternalSchemaUpdateIfNeeded(filename, preUpdatedSchemaVersion, dataSetTypeName);
      }

      if (shouldPerformNanjingSchemaUpdate)
      {
        // The temp name is the file's name plus ".old.tmp" in the user's temp folder; copying with
        // overwrite replaces a copy left by an earlier open.
        string tempPreNanjingUpdateFileName = originalFileName + ".old.tmp";
        string tempPreNanjingUpdateFilePath = Path.Combine(Path.GetTempPath(), tempPreNanjingUpdateFileName);

        _NanjingDomainFacade = new DomainFacade();
        File.Copy(filename, tempPreNanjingUpdateFilePath, true);

        // The facade keeps the copy open until CleanUpPreNanjingDataSet, so update steps can read
        // old values through PreNanjingDataSet.
        _NanjingDomainFacade.OpenDataSet(tempPreNanjingUpdateFilePath);
      }

    }

    protected virtual bool ShouldShowTimeConsumingMessage(string dataSetTypeName, Version preUpdatedSchemaVersion)
    {
      // The default shows no warning; derived products override it for versions whose update takes
      // long.
      return false;
    }

    protected void ShowTimeConsumingMessage()
    {
      // Without a message handler no question is asked and the open goes ahead.
      if (MessageQuestionHandler != null)
      {
        var result = MessageQuestionHandler.ShowQuestion(TextManager.Current["TimeConsumingSchemaUpdateMessage"], TextManager.Current["TimeConsumingSchemaUpdateCaption"], false);
        if (result == MessageHandlerResult.Cancel)
        {
          throw new CancelledDatabaseOpenException();
        }
      }
    }

    protected IDomainDataSet PreNanjingDataSet
    {
      get
      {
        // Null when no temp copy was opened, which is the case for non-SQLite stores and files the
        // product did not ask to copy.
        if (_NanjingDomainFacade == null)
          return null;
        return _NanjingDomainFacade.DataSet;
      }
    }

    protected void CleanUpPreNanjingDataSet()
    {
      // Does nothing when no copy was opened; Open calls it when the base open fails, and Close
      // calls it after the base close.
      if (_NanjingDomainFacade != null)
        _NanjingDomainFacade.CloseAndClear();
    }
    #endregion
  }
}
