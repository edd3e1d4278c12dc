/*
 * Maps wet well fields onto tank fields for elements of the tank element manager type during a
 * schema update. One alternator copies physical data: curve, elevations, area, volume function,
 * section type and max depth. A second copies initial elevation. A third only reads each element's
 * starting water surface type, so that EstablishInitialLevels can later turn initial elevations
 * into initial levels. EstablishInitialLevels therefore needs RunPreUpdate to have run and the
 * target fields to hold the copied data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
  public class WetWellMap : PressureSystemNodeMap
  {
    /// <summary>
    /// Starting water surface type for which the initial level is set to 0 instead of elevation
    /// minus base elevation.
    /// </summary>
    const int INVERT = 0;
    /// <summary>
    /// Alternative type ID the wet well initial settings are read from; both initial settings
    /// alternators use it as their source type.
    /// </summary>
    const int WET_WELL_INITIAL_SETTINGS_ALT_TYPE = 6;
    /// <summary>
    /// Filled by RememberInitialConditionType and read by EstablishInitialLevels.
    /// </summary>
    private DynamicAlternatorFieldMap _InitialConditionTypeMap;
    private DynamicAlternator _FakeInitialConditionAlternator;

    public WetWellMap(IDomainDataSetType dataSetType,
      List<DynamicAlternator> alternators,
      Syrofen.Support.User.IProgressIndicator progressIndicator)
      : base((int)DomainElementType.IdahoTankElementManager, (int)DomainElementType.IdahoTankElementManager, dataSetType, alternators, progressIndicator)
    {}

    protected override void InitializeAlternators()
    {
      // geometry, volume alternator
      DynamicAlternator alternator = new DynamicAlternator(DataSet,
        (int) AlternativeType.PhysicalAlternative,
        (int) AlternativeType.PhysicalAlternative,
        ProgressIndicator,
        "Wet Well Physical");

      // The depth-area and tank section maps are kept in variables because WetWellMaxDepthMap
      // reads their values.
      DynamicAlternatorFieldMap depthAreaFieldMap = GetWetWellDepthAreaMap();
      alternator.AddFieldMap(depthAreaFieldMap);
      // The one invert elevation feeds both base and minimum elevation.
      alternator.AddFieldMap("Physical_WetWellInvertElevation", "Physical_TankBaseElevation");
      alternator.AddFieldMap("Physical_WetWellInvertElevation", "Physical_TankMinimumElevation");
      alternator.AddFieldMap("WetWellConstantAreaType_WetWellArea", "NonCircularTankSectionType_TankAverageArea");
      alternator.AddFieldMap("WetWellVolumeFunctionType_WetWellCoefficient", "VolumeFunctionTankSectionType_Coefficient");
      alternator.AddFieldMap("WetWellVolumeFunctionType_WetWellConstant", "VolumeFunctionTankSectionType_Constant");
      alternator.AddFieldMap("WetWellVolumeFunctionType_WetWellExponent", "VolumeFunctionTankSectionType_Exponent");
      DynamicAlternatorFieldMap tankSectionMap = GetTankSectionMap();
      alternator.AddFieldMap(tankSectionMap);
      WetWellMaxDepthMap maxDepthMap = new WetWellMaxDepthMap(depthAreaFieldMap, tankSectionMap);
      alternator.AddFieldMap(maxDepthMap);
      alternator.AddFieldMap("Physical_WetWellPondedArea");

      Alternators.Add(alternator);


      // initial settings
      DynamicAlternator elevAlternator = new DynamicAlternator(DataSet,
        WET_WELL_INITIAL_SETTINGS_ALT_TYPE,
        (int) AlternativeType.InitialSettingsAlternative,
        ProgressIndicator,
        "Wet Well Initial Settings");

      elevAlternator.AddFieldMap("UserDefinedWSElevationType_InitialElevation", "InitialSettings_TankInitialElevation");

      Alternators.Add(elevAlternator);

    }


    /// <summary>
    /// GetData is called, but this alternator is never added to Alternators, so SetData never runs
    /// for it and the values stay in _InitialConditionTypeMap for EstablishInitialLevels.
    /// </summary>
    private void RememberInitialConditionType()
    {
      // just need to make sure they're initial conditions ids; choice is ignored
      _InitialConditionTypeMap = new DynamicAlternatorFieldMap("StartingWSType", "Nothing");
      _FakeInitialConditionAlternator = new DynamicAlternator(DataSet,
        WET_WELL_INITIAL_SETTINGS_ALT_TYPE,
        (int)AlternativeType.InitialSettingsAlternative,
        ProgressIndicator,
        "More Wet Well Initial Settings");
      _FakeInitialConditionAlternator.AddFieldMap(_InitialConditionTypeMap);
      _FakeInitialConditionAlternator.GetData(SourceElementType, SourceIDs);
    }

    public override void RunPreUpdate(IDomainDataSet dataSet)
    {
      // The base runs first since it sets DataSet and SourceIDs, which the extra alternator needs.
      base.RunPreUpdate(dataSet);
      RememberInitialConditionType();
    }

    /// <summary>
    /// Returns field map associated with the WetWellDepthAreaCurve collection
    /// </summary>
    private DynamicAlternatorCollectionFieldMap GetWetWellDepthAreaMap()
    {
      DynamicAlternatorCollectionFieldMap map = new DynamicAlternatorCollectionFieldMap("WetWellDepthAreaCurve",
        "TankDepthAreaCurve");

      map.AddFieldMap("WetWellDepthAreaCurve_WetWellArea","TankDepthAreaCurve_Area");
      map.AddFieldMap("WetWellDepthAreaCurve_WetWellDepth", "TankDepthAreaCurve_Depth");
      return map;
    }
    
    /// <summary>
    /// Returns the enumerated field map from WetWellVolumeType to TankSectionType
    /// </summary>
    private DynamicAlternatorEnumeratedFieldMap GetTankSectionMap()
    {
      // Unmapped source choices fall to 0.
      ChoiceToChoiceMap choices = new ChoiceToChoiceMap(0);
      choices.AddChoiceForSourceChoice(0, 3); // DepthArea -> CurveFunction
      choices.AddChoiceForSourceChoice(1, 1); // ConstantArea -> Constant
      choices.AddChoiceForSourceChoice(2, 4); // VolumeFunction -> VolumeFunction

      DynamicAlternatorEnumeratedFieldMap map = new DynamicAlternatorEnumeratedFieldMap("WetWellVolume",
        "TankSection",
        choices);
      return map;
    }


    /// <summary>
    /// For each scenario, points the initial elevation and level fields at its initial settings
    /// alternative and the base elevation field at its physical alternative. It then writes a level
    /// for each tank element with a local initial elevation. Example: initial elevation 105.5, base
    /// 100.0 and a type other than INVERT give 5.5; INVERT gives 0.
    /// </summary>
    public void EstablishInitialLevels(IDomainDataSet dataSet)
    {
      HmIDCollection scenarioIDs = dataSet.ScenarioManager.ElementIDs();

      Syrofen.Domain.IAlternativeField initialElevationField = (IAlternativeField)dataSet.FieldManager.
        AlternativeField("InitialSettings_TankInitialElevation", (int)AlternativeType.InitialSettingsAlternative, (int)DomainElementType.IdahoTankElementManager, 0);
      Syrofen.Domain.IAlternativeField initialLevelField = (IAlternativeField)dataSet.FieldManager.
        AlternativeField("InitialSettings_TankInitialLevel", (int)AlternativeType.InitialSettingsAlternative, (int)DomainElementType.IdahoTankElementManager, 0);
      Syrofen.Domain.IAlternativeField invertElevField = (IAlternativeField)dataSet.FieldManager.
        AlternativeField("Physical_TankBaseElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.IdahoTankElementManager, 0);

      HmIDCollection ids = dataSet.DomainElementManager((int)DomainElementType.IdahoTankElementManager).ElementIDs();

      foreach (int scenarioID in scenarioIDs)
      {
        IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioID);
        int altID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
        int geomAltID = scenario.AlternativeID((int)AlternativeType.InitialSettingsAlternative);
        initialElevationField.ActiveAlternativeID = geomAltID;
        initialLevelField.ActiveAlternativeID = geomAltID;
        invertElevField.ActiveAlternativeID = altID;

        IAlternativeRecord invertRec = invertElevField.AlternativeRecord();
        IAlternativeRecord initialRec = initialElevationField.AlternativeRecord();

        foreach (int id in ids)
        {
          // Elements whose initial elevation record is not local in this alternative are skipped.
          if (initialRec.IsLocal(id))
          {

            double invertElev = (double)invertElevField.GetValue(id);
            double initialElev = (double)initialElevationField.GetValue(id);
            // The condition type remembered before the update is looked up by element and by the
            // scenario's initial settings alternative ID.
            int conditionType = (int)_InitialConditionTypeMap.GetValue(id, geomAltID);

            double initialLevel = 0;
            if (conditionType != INVERT)
            {
              initialLevel = initialElev - invertElev;
            }
            ((IEditField)initialLevelField).SetValue(id, initialLevel);
          }
        }
      }
    }
  }

  /// <summary>
  /// Maps wet well maximum depth to tank maximum level, taking the deepest curve point instead when
  /// the volume type selects the curve.
  /// </summary>
  public class WetWellMaxDepthMap : DynamicAlternatorFieldMap
  {
    private Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support.DynamicAlternatorFieldMap _DepthAreaFieldMap;
    private Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support.DynamicAlternatorFieldMap _WetWellVolumeTypeFieldMap;


    /// <summary>
    /// Needs to be sure to get the depth IF CURVE is the selected volume method
    /// </summary>
    public WetWellMaxDepthMap(Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support.DynamicAlternatorFieldMap depthAreaFieldMap, Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support.DynamicAlternatorFieldMap wetWellVolumeTypeFieldMap)
      : base("Physical_WetWellMaxDepth","Physical_TankMaximumLevel")
    {
      _DepthAreaFieldMap = depthAreaFieldMap;
      _WetWellVolumeTypeFieldMap = wetWellVolumeTypeFieldMap;
    }

    protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
    {
      // Reads the volume type from the tank section map at the target element and alternative; 0
      // selects the curve, and any other value copies the source value as is.
      int volumeType = (int)_WetWellVolumeTypeFieldMap.GetValue(toElementID, altID);
      if (volumeType == 0) // DepthAreaCurve
      {
        double maxDepth = GetMaxDepthFromCurve(toElementID, altID);
        base.SetValue(maxDepth, fromElementID, toElementID, toField, altID);
      }
      else
      {
        base.SetValue(sourceVal, fromElementID, toElementID, toField, altID);
      }
    }

    /// <summary>
    /// Scans the curve table stored for the element and returns its largest depth, or 0 when the
    /// curve has no rows. Example: depths 1.5, 3.0 and 2.2 give 3.0. The column is read under the
    /// wet well field name.
    /// </summary>
    private double GetMaxDepthFromCurve(int elementID, int altID)
    {
      Syrofen.Domain.ICollectionFieldListManager depthAreaCollection = (Syrofen.Domain.ICollectionFieldListManager)_DepthAreaFieldMap.GetValue(elementID, altID);
      // The cast to the in-memory manager is what gives access to its DataTable.
      System.Data.DataTable table = ((InMemoryCollectionFieldListManagerBase)depthAreaCollection).DataTable;
      int count = table.Rows.Count;
      double max = double.MinValue;
      if (count > 0)
      {
        for (int i = 0; i < count; i++)
        {
          double depth = (double)table.Rows[i]["WetWellDepthAreaCurve_WetWellDepth"];
          max = Math.Max(depth, max);
        }
        return max;
      }
      return 0;
    }
  }
}
