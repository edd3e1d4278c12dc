/*
 * Extension helpers that read and write scenario settings on a domain data set and select element
 * IDs that carry sanitary loads. Calculation option reads and writes all go through the scenario's
 * "IxsalioProductEngine" calculation options record, and system alternative values go through the
 * scenario's alternative of the given type. When a unit other than None is passed, the field's
 * working unit is set before the value is read or written, so the value is in that unit. The
 * sanitary-load queries fetch the scenario's active topology and sanitary loading alternatives,
 * build filters on them and copy the matching IDs into arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer.Library
{
    public static class StormSewerHelperLibrary
    {
        /// <summary>
        /// The stored option is an integer engine type ID, which the data set type turns into the
        /// engine name.
        /// </summary>
        public static string GetActiveCalcEngineForScenario(this IDomainDataSet dataSet, int scenarioID)
        {
            var calcID = dataSet.GetCalcOptionIDForScenario(scenarioID);
            var engineType = 
                (int)dataSet.GetCalcOptionsValue(calcID, "HmiActiveSubNumericalEngine", UnitConversionManager.UnitIndex.None);
            return dataSet.DomainDataSetType().NumericalEngineType(engineType).Name;

        }

        /// <summary>
        /// Reverse of the getter: the name is resolved to its type ID, and that ID is written into
        /// the scenario's calculation options record.
        /// </summary>
        public static void SetActiveEngineForScenario(this IDomainDataSet dataSet, int scenarioID, string engineName)
        {
            var newEngineTypeID = dataSet.DomainDataSetType().NumericalEngineType(engineName).Id;
            var currentCalcID = dataSet.GetCalcOptionIDForScenario(scenarioID);
            var manager = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            var field = manager.CalculationOptionsField("HmiActiveSubNumericalEngine") as IEditField;
            field.SetValue(currentCalcID, newEngineTypeID);               
        }

        /// <summary>
        /// Gets the scenario's alternative IDs, one for each given alternative type, in the order the types are given.
        /// </summary>
        public static int[] GetAlternativeIDsForScenario(this IDomainDataSet dataSet, int scenarioID, 
            params AlternativeType[] altTypes)
        {
            // The as-cast gives null for an element that is not an IScenario, and any alternative
            // lookup then throws NullReferenceException.
            var scen = dataSet.ScenarioManager.Element(scenarioID) as IScenario;
            return altTypes
                .Select(altType=> scen.AlternativeID((int)altType))
                .ToArray();

        }

        public static int[] GetIncomingLinkIDsForNode(this IDomainDataSet dataSet, int nodeID)
        {
            // The cast throws InvalidCastException when the data set does not also implement
            // IDomainDataSetSearch.
            return ((IDomainDataSetSearch)dataSet).GetIncomingLinkIDsToNode(nodeID).ToArray();
        }


        public static int[] GetOutgoingLinkIDsForNode(this IDomainDataSet dataSet, int nodeID)
        {
            // Uses the same cast as the incoming lookup, but asks for the links that leave the
            // node.
            return ((IDomainDataSetSearch)dataSet).GetOutcomingLinkIDsFromNode(nodeID).ToArray();
        }

        /// <summary>
        /// The cast to T unboxes, so T must match the stored type exactly: a field holding a double
        /// read as int throws InvalidCastException.
        /// </summary>
        public static T GetSystemAlternativeValue<T>(
            this IDomainDataSet dataSet, int scenarioID, AlternativeType altType,
            string fieldName, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None)
        {
            var altID = dataSet
               .GetAlternativeIDsForScenario(scenarioID, altType)[0];

            return (T)dataSet.GetSytemAlternativField(scenarioID, altType, fieldName, unit).GetValue(altID);
        }

        public static void SetSystemAlternativeValue(
            this IDomainDataSet dataSet, int scenarioID, AlternativeType altType,
            string fieldName, object value, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None)
        {
            var altID = dataSet
               .GetAlternativeIDsForScenario(scenarioID, altType)[0];
            // The as-cast gives null for a field that is not editable, and SetValue then throws.
            var manager = dataSet.GetSytemAlternativField(scenarioID, altType, fieldName, unit) as IEditField;
            manager.SetValue(altID, value);
        }

        private static IField GetSytemAlternativField(this IDomainDataSet dataSet, int scenarioID, AlternativeType altType,
            string fieldName, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None)
        {
            // System record fields are keyed by name and alternative type, and the caller picks
            // the row by alternative ID.
            var field = dataSet.FieldManager.SystemRecordField(fieldName, (int)altType);
            if (unit != UnitConversionManager.UnitIndex.None)
            {
                ((IUnitizedField)field).WorkingUnitIndex = unit;
            }
            return field;
        }




        public static object GetCalcOptionsValue(
            this IDomainDataSet dataSet, int calcOptionsID, string fieldName, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None)
        {
            // Options are always read from the "IxsalioProductEngine" manager, whatever engine the
            // scenario runs.
            var field = dataSet.ScenarioManager
                .CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField(fieldName);

            if (unit != UnitConversionManager.UnitIndex.None)
            {
                ((IUnitizedField)field).WorkingUnitIndex = unit;
            }

            return field.GetValue(calcOptionsID);
        }

        public static void SetCalcOptionsValue(
           this IDomainDataSet dataSet, int calcOptionsID, string fieldName, object value, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None)
        {
            // Mirrors GetCalcOptionsValue, including the switch of working unit before the write.
            var manager = dataSet.ScenarioManager
               .CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField(fieldName) as IEditField;

            if (unit != UnitConversionManager.UnitIndex.None)
            {
                ((IUnitizedField)manager).WorkingUnitIndex = unit;
            }

            manager.SetValue(calcOptionsID, value);
        }



        public static int GetCalcOptionIDForScenario(this IDomainDataSet dataSet, int scenarioID)
        {
            var scen = dataSet.ScenarioManager.Element(scenarioID) as IScenario;
            // The options record ID is looked up under the "IxsalioProductEngine" name, the same
            // name the option getters and setters use.
            return scen.CalculationOptionsID("IxsalioProductEngine");
            
        }


        public static HmIDCollection GetElementsWithSanitaryLoads(this IDomainDataSet dataSet, int scenarioID)
        {
            // IDs are appended in the order nodes, links, polygons, then property connections, and
            // each group uses its own filter.
            HmIDCollection elements = new HmIDCollection();
            elements.AddRange(GetActiveElementsWithSanitaryLoads(scenarioID, dataSet, DomainElementType.BaseNodeElementManager));
            elements.AddRange(GetActiveElementsWithSanitaryLoads(scenarioID, dataSet, DomainElementType.BaseLinkElementManager));
            elements.AddRange(GetActiveElementsWithSanitaryLoads(scenarioID, dataSet, DomainElementType.BasePolygonElementManager));
            elements.AddRange(GetActivePcNodesWithSantiaryLoads(scenarioID, dataSet));
            return elements;
        }

        private static int[] GetActivePcNodesWithSantiaryLoads(int scenarioID, IDomainDataSet dataSet)
        {
            int[] returnVal = new int[0];
            int[] altIDs = dataSet.GetAlternativeIDsForScenario(scenarioID, AlternativeType.HMIActiveTopologyAlternative,
                AlternativeType.SanitaryLoadingAlternative);
            // altIDs[0] is the active topology alternative and altIDs[1] the sanitary loading one,
            // matching the order of the types passed above.
            IField activeField = dataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.PropertyConnectionElementManager, altIDs[0]);
            IField unitLoadField = dataSet.FieldManager.AlternativeField("PropertyConnectionSanitaryUnitLoadType_LoadingUnitNumber", (int)AlternativeType.SanitaryLoadingAlternative, (int)DomainElementType.PropertyConnectionElementManager, altIDs[1]);
            IField hydDomainFieldName = dataSet.FieldManager.AlternativeField("PropertyConnectionSanitaryHydrographType_HydrographCount", (int)AlternativeType.SanitaryLoadingAlternative, (int)DomainElementType.PropertyConnectionElementManager, altIDs[1]);
            IField patternFlowFieldName = dataSet.FieldManager.AlternativeField("PropertyConnectionSanitaryPatternLoadType_BaseFlow", (int)AlternativeType.SanitaryLoadingAlternative, (int)DomainElementType.PropertyConnectionElementManager, altIDs[1]);
            
            Hashtable hashTable = new Hashtable();
            hashTable["PropertyConnectionSanitaryHydrographType_HydrographCount"] = unitLoadField;            
            hashTable["PropertyConnectionSanitaryUnitLoadType_LoadingUnitNumber"] = hydDomainFieldName;
            hashTable["PropertyConnectionSanitaryPatternLoadType_BaseFlow"] = patternFlowFieldName;

            // The active check is a regular filter, while the three load fields are tested by the
            // extra SQL text below.
            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(activeField, ComparisonOperator.EqualTo, true);

            filters.AdditionalFilterStringToFieldsMap = hashTable;
            // A connection passes when any one load field is above zero: hydrograph count 0, base
            // flow 0 and loading units 3 still select it.
            filters.AdditionalFilterSQL =
                string.Format("{0} > 0 OR {1} > 0 OR {2} > 0",
                "PropertyConnectionSanitaryHydrographType_HydrographCount", "PropertyConnectionSanitaryPatternLoadType_BaseFlow",
                "PropertyConnectionSanitaryUnitLoadType_LoadingUnitNumber");

            returnVal = GetSelectedItems(dataSet, DomainElementType.PropertyConnectionElementManager, filters);
            return returnVal;
        }

        private static int[] GetActiveElementsWithSanitaryLoads(int scenarioID, IDomainDataSet dataSet,
            DomainElementType domType)
        {
            int[] altIDs = dataSet.GetAlternativeIDsForScenario(scenarioID, AlternativeType.HMIActiveTopologyAlternative,
                AlternativeType.SanitaryLoadingAlternative);
            // Both fields are looked up for the element type being queried, so the node, link and
            // polygon managers each use their own fields.
            IField activeField = dataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)domType, altIDs[0]);
            IField loadCount = dataSet.FieldManager.AlternativeField("SanitaryLoadsCount", (int)AlternativeType.SanitaryLoadingAlternative, (int)domType, altIDs[1]);
            var mgr = dataSet.DomainElementManager((int)domType);
            FilterContextCollection filters = new FilterContextCollection(2);
            filters.Add(activeField, ComparisonOperator.EqualTo, true);
            // An element with a sanitary load count of zero fails the GreaterThan 0 test.
            filters.Add(loadCount, ComparisonOperator.GreaterThan, 0);
            return GetSelectedItems(dataSet, domType, filters);
        }

        private static int[] GetSelectedItems(IDomainDataSet dataSet, DomainElementType domType, FilterContextCollection filters)
        {
            int[] returnVal = new int[] { };
            var mgr = dataSet.DomainElementManager((int)domType);
            // The ID collection is disposed by the using block, so its IDs are copied out first;
            // an empty selection returns an empty array, not null.
            using (var hmIDCollection = mgr.SelectElementIDs(new SortContextCollection(0), filters))
            {
                if (hmIDCollection.Count > 0)
                {
                    returnVal = new int[hmIDCollection.Count];
                    hmIDCollection.CopyTo(returnVal, 0);
                }

                return returnVal;
            }
        }


        public static void SetValueAt(this ICollectionFieldListManager collection, string fieldName, int index, object value, UnitConversionManager.UnitIndex workingUnit = UnitConversionManager.UnitIndex.None)
        {
            // With a unit, the write goes through UnitizedField, which sets the working unit
            // first; without one, the plain field is written in whatever unit it already holds.
            if (workingUnit != UnitConversionManager.UnitIndex.None)
            {
                ((IEditField)collection.UnitizedField(fieldName, workingUnit)).SetValue(index, value);
            }
            else
            {
                ((IEditField)collection.Field(fieldName)).SetValue(index, value);
            }
        }

        public static T GetValueAt<T>(this ICollectionFieldListManager collection, string fieldName, int index)
        {
            // Follows the same unboxing rule as GetSystemAlternativeValue: T must match the stored
            // type.
            return (T)collection.Field(fieldName).GetValue(index);
        }

        public static double GetUnitizedValueAt(this ICollectionFieldListManager collection, string fieldName, int index, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None)
        {
            // With the default None unit, the value comes back in the field's current working
            // unit.
            return collection.UnitizedField(fieldName, unit).GetDoubleValue(index);
        }

        public static IUnitizedField UnitizedField(this ICollectionFieldListManager collection, string fieldName, UnitConversionManager.UnitIndex unit = UnitConversionManager.UnitIndex.None)
        {
            // A field that is not unitized comes back null from the as-cast; with a unit given,
            // setting the unit then throws NullReferenceException, and with None the null is
            // returned.
            var field = collection.Field(fieldName) as IUnitizedField;
            if (unit != UnitConversionManager.UnitIndex.None)
            {
                field.WorkingUnitIndex = unit;
            }

            return field;
        }




    }
}
