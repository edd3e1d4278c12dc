/*
 * Opens and migrates water-network model files. It builds a Jet or SQLite connection from the
 * connection properties and creates the domain data set manager. It upgrades an older schema in
 * three phases: rename, move or drop field types and capture old values into WaterAlternator
 * objects and lists, then call the base update, then write the captured values into the new
 * layout. The m_boolShouldUpdateFlushing flag is set during the upgrade and read later in
 * OnSchemaVersionVerified, which converts the flushing data once the data set is usable. On
 * dispose it closes the EpaNetEngine result connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Water.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Domain.DataObjects.Water.Dao;
using Syrofen.Domain.DataObjects.Water.Sqlite;

namespace Syrofen.Domain.ModelingObjects.Water
{
  /// <summary>
  /// Adds water-specific schema upgrades, flushing data conversion and connection selection to
  /// GenericDataSource. Most upgrade steps work on the first data set of the data set type being
  /// updated.
  /// </summary>
  public class IdahoDataSource : GenericDataSource, IWaterDataSource
  {
    #region Private Fields

    private SchemaVersion m_initialSchemaVersion = new SchemaVersion(99, 99, 99, 99);
    /// <summary>
    /// Set during an upgrade from below 1.0.176.90. OnSchemaVersionVerified reads it, runs the
    /// flushing conversion once and clears it, so a later verification does not convert the data a
    /// second time.
    /// </summary>
    private bool m_boolShouldUpdateFlushing = false;
    #endregion Private Fields

    #region Constructors

    /// <summary>
    /// Without a units manager, a NullPresentationUnitsManager is passed on, so
    /// PresentationUnitsManager is never null from this path.
    /// </summary>
    public IdahoDataSource()
      : this(new NullPresentationUnitsManager())
    {
    }

    public IdahoDataSource(IPresentationUnitsManager presentationUnitsManager)
    {
      // Kept for NewDomainDataSetManager, which passes it to each IdahoDomainDataSetManager it
      // creates.
      PresentationUnitsManager = presentationUnitsManager;
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    /// The base class compares data sets against this type name.
    /// </summary>
    public override string ExpectedDomainDataSetTypeName
    {
      get { return "IdahoDataSet"; }
    }

    /// <summary>
    /// Casts the initialized data set. The cast throws if the initialized data set is some other
    /// type.
    /// </summary>
    public IdahoDomainDataSet IdahoDomainDataSet
    {
      get { return (IdahoDomainDataSet)InitializedDataSet; }
    }

    /// <summary>
    /// Only meaningful after UpdateDataSetTypeSchemaImpl has stored the pre-upgrade version.
    /// </summary>
    public SchemaVersion SchemaVersionBeforeUpdate
    {
      get { return m_initialSchemaVersion; }
    }

    /// <summary>
    /// Set once by the constructor.
    /// </summary>
    public IPresentationUnitsManager PresentationUnitsManager { get; private set; }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Recomputes cached minor losses for pipe and base valve elements in the active data set type.
    /// The compact-operation handler also calls this.
    /// </summary>
    public void UpdateAllCachedMinorlosses()
    {
      string[] domainElementNames = new string[] { "IdahoPipe", "BaseValve" };
      MinorLossUpdateLibrary.UpdateAllCachedMinorlosses(DomainDataSetManager, this.ActiveDataSetTypeID, domainElementNames);
    }

    
    /// <summary>
    /// Verifies the data set against the EpaNetEngine numerical engine.
    /// </summary>
    public void VerifyInitializedDataSet(IdahoDomainDataSet dataSet)
    {
      VerifyInitializedDataSet(dataSet, "EpaNetEngine");
    }

    /// <summary>
    /// On an explicit dispose of an open source, outside unit-test runs, closes the EpaNetEngine
    /// result data connection before the base class tears down the source.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && !Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning() && this.IsOpen())
      {
        // Takes data set ID 1 as the one that owns the engine.
        IDomainDataSet dataSet = DomainDataSetManager.DomainDataSet(1);
        INumericalEngine numericalEngine = null;
        // Any failure in getting the engine or closing its connection is caught and traced at
        // release level, so dispose still goes on to base.Dispose.
        try
        {
          numericalEngine = dataSet.NumericalEngine("EpaNetEngine");
          IConnection resultDataConnection = numericalEngine.ResultDataConnection as IConnection;
          resultDataConnection.CloseConnection();
        }
        catch
        {
          TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Dispose", "Attempted to retrieve the EpaNetEngine but failed.  Required to close any potential SCADA connections.");
        }
      }

      // Runs for every call, including those that skipped the engine cleanup.
      base.Dispose(disposing);
    }

    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    /// Picks the connection class from the ConnectionType property. Jet and SQLite get dedicated
    /// connections, and any other type falls back to the base connection.
    /// </summary>
    protected override IDataConnection NewDataConnection()
    {
      ConnectionType connectionType = (ConnectionType)GetConnectionProperty(ConnectionProperty.ConnectionType);

      switch (connectionType)
      {
        // The Jet connection takes the full set of properties, including the database and
        // workspace credentials and the EnableSchemaUpdate flag.
        case ConnectionType.Jet4pt0:
          DaoIdahoDataConnection daoConnection = new DaoIdahoDataConnection()
          {
            FileName = (string)GetConnectionProperty(ConnectionProperty.FileName),
            EnableCoreSchemaUpdate = (bool)GetConnectionProperty(ConnectionProperty.EnableCoreSchemaUpdate),
            EnableSchemaUpdate = (bool)GetConnectionProperty(ConnectionProperty.EnableSchemaUpdate),
            ShouldUpdateCounters = (bool)GetConnectionProperty(ConnectionProperty.ShouldUpdateCounters),
            DatabasePassword = (string)GetConnectionProperty(ConnectionProperty.DatabasePassword),
            DaoWorkspaceUserName = (string)GetConnectionProperty(ConnectionProperty.JetWorkspaceUserName),
            DaoWorkspacePassword = (string)GetConnectionProperty(ConnectionProperty.JetWorkspacePassword)
          };
          // Subscribing here lets a finished compact operation trigger a refresh of cached minor
          // losses.
          daoConnection.UpdateCachesCompleted += UpdateCachesCompletedEventHandler;
          return daoConnection;
        case ConnectionType.Sqlite:
          // SQLite reads only the file name, the core schema update flag and the counter flag.
          SqliteIdahoDataConnection sqliteConnection = new SqliteIdahoDataConnection()
          {
            FileName = (string)GetConnectionProperty(ConnectionProperty.FileName),
            EnableCoreSchemaUpdate = (bool)GetConnectionProperty(ConnectionProperty.EnableCoreSchemaUpdate),
            ShouldUpdateCounters = (bool)GetConnectionProperty(ConnectionProperty.ShouldUpdateCounters)
          };
          // Same handler as the Jet case, so both connection types refresh minor losses after
          // caching operations.
          sqliteConnection.UpdateCachesCompleted += UpdateCachesCompletedEventHandler;
          return sqliteConnection;
        default:
          return base.NewDataConnection();
      }
    }

    protected override void UpdateDataSetTypeSchemaImpl(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema)
    {
      // Recorded first, so SchemaVersionBeforeUpdate reports the version the file had before any
      // step ran.
      m_initialSchemaVersion = currentSchema;

      // Each list carries data from a pre-base step to its post-base partner. List 1 pairs with
      // the build-63 step, list 2 with build 151, list 3 with build 168. domainDataOperationList1
      // holds calculation option IDs for build 163.
      ArrayList operationList1 = new ArrayList();
      ArrayList operationList2 = new ArrayList();
      ArrayList operationList3 = new ArrayList();
      ArrayList domainDataOperationList1 = new ArrayList();
      // Holds pairs of calculation option ID and the old compatible-results flag, read before the
      // base update and applied after it.
      List<KeyValuePair<int, bool>> useEpaNetCompatibleResults = new List<KeyValuePair<int, bool>>();

      // The Major==1 and Minor==0 tests in these guards mean a file with any other major or minor
      // version skips every step tested this way.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 27)
      {
        // Perform a schema update here.  Changed PumpPowerType / LoopMeterType / Flow enumeration in calc options.
        UpdateCalcOptionsBuild27Refactoring(domainDataSetType);
      }

      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build <= 27 && currentSchema.Revision < 3)
      {
        RenamePDDPowerFunctionTypePressureFlowCurveBuild27_3(domainDataSetType);
      }

      // Captures variable-speed pump data for standard pumps. The alternators read values now, and
      // after the base update the matching block calls SetData on them.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build <= 63)
      {
        IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
        HmIDCollection list = domainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager).ElementIDs();

        // Update the VariableSpeedPumpPowerFunctionCollection to be VariableSpeedPumpOperationCollection
        WaterAlternator alternator1 = new WaterAlternator(domainDataSet, 21, 21);

        alternator1.AddFieldMap("InitialSettings_RelativeSpeedFactor", "InitialSettings_RelativeSpeedFactor");
        alternator1.AddFieldMap("PumpStatus", "PumpStatus");

        // Reads the mapped field values for every standard pump ID before the schema changes.
        alternator1.GetData(68, list);

        // move the VariableSpeedPumpPropertyCollection
        WaterAlternator alternator2 = new WaterAlternator(domainDataSet, 28, 28);
        alternator2.AddFieldMap("EnergyCost_InlcudeInEnergyCalculation", "EnergyCost_InlcudeInEnergyCalculation");
        alternator2.AddFieldMap("EnergyCost_EnergyPricingID", "EnergyCost_EnergyPricingID");

        alternator2.GetData(68, list);

        // alternator2 is added first, so the post-base loop writes its data before alternator1's.
        operationList1.Add(alternator2);
        operationList1.Add(alternator1);
      }

      // Only when the CapitalCost sub data set type exists. The cast requires the connection to be
      // the Jet (Dao) one.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 119)
      {
        if (SubDomainDataSetTypeExists(this.ActiveDataSetTypeID, "CapitalCost"))
        {
          ((DaoIdahoDataConnection)this.DataConnection).UpdateCapitalCostSubSchemaVersionBuild117();
        }
      }

      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 119)
      {
        if (SubDomainDataSetTypeExists(this.ActiveDataSetTypeID, "WaterSafe"))
        {
          ((DaoIdahoDataConnection)this.DataConnection).UpdateWaterSafeSubSchemaVersionBuild117();
        }
      }

      // Renames the LoadingUnitCount collection column to NumberOfLoadingUnits. Each existence
      // check lets the step run on files that lack the field or collection column.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 141)
      {
        IAlternativeType alternativeType = domainDataSetType.AlternativeType((int)AlternativeType.DemandAlternative);

        if (alternativeType.FieldTypeExists("UnitDemandLoadCollection"))
        {
          IFieldType fieldType = alternativeType.FieldType("UnitDemandLoadCollection");

          if (fieldType.CollectionFieldTypeExists("UnitDemandLoadCollection_LoadingUnitCount"))
          {
            IFieldType collectionFieldType = fieldType.CollectionFieldType("UnitDemandLoadCollection_LoadingUnitCount");

            (collectionFieldType as IElementTypeUpdatable).SetName("UnitDemandLoadCollection_NumberOfLoadingUnits");
          }
        }
      }

      // Captures nine tank fields, then deletes five of them from the Physical alternative type.
      // The values are read before the deletion so they survive in the alternator until the
      // post-base block writes them back.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 151)
      {
        IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
        HmIDCollection list = domainDataSet.DomainElementManager((int)DomainElementType.IdahoTankElementManager).ElementIDs();

        WaterAlternator alternator = new WaterAlternator(domainDataSet, 4, 4);
        alternator.AddFieldMap("Physical_TankBaseElevation", "Physical_TankBaseElevation");
        alternator.AddFieldMap("Physical_TankMaximumElevation", "Physical_TankMaximumElevation");
        alternator.AddFieldMap("Physical_TankMaximumLevel", "Physical_TankMaximumLevel");
        alternator.AddFieldMap("OperatingRangeType", "OperatingRangeType");
        alternator.AddFieldMap("TankSection", "TankSection");
        alternator.AddFieldMap("CircularTankSectionType_TankDiameter", "CircularTankSectionType_TankDiameter");
        alternator.AddFieldMap("NonCircularTankSectionType_TankAverageArea", "NonCircularTankSectionType_TankAverageArea");
        alternator.AddFieldMap("VariableAreaTankSectionType_TotalActiveVolume", "VariableAreaTankSectionType_TotalActiveVolume");
        alternator.AddFieldMap("DepthRatioVolumeRatioCurve", "DepthRatioVolumeRatioCurve");

        // GetData must come before the RemoveAlternativeField calls below, or the removed fields'
        // values would be lost.
        alternator.GetData(52, list);
        operationList2.Add(alternator);

        // Each removal is guarded, so a file that already lacks one of these fields skips only
        // that removal.
        IAlternativeType physicalAlternativeType = domainDataSet.DomainDataSetType().AlternativeType("Physical");

        if (physicalAlternativeType.FieldTypeExists("Physical_TankBaseElevation"))
          RemoveAlternativeField(AlternativeType.PhysicalAlternative, "Physical_TankBaseElevation", domainDataSetType);

        if (physicalAlternativeType.FieldTypeExists("Physical_TankMaximumElevation"))
          RemoveAlternativeField(AlternativeType.PhysicalAlternative, "Physical_TankMaximumElevation", domainDataSetType);

        if (physicalAlternativeType.FieldTypeExists("Physical_TankMaximumLevel"))
          RemoveAlternativeField(AlternativeType.PhysicalAlternative, "Physical_TankMaximumLevel", domainDataSetType);

        if (physicalAlternativeType.FieldTypeExists("OperatingRangeType"))
          RemoveAlternativeField(AlternativeType.PhysicalAlternative, "OperatingRangeType", domainDataSetType);

        if (physicalAlternativeType.FieldTypeExists("TankSection"))
          RemoveAlternativeField(AlternativeType.PhysicalAlternative, "TankSection", domainDataSetType);
      }

      // Records which calculation options have EpsType_OverrideReportingTimeStep set to true.
      // After the base update those IDs get OverrideReportingTimeStep set to 1.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 163)
      {
        IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
        HmIDCollection list = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").ElementIDs();

        IField field = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").ModelingElementField("EpsType_OverrideReportingTimeStep");

        // Only IDs whose flag is true are kept. A false value adds nothing and is left to whatever
        // the base update produces.
        for (int i = 0; i < list.Count; i++)
        {
          int curCalculationOptionsID = list[i];

          if ((bool)field.GetValue(curCalculationOptionsID))
          {
            domainDataOperationList1.Add(curCalculationOptionsID);
          }
        }
      }

      // Two independent fixes for files below build 166: a check on logical control references,
      // then moving valve fields from the Hammer to the Physical alternative type.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 166)
      {
        if (domainDataSetType.SupportElementTypeExists(59))
        {
          ISupportElementType logicalControlSupportElementType = domainDataSetType.SupportElementType((int)SupportElementType.IdahoLogicalControlSetElementManager);

          if (logicalControlSupportElementType.FieldTypeExists("LogicalControlCollection"))
          {
            IFieldType logicalControlCollectionFieldType = logicalControlSupportElementType.FieldType("LogicalControlCollection");

            if (logicalControlCollectionFieldType.CollectionFieldTypeExists("LogicalControlCollection_IdahoLogicalControlID"))
            {
              IFieldType idahoLogicalControlIDFieldType = logicalControlCollectionFieldType.CollectionFieldType("LogicalControlCollection_IdahoLogicalControlID");

              // The Jet-side check for deleted referenced control IDs runs only when the control
              // ID column has no reference element type.
              if (idahoLogicalControlIDFieldType.GetReferenceElementType() == null)
              {
                ((DaoIdahoDataConnection)this.DataConnection).CheckForDeletedReferencedControlIDs();
              }
            }
          }
        }

        // Moves Hammer_ValveCharacteristics and ValveType together, and only when both exist.
        // Afterwards Hammer_ValveCharacteristics is renamed Physical_ValveCharacteristics in its
        // new home.
        if (domainDataSetType.AlternativeTypeExists((int)AlternativeType.HammerAlternative))
        {
          IAlternativeType baseValveAlternativeType = domainDataSetType.AlternativeType((int)AlternativeType.HammerAlternative);
          if (baseValveAlternativeType.FieldTypeExists("Hammer_ValveCharacteristics") && baseValveAlternativeType.FieldTypeExists("ValveType"))
          {
            FieldTypeCollection fieldTypesToMove = new FieldTypeCollection();
            fieldTypesToMove.Add(baseValveAlternativeType.FieldType("Hammer_ValveCharacteristics"));
            fieldTypesToMove.Add(baseValveAlternativeType.FieldType("ValveType"));

            IAlternativeType physicalAlternativeType = domainDataSetType.AlternativeType((int)AlternativeType.PhysicalAlternative);

            ((IDomainDataSetTypeRefactoring)domainDataSetType).MoveFieldTypesBetweenAlternativeTypes(fieldTypesToMove, physicalAlternativeType);

            // The field type is looked up on the Physical type, because after the move it belongs
            // there.
            IFieldType fieldType = physicalAlternativeType.FieldType("Hammer_ValveCharacteristics");
            (fieldType as IElementTypeUpdatable).SetName("Physical_ValveCharacteristics");
          }
        }
      }

      // Same capture-then-remove pattern as the tank step, for
      // FixedHeadType_MaximumRelativeSpeedFactor on standard pumps. The values are written back
      // after the base update.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 168)
      {
        IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
        HmIDCollection list = domainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager).ElementIDs();

        WaterAlternator alternator = new WaterAlternator(domainDataSet, 4, 4);
        alternator.AddFieldMap("FixedHeadType_MaximumRelativeSpeedFactor", "FixedHeadType_MaximumRelativeSpeedFactor");

        operationList3.Add(alternator);

        // The alternator is already in operationList3 but reads its data here, before the field is
        // removed.
        alternator.GetData(68, list);

        IAlternativeType physicalAlternativeType = domainDataSet.DomainDataSetType().AlternativeType("Physical");

        if (physicalAlternativeType.FieldTypeExists("FixedHeadType_MaximumRelativeSpeedFactor"))
          RemoveAlternativeField(AlternativeType.PhysicalAlternative, "FixedHeadType_MaximumRelativeSpeedFactor", domainDataSetType);
      }

      SchemaVersion altUTName = new SchemaVersion(1, 0, 171, 0);
      if (currentSchema.CompareTo(altUTName) < 0)
      {
        // If the old flag field is missing, no pairs are recorded and the later write loop does
        // nothing. The Jet tank record check below still runs.
        if (domainDataSetType.NumericalEngineType("EpaNetEngine").CalculationOptionsFieldTypeExists("EpaNetEngine_EnableEpaNetCompatibleResults"))
        {
          IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
          HmIDCollection calcOptionsIDs = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").ElementIDs();

          IField field1 = domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").ModelingElementField("EpaNetEngine_EnableEpaNetCompatibleResults");

          for (int i = 0; i < calcOptionsIDs.Count; i++)
          {
            int curCalculationOptionsID = calcOptionsIDs[i];
            //boolean value: true = use EpaNetCompatible Results; false = do not.
            useEpaNetCompatibleResults.Add(new KeyValuePair<int, bool>(curCalculationOptionsID, (bool)field1.GetValue(curCalculationOptionsID)));
          }
        }

        ((DaoIdahoDataConnection)this.DataConnection).CheckIdahoTank_Physical_DataRecords();
      }

      SchemaVersion earliestSchemaVersionForFlushingAreaOfInterest = new SchemaVersion(major: 1, minor: 0, build: 176, revision: 75);

      IDictionary<int, int> alternativeIDToSelectionSetIDMap = null;
      // The map is read before the base update, while the old PipeSet field can still be read. It
      // is converted after the base update, when the area-of-interest collection is in place.
      if (currentSchema < earliestSchemaVersionForFlushingAreaOfInterest)
      {
        alternativeIDToSelectionSetIDMap = this.GetAlternativeToPipeSetMap(domainDataSetType);
        // The tank compartment table check applies only to Jet connections. SQLite files skip it.
        if (this.DataConnection is DaoIdahoDataConnection daoConnection)
        {
          daoConnection.CheckConventionalTankTwoCompartmentTableExists();
        }

        CheckDomainElementPrototypesIsActive(domainDataSetType);
      }

      // Base upgrade of the standard schema. Everything below depends on the new layout it
      // creates.
      base.UpdateDataSetTypeSchemaImpl(domainDataSetType, currentSchema, expectedSchema);

      // Writes the captured pump data for each alternator in operationList1, using 59 as the
      // target type with the same pump ID list as source and target.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build <= 63)
      {
        IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
        HmIDCollection list = domainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager).ElementIDs();

        for (int i = 0; i < operationList1.Count; i++)
        {
          WaterAlternator curAlternator = (WaterAlternator)operationList1[i];
          curAlternator.SetData(list, 59, list);
        }
      }

      // For every data set of this type, an HmRoundToNearest value of exactly 1 is reset to 0. Any
      // other value is left unchanged.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build <= 64 && currentSchema.Revision < 8)
      {
        foreach (IDomainDataSet curDataSet in DomainDataSetManager.DomainDataSets(domainDataSetType.Id))
        {
          IEditField field1 = (IEditField)curDataSet.FieldManager.DomainDataSetField("IdahoDataSet_HmRoundToNearest");

          if ((double)field1.GetValue(curDataSet.Id) == 1)
          {
            field1.SetValue(curDataSet.Id, 0D);
          }
        }
      }

      // Runs the minor-loss flag upgrade for element types 69 and 58 in every data set.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build <= 115)
      {
        foreach (IDomainDataSet curDataSet in DomainDataSetManager.DomainDataSets(domainDataSetType.Id))
        {
          Schema115Upgrade(curDataSet, 69);//Pipe
          Schema115Upgrade(curDataSet, 58);//Valve
        }
      }

      // Runs the tank area/diameter sync in every data set.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build <= 116)
      {
        foreach (IDomainDataSet curDataSet in DomainDataSetManager.DomainDataSets(domainDataSetType.Id))
        {
          Schema116Upgrade(curDataSet);
        }
      }

      // Restores the nine tank fields captured before the base update into the upgraded tank
      // layout.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 151)
      {
        IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
        HmIDCollection list = domainDataSet.DomainElementManager((int)DomainElementType.IdahoTankElementManager).ElementIDs();

        for (int i = 0; i < operationList2.Count; i++)
        {
          WaterAlternator curAlternator = (WaterAlternator)operationList2[i];
          curAlternator.SetData(list, 52 /*TankCollectionPrototype*/, list);
        }
      }

      // Every calculation option recorded before the base update gets OverrideReportingTimeStep
      // set to 1. An empty list changes nothing.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 163)
      {
        IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
        IEditField field = (IEditField)domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").ModelingElementField("OverrideReportingTimeStep");

        for (int i = 0; i < domainDataOperationList1.Count; i++)
        {
          field.SetValue((int)domainDataOperationList1[i], 1);
        }
      }

      // Fills in empty alternative labels for every alternative type. A base alternative (ParentID
      // 0) gets the text for "base" + lowercase type name + "alternative". For a type named
      // Physical the key is "basephysicalalternative". A child alternative gets an untitled label
      // built from the type's own text and the manager's existing labels.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 148)
      {
        AlternativeTypeCollection alternativeTypes = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0].DomainDataSetType().AlternativeTypes();

        for (int i = 0; i < alternativeTypes.Count; i++)
        {
          int curAlternativeTypeID = alternativeTypes[i].Id;
          IAlternativeManager curAlternativeManager = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0].AlternativeManager(curAlternativeTypeID);

          IEditField labelField = (IEditField)curAlternativeManager.ModelingElementField("Label");
          IHmIDToObjectDictionary alternativeIDToLabelDictionary = (IHmIDToObjectDictionary)labelField.GetValues();
          IHmIDToObjectDictionaryEnumerator alternativeIDToLabelDictionaryEnumerator = alternativeIDToLabelDictionary.GetEnumerator();

          HmIDCollection alternativesToUpdateIDs = new HmIDCollection(alternativeIDToLabelDictionary.Count);

          // IDs are gathered first and written in a second loop, so no label changes while the
          // label dictionary is being enumerated.
          while (alternativeIDToLabelDictionaryEnumerator.MoveNext())
          {
            if ((string)alternativeIDToLabelDictionaryEnumerator.Value == string.Empty || ((string)alternativeIDToLabelDictionaryEnumerator.Value).Length == 0)
            {
              alternativesToUpdateIDs.Add(alternativeIDToLabelDictionaryEnumerator.Int32Key);
            }
          }

          for (int j = 0; j < alternativesToUpdateIDs.Count; j++)
          {
            IAlternative curAlternative = (IAlternative)curAlternativeManager.Element(alternativesToUpdateIDs[j]);

            // A ParentID of 0 marks an alternative with no parent.
            if (curAlternative.ParentID == 0)
            {
              labelField.SetValue(alternativesToUpdateIDs[j], TextManager.Current["base" + alternativeTypes[i].Name.ToLower(CultureInfo.InvariantCulture) + "alternative"]);
            }
            else
            {
              labelField.SetValue(alternativesToUpdateIDs[j], UntitledNameLibrary.NewElementLabel(TextManager.Current[alternativeTypes[i].Name.ToLower(CultureInfo.InvariantCulture) + "alternative"], curAlternativeManager));
            }
          }
        }
      }

      SchemaVersion copyHammerFieldValuesInUtilitySchemaVersion = new SchemaVersion(1, 0, 147, 0);
      if (currentSchema.CompareTo(copyHammerFieldValuesInUtilitySchemaVersion) <= 0)
      {
        foreach (IDomainDataSet curDataSet in DomainDataSetManager.DomainDataSets(domainDataSetType.Id))
        {
          // Move UDX field values from hammer UDX to Idaho UDX
          CopyHammerUDXFieldValues(curDataSet);
        }
      }

      SchemaVersion pumpValveTypeChange = new SchemaVersion(1, 0, 166, 6);
      if (currentSchema.CompareTo(pumpValveTypeChange) < 0)
      {
        IDomainDataSet dataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];

        UpdatePumpValveTypes(dataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager));
        UpdatePumpValveTypes(dataSet.DomainElementManager((int)DomainElementType.VariableSpeedPumpBatteryElementManager));
      }

      // Sets the external riser diameter of each AdvancedTank element from its Physical tank
      // section.
      SchemaVersion calibrateValveRefactor = new SchemaVersion(1, 0, 167, 2);
      if (currentSchema.CompareTo(calibrateValveRefactor) < 0)
      {
        //copy which (TankSection) standard Physical fields to the Hammer version.
        IDomainDataSet dataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
        IDomainElementManager manager = dataSet.DomainElementManager(308/*AdvancedTank*/);
        HmIDCollection ids = manager.ElementIDs();
        IField sectionField = manager.DomainElementField("TankSection", "Physical");
        IField areaField = manager.DomainElementField("NonCircularTankSectionType_TankAverageArea", "Physical");
        IField diameterField = manager.DomainElementField("CircularTankSectionType_TankDiameter", "Physical");
        IEditField extRiserField = (IEditField)manager.DomainElementField("DifferentialType_DiameterExternalRiser", "Hammer");

        for (int i = 0; i < ids.Count; ++i)
        {
          double extRiserDiameter = 0;

          // Circular tanks copy their diameter. Non-circular tanks use the diameter of a circle
          // with the same area. Variable-area and any other section keep 0.
          switch ((TankSectionEnum)sectionField.GetValue(ids[i]))
          {
            case TankSectionEnum.CircularTankSectionType:
              extRiserDiameter = (double)diameterField.GetValue(ids[i]);
              break;
            case TankSectionEnum.NonCircularTankSectionType:
              // Inverts A = πd²/4. An average area of 3.1416 gives sqrt(4 × 3.1416 / π) = 2.0.
              extRiserDiameter = System.Math.Pow((4 * (double)areaField.GetValue(ids[i]) / System.Math.PI), 0.5);
              break;
            case TankSectionEnum.VariableAreaTankSectionType:
            default:
              break;
              
          }

          // Every tank is written, so variable-area tanks get a riser diameter of 0.
          extRiserField.SetValue(ids[i], extRiserDiameter);
        }
      }

      // Writes the captured FixedHeadType_MaximumRelativeSpeedFactor values back to the same
      // standard pump IDs in the upgraded schema.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build < 168)
      {
        IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
        HmIDCollection pumpIDs = domainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager).ElementIDs();

        for (int i = 0; i < operationList3.Count; i++)
        {
          WaterAlternator curAlternator = (WaterAlternator)operationList3[i];
          curAlternator.SetData(pumpIDs, 68, pumpIDs);
        }
      }

      SchemaVersion tankSection = new SchemaVersion(1, 0, 170, 0);

      if (currentSchema.CompareTo(tankSection) < 0)
      {
        IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
        WaterFieldDataChanger.ModifyDomainElementInt32FieldValue(domainDataSet, 310, 21, "ValveSetting", 1, 0);
      }

      // Only calculation options recorded before the base update are touched.
      if (currentSchema.CompareTo(altUTName) < 0)
      {
        IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
        IEditField field1 = (IEditField)domainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").ModelingElementField("EngineCompatibility");

        for (int i = 0; i < useEpaNetCompatibleResults.Count; i++)
        {
          //boolean value: true = use EpaNetCompatible Results; false = do not.
          KeyValuePair<int, bool> kvp = useEpaNetCompatibleResults[i];
          //set engine compatibility to EpaNet if the value was true
          if (!kvp.Value)
          {
            // A false flag writes 1 and a true flag writes 3. For example, an option that had
            // compatible results enabled gets EngineCompatibility 3.
            field1.SetValue(kvp.Key, 1);
          }
          else
          {
            field1.SetValue(kvp.Key, 3);
          }
        }
      }

      // Changes the storage unit of custom score-formatted fields, for builds up to 175 with
      // revision below 44.
      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build <= 175 && currentSchema.Revision < 44)
      {
        UpdateScoreFormatterStorageUnit(domainDataSetType);
      }

      if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build <= 176 && currentSchema.Revision < 60)
      {
        UpdateFlushingOrderIndex(this.DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0]);
      }
      else if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build <= 176 && currentSchema.Revision < 71 && currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build <= 176 && currentSchema.Revision > 60)
      {
        UpdateFlushingOrderIndex(this.DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0], 0);
      }
      else if (currentSchema.Major == 1 && currentSchema.Minor == 0 && currentSchema.Build <= 176 && currentSchema.Revision > 71)
      {
        UpdateFlushingOrderIndex(this.DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0], -1);
      }

      // Uses the map read before the base update. When no alternative had a valid pipe set, the
      // map is empty and nothing is added.
      if (currentSchema < earliestSchemaVersionForFlushingAreaOfInterest)
      {
        this.ConvertPipeSetToAreaOfInterest(domainDataSetType, alternativeIDToSelectionSetIDMap);
      }

      SchemaVersion energyPriceCurveCountVersion = new SchemaVersion(1, 0, 176, 80);
      if (currentSchema < energyPriceCurveCountVersion)
      {
        IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
        ISupportElementManager energyPriceCurveManager = domainDataSet.SupportElementManager(61 /*EnergyPriceCurveCollectionPrototype*/);

        foreach (IModelingElement energyPriceCurveEle in energyPriceCurveManager.Elements())
        {
          ISupportElement energyPriceCurve = (ISupportElement)energyPriceCurveEle;

          IField valueCountField = energyPriceCurve.SupportElementField("EnergyPriceCurveCount");
          object valueCountObj = valueCountField.GetValue(energyPriceCurve.Id);
          // The type test skips curves whose count is null or not an int.
          if (valueCountObj is int && (int)valueCountObj == 0)
          {
            IEditField tariffTypeField = (IEditField)energyPriceCurve.SupportElementField("TariffType");
            tariffTypeField.SetValue(energyPriceCurve.Id, 0);
          }
        }
      }

      // Only sets the flag. The flushing conversion itself runs later, in OnSchemaVersionVerified,
      // after schema verification.
      SchemaVersion slrNamesVersion = new SchemaVersion(major: 1, minor: 0, build: 176, revision: 90);
      if (currentSchema < slrNamesVersion)
      {
        this.m_boolShouldUpdateFlushing = true;
      }

      // Adds the hydraulic risk aspect to risk summaries for files below 8.11.5.16.
      SchemaVersion worstConsequenceRoundingFixVersion = new SchemaVersion(major: 8, minor: 11, build: 5, revision: 16);
      if (currentSchema < worstConsequenceRoundingFixVersion)
      {
        IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];
        this.AddHydraulicRiskAspect(domainDataSet);
      }

      SchemaVersion lowerCaseWaterSafeSchemaVersion = new SchemaVersion(major: 1, minor: 0, build: 176, revision: 129);
      if (currentSchema <= lowerCaseWaterSafeSchemaVersion && domainDataSetType.DataSource.SubDomainDataSetTypeExists(domainDataSetType.Id, "WaterSafeAnalysis"))
      {
        ConnectionType connectionType = (ConnectionType)this.GetConnectionProperty(ConnectionProperty.ConnectionType);
        if (connectionType == ConnectionType.Jet4pt0)
          ((DaoIdahoDataConnection)this.DataConnection).RenameWaterSafeAnalysisSubSchema();
        else if (connectionType == ConnectionType.Sqlite)
          ((SqliteIdahoDataConnection)this.DataConnection).RenameWaterSafeAnalysisSubSchema();
        else
          throw new ArgumentException();
      }
    }

    /// <summary>
    /// Adds one aspect row to each risk summary's aspect collection and writes the changed
    /// collection back to its summary.
    /// </summary>
    private void AddHydraulicRiskAspect(IDomainDataSet domainDataSet)
    {
      ISupportElementManager riskSummaryMgr = domainDataSet.SupportElementManager((int)DomainElementType.RiskSummaryCollection);
      HmIDCollection ids = riskSummaryMgr.ElementIDs();
      IEditField aspectSummaryField = riskSummaryMgr.SupportElementField("AspectSummaryCollection") as IEditField;
      for (int i = 0; i < ids.Count; i++)
      {
        ICollectionFieldListManager aspectSummaryCollection = (ICollectionFieldListManager)aspectSummaryField.GetValue(ids[i]);
        int newAspectSummaryCollIndex = -1;
        // Three rows get a new row appended at the end. More than three gets a row inserted at
        // index 3. Fewer than three leaves the index at -1, so that summary is skipped.
        if (aspectSummaryCollection.Count == 3)
        {
          //old enums are in order with new enums except for a new enum added to the end of the enum order
          newAspectSummaryCollIndex = aspectSummaryCollection.Add();
        }
        else if (aspectSummaryCollection.Count > 3)
        {
          //if there is already an extra record here, just insert the new aspect in the hydraulicRisk index position.
          newAspectSummaryCollIndex = aspectSummaryCollection.Insert(3);
        }

        // The new row gets aspect ID -4, is turned off and has weight 0.
        if (newAspectSummaryCollIndex != -1)
        {
          IEditField aspectIDField = aspectSummaryCollection.Field("AspectSummaryCollection_AspectID") as IEditField;
          IEditField useAspectField = aspectSummaryCollection.Field("AspectSummaryCollection_UseAspect") as IEditField;
          IEditField weightField = aspectSummaryCollection.Field("AspectSummaryCollection_Weight") as IEditField;

          //set the id to the hydraulicRiskAspect
          aspectIDField.SetValue(newAspectSummaryCollIndex, -4);
          //hydraulicRisk starts off false
          useAspectField.SetValue(newAspectSummaryCollIndex, false);
          //weight invert off hydraulic risk defaults to 0
          weightField.SetValue(newAspectSummaryCollIndex, 0D);

          // The edited collection has to be set back on the summary field for the change to apply
          // to that summary.
          aspectSummaryField.SetValue(ids[i], aspectSummaryCollection);
        }
      }
    }

    /// <summary>
    /// Runs after the schema is verified. It converts flushing data when the upgrade asked for it,
    /// refreshes flushing statuses, and on SQLite repairs the user-defined length field and missing
    /// calibrator columns.
    /// </summary>
    protected override void OnSchemaVersionVerified(IDomainDataSetType domainDataSetType)
    {
      base.OnSchemaVersionVerified(domainDataSetType);

      // A new model's data set type is verified as it is added, before its data set is made.
      DomainDataSetCollection domainDataSets = this.DomainDataSetManager.DomainDataSets(domainDataSetType.Id);
      if (domainDataSets.Count == 0)
        return;
      IDomainDataSet domainDataSet = domainDataSets[0];

      // The order matters. Alternatives become base alternatives and their events are renumbered
      // before they are copied into flushing areas. Report view IDs are assigned before orphan
      // events are deleted.
      if (this.m_boolShouldUpdateFlushing)
      {
        MakeFlushingAlternativesBaseAlternatives(domainDataSet);
        ConvertFlushingAlternativeToFlushingStudy(domainDataSet);
        ComputeFlushingReportViewBounds(domainDataSet);
        CleanupOrphanFlushingEvents(domainDataSet);
        // Cleared only after all four steps complete, so a failure part-way leaves it set.
        this.m_boolShouldUpdateFlushing = false;
      }

      // Runs on every verification, not only after an upgrade.
      UpdateFlushingStatus(domainDataSet);

      // Both repairs below apply only to SQLite connections.
      if ((ConnectionType)this.GetConnectionProperty(ConnectionProperty.ConnectionType) == ConnectionType.Sqlite)
      {
        VerifyUserDefinedLengthRefactorUpBugTFS616558();

        string[] sufferedTFS616558Regression;
        if (((SqliteIdahoDataConnection)this.DataConnection).HasSufferedRegressionDueToTFS616558Fix(out sufferedTFS616558Regression))
        {
          AddCalibratorColumnsToPipePhysicalDataTable(sufferedTFS616558Regression);
        }
      }
    }

    /// <summary>
    /// Makes every flushing alternative a base alternative and numbers its events from 1 in the
    /// order the select returns them. Three events become 1, 2 and 3.
    /// </summary>
    private void MakeFlushingAlternativesBaseAlternatives(IDomainDataSet domainDataSet)
    {
      IAlternativeManager flushingAlternativeManager = domainDataSet.AlternativeManager((int)AlternativeType.FlushingAlternative);
      HmIDCollection flushingAlternativeIDs = flushingAlternativeManager.ElementIDs();
      ISupportElementManager flushingEventManager = domainDataSet.SupportElementManager((int)SupportElementType.FlushingEventElementManager);
      IField flushingAlternativeIDField = flushingEventManager.SupportElementField("FlushingEvent_AlternativeID");
      IEditField orderIndexField = flushingEventManager.SupportElementField("FlushingEvent_OrderIndex") as IEditField;

      for (int i = 0; i < flushingAlternativeIDs.Count; i++)
      {
        IAlternative alternative = (IAlternative)flushingAlternativeManager.Element(flushingAlternativeIDs[i]);
        // Clearing the parent makes each flushing alternative stand on its own.
        if (alternative.ParentID != 0)
        {
          alternative.ParentID = 0;
        }

        FilterContextCollection filterContext = new FilterContextCollection();
        filterContext.Add(flushingAlternativeIDField, ComparisonOperator.EqualTo, alternative.Id);

        HmIDCollection orderedFlushingEvents = null;

        try
        {
          // The empty sort collection leaves the order to the manager's select.
          orderedFlushingEvents = (HmIDCollection)flushingEventManager.SelectElementIDs(new SortContextCollection(), filterContext);

          for (int j = 0; j < orderedFlushingEvents.Count; j++)
          {
            // Numbering starts at 1 here, unlike the flushing areas, which start at 0.
            orderIndexField.SetValue(orderedFlushingEvents[j], j+1);
          }
        }
        finally
        {
          DisposeLibrary.SafeDispose(ref orderedFlushingEvents);
        }
      }
    }

    /// <summary>
    /// Creates one flushing study and one flushing area for each flushing alternative. Each area
    /// copies the alternative's label and stores the study ID, the alternative ID and its
    /// zero-based position. It then gives each row of the flushing events collection a new GUID
    /// string identifier.
    /// </summary>
    private void ConvertFlushingAlternativeToFlushingStudy(IDomainDataSet domainDataSet)
    {
      ISupportElementManager flushingStudyManager = domainDataSet.SupportElementManager((int)DomainElementType.FlushingStudyCollectionPrototype);
      // A single study is created even when there are no flushing alternatives.
      int flushingStudyID = flushingStudyManager.Add();

      IEditField labelField = (IEditField)flushingStudyManager.ModelingElementField("Label");
      labelField.SetValue(flushingStudyID, TextManager.Current["FlushingStudy"]);

      ISupportElementManager flushingAreaManager = domainDataSet.SupportElementManager((int)DomainElementType.FlushingAreaCollectionPrototype);
      labelField = (IEditField)flushingAreaManager.ModelingElementField("Label");
      IEditField flushingStudyIDField = (IEditField)flushingAreaManager.SupportElementField("FlushingArea_FlushingStudyID");
      IEditField alternativeIDField = (IEditField)flushingAreaManager.SupportElementField("FlushingArea_AlternativeID");
      IEditField orderIndexField = (IEditField)flushingAreaManager.SupportElementField("FlushingArea_OrderIndex");

      IAlternativeManager flushingAlternativeManager = domainDataSet.AlternativeManager((int)AlternativeType.FlushingAlternative);
      IField flushingAlternativeLabelField = flushingAlternativeManager.ModelingElementField("Label");

      HmIDCollection flushingAlternativeIDs = flushingAlternativeManager.ElementIDs();

      // Progress reporting is optional, and each step is skipped when no indicator is set.
      if (this.ProgressIndicator != null)
      {
        this.ProgressIndicator.AddTask(TextManager.Current["ConvertingFlushingAlternatives"]);
        this.ProgressIndicator.IncrementTask();
        this.ProgressIndicator.BeginTask(flushingAlternativeIDs.Count);
      }

      for (int i = 0; i < flushingAlternativeIDs.Count; i++)
      {
        //Create a new flushing area
        int flushingAlternativeID = flushingAlternativeIDs[i];

        int flushingAreaID = flushingAreaManager.Add();
        labelField.SetValue(flushingAreaID, flushingAlternativeLabelField.GetValue(flushingAlternativeID));
        flushingStudyIDField.SetValue(flushingAreaID, flushingStudyID);
        alternativeIDField.SetValue(flushingAreaID, flushingAlternativeID);
        // The area order follows the element ID collection: the first alternative gets 0, the
        // second 1.
        orderIndexField.SetValue(flushingAreaID, i);

        if (this.ProgressIndicator != null)
        {
          this.ProgressIndicator.IncrementStep();
        }
      }

      if (this.ProgressIndicator != null)
      {
        this.ProgressIndicator.EndTask();
      }

      ISupportElementManager flushingEventsManager = domainDataSet.SupportElementManager((int)SupportElementType.FlushingEventElementManager);

      ICrossElementFieldListManager flushingEventsCollectionList = flushingEventsManager.CrossElementFieldListManager("FlushingEventsCollection", new SortContextCollection(), new FilterContextCollection());
      IField parentIDsField = flushingEventsCollectionList.Field("ElementID");
      IEditField flushingEventsIdentifierField = flushingEventsCollectionList.Field("FlushingEventsCollection_Identifier") as IEditField;

      // Rows are addressed by position from 0 until the ElementID field returns DBNull, which ends
      // the walk. An empty collection ends at once.
      int parentID = 0;
      while (parentIDsField.GetValue(parentID) != System.DBNull.Value)
      {
        flushingEventsIdentifierField.SetValue(parentID, Guid.NewGuid().ToString());

        parentID++;
      }
    }

    /// <summary>
    /// Gives each flushing event a new GUID string as its report view ID, replacing any earlier
    /// value.
    /// </summary>
    private void ComputeFlushingReportViewBounds(IDomainDataSet domainDataSet)
    {
      ISupportElementManager flushingEventManager = domainDataSet.SupportElementManager((int)SupportElementType.FlushingEventElementManager);
      IEditField viewIDField = flushingEventManager.SupportElementField("FlushingEvent_ReportViewsID") as IEditField;

      HmIDCollection flushingEventIDs = flushingEventManager.ElementIDs();
      for (int i = 0; i < flushingEventIDs.Count; i++)
      {
        viewIDField.SetValue(flushingEventIDs[i], Guid.NewGuid().ToString());
      }
    }

    /// <summary>
    /// Deletes flushing events whose alternative ID names no existing flushing alternative.
    /// </summary>
    private void CleanupOrphanFlushingEvents(IDomainDataSet domainDataSet)
    {
      ISupportElementManager flushingEventManager = domainDataSet.SupportElementManager((int)SupportElementType.FlushingEventElementManager);

      IDomainField flushingAlternativeIDField = flushingEventManager.SupportElementField("FlushingEvent_AlternativeID") as IDomainField;

      // Takes each alternative ID once, however many events share it.
      int[] uniqueAlternativeIDs = (int[])flushingAlternativeIDField.GetUniqueValues();

      IAlternativeManager flushingAlternativeManager = domainDataSet.AlternativeManager((int)AlternativeType.FlushingAlternative);
      // Sized to the unique ID count, the most orphans there can be.
      HmIDCollection orphanAlternativeIDs = new HmIDCollection(uniqueAlternativeIDs.Length);

      for (int i = 0; i < uniqueAlternativeIDs.Length; i++)
      {
        if (!flushingAlternativeManager.Exists(uniqueAlternativeIDs[i]))
        {
          orphanAlternativeIDs.Add(uniqueAlternativeIDs[i]);
        }
      }

      if (orphanAlternativeIDs.Count > 0)
      {
        for (int i = 0; i < orphanAlternativeIDs.Count; i++)
        {
          FilterContextCollection filterContext = new FilterContextCollection();
          filterContext.Add(flushingAlternativeIDField, ComparisonOperator.EqualTo, orphanAlternativeIDs[i]);

          HmIDCollection flushingEventIDs = null;

          try
          {

            flushingEventIDs = (HmIDCollection)flushingEventManager.SelectElementIDs(new SortContextCollection(), filterContext);

            for (int j = 0; j < flushingEventIDs.Count; j++)
            {
              // The existence check skips an event that is no longer present before it is deleted.
              if (flushingEventManager.Exists(flushingEventIDs[j]))
              {
                flushingEventManager.Delete(flushingEventIDs[j]);
              }
            }
          }
          finally
          {
            DisposeLibrary.SafeDispose(ref flushingEventIDs);
          }
        }
      }
    }

    /// <summary>
    /// For each existing element referenced by a flushing events row, stores its element type.
    /// Types 54 and 55 are also marked Fixed. Rows for other types keep their status, and rows with
    /// no valid element are left as they are.
    /// </summary>
    private void UpdateFlushingStatus(IDomainDataSet domainDataSet)
    {
      ISupportElementManager flushingEventManager = domainDataSet.SupportElementManager((int)SupportElementType.FlushingEventElementManager);

      ICrossElementFieldListManager flushingEventsCollectionList = flushingEventManager.CrossElementFieldListManager("FlushingEventsCollection", new SortContextCollection(), new FilterContextCollection());
      IField parentIDsField = flushingEventsCollectionList.Field("ElementID");
      ReferenceField elementIDField = new ReferenceField(flushingEventsCollectionList.Field("FlushingEventsCollection_ElementID") as IEditField);
      IEditField flushingStatusField = flushingEventsCollectionList.Field("FlushingStatus") as IEditField;
      IEditField flushingElementTypeField = flushingEventsCollectionList.Field("FlushingElementType") as IEditField;

      int parentID = 0;
      // Rows are walked by position until the parent ElementID is DBNull.
      while (parentIDsField.GetValue(parentID) != System.DBNull.Value)
      {
        int elementID = (int)elementIDField.GetValue(parentID);

        // IDs of 0 or below, and IDs of deleted elements, are skipped.
        if (elementID > 0 && domainDataSet.Exists(elementID))
        {
          int elementType = domainDataSet.DomainElementTypeID(elementID);
          flushingElementTypeField.SetValue(parentID, elementType);

          if ((elementType == 54) || (elementType == 55))
          {
            flushingStatusField.SetValue(parentID, (int)DbCalculateStatusEnum.Fixed);
          }
        }

        parentID++;
      }
    }

    /// <summary>
    /// Returns the first scenario whose alternative of the given type matches alternativeID, or 0
    /// when no scenario uses it.
    /// </summary>
    private int FindScenarioFor(IDomainDataSet domainDataSet, AlternativeType alternativeType, int alternativeID)
    {
      ModelingElementCollection scenarios = domainDataSet.ScenarioManager.Elements();

      foreach (IModelingElement scenarioElem in scenarios)
      {
        IScenario scenario = (IScenario)scenarioElem;

        int altID = scenario.AlternativeID((int)alternativeType);

        if (altID == alternativeID)
        {
          return scenario.Id;
        }
      }

      return 0;
    }

    /// <summary>
    /// Adds each flushing alternative's pipe set elements to its area-of-interest collection. Only
    /// element types 54, 55 and 69 are copied, and other members of the selection set are dropped.
    /// Existing rows stay, and new rows are appended.
    /// </summary>
    private void ConvertPipeSetToAreaOfInterest(IDomainDataSetType domainDataSetType, IDictionary<int, int> alternativeToPipeSetMap)
    {
      IDomainDataSet domainDataSet = this.DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];

      IField selectionSetElementIDsField = domainDataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs");
      
      IAlternativeManager flushingAltMgr = domainDataSet.AlternativeManager((int)AlternativeType.FlushingAlternative);
      IEditField areaOfInterestCollectionField = flushingAltMgr.SystemRecordField("FlushingAreaOfInterestCollection") as IEditField;

      foreach (KeyValuePair<int, int> altIDToPipeSetMapKey in alternativeToPipeSetMap)
      {
        int alternativeID = altIDToPipeSetMapKey.Key;
        int selectionSetID = altIDToPipeSetMapKey.Value;

        // Alternatives whose selection set gives no ID collection, or whose area collection cannot
        // be read, are skipped.
        HmIDCollection idsInSelectionSet = selectionSetElementIDsField.GetValue(selectionSetID) as HmIDCollection;

        if (idsInSelectionSet == null)
        {
          continue;
        }

        ICollectionFieldListManager areasOfInterest = areaOfInterestCollectionField.GetValue(alternativeID) as ICollectionFieldListManager;

        if (areasOfInterest == null)
        {
          continue;
        }

        IEditField elementIDField = areasOfInterest.Field("FlushingAreaOfInterestCollection_ElementID") as IEditField;

        for (int j = 0; j < idsInSelectionSet.Count; j++)
        {
          int elementID = idsInSelectionSet[j];

          int elementType = domainDataSet.DomainElementTypeID(elementID);
          if (elementType == 54 || elementType == 55 || elementType == 69)
          {
            int index = areasOfInterest.Add();
            elementIDField.SetValue(index, elementID);
          }
        }

        // The edited collection is set back on the alternative so the appended rows apply to it.
        areaOfInterestCollectionField.SetValue(alternativeID, areasOfInterest);
      }
    }

    /// <summary>
    /// Maps each flushing alternative ID to its PipeSet selection set ID. Entries are kept only for
    /// IDs above 0 that name an existing selection set. When the PipeSet field type is absent, the
    /// map is empty.
    /// </summary>
    private IDictionary<int, int> GetAlternativeToPipeSetMap(IDomainDataSetType domainDataSetType)
    {
      IDomainDataSet domainDataSet = this.DomainDataSetManager.DomainDataSets(domainDataSetType.Id)[0];

      IDictionary<int, int> result = new Dictionary<int, int>();

      IAlternativeManager alternativeManager = domainDataSet.AlternativeManager((int)AlternativeType.FlushingAlternative);
      HmIDCollection ids = alternativeManager.ElementIDs();

      if (alternativeManager.AlternativeType().SystemRecordFieldTypeExists("PipeSet"))
      {
        ReferenceField pipeSetField = new ReferenceField(alternativeManager.SystemRecordField("PipeSet") as IEditField);

        for (int i = 0; i < ids.Count; i++)
        {
          int selectionSetID = (int)pipeSetField.GetValue(ids[i]);

          // An alternative with PipeSet 0, or one pointing at a deleted selection set, gets no
          // entry.
          if ((selectionSetID > 0) && domainDataSet.SelectionSetManager.Exists(selectionSetID))
          {
            result.Add(ids[i], selectionSetID);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// For each flushing alternative, counts its events and counts those whose order index equals
    /// defaultOrderIndex. Only when every event holds that default is the alternative renumbered
    /// from 0 by ascending element ID. Three events all at 0 become 0, 1 and 2. If one of them is
    /// at 5, the counts are 3 and 2 and nothing changes. It then resets flushing statuses in the
    /// events collection.
    /// </summary>
    private void UpdateFlushingOrderIndex(IDomainDataSet domainDataSet, int defaultOrderIndex)
    {
      IAlternativeManager mgr = domainDataSet.AlternativeManager((int)AlternativeType.FlushingAlternative);
      HmIDCollection alternatives = mgr.ElementIDs();

      ISupportElementManager flushEvtMgr = domainDataSet.SupportElementManager((int)SupportElementType.FlushingEventElementManager);
      IField elementIDField = flushEvtMgr.ModelingElementField("ElementID");
      IField altIDField = flushEvtMgr.SupportElementField("FlushingEvent_AlternativeID");
      IEditField orderField = flushEvtMgr.SupportElementField("FlushingEvent_OrderIndex") as IEditField;

      SortContextCollection orderByElementID = new SortContextCollection();
      orderByElementID.Add(elementIDField, SortOrder.Ascending);

      for (int i = 0; i < alternatives.Count; i++)
      {
        FilterContextCollection filter = new FilterContextCollection();
        filter.Add(altIDField, ComparisonOperator.EqualTo, alternatives[i]);

        HmIDCollection events = null;
        // Both counts start at -1 and are replaced by the query results.
        int total = -1;
        try
        {
          events = (HmIDCollection)flushEvtMgr.SelectElementIDs(new SortContextCollection(), filter);
          total = events.Count;
        }
        finally
        {
          DisposeLibrary.SafeDispose(ref events);
        }

        int defaults = -1;
        // The order-index condition is added to the alternative filter, so this second count is a
        // subset of the first.
        filter.Add(orderField, ComparisonOperator.EqualTo, defaultOrderIndex);
        try
        {
          events = (HmIDCollection)flushEvtMgr.SelectElementIDs(new SortContextCollection(), filter);
          defaults = events.Count;
        }
        finally
        {
          DisposeLibrary.SafeDispose(ref events);
        }

        // An alternative with no events also gives equal counts (0 and 0), but its renumbering
        // loop writes nothing.
        if (total == defaults)
        {
          // The filter is rebuilt with only the alternative condition, so renumbering covers every
          // event of the alternative.
          filter.Clear();
          filter.Add(altIDField, ComparisonOperator.EqualTo, alternatives[i]);

          HmIDCollection orderedEvents = null;
          try
          {
            orderedEvents = (HmIDCollection)flushEvtMgr.SelectElementIDs(orderByElementID, filter);

            for (int j = 0; j < orderedEvents.Count; j++)
            {
              orderField.SetValue(orderedEvents[j], j);
            }
          }
          finally
          {
            DisposeLibrary.SafeDispose(ref orderedEvents);
          }
        }
      }

      // Status pass over the events collection. Junction and hydrant rows become Fixed. Any other
      // existing element still marked Fixed is reset to Unknown.
      ICrossElementFieldListManager flushEvtsList = flushEvtMgr.CrossElementFieldListManager("FlushingEventsCollection", new SortContextCollection(), new FilterContextCollection());

      elementIDField = flushEvtsList.Field("ElementID");
      IEditField flushStatus = flushEvtsList.Field("FlushingStatus") as IEditField;
      ReferenceField elemID = new ReferenceField(flushEvtsList.Field("FlushingEventsCollection_ElementID") as IEditField);

      int elmtx = 0;
      while (elementIDField.GetValue(elmtx) != System.DBNull.Value)
      {
        int id = (int)elemID.GetValue(elmtx);
        if (id > 0 && domainDataSet.Exists(id))
        {
          // The element type is read twice, once for each comparison.
          if (domainDataSet.DomainElementTypeID(id) == (int)DomainElementType.IdahoJunctionElementManager || domainDataSet.DomainElementTypeID(id) == (int)DomainElementType.IdahoHydrantElementManager)
          {
            flushStatus.SetValue(elmtx, (int)DbCalculateStatusEnum.Fixed);
          }
          else if ((int)flushStatus.GetValue(elmtx) == (int)DbCalculateStatusEnum.Fixed)
          {
            // Only a Fixed status is reset. Other statuses on non-junction, non-hydrant rows are
            // left alone.
            flushStatus.SetValue(elmtx, (int)DbCalculateStatusEnum.Unknown);
          }
        }
        elmtx++;
      }
    }
    
    /*
     * One time legacy method. Used to migrate the US01 data to have the correct FlushEvent order index.
     */
    private void UpdateFlushingOrderIndex(IDomainDataSet domainDataSet)
    {
      // Unlike the overload above, renumbers every flushing alternative's events from 0 by
      // ascending element ID, whatever their current index, and does not touch flushing status.
      IAlternativeManager mgr = domainDataSet.AlternativeManager((int)AlternativeType.FlushingAlternative);
      HmIDCollection alternatives = mgr.ElementIDs();

      ISupportElementManager flushEvtMgr = domainDataSet.SupportElementManager((int)SupportElementType.FlushingEventElementManager);
      IField elementIDField = flushEvtMgr.ModelingElementField("ElementID");
      IField altIDField = flushEvtMgr.SupportElementField("FlushingEvent_AlternativeID");
      IEditField orderField = flushEvtMgr.SupportElementField("FlushingEvent_OrderIndex") as IEditField;

      FilterContextCollection filter = new FilterContextCollection();
      SortContextCollection orderByElementID = new SortContextCollection();
      orderByElementID.Add(elementIDField, SortOrder.Ascending);

      for (int i = 0; i < alternatives.Count; i++)
      {
        // The shared filter is cleared each time round, so it holds only the current alternative's
        // condition.
        filter.Clear();
        filter.Add(altIDField, ComparisonOperator.EqualTo, alternatives[i]);

        HmIDCollection events = null;

        try
        {
          events = (HmIDCollection)flushEvtMgr.SelectElementIDs(orderByElementID, filter);

          for (int j = 0; j < events.Count; j++)
          {
            orderField.SetValue(events[j], j);
          }
        }
        finally
        {
          DisposeLibrary.SafeDispose(ref events);
        }
      }
    }

    /// <summary>
    /// When the SQLite connection reports the user-defined length problem, runs a schema edit on
    /// Physical_UserDefinedLength. It adds the pipe element type as a supported type of that field,
    /// accepts the metadata cache changes, then drops the support again, in that order, between
    /// BeginSchemaEdit and EndSchemaEdit.
    /// </summary>
    private void VerifyUserDefinedLengthRefactorUpBugTFS616558()
    {
      if (((SqliteIdahoDataConnection)this.DataConnection).HasUserDefinedLengthRefactorUpBugTFS616558())
      {
        // BeginSchemaEdit and EndSchemaEdit wrap the broker calls. An exception in between skips
        // EndSchemaEdit.
        BeginSchemaEdit();

        int fieldTypeID = this.DataConnection.DomainElementFieldTypeDataBroker.GetId("Physical_UserDefinedLength", (int)AlternativeType.PhysicalAlternative);

        this.DataConnection.DomainElementFieldTypeDataBroker.AddSupportedDomainElementType((int)DomainElementType.IdahoPipeElementManager, fieldTypeID);

        this.DataConnection.CurrentSchemaVersion.MetaDataCache.AcceptChanges();

        this.DataConnection.DomainElementFieldTypeDataBroker.DropSupportedDomainElementType((int)DomainElementType.IdahoPipeElementManager, fieldTypeID);

        EndSchemaEdit();
      }
    }

    /// <summary>
    /// Adds each named calibrator column to the pipe physical data table inside a single schema
    /// edit. Nothing happens for non-SQLite connections.
    /// </summary>
    private void AddCalibratorColumnsToPipePhysicalDataTable(string[] columnNames)
    {
      if (this.DataConnection is SqliteIdahoDataConnection)
      {
        BeginSchemaEdit();

        foreach (string columnName in columnNames)
        {
          ((SqliteIdahoDataConnection)this.DataConnection).AddCalibratorColumnToPipePhysicalDataTable(columnName);
        }

        EndSchemaEdit();
      }
    }

    /// <summary>
    /// Sets the storage unit to unitless for every custom (non-standard) Real field whose numeric
    /// formatter is "scoreformatter". It covers the system record fields of every alternative type
    /// and the fields of every result record type. The name comparison is exact and case-sensitive.
    /// </summary>
    private void UpdateScoreFormatterStorageUnit(IDomainDataSetType domainDataSetType)
    {
      AlternativeTypeCollection currentDataSetAlternativeTypes = domainDataSetType.AlternativeTypes();

      for (int i = 0; i < currentDataSetAlternativeTypes.Count; i++)
      {
        FieldTypeCollection systemRecordFieldTypes = currentDataSetAlternativeTypes[i].SystemRecordFieldTypes();

        for (int j = 0; j < systemRecordFieldTypes.Count; j++)
        {
          if (!systemRecordFieldTypes[j].IsStandardType)
          {
            if (systemRecordFieldTypes[j].FieldDataType() == FieldDataType.Real)
            {
              if (systemRecordFieldTypes[j].NumericFormatterName == "scoreformatter")
              {
                systemRecordFieldTypes[j].StorageUnit(UnitConversionManager.UnitIndex.UnitlessUnit);
              }
            }
          }
        }
      }

      // The second pass repeats the same test over result record field types.
      ResultRecordTypeCollection currentDataSetResultRecordTypes = domainDataSetType.ResultRecordTypes();

      for (int i = 0; i < currentDataSetResultRecordTypes.Count; i++)
      {
        FieldTypeCollection fieldTypes = currentDataSetResultRecordTypes[i].FieldTypes();

        for (int j = 0; j < fieldTypes.Count; j++)
        {
          if (!fieldTypes[j].IsStandardType)
          {
            if (fieldTypes[j].FieldDataType() == FieldDataType.Real)
            {
              if (fieldTypes[j].NumericFormatterName == "scoreformatter")
              {
                fieldTypes[j].StorageUnit(UnitConversionManager.UnitIndex.UnitlessUnit);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Deletes the named field type from the given alternative type. The callers in this class
    /// check FieldTypeExists first.
    /// </summary>
    private void RemoveAlternativeField(AlternativeType altTypeID, string fieldName, IDomainDataSetType domainDataSetType)
    {
      IAlternativeType alternativeFieldType = domainDataSetType.AlternativeType((int)altTypeID);

      IFieldType fieldType = alternativeFieldType.FieldType(fieldName);
      alternativeFieldType.DeleteFieldType(fieldType.Id);
    }

    /// <summary>
    /// The manager gets the connection's data set broker, this source and the presentation units
    /// manager from the constructor.
    /// </summary>
    protected override IDomainDataSetManager NewDomainDataSetManager()
    {
      return new IdahoDomainDataSetManager(DataConnection.DomainDataSetDataBroker, this, PresentationUnitsManager);
    }

    /// <summary>
    /// A new data set type gets the water types (IdahoSchema.txt).
    /// </summary>
    protected override void AddStandardTypesImpl(IDomainDataSetType domainDataSetType)
    {
      base.AddStandardTypesImpl(domainDataSetType);
      // Base standard types are added first, then the water types from the embedded
      // IdahoSchema.txt resource.
      DomainDataSetTypeSchema.AddTypes(domainDataSetType, typeof(IdahoDataSource).Assembly, "Syrofen.Domain.ModelingObjects.Water.IdahoSchema.txt",
        DataConnection.SupportElementFieldTypeDataBroker);
    }

    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// Delegates moving UDX values to HammerUDXFieldMover.
    /// </summary>
    private void CopyHammerUDXFieldValues(IDomainDataSet dataSet)
    {
      HammerUDXFieldMover mover = new HammerUDXFieldMover();
      mover.MoveUDXHammerFieldValues(dataSet);
    }

    public void PreUpdateBuild151()
    {
    }

    public void PostUpdateBuild151()
    {
    }

    #endregion Private Methods

    #region Idaho Sub Schema Operations

    /// <summary>
    /// The cast requires a Jet (Dao) connection, and these three sub-schema updates fail on any
    /// other connection type.
    /// </summary>
    public void UpdateSkelebratorSubSchemaVersionBuild117()
    {
      ((DaoIdahoDataConnection)this.DataConnection).UpdateSkelebratorSubSchemaVersionBuild117();
    }

    public void UpdateCalibratorSubSchemaVersionBuild117()
    {
      ((DaoIdahoDataConnection)this.DataConnection).UpdateCalibratorSubSchemaVersionBuild117();
    }

    public void UpdateDesignerSubSchemaVersionBuild117()
    {
      ((DaoIdahoDataConnection)this.DataConnection).UpdateDesignerSubSchemaVersionBuild117();
    }
    
    /// <summary>
    /// Deletes the PowerFunctionType field from the pressure dependent demand support element when
    /// it is present.
    /// </summary>
    private void RenamePDDPowerFunctionTypePressureFlowCurveBuild27_3(IDomainDataSetType domainDataSetType)
    {
      ISupportElementType pddSupportElement = domainDataSetType.SupportElementType((int)SupportElementType.PressureDependentDemandFunctionElementManager);

      IFieldType oldFieldType = pddSupportElement.FieldType("PowerFunctionType");

      //The 2007 DataSource deleted the old correct field type and then added in the new correct field type.  
      //So the new field type will replace the old correct field type and we have to delete the incorrect OLD field type and then done!
      //Any files prior to 1/30/2002 (ie blank template) won't have the PowerFunctionType fieldtype.  So check if this update can be run or not.

      if (oldFieldType != null)
      {
        // A null lookup means the field is absent and nothing is deleted.
        pddSupportElement.DeleteFieldType(oldFieldType.Id);
      }
    }

    /// <summary>
    /// Copies PatternBasedType_Pattern into Physical_VariableSpeedPatternID for every standard
    /// pump. The read and write both use the Physical alternative type and the same pump IDs.
    /// </summary>
    private void TranslateStandardPumpDataForBuild62(IDomainDataSetType domainDataSetType)
    {
      DomainDataSetCollection dataSets = this.DomainDataSetManager.DomainDataSets(domainDataSetType.Id);
      IDomainDataSet domainDataSet = dataSets[0];

      WaterAlternator alternator5 = new WaterAlternator(domainDataSet, (int)AlternativeType.PhysicalAlternative, (int)AlternativeType.PhysicalAlternative);
      alternator5.AddFieldMap("PatternBasedType_Pattern", "Physical_VariableSpeedPatternID");

      HmIDCollection ids = domainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager).ElementIDs();

      // GetData is called before SetData, so the values are captured before they are written.
      alternator5.GetData((int)DomainElementType.StandardPumpElementManager, ids);
      alternator5.SetData(ids, (int)DomainElementType.StandardPumpElementManager, ids);
    }

    /// <summary>
    /// Replaces the old CalculationType and WaterQualityAnalysis options with a new six-member
    /// CalculationType. It renames the old field to TimeAnalysisType and maps each calculation
    /// option's water-quality and fire-flow settings to one value. Each tolerance is copied into a
    /// new "2" field, WaterQualityAnalysis is deleted, and only then are the new tolerance fields
    /// given their final names.
    /// </summary>
    private void UpdateCalcOptionsBuild27Refactoring(IDomainDataSetType domainDataSetType)
    {
      INumericalEngineType taskEngineManager = domainDataSetType.NumericalEngineType("EpanetEngine");

      // Rename the old field.
      IFieldType oldCalculationTypeField = taskEngineManager.CalculationOptionsFieldType("CalculationType");
      (oldCalculationTypeField as IElementTypeUpdatable).SetName("TimeAnalysisType");

      // Add a new CalculationType field.
      IFieldType calculationTypeField = taskEngineManager.AddCalculationOptionsFieldType("CalculationType", FieldDataType.Enumerated);

      // Member positions match the values: 0 fire flow, 1 criticality, 2 age, 3 constituent, 4
      // trace, 5 hydraulics only. The members[2..4] lookups below rely on this order.
      IEnumeratedTypeMember[] members = calculationTypeField.SetEnumeratedTypeMembers(new string[] { "FireFlowType", "CriticalityType", "AgeAnalysisType", "ConstituentAnalysisType", "TraceAnalysisType", "HydraulicsOnlyType", }, new int[] { 0, 1, 2, 3, 4, 5 });

      // Add new second field for Analysis types.
      IFieldType ageTolerance2 = members[2].AddFieldType("AgeAnalysisType_AgeTolerance2", FieldDataType.Real);
      IFieldType constituentTolerance2 = members[3].AddFieldType("ConstituentAnalysisType_ConstituentTolerance2", FieldDataType.Real);
      IFieldType traceTolerance2 = members[4].AddFieldType("TraceAnalysisType_TraceTolerance2", FieldDataType.Real);

      // Every data set of the type is migrated, not just the first one.
      DomainDataSetCollection dataSets = this.DomainDataSetManager.DomainDataSets(domainDataSetType.Id);

      for (int dataSetCount = 0; dataSetCount < dataSets.Count; dataSetCount++)
      {
        IDomainDataSet domainDataSet = dataSets[dataSetCount];

        ICalculationOptionsManager optionsManager = domainDataSet.ScenarioManager.CalculationOptionsManager("EpanetEngine");
        HmIDCollection ids = optionsManager.ElementIDs();

        IEditField calculationTypeCO = (IEditField)optionsManager.CalculationOptionsField("CalculationType");
        IField wqAnalysis = optionsManager.CalculationOptionsField("WaterQualityAnalysis");
        IField ffa = optionsManager.CalculationOptionsField("SteadyStateType_FireFlowAnalysis");

        // Update all the fields.
        for (int i = 0; i < ids.Count; i++)
        {
          int curID = ids[i];

          int newCalcType;
          string tolerance = null;

          // WaterQualityAnalysis 1, 2 or 3 becomes calculation type 2, 3 or 4 and names the
          // tolerance to copy. For example, a value of 2 sets type 3 and copies
          // ConstituentAnalysisType_ConstituentTolerance.
          switch ((int)wqAnalysis.GetValue(curID))
          {
            case 1:
              // AgeAnalysisType
              newCalcType = 2;
              tolerance = "AgeAnalysisType_AgeTolerance";
              break;
            case 2:
              // ConstituentAnalysisType
              newCalcType = 3;
              tolerance = "ConstituentAnalysisType_ConstituentTolerance";
              break;
            case 3:
              // TraceAnalysisType
              newCalcType = 4;
              tolerance = "TraceAnalysisType_TraceTolerance";
              break;
            case 0:
            default:
              // A value of 0 or any other value uses the fire flow flag: true gives 0, false gives
              // 5, and no tolerance is copied.
              if ((bool)ffa.GetValue(curID))
              {
                // FireFlowAnalysis
                newCalcType = 0;
              }
              else
              {
                // HydraulicsOnlyType
                newCalcType = 5;
              }

              break;
          }

          calculationTypeCO.SetValue(curID, newCalcType);

          // The target name is the source name plus "2", so the value lands in the field added
          // above.
          if (tolerance != null)
          {
            IField oldTolerance = optionsManager.CalculationOptionsField(tolerance);
            IEditField newTolerance = (IEditField)optionsManager.CalculationOptionsField(tolerance + "2");
            newTolerance.SetValue(curID, oldTolerance.GetValue(curID));
          }
        }
      }

      // Deleted only after every data set has been read. The "2" fields are renamed last, once the
      // old tolerance fields are no longer being read.
      taskEngineManager.DeleteCalculationOptionsFieldType("WaterQualityAnalysis");

      (ageTolerance2 as IElementTypeUpdatable).SetName("AgeTolerance");
      (constituentTolerance2 as IElementTypeUpdatable).SetName("ConstituentTolerance");
      (traceTolerance2 as IElementTypeUpdatable).SetName("TraceTolerance");
    }

    /// <summary>
    /// For each element of the given type and each physical alternative, sets
    /// Physical_SpecifyLocalMinorLoss to true where that alternative holds a local record for the
    /// element. Elements without local records are not written.
    /// </summary>
    private void Schema115Upgrade(IDomainDataSet dataSet, int domainElementType)
    {
      HmIDCollection elementIDs = dataSet.DomainElementManager(domainElementType).ElementIDs();
      HmIDCollection alternativeIDs = dataSet.AlternativeManager((int)AlternativeType.PhysicalAlternative).ElementIDs();
      IAlternativeField localMinorLosses = (IAlternativeField)dataSet.FieldManager.AlternativeField("Physical_SpecifyLocalMinorLoss", (int)AlternativeType.PhysicalAlternative, domainElementType, 0);

      //loop thru elements
      for (int i = 0; i < elementIDs.Count; i++)
      {
        int elementID = elementIDs[i];

        //loop thru alternatives
        for (int j = 0; j < alternativeIDs.Count; j++)
        {
          // The field reads through its active alternative, so it is switched before each IsLocal
          // test.
          localMinorLosses.ActiveAlternativeID = alternativeIDs[j];

          // System.Convert.ToBoolean(1) is true.
          if (localMinorLosses.AlternativeRecord().IsLocal(elementID))
          {
            (localMinorLosses as IEditField).SetValue(elementID, System.Convert.ToBoolean(1));
          }
        }
      }

    }

    /// <summary>
    /// For every tank with a local record in an alternative, fills in the tank section's missing
    /// dimension. Circular tanks get their area computed from the diameter. Non-circular tanks get
    /// their diameter computed from the area.
    /// </summary>
    private void Schema116Upgrade(IDomainDataSet dataSet)
    {
      HmIDCollection elementIDs = dataSet.DomainElementManager((int)DomainElementType.IdahoTankElementManager).ElementIDs();
      HmIDCollection alternativeIDs = dataSet.AlternativeManager(4).ElementIDs();

      //get the sectionField of a tank
      IAlternativeField sectionField = (IAlternativeField)dataSet.FieldManager.AlternativeField("TankSection", 4, 52, 0);
      //get the diameterField of a tank
      IAlternativeField diameterField = (IAlternativeField)dataSet.FieldManager.AlternativeField("CircularTankSectionType_TankDiameter", 4, 52, 0);
      //get the areaField of a tank
      IAlternativeField areaField = (IAlternativeField)dataSet.FieldManager.AlternativeField("NonCircularTankSectionType_TankAverageArea", 4, 52, 0);

      //loop thru elements to find local tank values
      for (int i = 0; i < elementIDs.Count; i++)
      {
        int elementID = elementIDs[i];
        //loop thru alternatives
        for (int j = 0; j < alternativeIDs.Count; j++)
        {
          //set the active alternative to the current alternative
          sectionField.ActiveAlternativeID = alternativeIDs[j];
          diameterField.ActiveAlternativeID = alternativeIDs[j];
          areaField.ActiveAlternativeID = alternativeIDs[j];

          //only continue if this is a local tank
          if (sectionField.AlternativeRecord().IsLocal(elementID))
          {
            //get the field value
            TankSectionEnum tankSectionEnum = (TankSectionEnum)sectionField.GetValue(elementID);

            // Working units are fixed to meters and square meters, so the formula applies whatever
            // units are shown. Diameter 2 m gives π × 4 / 4 ≈ 3.1416 m², and an area of 3.1416 m²
            // gives back 2 m.
            switch (tankSectionEnum)
            {
              case TankSectionEnum.CircularTankSectionType:
                //if the section is circular, take the diameter and calculate the area
                ((IUnitizedField)diameterField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                //get the diameter since the units might be different
                double diameter = ((IUnitizedField)diameterField).GetDoubleValue(elementID);
                //calculate the area using Pi
                double circularArea = (System.Math.PI * diameter * diameter) / 4;
                //set the areaField
                ((IUnitizedField)areaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareMeters;
                (areaField as IEditField).SetValue(elementID, circularArea);

                break;
              case TankSectionEnum.NonCircularTankSectionType:
                //if the section is non circular, take the area and calculate the diameter
                ((IUnitizedField)areaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareMeters;
                double area = ((IUnitizedField)areaField).GetDoubleValue(elementID);
                // Inverse of the circular case: d = sqrt(4A/π).
                double noncircularDiameter = System.Math.Sqrt(4 * area / System.Math.PI);
                ((IUnitizedField)diameterField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                (diameterField as IEditField).SetValue(elementID, noncircularDiameter);

                break;
              // Variable-area and other sections are left unchanged.
              default:
                break;
            }
          }
        }
      }
    }

    #endregion //Idaho Sub Schema Operations

    /// <summary>
    /// Reacts only to compact operations whose context includes the cached minor loss refresh task.
    /// </summary>
    private void UpdateCachesCompletedEventHandler(object sender, CompactOperationEventArgs e)
    {
      if (e.Context.Contains(CompactOperationTask.WaterRefreshCachedMinorlosses))
      {
        UpdateAllCachedMinorlosses();
      }
    }

    /// <summary>
    /// Sets HammerPumpValveType to ControlValve for every pump whose check valve closing time is
    /// nonzero. A time of 0.5 gives ControlValve. A time of 0 leaves the type unchanged.
    /// </summary>
    private void UpdatePumpValveTypes(IDomainElementManager pumpMgr)
    {
      HmIDCollection ids = pumpMgr.ElementIDs();

      IField transientField = pumpMgr.DomainElementField("ShutDownType_TimeForCheckValveToClose", "Hammer");

      IEditField typeField = (IEditField)pumpMgr.DomainElementField("HammerPumpValveType", "Hammer");

      for (int i = 0; i < ids.Count; ++i)
      {
        double value = (double)transientField.GetValue(ids[i]);
        // Exact comparison with 0, so any nonzero value counts, including negative ones.
        if (value != 0)
        {
          typeField.SetValue(ids[i], HammerPumpValveTypeEnum.ControlValve);
        }
      }
    }
  }
}
