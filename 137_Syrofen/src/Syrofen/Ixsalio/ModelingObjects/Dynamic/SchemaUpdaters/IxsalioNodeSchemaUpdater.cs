/*
 * Adapts the node schema update to the Ixsalio data set by adding extra drops, alternators and
 * element maps on top of the base nodes updater. DeleteFields removes the sanitary loading fields
 * from catch basins and manholes. GetInflowAlternators builds one inflow alternator, and
 * GetFlowAlternators puts a sanitary alternator after it. InitializeMaps passes that combined list
 * to the pressure junction map and keeps the junction chamber map in a field.
 * ApplyHeadlossDataToMaps later writes to that field, so InitializeMaps has to run first.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters {
  public class IxsalioNodeSchemaUpdater : NodesSchemaUpdater {
    public IxsalioNodeSchemaUpdater(IDomainDataSetType dataSetType,
                                      IProgressIndicator progressIndicator,
                                      IDomainDataSet preNanjingDomainDataSet)
      : base(dataSetType, progressIndicator, preNanjingDomainDataSet) { }

    /// <summary>
    /// The base fields are dropped first, and then the Ixsalio-specific ones under the sanitary
    /// loading alternative.
    /// </summary>
    protected override void DeleteFields() {
      base.DeleteFields();

      // The same four fields (loads, load count, inflow hydrograph curve and its count) are
      // dropped for catch basins here and for manholes below.
      DropFieldType(AlternativeType.SanitaryLoadingAlternative,
                        "SanitaryLoads",
                        DomainElementType.CatchBasinElementManager);

      DropFieldType(AlternativeType.SanitaryLoadingAlternative,
                        "SanitaryLoadsCount",
                        DomainElementType.CatchBasinElementManager);

      DropFieldType(AlternativeType.SanitaryLoadingAlternative,
                        "SanitaryInflowHydrographCurve",
                        DomainElementType.CatchBasinElementManager);

      DropFieldType(AlternativeType.SanitaryLoadingAlternative,
                        "SanitaryInflowHydrographCurveCount",
                        DomainElementType.CatchBasinElementManager);



      DropFieldType(AlternativeType.SanitaryLoadingAlternative,
                        "SanitaryLoads",
                        DomainElementType.ManholeElementManager);
      
      DropFieldType(AlternativeType.SanitaryLoadingAlternative,
                        "SanitaryLoadsCount",
                        DomainElementType.ManholeElementManager);
      
      DropFieldType(AlternativeType.SanitaryLoadingAlternative,
                        "SanitaryInflowHydrographCurve",
                        DomainElementType.ManholeElementManager);
      
      DropFieldType(AlternativeType.SanitaryLoadingAlternative,
                        "SanitaryInflowHydrographCurveCount",
                        DomainElementType.ManholeElementManager);
    }

    /// <summary>
    /// The list starts with the result of GetInflowAlternators, so the inflow alternator comes
    /// first and the "Node Sanitary" alternator is added after it.
    /// </summary>
    protected override List<DynamicAlternator> GetFlowAlternators(IDomainDataSet dataSet) {
      List<DynamicAlternator> generatedAlternators = GetInflowAlternators(dataSet);

      // The numeric arguments and the pre-upgrade data set are passed to the non-cached alternator
      // unchanged.
      DynamicAlternator dynamicAlternator = new DynamicAlternatorNonCached(dataSet,
                                                  12,
                                                  12,
                                                  ProgressIndicator,
                                                  "Node Sanitary",
                                                  PreNanjingDataSet);

      // The sanitary load list uses a custom map, while the hydrograph curve is mapped by field
      // name.
      dynamicAlternator.AddFieldMap(new SanitaryLoadListMap());
      dynamicAlternator.AddFieldMap("SanitaryInflowHydrographCurve");
      generatedAlternators.Add(dynamicAlternator);

      return generatedAlternators;
    }

    /// <summary>
    /// This returns a new list with one alternator. GetFlowAlternators adds to the list it gets
    /// back.
    /// </summary>
    protected override List<DynamicAlternator> GetInflowAlternators(IDomainDataSet dataSet) {
      DynamicAlternator storageAlternator = new DynamicAlternatorNonCached(dataSet,
                                                              9,
                                                              13,
                                                              ProgressIndicator,
                                                              "Node Inflow",
                                                              PreNanjingDataSet);
      storageAlternator.AddFieldMap(new IxsalioInflowListMap());
      storageAlternator.AddFieldMap("InflowHydrographList");

      List<DynamicAlternator> generatedAlternators = new List<DynamicAlternator>();
      generatedAlternators.Add(storageAlternator);

      return generatedAlternators;
    }

    private JunctionChamberMap _JunctionChamberMap;

    /// <summary>
    /// The junction chamber map is stored in a field so that ApplyHeadlossDataToMaps can reach it
    /// later. The pressure junction map receives the inflow and sanitary alternators for this data
    /// set.
    /// </summary>
    protected override void InitializeMaps(IDomainDataSet dataSet) {
      base.InitializeMaps(dataSet);

      _JunctionChamberMap = new JunctionChamberMap(DataSetType, ProgressIndicator);
      AddDomainElementMap(_JunctionChamberMap);
      AddDomainElementMap(new PressureJunctionMap(DataSetType, GetFlowAlternators(dataSet), ProgressIndicator));
    }

    /// <summary>
    /// This uses _JunctionChamberMap, which is only set in InitializeMaps. If that method has not
    /// run, the field is null.
    /// </summary>
    protected override void ApplyHeadlossDataToMaps(IDictionary<int, int> physToHeadlossMap) {
      base.ApplyHeadlossDataToMaps(physToHeadlossMap);
      _JunctionChamberMap.SetPhysToHeadlossAlternativeMap(physToHeadlossMap);
    }
  }
}
