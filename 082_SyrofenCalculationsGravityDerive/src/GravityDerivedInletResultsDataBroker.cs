/*
 * Derives inlet results from the catchments that drain to the inlet: their total drainage area and
 * their area-weighted rational runoff coefficient. Both calculations find catchments whose
 * Hydrologic_OutflowNode, read under the scenario's hydrologic alternative, equals the inlet's
 * element ID. Both skip catchments that are not active in the current topology. InitializeFieldMap
 * registers the catchment fields with their alternative types, so GetFieldValue can read them by
 * catchment and alternative. The coefficient uses the unified area result from the polygon broker
 * in acres as each catchment's weight. Each catchment's coefficient is either its single value or
 * a composite of its subareas.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.GravityDerived
{
    public class GravityDerivedInletResultsDataBroker : GravityDerivedResultRecordDataBrokerBase
    {
        public GravityDerivedInletResultsDataBroker(GravityDerivedResultDataConnection resultDataConnection)
            : base(resultDataConnection, "GravityDerivedInletResults")
        { }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            switch (fieldTypeName)
            {
                case "GravityDerivedInletResults_InletC":
                    return GetInletC(elementID, scenarioID);

                case "GravityDerivedInletResults_InletDrainageArea":
                    return GetInletArea(elementID, scenarioID);

                default: return new IndexOutOfRangeException(fieldTypeName);
            }
        }

        protected override void InitializeFieldMap()
        {
            // Fields are registered against the catchment element manager. The scaled area is tied
            // to the topology alternative and read in acres, and the others to the hydrologic
            // alternative.
            AddAlternativeField("RationalMethodType_RationalCCoefficient",     DomainElementType.CatchmentElementManager, AlternativeType.HydrologicAlternative);
            AddAlternativeField("AreaDefinitionType", DomainElementType.CatchmentElementManager, AlternativeType.HydrologicAlternative);
            AddAlternativeField("Hydrologic_Area",     DomainElementType.CatchmentElementManager, AlternativeType.HydrologicAlternative);
            AddAlternativeField("HMIGeometryScaledArea", DomainElementType.CatchmentElementManager, AlternativeType.HMIDataSetTopologyAlternative, UnitConversionManager.UnitIndex.Acres);
            AddAlternativeField("Hydrologic_OutflowNode", DomainElementType.CatchmentElementManager, AlternativeType.HydrologicAlternative);
            AddAlternativeField("Hydrologic_UseScaledArea", DomainElementType.CatchmentElementManager, AlternativeType.HydrologicAlternative);
        }

        /// <summary>
        /// Total area is the sum over active catchments of either the scaled geometry area or the
        /// user-entered area. For example, an active catchment with scaled area 2.0 plus an active
        /// one with user area 1.5, plus an inactive one, gives 3.5. No matching catchments gives
        /// NaN, while matches that are all inactive give 0.
        /// </summary>
        private double GetInletArea(int elementID, int scenarioID)
        {
            //The scenario specifies a Hyrologic alternative and a Topology Alternative.  However, on the inlets it is the Outflow Node that we need
            //to ensure is linked in the Hydrologic proper.
            int hydroAlt = GetAlternativeID(scenarioID, AlternativeType.HydrologicAlternative);
            int topoAlt = GetAlternativeID(scenarioID, AlternativeType.HMIDataSetTopologyAlternative);

            // Setting the lookup field to the hydrologic alternative before the search makes the
            // match use that alternative's outflow node assignments.
            var nodesinCatchment = GetField("Hydrologic_OutflowNode");
            ((IAlternativeField)nodesinCatchment).ActiveAlternativeID = hydroAlt;

            var catchmentsManager = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            // Activity flag used to drop catchments that are not part of the active topology.
            var activeInCurrentTopologyField = catchmentsManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");


            // Each entry in the returned collection is a catchment ID whose outflow node field
            // equals elementID.
            IHmIDDelayedCollection indexCollection = GetElementIDsForFieldValue(nodesinCatchment, elementID, catchmentsManager);

            if (indexCollection.Count > 0)
            {
                double totalAreaAcres = 0;
                for (int i = 0; i < indexCollection.Count; i++)
                {
                    var nodeId = indexCollection[i];
                    bool isActive = (bool)activeInCurrentTopologyField.GetValue(nodeId);
                    if (isActive)
                    {
                        // The flag and user area are read under the hydrologic alternative, while
                        // the scaled area is read under the topology alternative.
                        bool useScaledArea = (bool)GetFieldValue("Hydrologic_UseScaledArea", nodeId, hydroAlt);
                        if (useScaledArea)
                        {
                            double scaledArea = (double)GetFieldValue("HMIGeometryScaledArea", nodeId, topoAlt);
                            totalAreaAcres += scaledArea;
                        }
                        else
                        {
                            double userDefinedArea = (double)GetFieldValue("Hydrologic_Area", nodeId, hydroAlt);
                            totalAreaAcres += userDefinedArea;
                        }
                        
                    }
                }
                return totalAreaAcres;
            }

            return double.NaN;

        }

        /// <summary>
        /// Result is sum(C × area) / sum(area) over active catchments. For example, 2 ac at C 0.9
        /// and 3 ac at C 0.4 give (1.8 + 1.2) / 5 = 0.6. NaN is returned when no catchment matches
        /// or the active area totals zero.
        /// </summary>
        private double GetInletC(int elementID, int scenarioID)
        {
            //The scenario specifies a Hyrologic alternative and a Topology Alternative.  However, on the inlets it is the Outflow Node that we need
            //to ensure is linked in the Hydrologic proper.
            int hydroAlt = GetAlternativeID(scenarioID, AlternativeType.HydrologicAlternative);
            int topoAlt = GetAlternativeID(scenarioID, AlternativeType.HMIDataSetTopologyAlternative);

            var nodesinCatchment = GetField("Hydrologic_OutflowNode");
            ((IAlternativeField)nodesinCatchment).ActiveAlternativeID = hydroAlt;
            
            var catchmentsManager = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

            var activeInCurrentTopologyField = catchmentsManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            
            // Reads the unified area computed by the GravityDerivedPolygonResults broker, switched
            // to acres so the weights match the acre-based areas used for composite coefficients.
            var totalArea1 = (IUnitizedField)ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).ResultField("GravityDerivedPolygonResults_UnifiedArea", "GravityDerivedPolygonResults");
            totalArea1.WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;
            
            IHmIDDelayedCollection indexCollection = GetElementIDsForFieldValue(nodesinCatchment, elementID, catchmentsManager);


            if (indexCollection.Count >= 1)
            {
                double totalArea = 0;
                double summation = 0;
                
                for (int i = 0; i < indexCollection.Count; i++)
                {
                    var nodeId = indexCollection[i];
                    bool isActive = (bool)activeInCurrentTopologyField.GetValue(nodeId);

                    if (isActive)
                    {
                        var calcArea = totalArea1.GetDoubleValue(nodeId);
                        // The same catchment area is passed on, so a composite coefficient scales
                        // its subarea fractions to this area.
                        var rationalC = GetRationalCByAreaType(nodeId, hydroAlt, calcArea);
                        
                        totalArea += calcArea;
                        summation += rationalC * calcArea;
                    }
                }
                if (totalArea > 0)
                {
                    return summation / totalArea;
                }
                return double.NaN;
            }
            return double.NaN;
        }

        /// <summary>
        /// A Basic area definition uses the catchment's single rational C, and any other definition
        /// type uses the subarea composite.
        /// </summary>
        double GetRationalCByAreaType(int catchmentId, int hydID, double totalAreaAcres)
        {
            AreaDefinitionTypeEnum areaDefType = (AreaDefinitionTypeEnum)GetFieldValue("AreaDefinitionType", catchmentId, hydID);
            if (areaDefType == AreaDefinitionTypeEnum.Basic)
                return (double)GetFieldValue("RationalMethodType_RationalCCoefficient", catchmentId, hydID);
            else
                return GetCompositeC(catchmentId, hydID, totalAreaAcres);
        }

        
        /// <summary>
        /// Each subarea's area is its percent-of-total value times the catchment area. The areas
        /// and runoff coefficients are collected in CAreaDataList, and its computed CompositeC is
        /// returned. If the subarea areas differ from the catchment area by more than 0.1% either
        /// way, the catchment's single rational C is used instead.
        /// </summary>
        double GetCompositeC(int catchmentId, int hydID, double totalAreaAcres)
        {
            var subareaCollectionField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("SubareaCollection", "Hydrologic", "Catchment");
            ((IAlternativeField)subareaCollectionField).ActiveAlternativeID = hydID;
            var collectionOfSubareas = (ICollectionFieldListManager)subareaCollectionField.GetValue(catchmentId);

            var pctOfTotalAreaField = collectionOfSubareas.Field("SubareaCollection_PercentOfTotalArea") as IUnitizedField;
            pctOfTotalAreaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            var runoffCoefficientField = collectionOfSubareas.Field("SubareaCollection_RunoffCoefficient") as IUnitizedField;
            
            double sumOfSubareaRunoff = 0.0;
            double sumOfUserDefinedSubareaAreas = 0.0;
            // The list is sized up front for the number of subareas in the collection.
            var cAreaDatabase = new CAreaDataList(collectionOfSubareas.Count);
            for (int i = 0; i < collectionOfSubareas.Count; i++)
            {
                var userPctArea = pctOfTotalAreaField.GetDoubleValue(i);
                var userDefSubareaAcres = (userPctArea * totalAreaAcres);
                sumOfUserDefinedSubareaAreas += userDefSubareaAcres;
                double c = runoffCoefficientField.GetDoubleValue(i);
                cAreaDatabase.Add(c, userDefSubareaAcres);
            }

            cAreaDatabase.Compute();
            sumOfSubareaRunoff = cAreaDatabase.CompositeC;
            // With a 10 ac catchment and subarea fractions 0.6 and 0.5, the subareas total 11 ac,
            // which exceeds 10.01, so the single C is returned. A 10 ac catchment with a single
            // 0.9 fraction gives 9 ac, and 10 exceeds 9.009, so the single C is returned as well.
            if (sumOfUserDefinedSubareaAreas > (totalAreaAcres * 1.001))
                return (double)GetFieldValue("RationalMethodType_RationalCCoefficient", catchmentId, hydID); //Too much subarea area
            else if (totalAreaAcres > (sumOfUserDefinedSubareaAreas  * 1.001))
                return (double)GetFieldValue("RationalMethodType_RationalCCoefficient", catchmentId, hydID); //not enough area defined

            return sumOfSubareaRunoff;
        }
    }
}
