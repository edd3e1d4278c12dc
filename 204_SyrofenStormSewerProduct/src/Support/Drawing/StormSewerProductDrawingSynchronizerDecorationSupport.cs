/*
 * Answers drawing-decoration queries for a single element manager by reading per-element values
 * from fields and returning dictionaries keyed by element id. Each public override first reads the
 * manager's domain element type id and builds data only for the ids it handles. Alternative fields
 * are read in the alternative that the given scenario selects for the matching alternative type,
 * so results can differ per scenario. Connection decorations map each element id to an
 * ElementIdentifier of the element it refers to, and the private helper writes into that shared
 * output dictionary in place. Several methods turn an empty result into null.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Drawing;
using Syrofen.Mapping.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Mapping;

namespace Syrofen.StormSewerProduct.Support.Drawing
{
	public class StormSewerProductDrawingSynchronizerDecorationSupport : DrawingSynchronizerDecorationSupportBase
	{
        /// <summary>
        /// Alternative type ids are passed both to IScenario.AlternativeID and to
        /// FieldManager.AlternativeField. The two must agree so that a field is read in the
        /// alternative the scenario selects for that type.
        /// </summary>
        private const int TopologyAlternativeTypeId = 2;
        private const int PhysicalAlternativeTypeId = 4;
        private const int PersistentAlternativeTypeId = 5;
        private const int HydrologicAlternativeTypeId = 7;

		/// <summary>
		/// The class holds no instance state, so every query reads the data set again on each call.
		/// </summary>
		public StormSewerProductDrawingSynchronizerDecorationSupport()
		{
		}

        /// <summary>
        /// Only type id 14 is handled, and its Physical_HasCheckValve values come from the
        /// scenario's physical alternative. Any other type id, or a field with no values, yields
        /// null.
        /// </summary>
        public override IHmIDToObjectDictionary GetHasCheckValvesFromManager(IDomainElementManager amanager, int scenarioId)
        {
            IHmIDToObjectDictionary idToObjectDictionary = null;
            int domainElementTypeId = amanager.DomainElementType().Id;
            if (domainElementTypeId == 14)
            {
                // The cast assumes that scenarioId names an IScenario in the scenario manager.
                IScenario scenario = (IScenario)amanager.DomainDataSet.ScenarioManager.Element(scenarioId);
                int pIDScen = scenario.AlternativeID(PhysicalAlternativeTypeId);
                IAlternativeField aIsFlapGateField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("Physical_HasCheckValve", PhysicalAlternativeTypeId, domainElementTypeId, pIDScen);
                idToObjectDictionary = (IHmIDToObjectDictionary) aIsFlapGateField.GetValues();
            }

            // Null and empty results are treated the same way, so the method never returns an
            // empty dictionary.
            if (idToObjectDictionary == null || idToObjectDictionary.Count == 0)
            {
                return null;
            }
            return idToObjectDictionary;
        }

        /// <summary>
        /// For type ids 68, 72 and 14, builds a map in which every element of the manager starts as
        /// false, then sets to true each id the predefined query reports for this scenario.
        /// Example: elements {10, 11, 12} and a query result of {11, 99} give {10: false, 11: true,
        /// 12: false}, and 99 is ignored.
        /// </summary>
        public override IHmIDToObjectDictionary GetIsControlledElementsFromManager(IDomainProject project, IDomainElementManager amanager, int scenarioId)
        {
            IHmIDToObjectDictionary idToObjectDictionary = null;
            int domainElementTypeId = amanager.DomainElementType().Id;
            switch (domainElementTypeId)
            {
                case 68:
                case 72:
                case 14:
                    {
                        HmIDCollection ids = amanager.ElementIDs();
                        // The hashtable is pre-sized to the element count because every id is
                        // inserted in the loop below.
                        idToObjectDictionary = new HmIDToObjectHashtable(ids.Count);
                        for (int i = 0; i < ids.Count; i++)
                        {
                            idToObjectDictionary[ids[i]] = false;
                        }

                        // The query wrapper is reached through the project's application model,
                        // which must cast to IMappingApplicationModel. Its wrapper must cast to
                        // StormSewerPredefinedQueries. These casts sit outside the try below, so a
                        // mismatch throws.
                        StormSewerPredefinedQueries predefinedQueries = (StormSewerPredefinedQueries)((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.PredefinedQueryWrapper;
                        // A one-entry type list limits the query to this manager's element type.
                        HmIDCollection types = new HmIDCollection(1);
                        types.Add(domainElementTypeId);
                        string err = null;
                        HmIDCollection queryIds = null;
                        // Any exception from the query is caught and discarded. queryIds then
                        // stays null and every element keeps false.
                        try
                        {
                            queryIds = predefinedQueries.GetControlledElementsByDomainElementType(project, scenarioId, out err, types);
                        }
                        catch
                        {
                        }
                        if (queryIds != null)
                        {
                            for (int i = 0; i < queryIds.Count; i++)
                            {
                                // The Contains check keeps the result limited to this manager's
                                // own elements, so ids from the query that are not in the map
                                // never add new keys.
                                if (idToObjectDictionary.Contains(queryIds[i]))
                                {
                                    idToObjectDictionary[queryIds[i]] = true;
                                }
                            }
                        }
                    }
                    break;
            }

            // Null comes back only for unhandled type ids or a manager that has no elements.
            if (idToObjectDictionary == null || idToObjectDictionary.Count == 0)
            {
                return null;
            }
            return idToObjectDictionary;
        }

        /// <summary>
        /// Only type id 3 is handled, and the result depends on the scenario's active numerical
        /// engine. Any engine other than CivilStormDynamicEngine yields the stored
        /// Physical_IsDivertedLink values. That engine yields false for every element.
        /// </summary>
        public override IHmIDToObjectDictionary GetIsDiversionLinksFromManager(IDomainElementManager amanager, int scenarioId)
        {
            IHmIDToObjectDictionary idToObjectDictionary = null;
            int domainElementTypeId = amanager.DomainElementType().Id;
            if (domainElementTypeId == 3)
            {
                IScenario scenario = (IScenario)amanager.DomainDataSet.ScenarioManager.Element(scenarioId);
                // Engine options are looked up by the IxsalioProductEngine options name, first the
                // scenario's options id and then the manager holding those options.
                int engineOptionsId = scenario.CalculationOptionsID("IxsalioProductEngine");
                ICalculationOptionsManager engineOptionsManager = amanager.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
                ICalculationOptions ac = (ICalculationOptions)engineOptionsManager.Element(engineOptionsId);
                IField engineTypeField = engineOptionsManager.CalculationOptionsField("EngineType");
                CivilStormDynamicEngine_EngineTypeEnum engineType = (CivilStormDynamicEngine_EngineTypeEnum)engineTypeField.GetValue(engineOptionsId);                
                // This is an exact string comparison on the engine name returned for this data set
                // and scenario.
                if(ActiveEngineLibrary.GetActiveNumericalEngineName(amanager.DomainDataSet, scenarioId) != "CivilStormDynamicEngine")
                {
                    // The physical alternative id is resolved only on this branch, because the
                    // other branch reads no field.
                    int pIDScen = scenario.AlternativeID(PhysicalAlternativeTypeId);
                    IAlternativeField aIsDivertedLinkField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("Physical_IsDivertedLink", PhysicalAlternativeTypeId, domainElementTypeId, pIDScen);
                    idToObjectDictionary = (IHmIDToObjectDictionary) aIsDivertedLinkField.GetValues();
                }
                else
                {
                    // Every element is set to false, so the map is non-empty and is returned
                    // rather than null whenever the manager has elements, yet nothing is marked as
                    // a diversion.
                    HmIDCollection conduitIDs = amanager.ElementIDs();
                    if (conduitIDs != null)
                    {
                        idToObjectDictionary = new HmIDToObjectHashtable(conduitIDs.Count);
                        for (int i = 0; i < conduitIDs.Count; i++)
                        {
                            idToObjectDictionary[conduitIDs[i]] = false;
                        }
                    }
                }
            }
            if (idToObjectDictionary == null || idToObjectDictionary.Count == 0)
            {
                return null;
            }
            return idToObjectDictionary;
        }

        /// <summary>
        /// Maps element ids to an ElementIdentifier (type id, element id) of a referenced element,
        /// choosing the source fields by type id. This method starts with an empty dictionary and
        /// returns it even when nothing was added. The one exception is the final else branch,
        /// which returns null when it finds no reference ids.
        /// </summary>
        public override IHmIDToObjectDictionary GetConnectionDecorationIdsFromManager(IDomainElementManager amanager, int scenarioId)
        {
            IHmIDToObjectDictionary linkConnectionDecorationIds = new HmIDToObjectHashtable();

            int domainElementTypeId = amanager.DomainElementType().Id;
            // This is a data-set-wide map from element id to type id. The 68 and 72 branches use
            // it for type lookups, while the helper and the final loop call DomainElementTypeID
            // per element instead.
            IHmIDToObjectDictionary elemIdsAndTypeIdsMap = amanager.DomainDataSet.DomainElementTypeIDs();
            IScenario scenario = (IScenario)amanager.DomainDataSet.ScenarioManager.Element(scenarioId);
            // The physical alternative id is resolved up front because most branches need it.
            int pIDScen = scenario.AlternativeID(PhysicalAlternativeTypeId);

            // For type id 68, an element gets a control-node decoration only when three conditions
            // hold. Physical_IsVariableSpeedPump must be true, VSPType must be FixedHeadType, and
            // FixedHeadType_ControlNode must hold a non-null value. Physical_PumpStation
            // references are applied afterwards and replace an entry for the same id.
            if (domainElementTypeId == 68)
            {
                IAlternativeField isVariableSpeedPumpField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("Physical_IsVariableSpeedPump", PhysicalAlternativeTypeId, domainElementTypeId, pIDScen);
                IAlternativeField pumpTypeField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("VSPType", PhysicalAlternativeTypeId, domainElementTypeId, pIDScen);
                IAlternativeField vSPControlNodeIdField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("FixedHeadType_ControlNode", PhysicalAlternativeTypeId, domainElementTypeId, pIDScen);
                IHmIDToObjectDictionary isVSPIdsMap = (IHmIDToObjectDictionary)isVariableSpeedPumpField.GetValues();
                IHmIDToObjectDictionary pumpTypeIdsMap = (IHmIDToObjectDictionary)pumpTypeField.GetValues();
                IHmIDToObjectDictionary vSPControlNodeIdMap = (IHmIDToObjectDictionary)vSPControlNodeIdField.GetValues();
                IHmIDToObjectDictionaryEnumerator isVariableSpeedPumpEnum = isVSPIdsMap.GetEnumerator();
                while (isVariableSpeedPumpEnum.MoveNext())
                {
                    // The Contains checks come before each indexer read, so elements missing from
                    // the type or control-node maps are skipped.
                    if ((bool)isVariableSpeedPumpEnum.Value && pumpTypeIdsMap.Contains(isVariableSpeedPumpEnum.Int32Key)
                        && ((VSPTypeEnum)pumpTypeIdsMap[isVariableSpeedPumpEnum.Int32Key]) == VSPTypeEnum.FixedHeadType
                        && vSPControlNodeIdMap.Contains(isVariableSpeedPumpEnum.Int32Key) && vSPControlNodeIdMap[isVariableSpeedPumpEnum.Int32Key] != null)
                    {
                        int refNodeKey = (int)vSPControlNodeIdMap[isVariableSpeedPumpEnum.Int32Key];
                        // The referenced node must appear in the data set's type map, because the
                        // indexer result is cast straight to int.
                        int refNodeTypeId = (int)elemIdsAndTypeIdsMap[refNodeKey];
                        linkConnectionDecorationIds[isVariableSpeedPumpEnum.Int32Key] = new ElementIdentifier(refNodeTypeId, refNodeKey);
                    }
                }
                // This field is fetched through DomainElementField with no alternative id, unlike
                // the scenario-bound fields above. Because the helper assigns through the indexer,
                // a pump station reference overwrites a control-node entry for the same element.
                IField stationPumpNodeKeyField = amanager.DomainDataSet.FieldManager.DomainElementField("Physical_PumpStation", PhysicalAlternativeTypeId, domainElementTypeId);
                GetReferenceNodeConnectionDecorationIds(ref linkConnectionDecorationIds, amanager, stationPumpNodeKeyField);
            }
            else if (domainElementTypeId == 72)
            {
                // For type id 72, every non-null Physical_VspbControlNode value becomes a
                // decoration with no further conditions. Pump station references then follow with
                // the same overwrite order as the 68 branch.
                IAlternativeField vspbControlNodeIdField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("Physical_VspbControlNode", PhysicalAlternativeTypeId, domainElementTypeId, pIDScen);
                IHmIDToObjectDictionary vspbControlNodeIdsMap = (IHmIDToObjectDictionary)vspbControlNodeIdField.GetValues();

                IHmIDToObjectDictionaryEnumerator vspbControlNodeEnum = vspbControlNodeIdsMap.GetEnumerator();
                while (vspbControlNodeEnum.MoveNext())
                {
                    if (vspbControlNodeEnum.Value != null)
                    {
                        int nodeKey = (int)vspbControlNodeEnum.Value;
                        int nodeTypeID = (int)elemIdsAndTypeIdsMap[nodeKey];
                        linkConnectionDecorationIds[vspbControlNodeEnum.Int32Key] = new ElementIdentifier(nodeTypeID, nodeKey);
                    }
                }
                IField stationPumpNodeKeyField = amanager.DomainDataSet.FieldManager.DomainElementField("Physical_PumpStation", PhysicalAlternativeTypeId, domainElementTypeId);
                GetReferenceNodeConnectionDecorationIds(ref linkConnectionDecorationIds, amanager, stationPumpNodeKeyField);
            }
            else if (domainElementTypeId == 23)
            {
                // For type id 23, the field comes from the manager itself by name and the group
                // "Scada" rather than from the field manager, and the helper maps its values.
                IField scadaDataField = amanager.DomainElementField("Scada_TargetElement", "Scada");
                GetReferenceNodeConnectionDecorationIds(ref linkConnectionDecorationIds, amanager, scadaDataField);
            }
            else if (domainElementTypeId == 26)
            {
                // For type id 26, the field is read under the topology alternative type.
                IField hMIDataSetLinkField = amanager.DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", TopologyAlternativeTypeId, domainElementTypeId);
                GetReferenceNodeConnectionDecorationIds(ref linkConnectionDecorationIds, amanager, hMIDataSetLinkField);
            }
            else
            {
                // The remaining type ids first gather an element-to-reference map, plus an
                // optional BoundaryConditionType map for type ids 800 and 5. A shared loop below
                // then converts these into decorations.
                IHmIDToObjectDictionary referenceNodeIds = null;
                IHmIDToObjectDictionary linkTypeIds = null;
                // This re-reads the same type id already held, so its value does not change.
                domainElementTypeId = amanager.DomainElementType().Id;
                if (domainElementTypeId == 6)
                {
                    // For type id 6, the references come from Hydrologic_OutflowNode in the
                    // scenario's hydrologic alternative.
                    int hydrologicAltId = scenario.AlternativeID(HydrologicAlternativeTypeId);
                    IAlternativeField outflowNodeIdField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("Hydrologic_OutflowNode", HydrologicAlternativeTypeId, domainElementTypeId, hydrologicAltId);
                    referenceNodeIds = (IHmIDToObjectDictionary)outflowNodeIdField.GetValues();

                }
                else if (domainElementTypeId == 8)
                {
                    // For type id 8, the references come from Physical_UpstreamPondID in the
                    // physical alternative.
                    pIDScen = scenario.AlternativeID(PhysicalAlternativeTypeId);
                    IAlternativeField stormwaterPondIdField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("Physical_UpstreamPondID", PhysicalAlternativeTypeId, domainElementTypeId, pIDScen);
                    referenceNodeIds = (IHmIDToObjectDictionary)stormwaterPondIdField.GetValues();
                }
                else if (domainElementTypeId == 800)
                {
                    // For type id 800, BoundaryElementType_ElementID supplies the reference ids
                    // and BoundaryConditionType later filters them.
                    // BoundaryCondition_RouteToCatchmentID fills in ids only for elements absent
                    // from the first map.
                    int persistentAltId = scenario.AlternativeID(PersistentAlternativeTypeId);
                    IAlternativeField boundaryElementIDField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("BoundaryElementType_ElementID", PersistentAlternativeTypeId, domainElementTypeId, persistentAltId);
                    IAlternativeField boundaryElementTypeField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("BoundaryConditionType", PersistentAlternativeTypeId, domainElementTypeId, persistentAltId);
                    referenceNodeIds = (IHmIDToObjectDictionary)boundaryElementIDField.GetValues();
                    linkTypeIds = (IHmIDToObjectDictionary)boundaryElementTypeField.GetValues();
                    IAlternativeField catchmentElementIDField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("BoundaryCondition_RouteToCatchmentID", PersistentAlternativeTypeId, domainElementTypeId, persistentAltId);

                    IHmIDToObjectDictionary regElemIdsMap = (IHmIDToObjectDictionary)catchmentElementIDField.GetValues();
                    IHmIDToObjectDictionaryEnumerator regElemEnum = regElemIdsMap.GetEnumerator();
                    while (regElemEnum.MoveNext())
                    {
                        object otId = regElemEnum.Value;
                        // Only int values are added, so null or non-int route ids are skipped.
                        if (otId is int)
                        {
                            int id = regElemEnum.Int32Key;
                            // An element whose key already exists keeps its entry, even when that
                            // entry's value is null. Example: {5: null} plus a route value {5: 40}
                            // leaves 5 at null, so 5 gets no decoration. Ids added here still pass
                            // through the BoundaryConditionType filter below.
                            if (!referenceNodeIds.Contains(id))
                            {
                                referenceNodeIds.Add(id, (int)otId);
                            }
                        }
                    }

                    // Upstream pond references are written into the output before the shared loop
                    // runs. Because that loop never replaces existing keys, these pond entries
                    // take precedence over boundary references for the same element.
                    IField stormwaterPondIdField1 = amanager.DomainDataSet.FieldManager.DomainElementField("Physical_UpstreamPondID", PhysicalAlternativeTypeId, domainElementTypeId);
                    GetReferenceNodeConnectionDecorationIds(ref linkConnectionDecorationIds, amanager, stormwaterPondIdField1);
                }
                else if (domainElementTypeId == 5)
                {

                    // Type id 5 follows the same boundary and route-to-catchment merge as type id
                    // 800 but adds no pond references.
                    int persistentAltId = scenario.AlternativeID(PersistentAlternativeTypeId);
                    IAlternativeField boundaryElementIDField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("BoundaryElementType_ElementID", PersistentAlternativeTypeId, domainElementTypeId, persistentAltId);
                    IAlternativeField boundaryElementTypeField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("BoundaryConditionType", PersistentAlternativeTypeId, domainElementTypeId, persistentAltId);
                    referenceNodeIds = (IHmIDToObjectDictionary)boundaryElementIDField.GetValues();
                    linkTypeIds = (IHmIDToObjectDictionary)boundaryElementTypeField.GetValues();
                    IAlternativeField catchmentElementIDField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("BoundaryCondition_RouteToCatchmentID", PersistentAlternativeTypeId, domainElementTypeId, persistentAltId);

                    IHmIDToObjectDictionary regElemIdsMap = (IHmIDToObjectDictionary)catchmentElementIDField.GetValues();
                    IHmIDToObjectDictionaryEnumerator regElemEnum = regElemIdsMap.GetEnumerator();
                    while (regElemEnum.MoveNext())
                    {
                        object otId = regElemEnum.Value;
                        if (otId is int)
                        {
                            int id = regElemEnum.Int32Key;
                            if (!referenceNodeIds.Contains(id))
                            {
                                referenceNodeIds.Add(id, (int)otId);
                            }
                        }
                    }
                }
                else if (domainElementTypeId == 701)
                {
                    // For type id 701, parent catchment ids come from a modeling element field
                    // with no alternative. Underdrain outflow ids from the hydrologic alternative
                    // fill in only elements that have no parent entry.
                    IField stormwaterPondIdField1 = amanager.DomainDataSet.FieldManager.ModelingElementField("LID_ParentCatchment", ModelingElementType.DomainElement, domainElementTypeId);
                    referenceNodeIds = (IHmIDToObjectDictionary)stormwaterPondIdField1.GetValues();

                    int hydrologicAltId = scenario.AlternativeID(HydrologicAlternativeTypeId);
                    IAlternativeField aLIDUnderdrainOutflowField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("Hydrologic_LIDUnderdrainOutflowElementID",
                        HydrologicAlternativeTypeId, domainElementTypeId, hydrologicAltId);
                    IHmIDToObjectDictionary idsToOutflowNodeIds = (IHmIDToObjectDictionary) aLIDUnderdrainOutflowField.GetValues();
                    IHmIDToObjectDictionaryEnumerator idsToOutflowNodeIdsEnum = idsToOutflowNodeIds.GetEnumerator();
                    while (idsToOutflowNodeIdsEnum.MoveNext())
                    {
                        // Only non-null int outflow ids are added, and an element that already has
                        // a key keeps its parent catchment value.
                        if (idsToOutflowNodeIdsEnum.Value != null && idsToOutflowNodeIdsEnum.Value is int
                            && !referenceNodeIds.Contains(idsToOutflowNodeIdsEnum.Key))
                        {
                            referenceNodeIds.Add(idsToOutflowNodeIdsEnum.Key, idsToOutflowNodeIdsEnum.Value);
                        }
                    }
                    idsToOutflowNodeIds = null;
                }
                // This is the only path in this method that returns null. Unhandled type ids reach
                // it with referenceNodeIds still null.
                if (referenceNodeIds == null || referenceNodeIds.Count == 0)
                {
                    return null;
                }
                // Each non-null reference becomes a decoration if it passes three checks. The
                // element's BoundaryConditionType, when that map exists, must be
                // BoundaryElementType. The element must not reference itself. No entry must
                // already exist for the key. Example: 51 → 77 gives 51 → (DomainElementTypeID(77),
                // 77), while 50 → 50 is skipped.
                IHmIDToObjectDictionaryEnumerator referenceNodeEnum = referenceNodeIds.GetEnumerator();
                while (referenceNodeEnum.MoveNext())
                {
                    if (referenceNodeEnum.Value != null)
                    {
                        // When linkTypeIds exists, the indexer must hold an entry for every key in
                        // referenceNodeIds, because it is cast to the enum directly.
                        if (linkTypeIds == null
                            || ((BoundaryConditionTypeEnum)linkTypeIds[referenceNodeEnum.Int32Key]) == BoundaryConditionTypeEnum.BoundaryElementType)
                        {
                            int nodeKey = referenceNodeEnum.Int32Key;
                            int elementId = (int)referenceNodeEnum.Value;
                            if (nodeKey != elementId)
                            {
                                int elementTypeId = amanager.DomainDataSet.DomainElementTypeID(elementId);
                                ElementIdentifier connectedNodeId = new ElementIdentifier(elementTypeId, elementId);
                                // Earlier entries win here, unlike the helper, which overwrites.
                                if (!linkConnectionDecorationIds.Contains(nodeKey))
                                {
                                    linkConnectionDecorationIds.Add(nodeKey, connectedNodeId);
                                }
                            }
                        }
                    }
                }
            }

            // The first four branches can return an empty dictionary here rather than null.
            return linkConnectionDecorationIds;
        }

        /// <summary>
        /// For type ids 3 and 4, combines per-element start and stop flags into a
        /// LinkControlStructureType. For type id 3 with a Natural ConduitShape, a true start flag
        /// gives Both and the stop flag is ignored. In every other case the Start and Stop bits are
        /// ORed. Example: start true and stop false give Start.
        /// </summary>
        public override IHmIDToObjectDictionary GetControlStructureDecorationIdsFromManager(IDomainElementManager amanager, int scenarioId)
        {
            IHmIDToObjectDictionary controlStructureLinkElementIds = null;
            IHmIDToObjectDictionary controlStructureLinkTypes = null;
            IHmIDToObjectDictionary controlStructureLinkShapes = null;
            int domainElementTypeId = amanager.DomainElementType().Id;
            if (domainElementTypeId == 3 || domainElementTypeId == 4)
            {
                IScenario scenario = (IScenario)amanager.DomainDataSet.ScenarioManager.Element(scenarioId);
                int pIDScen = scenario.AlternativeID(PhysicalAlternativeTypeId);
                IAlternativeField startControlStructureField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("Physical_HasStartControlStructure", PhysicalAlternativeTypeId, domainElementTypeId, pIDScen);
                IAlternativeField stopControlStructureField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("Physical_HasStopControlStructure", PhysicalAlternativeTypeId, domainElementTypeId, pIDScen);
                // The shape field is fetched for both type ids, but its values are read only for
                // type id 3, so type id 4 always takes the start/stop path.
                IAlternativeField linkShapeField = (IAlternativeField)amanager.DomainDataSet.FieldManager.AlternativeField("ConduitShape", PhysicalAlternativeTypeId, domainElementTypeId, pIDScen);
                controlStructureLinkElementIds = (IHmIDToObjectDictionary)startControlStructureField.GetValues();
                controlStructureLinkTypes = (IHmIDToObjectDictionary)stopControlStructureField.GetValues();
                if (domainElementTypeId == 3)
                {
                    controlStructureLinkShapes = (IHmIDToObjectDictionary)linkShapeField.GetValues();
                }                
            }
            // Null comes back for other type ids or when the start-flag map is empty.
            if (controlStructureLinkElementIds == null || controlStructureLinkElementIds.Count == 0)
            {
                return null;
            }

            IHmIDToObjectDictionary decorationIds = new HmIDToObjectHashtable(controlStructureLinkElementIds.Count);

            IHmIDToObjectDictionaryEnumerator controlLinkIdEnum = controlStructureLinkElementIds.GetEnumerator();
            while (controlLinkIdEnum.MoveNext())
            {
                // Every element with a non-null start value gets an entry, even one that stays
                // Undefined. Example: start false and stop false give Undefined.
                if (controlLinkIdEnum.Value != null)
                {
                    int linkElementId = controlLinkIdEnum.Int32Key;
                    LinkControlStructureType linkControlStructure = LinkControlStructureType.Undefined;
                    // The shape map is indexed by each start-map key and cast directly, so it must
                    // hold an entry for each one.
                    if (controlStructureLinkShapes != null && ((ConduitShapeEnum)controlStructureLinkShapes[linkElementId]) == ConduitShapeEnum.Natural)
                    {
                        if ((bool)controlLinkIdEnum.Value)
                        {
                            linkControlStructure |= LinkControlStructureType.Both;
                        }
                    }
                    else
                    {
                        if ((bool)controlLinkIdEnum.Value)
                        {
                            linkControlStructure |= LinkControlStructureType.Start;
                        }
                        // The stop-flag map must also hold a bool for every key of the start map.
                        if ((bool)controlStructureLinkTypes[linkElementId])
                        {
                            linkControlStructure |= LinkControlStructureType.Stop;
                        }
                    }
                    decorationIds.Add(linkElementId, linkControlStructure);
                }
            }
            return decorationIds;
        }

        /// <summary>
        /// Returns stored downstream link ids with no scenario involved. Type id 68 reads
        /// HMITopologyDownstreamLinkID and type id 800 reads HMIDataSetTopology_ReferencedCulvert,
        /// both under "HMIDataSetTopology". Other type ids, or a field with no values, yield null.
        /// </summary>
        public override IHmIDToObjectDictionary GetDirectedNodeDownstreamLinkIdsFromManager(IDomainElementManager amanager)
        {
            IHmIDToObjectDictionary connectedDownstreamLinkIds = null;
            int domainElementTypeId = amanager.DomainElementType().Id;
            if (domainElementTypeId == 68)
            {
                IField downstreamLinkField = amanager.DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology");
                connectedDownstreamLinkIds = (IHmIDToObjectDictionary)downstreamLinkField.GetValues();
            }
            else if (domainElementTypeId == 800)
            {
                IField nodeDownstreamLinkField = amanager.DomainElementField("HMIDataSetTopology_ReferencedCulvert", "HMIDataSetTopology");
                connectedDownstreamLinkIds = (IHmIDToObjectDictionary)nodeDownstreamLinkField.GetValues();
            }
            if (connectedDownstreamLinkIds == null || connectedDownstreamLinkIds.Count == 0)
            {
                return null;
            }
            return connectedDownstreamLinkIds;
        }

        /// <summary>
        /// Reads every value of the field, resolves each non-null referenced id to its type through
        /// DomainElementTypeID, and stores an ElementIdentifier under the source element id. The
        /// map is passed by ref but only modified, never replaced.
        /// </summary>
        private void GetReferenceNodeConnectionDecorationIds(ref IHmIDToObjectDictionary idToConnectedElementIdentifierMap, IDomainElementManager amanager, IField field)
        {
            IHmIDToObjectDictionary referenceNodeIdMap = (IHmIDToObjectDictionary)field.GetValues();
            IDomainDataSet modelieObjectDataSet = amanager.DomainDataSet;
            IHmIDToObjectDictionaryEnumerator stationPumpNodeEnum = referenceNodeIdMap.GetEnumerator();
            while (stationPumpNodeEnum.MoveNext())
            {
                if (stationPumpNodeEnum.Value != null)
                {
                    // A non-null value must be an int element id, because it is unboxed directly.
                    int refElemKey = (int)stationPumpNodeEnum.Value;
                    int refElemTypeID = modelieObjectDataSet.DomainElementTypeID(refElemKey);
                    // Assigning through the indexer replaces any entry that already exists for the
                    // element, so the entry written last wins.
                    idToConnectedElementIdentifierMap[stationPumpNodeEnum.Int32Key] = (new ElementIdentifier(refElemTypeID, refElemKey));
                }
            }
        }
    }
}
