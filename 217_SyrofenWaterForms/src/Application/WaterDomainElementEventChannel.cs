/*
 * Extends the domain element event channel so that a change to certain attributes also reports the
 * attributes that depend on them. AddDependentAttributes asks GetAttributeMap for a map from a
 * changed field ID to its dependent field IDs. The map is chosen by element type: pipes, tanks,
 * standard pumps, variable speed pump batteries and customer meters each get their own map, and
 * any other type gets an empty one. The dependents of all changed attributes are gathered once
 * each, and then the base class's own dependents are appended. The engine type name given to the
 * constructor selects the result fields used by both pump maps.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using System.Collections.Generic;

namespace Syrofen.Water.Forms.Application
{
    public class WaterDomainElementEventChannel : DomainElementEventChannel
    {
        /// <summary>
        /// Engine type name passed to ResultField when the pump maps look up pump definition result
        /// fields; it is set only by the constructor.
        /// </summary>
        private string m_stringNumericalEngineTypeName = "";
        public WaterDomainElementEventChannel(string engineTypeName)
        {
            m_stringNumericalEngineTypeName = engineTypeName;
        }
        /// <summary>
        /// The attribute map is built fresh on every call, so its field IDs are looked up again
        /// each time. Example for a tank, with attributeIds holding the minimum level and base
        /// elevation IDs: the minimum level adds the four elevation IDs and the base elevation adds
        /// the three level IDs, giving seven IDs in that order before the base results. IDs missing
        /// from the map add nothing, and an empty attributeIds leaves only the base results.
        /// </summary>
        protected override Syrofen.Support.Support.HmIDCollection AddDependentAttributes(int elementTypeID, Syrofen.Support.Support.HmIDCollection elementIDs, Syrofen.Support.Support.HmIDCollection attributeIds, IDomainProject project)
        {
            IDictionary<int, HmIDCollection> attributeMap = GetAttributeMap(elementTypeID, project);
            HmIDCollection list = new HmIDCollection();
            //let's add a dictionary to keep track of the ID's that we add to make sure that we only add them once.

            IDictionary<int, int> containsId = new Dictionary<int, int>();
            for (int i = 0; i < attributeIds.Count; i++)
            {
                int attributeIndex = attributeIds[i];
                if (attributeMap.ContainsKey(attributeIndex))
                {
                    HmIDCollection tempMap = attributeMap[attributeIndex];
                    for (int j = 0; j < tempMap.Count; j++)
                    {
                        int temInt = tempMap[j];
                        if (!containsId.ContainsKey(temInt))
                        {
                            containsId.Add(temInt, temInt);
                            // The list keeps first-seen order; the dictionary only answers whether
                            // an ID was already added.
                            list.Add(temInt);
                        }
                    }
                }
            }

            // Base results are appended without the duplicate check, so an ID the base also
            // reports can appear twice.
            list.AddRange(base.AddDependentAttributes(elementTypeID, elementIDs, attributeIds, project));
            return list;
        }


        #region maps

        /// <summary>
        /// Builds on the map from GetLinkMap. Both the user-defined-length flag and the
        /// user-defined length map to the unified length field, so toggling the flag or editing the
        /// value reports the length as changed. The two keys share one collection instance.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetIdahoPipeMap(int elementTypeID, IDomainProject project)
        {
            IDictionary<int, HmIDCollection> returnMap = GetLinkMap(project);
            // userDefinedLengthField -> linkLenghtField

            IField userDefinedLengthField = project.DomainDataSet.FieldManager.DomainElementField("Physical_IsUserDefinedLength"
                , StandardAlternativeName.Physical, StandardDomainElementTypeName.IdahoPipe);

            IField lengthField = project.DomainDataSet.FieldManager.DomainElementField("Physical_UserDefinedLength"
                , StandardAlternativeName.Physical, StandardDomainElementTypeName.IdahoPipe);

            IField tempField = StandardFieldNameLibrary.GetUnifiedLengthField(StandardDomainElementTypeID.IdahoPipe, project.DomainDataSet);

            HmIDCollection attIDs = new HmIDCollection();
            attIDs.Add(tempField.Id);
            // Dictionary.Add throws on a key already present, so these two keys must not also come
            // from GetLinkMap.
            returnMap.Add(userDefinedLengthField.Id, attIDs);
            returnMap.Add(lengthField.Id, attIDs);
            return returnMap;
        }
        #endregion
        #region private methods
        /// <summary>
        /// Returns a new, empty map on each call; the pipe map then adds its own entries to it.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetLinkMap(IDomainProject project)
        {
            //the map that is being returned
            IDictionary<int, HmIDCollection> returnMap = new Dictionary<int, HmIDCollection>();

            return returnMap;
        }

        /// <summary>
        /// The int is cast to DomainElementType and switched on. Any type not listed keeps the
        /// empty map created first, so AddDependentAttributes then adds only the base class's
        /// dependents.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetAttributeMap(int elementTypeID, IDomainProject project)
        {
            IDictionary<int, HmIDCollection> returnMap = new Dictionary<int, HmIDCollection>();

            switch ((DomainElementType)elementTypeID)
            {
                case DomainElementType.IdahoPipeElementManager:
                    returnMap = GetIdahoPipeMap(elementTypeID, project);
                    break;
                case DomainElementType.IdahoTankElementManager:
                    returnMap = GetTankMap(project);
                    break;
                case DomainElementType.StandardPumpElementManager:
                    returnMap = GetStandardPumpMap(project);
                    break;
                case DomainElementType.VariableSpeedPumpBatteryElementManager:
                    returnMap = GetVSPBMap(project);
                    break;
                case DomainElementType.CustomerMeter:
                    returnMap = GetCustomerMeterMap(project);
                    break;
            }

            return returnMap;
        }


        /// <summary>
        /// Ties the tank's operating range type to its four elevation fields and three level
        /// fields. A change to the range type reports all seven fields. A change to any level
        /// reports the four elevations, and a change to any elevation reports the three levels.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetTankMap(IDomainProject project)
        {
            IDictionary<int, HmIDCollection> returnMap = new Dictionary<int, HmIDCollection>();

            IField fieldType = project.DomainDataSet.FieldManager.DomainElementField(IdahoPhysicalStandardFieldName.OperatingRangeType, StandardAlternativeName.Physical,
                StandardDomainElementTypeName.IdahoTank);
            IField elevationBase = project.DomainDataSet.FieldManager.DomainElementField("Physical_TankBaseElevation", StandardAlternativeName.Physical,
                StandardDomainElementTypeName.IdahoTank);
            IField elevationMin = project.DomainDataSet.FieldManager.DomainElementField("Physical_TankMinimumElevation", StandardAlternativeName.Physical,
                StandardDomainElementTypeName.IdahoTank);
            IField elevationInitial = project.DomainDataSet.FieldManager.DomainElementField("InitialSettings_TankInitialElevation", StandardAlternativeName.InitialSettings,
             StandardDomainElementTypeName.IdahoTank);
            IField elevationMax = project.DomainDataSet.FieldManager.DomainElementField("Physical_TankMaximumElevation", StandardAlternativeName.Physical,
               StandardDomainElementTypeName.IdahoTank);
            IField levelMin = project.DomainDataSet.FieldManager.DomainElementField("Physical_TankMinimumLevel", StandardAlternativeName.Physical,
               StandardDomainElementTypeName.IdahoTank);
            IField levelInitial = project.DomainDataSet.FieldManager.DomainElementField("InitialSettings_TankInitialLevel", StandardAlternativeName.InitialSettings,
              StandardDomainElementTypeName.IdahoTank);
            IField levelMax = project.DomainDataSet.FieldManager.DomainElementField("Physical_TankMaximumLevel", StandardAlternativeName.Physical,
               StandardDomainElementTypeName.IdahoTank);


            // These three collections are each shared by several keys, so adding to one changes
            // the dependents of every key that points at it.
            HmIDCollection groupFieldIDMapping = new HmIDCollection();
            groupFieldIDMapping.Add(elevationBase.Id);
            groupFieldIDMapping.Add(elevationMin.Id);
            groupFieldIDMapping.Add(elevationInitial.Id);
            groupFieldIDMapping.Add(elevationMax.Id);
            groupFieldIDMapping.Add(levelMin.Id);
            groupFieldIDMapping.Add(levelInitial.Id);
            groupFieldIDMapping.Add(levelMax.Id);

            HmIDCollection levelMapping = new HmIDCollection();
            levelMapping.Add(levelMin.Id);
            levelMapping.Add(levelInitial.Id);
            levelMapping.Add(levelMax.Id);

            HmIDCollection operationRangeMapping = new HmIDCollection();
            operationRangeMapping.Add(elevationBase.Id);
            operationRangeMapping.Add(elevationMin.Id);
            operationRangeMapping.Add(elevationInitial.Id);
            operationRangeMapping.Add(elevationMax.Id);

            returnMap.Add(fieldType.Id, groupFieldIDMapping);
            returnMap.Add(levelMin.Id, operationRangeMapping);
            returnMap.Add(levelInitial.Id, operationRangeMapping);
            returnMap.Add(levelMax.Id, operationRangeMapping);
            returnMap.Add(elevationBase.Id, levelMapping);
            returnMap.Add(elevationMin.Id, levelMapping);
            returnMap.Add(elevationInitial.Id, levelMapping);
            returnMap.Add(elevationMax.Id, levelMapping);

            return returnMap;
        }


        /// <summary>
        /// The pump definition ID field maps to six result fields of the pump definition data,
        /// looked up under the constructor's engine name. Choosing another definition therefore
        /// reports its design, shutoff and operating flows and heads as changed.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetStandardPumpMap(IDomainProject project)
        {
            IDictionary<int, HmIDCollection> returnMap = new Dictionary<int, HmIDCollection>();
            IField pumpDefinitionField
                = project.DomainDataSet.FieldManager.DomainElementField("Physical_PumpDefinitionID",
                StandardAlternativeName.Physical,
                StandardDomainElementTypeName.StandardPump);

            // Use the IdahoPumpDefinitionData map for the based on a stadard pump definition id field.
            IField designFlowField = project.DomainDataSet.FieldManager.ResultField
                ("IdahoPumpDefinitionData_DesignFlow", m_stringNumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField shutOffHeadField = project.DomainDataSet.FieldManager.ResultField
                ("IdahoPumpDefinitionData_ShutoffHead", m_stringNumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField designHeadField = project.DomainDataSet.FieldManager.ResultField
                ("IdahoPumpDefinitionData_DesignHead", m_stringNumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField maxOpHeadField = project.DomainDataSet.FieldManager.ResultField
                ("IdahoPumpDefinitionData_MaxOperatingHead", m_stringNumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField maxOpFlowField = project.DomainDataSet.FieldManager.ResultField
                ("IdahoPumpDefinitionData_MaxOperatingFlow", m_stringNumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField maxExtFlowField = project.DomainDataSet.FieldManager.ResultField
                ("IdahoPumpDefinitionData_MaxExtendedFlow", m_stringNumericalEngineTypeName, "IdahoPumpDefinitionData");

            HmIDCollection groupFieldIDMapping = new HmIDCollection();
            groupFieldIDMapping.Add(designFlowField.Id);
            groupFieldIDMapping.Add(shutOffHeadField.Id);
            groupFieldIDMapping.Add(designHeadField.Id);
            groupFieldIDMapping.Add(maxOpHeadField.Id);
            groupFieldIDMapping.Add(maxOpFlowField.Id);
            groupFieldIDMapping.Add(maxExtFlowField.Id);
            returnMap.Add(pumpDefinitionField.Id, groupFieldIDMapping);
            return returnMap;
        }

        /// <summary>
        /// Reports the same six result fields as the standard pump map, keyed by the battery's
        /// definition field instead.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetVSPBMap(IDomainProject project)
        {
            IDictionary<int, HmIDCollection> returnMap = new Dictionary<int, HmIDCollection>();
            IField pumpDefinitionField = project.DomainDataSet.FieldManager.DomainElementField("Physical_VspbDefinition", StandardAlternativeName.Physical,
                 StandardDomainElementTypeName.VariableSpeedPumpBattery);
            // Use the IdahoPumpDefinitionData map for the based on a stadard pump definition id field.
            IField designFlowField = project.DomainDataSet.FieldManager.ResultField
                ("IdahoPumpDefinitionData_DesignFlow", m_stringNumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField shutOffHeadField = project.DomainDataSet.FieldManager.ResultField
                ("IdahoPumpDefinitionData_ShutoffHead", m_stringNumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField designHeadField = project.DomainDataSet.FieldManager.ResultField
                ("IdahoPumpDefinitionData_DesignHead", m_stringNumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField maxOpHeadField = project.DomainDataSet.FieldManager.ResultField
                ("IdahoPumpDefinitionData_MaxOperatingHead", m_stringNumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField maxOpFlowField = project.DomainDataSet.FieldManager.ResultField
                ("IdahoPumpDefinitionData_MaxOperatingFlow", m_stringNumericalEngineTypeName, "IdahoPumpDefinitionData");
            IField maxExtFlowField = project.DomainDataSet.FieldManager.ResultField
                ("IdahoPumpDefinitionData_MaxExtendedFlow", m_stringNumericalEngineTypeName, "IdahoPumpDefinitionData");

            HmIDCollection groupFieldIDMapping = new HmIDCollection();
            groupFieldIDMapping.Add(designFlowField.Id);
            groupFieldIDMapping.Add(shutOffHeadField.Id);
            groupFieldIDMapping.Add(designHeadField.Id);
            groupFieldIDMapping.Add(maxOpHeadField.Id);
            groupFieldIDMapping.Add(maxOpFlowField.Id);
            groupFieldIDMapping.Add(maxExtFlowField.Id);
            returnMap.Add(pumpDefinitionField.Id, groupFieldIDMapping);
            return returnMap;
        }


        /// <summary>
        /// A customer meter's associated element field maps to one result field, the zone of the
        /// customer node data. Unlike the pump maps, the zone is looked up under a fixed engine
        /// name from the calculation option field names, not the constructor's engine name.
        /// </summary>
        private IDictionary<int, HmIDCollection> GetCustomerMeterMap(IDomainProject project)
        {
            IDictionary<int, HmIDCollection> returnMap = new Dictionary<int, HmIDCollection>();
            IField associatedElementField
               = project.DomainDataSet.FieldManager.DomainElementField("Demand_AssociatedElement",
               StandardAlternativeName.Demand, StandardDomainElementTypeName.CustomerNode);

            IField zoneField
               = project.DomainDataSet.FieldManager.ResultField("IdahoCustomerNodeData_Zone",
               StandardCalculationOptionFieldName.EpaNetEngine, "IdahoCustomerNodeData");

            HmIDCollection groupFieldIDMapping = new HmIDCollection();
            groupFieldIDMapping.Add(zoneField.Id);
            returnMap.Add(associatedElementField.Id, groupFieldIDMapping);
            return returnMap;
        }


        #endregion
        #region  private properties
        private string NumericalEngineTypeName
        {
            get { return m_stringNumericalEngineTypeName; }
        }
        #endregion
    }
}
