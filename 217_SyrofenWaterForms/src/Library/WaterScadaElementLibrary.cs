/*
 * Builds choice lists and field lookups for SCADA configuration in the water model. Two public
 * paths turn SCADA data sources that allow realtime or historical data into a list of signal
 * entries keyed by signal ID. Another path turns the target element's type into a sorted list of
 * allowed target attributes, keyed by enumeration value. GetIFieldForAttribute and
 * TargetElementAttribute_ValueSet use the same target-attribute table to find the result field for
 * an attribute and copy its storage unit into the editor model. Each method works only on the data
 * set or editor model it is given and keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using System.Collections;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.Water.Forms.Library
{
    public static class WaterScadaElementLibrary
    {
        /// <summary>
        /// Returns every signal whose data source has the realtime flag set to true, as label/ID
        /// entries headed by a "none" entry with key 0.
        /// </summary>
        public static IList GetRealtimeSignals(IDomainDataSet domainDataSet, ElementIdentifierFormat identifierFormat)
        {
            // SCADA data sources are support elements, so they are reached through the support
            // element manager for that type and not through a modeling element manager.
            ISupportElementManager scadaDataSourceManager = domainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
            IField filterField = scadaDataSourceManager.SupportElementField("ScadaDataSource_SupportsRealtimeData");
            FilterContextCollection filterByRealtimeData = new FilterContextCollection();
            filterByRealtimeData.Add(filterField, ComparisonOperator.EqualTo, true);

            // An empty sort context leaves the ID order to the manager; the cast assumes the
            // manager returns an HmIDCollection.
            HmIDCollection ids = (HmIDCollection)scadaDataSourceManager.SelectElementIDs(new SortContextCollection(), filterByRealtimeData);
            return FilterOnDatasourceIDs(domainDataSet, ids, identifierFormat);

        }

        /// <summary>
        /// Same as GetRealtimeSignals, except the data sources are filtered on the historical flag
        /// instead of the realtime one.
        /// </summary>
        public static IList GetHistoricalSignals(IDomainDataSet domainDataSet,
            ElementIdentifierFormat identifierFormat)
        {
            ISupportElementManager scadaDataSourceManager = domainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
            IField filterField = scadaDataSourceManager.SupportElementField("ScadaDataSource_SupportsHistoricalData");
            FilterContextCollection filterByHistoricalData = new FilterContextCollection();
            filterByHistoricalData.Add(filterField, ComparisonOperator.EqualTo, true);

            HmIDCollection ids = (HmIDCollection)scadaDataSourceManager.SelectElementIDs(new SortContextCollection(), filterByHistoricalData);
            return FilterOnDatasourceIDs(domainDataSet, ids, identifierFormat);

        }

        /// <summary>
        /// Retrieves the valid SCADA attribute choices for an elementType
        /// </summary>
        /// <param name="elementTypeID">The element type to get choices for.</param>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="attributeField">The attribute field to get choices from.</param>
        /// <param name="currentValue">The current value of the attribute field.</param>
        /// <returns>A list of possible attribute choices.</returns>
        public static IList GetAttributeChoicesForElementType(
            int elementTypeID,
            IDomainDataSet domainDataSet,
            IEnumeratedField attributeField,
            int currentValue)
        {
            // Maps each target attribute enumeration value to data that says which element types
            // support it and which result field it has for each type.
            IDictionary<int, ITargetAttributeFieldData> targetDictionary =
                ScadaElementLibrary.GetTargetAttributeFieldData(domainDataSet);

            IList result = new ArrayList();
            // The labels for the entries come from the enumerated field's members and not from the
            // target table, so the members are indexed by enumeration value for direct lookup.
            IEnumeratedMember[] members = attributeField.GetEnumeratedMembers();
            IDictionary<int, IEnumeratedMember> memberDictionary = new Dictionary<int, IEnumeratedMember>(members.Length);
            for (int ii = 0; ii < members.Length; ii++)
            {
                // Dictionary.Add throws if two members share an enumeration value.
                memberDictionary.Add(members[ii].EnumerationValue, members[ii]);
            }

            // Records whether the stored value is among the offered choices, so a value that no
            // longer fits the element type still shows up.
            bool wasValueFound = false;
            foreach (KeyValuePair<int, ITargetAttributeFieldData> pair in targetDictionary)
            {
                // An element type ID of -1 skips the support check and offers every attribute in
                // the table. An ID of 0 is checked like any other type.
                if (pair.Value.SupportsAttribute(elementTypeID) || elementTypeID == -1)
                {
                    // Each entry pairs the member label with the enumeration value as its key. The
                    // lookup throws if the table holds a key with no matching member.
                    result.Add(new DictionaryEntryEx(memberDictionary[pair.Key].Label,
                        pair.Key, DictionaryEntryExStringType.Key));

                    if (pair.Key == currentValue)
                    {
                        wasValueFound = true;
                    }
                }
            }

            // A current value outside the supported set is added anyway, so the editor can still
            // show what is stored. Zero is left out here because entry 0 is always placed at the
            // head below.
            if (!wasValueFound && currentValue != 0)
            {
                result.Add(new DictionaryEntryEx(memberDictionary[currentValue].Label,
                    currentValue, DictionaryEntryExStringType.Key));
            }

            ((ArrayList)result).Sort(new StringKeyDictionaryEntryExComparer());
            // Entry 0 is inserted after the sort, so it stays first no matter how its label sorts.
            // For example, choices B and A with entry 0 labelled "None" give [None, A, B].
            result.Insert(0, new DictionaryEntryEx(memberDictionary[0].Label, memberDictionary[0].EnumerationValue,
                                DictionaryEntryExStringType.Key));

            return result;
        }

        /// <summary>
        /// Given the results of an attribute for a given element type, retrieve
        /// the IField.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <returns>The IField for given attribute and element type.</returns>
        public static IField GetIFieldForAttribute(
            IDomainDataSet domainDataSet,
            int targetAttributeValue,
            int targetElementTypeID)
        {
            // The lookup fails in two cases, and both give null: the attribute value is not in the
            // table, or the attribute has no result field for the element type.
            IDictionary<int, ITargetAttributeFieldData> targetDictionary =
                ScadaElementLibrary.GetTargetAttributeFieldData(domainDataSet);

            if (targetDictionary.ContainsKey(targetAttributeValue))
            {
                ITargetAttributeFieldData data = targetDictionary[targetAttributeValue];

                // The check comes before ResultFieldFor, so that call is only made for element
                // types the attribute reports it supports.
                if (data.SupportsResultField(targetElementTypeID))
                {
                    return data.ResultFieldFor(targetElementTypeID);
                }
            }

            return null;
        }

        /// <summary>
        /// Called after the target attribute changes on a SCADA element in the editor. It resets
        /// the element's storage unit to match the result field the attribute points to, then
        /// commits the editor model.
        /// </summary>
        public static void TargetElementAttribute_ValueSet(
            IDomainDataSet domainDataSet,
            DomainElementEditorModelBase domainElementEditorModel,
            int elementId)
        {
            IDomainFieldDefinition targetAttributeField =
                domainElementEditorModel.FieldDefinitionNamed("TargetAttribute") as IDomainFieldDefinition;

            // The stored value is cast straight to TargetAttribute, so the field is expected to
            // hold that enum's values.
            TargetAttribute targetAttribute = (TargetAttribute)targetAttributeField.GetValue(elementId);

            // With no attribute chosen, the method returns before any change and before Commit, so
            // the storage unit keeps its old value.
            if (targetAttribute == TargetAttribute.NullAttribute) { return; }

            IDomainFieldDefinition targetElementIDField =
                domainElementEditorModel.FieldDefinitionNamed("Scada_TargetElement") as IDomainFieldDefinition;

            // The target element ID is cast without a type check, unlike in
            // GetTargetElementAvailableAttributes, so this path expects an int to be stored.
            int targetElementID = (int)targetElementIDField.GetValue(elementId);
            int targetElementType = domainDataSet.DomainElementTypeID(targetElementID);

            IField unitizedField = GetIFieldForAttribute(domainDataSet, (int)targetAttribute,
                targetElementType);

            // The storage unit is written through the underlying edit field, which is reached from
            // the editor's field definition.
            IEditField storageUnitField = ((DomainFieldDefinition)domainElementEditorModel.FieldDefinitionNamed(
                "Scada_TargetElementStorageUnit")).GetAttribute() as IEditField;

            // Set StorageUnit to initialize to what the target element attribute field
            // is initialized to.
            if (unitizedField != null)
            {
                // The storage unit index is only copied for fields that carry units. A field
                // without units, and an attribute with no result field, both write 0.
                if (unitizedField is IUnitizedField)
                {
                    IUnitizedField unitField = unitizedField as IUnitizedField;
                    storageUnitField.SetValue(elementId, (int)unitField.StorageUnitIndex);
                }
                else
                {
                    storageUnitField.SetValue(elementId, 0);
                }
            }
            else
            {
                storageUnitField.SetValue(elementId, 0);
            }
            // Commit pushes the storage unit change through the editor model after all the
            // branches above.
            domainElementEditorModel.Commit();
        }

        /// <summary>
        /// For a given FieldDefintion, will retrieve a list of SCADA attributes.
        /// </summary>
        /// <param name="manager">The model element manager.</param>
        /// <param name="domainElementEditorModel">The element tree model.</param>
        /// <param name="fd">The field definition.</param>
        /// <param name="id">The id of the ScadaDatasource element.</param>
        /// <returns>A list of possible attribute choices</returns>
        public static IList GetTargetElementAvailableAttributes(
            IModelingElementManager manager,
            DomainElementEditorModelBase domainElementEditorModel,
            IFieldDefinition fd,
            int id)
        {
            // The target table is read from the manager's data set, which is the data set the
            // choice lists below are built from.
            IDictionary<int, ITargetAttributeFieldData> targetDictionary =
                ScadaElementLibrary.GetTargetAttributeFieldData(manager.DomainDataSet);


            IList result = new ArrayList();
            // Prototype managers skip the element-specific filter and offer the field's full
            // choice list, since no single target element is checked there.
            if (!(manager is IPrototypeDomainElementManager))
            {
                DomainFieldDefinition dfd = fd as DomainFieldDefinition;
                // The selected value goes on as the current value, so it is kept in the list even
                // if the target type no longer supports it.
                int selectedValue = (int)dfd.GetValue(id);

                IEnumeratedField modelAttributeField = dfd.GetAttribute() as IEnumeratedField;

                IDomainFieldDefinition targetElementIDField =
                    domainElementEditorModel.FieldDefinitionNamed("Scada_TargetElement") as IDomainFieldDefinition;

                object val = targetElementIDField.GetValue(id);
                int targetElementID = 0;
                // A stored value that is not an int leaves the target ID at 0, which the next
                // check treats as "no target".
                if (val is int) { targetElementID = (int)val; }

                int targetElementType = 0;
                // The existence check keeps DomainElementTypeID from being called on an ID that is
                // absent from the data set. In that case the type stays 0 and only attributes that
                // support type 0 are offered.
                if (targetElementID > 0 &&
                    manager.DomainDataSet.Exists(targetElementID))
                {
                    targetElementType = manager.DomainDataSet.DomainElementTypeID(targetElementID);
                }

                result = GetAttributeChoicesForElementType(targetElementType, manager.DomainDataSet,
                    modelAttributeField, selectedValue);
            }
            else
            {
                IEnumeratedField modelAttributeField = ((DomainFieldDefinition)fd).GetAttribute() as IEnumeratedField;
                result = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(modelAttributeField);
            }
            return result;
        }

        /// <summary>
        /// Turns a set of data source IDs into signal choices. Each entry's label joins the signal
        /// label and its data source label, and its key is the signal ID. The first entry is always
        /// "none" with key 0.
        /// </summary>
        private static IList FilterOnDatasourceIDs(IDomainDataSet domainDataSet, HmIDCollection ids,
                        ElementIdentifierFormat identifierFormat)
        {
            IList result = new ArrayList();

            ISupportElementManager scadaDataSourceManager = domainDataSet.SupportElementManager(
                        (int)SupportElementType.ScadaDataSource);
            // If there are no data sources at all, or none passed the filter, the list holds only
            // the "none" entry.
            if (scadaDataSourceManager.Count == 0 || ids.Count == 0)
            {
                result.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"],
                    0, DictionaryEntryExStringType.Key));
            }
            else
            {
                IField labelField = scadaDataSourceManager.ModelingElementField("Label");
                // Data source labels are fetched once, keyed by data source ID, and are looked up
                // per signal in the loop below.
                IHmIDToObjectDictionary labelValues = labelField.GetValues(ids) as IHmIDToObjectDictionary;


                ISupportElementManager scadaSignalManager = domainDataSet.SupportElementManager(
                    (int)SupportElementType.ScadaSignal);

                FilterContextCollection filter = new FilterContextCollection();
                // The IN clause is built as text. Every ID but the last gets a trailing comma,
                // then the last ID closes the bracket. For example, IDs 3, 7 and 9 give
                // "ScadaSignal_ScadaDatasourceID IN (3,7,9)".
                filter.AdditionalFilterSQL = "ScadaSignal_ScadaDatasourceID IN (";
                for (int i = 0; i < ids.Count - 1; i++)
                {
                    filter.AdditionalFilterSQL += ids[i].ToString() + ",";
                }

                if (ids.Count > 0)
                {
                    filter.AdditionalFilterSQL += ids[ids.Count - 1].ToString() + ")";
                }

                // Maps the column name used in the SQL text to its field, and the field is read
                // back from this map below to fetch each signal's data source ID.
                filter.AdditionalFilterStringToFieldsMap["ScadaSignal_ScadaDatasourceID"] =
                    scadaSignalManager.SupportElementField("ScadaSignal_ScadaDatasourceID");


                HmIDCollection filteredSignalIDs = (HmIDCollection)scadaSignalManager.SelectElementIDs(new SortContextCollection(), filter);

                IField signalLabelField = scadaSignalManager.ModelingElementField("Label");

                // Signal labels and data source IDs are each fetched in one call for all filtered
                // signals, rather than once per signal.
                IHmIDToObjectDictionary signalLabelValues = signalLabelField.GetValues(filteredSignalIDs) as IHmIDToObjectDictionary;
                IHmIDToObjectDictionary datasourceValues = (filter.AdditionalFilterStringToFieldsMap["ScadaSignal_ScadaDatasourceID"]
                    as IField).GetValues(filteredSignalIDs) as IHmIDToObjectDictionary;

                // The wrapper applies the requested identifier format to each signal's label in
                // DisplayLabel.
                ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(filteredSignalIDs,
                    scadaSignalManager, true, null, identifierFormat);

                result.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"],
                    0, DictionaryEntryExStringType.Key));

                for (int i = 0; i < filteredSignalIDs.Count; i++)
                {
                    // Finds the data source of this signal, so its label can be read from the
                    // labels fetched above.
                    int matchingDatasourceID = (int)datasourceValues[filteredSignalIDs[i]];

                    // The "SignalDataSourceLabel" text template is filled with the signal label
                    // and then the data source label, and the wrapper then formats the result for
                    // display.
                    string result2 = wrapper.DisplayLabel(filteredSignalIDs[i],
                        TextManager.Current["SignalDataSourceLabel", new string[] { (string)signalLabelValues[filteredSignalIDs[i]],
                        (string)labelValues[matchingDatasourceID]}]);

                    result.Add(new DictionaryEntryEx(result2,
                        filteredSignalIDs[i], DictionaryEntryExStringType.Key));
                }

            }

            return result;
        }

        /// <summary>
        /// True for any attribute in either the numeric or the enumerated observed-boundary group
        /// below.
        /// </summary>
        private static bool IsObservedBoundaryField(TargetAttribute attribute)
        {
            return IsObservedBoundaryNumericField(attribute) || IsObservedBoundaryEnumeratedField(attribute);
        }
        /// <summary>
        /// Groups the observed-boundary attributes that carry a setting or level value.
        /// </summary>
        private static bool IsObservedBoundaryNumericField(TargetAttribute attribute)
        {
            switch (attribute)
            {
                case TargetAttribute.ObservedBoundary_Tank_Level:
                case TargetAttribute.ObservedBoundary_Pump_Setting:
                case TargetAttribute.ObservedBoundary_PRV_Pressure:
                case TargetAttribute.ObservedBoundary_TCV_Headloss:
                case TargetAttribute.ObservedBoundary_FCV_Flow:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Groups the observed-boundary attributes that carry a status value.
        /// </summary>
        private static bool IsObservedBoundaryEnumeratedField(TargetAttribute attribute)
        {
            switch (attribute)
            {
                case TargetAttribute.ObservedBoundary_Pump_Status:
                case TargetAttribute.ObservedBoundary_PRV_Status:
                case TargetAttribute.ObservedBoundary_Pipe_Status:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Overload that throws away the extra out values and returns only the result field name.
        /// </summary>
        private static string LookupObservedBoundaryFieldName(TargetAttribute attribute, int elementType)
        {
            string attributeFieldName;
            int attributeType;
            int targetElementType;
            return LookupObservedBoundaryFieldName(attribute, elementType, out attributeFieldName, out attributeType, out targetElementType);
        }
        /// <summary>
        /// Maps a boundary element type and an observed attribute to the name of the result field.
        /// Through the out parameters it also gives the name of the element type's attribute-type
        /// field, the attribute-type enum value and a target element type code. An unmatched
        /// combination returns an empty string.
        /// </summary>
        private static string LookupObservedBoundaryFieldName(TargetAttribute attribute, int elementType, out string attributeFieldName, out int attributeType, out int targetElementType)
        {
            string result = string.Empty;
            attributeFieldName = string.Empty;
            attributeType = 0;
            // These defaults stand for any element type the switch does not handle: empty names,
            // attribute type 0 and code 2.
            targetElementType = 2;
            switch ((DomainElementType)elementType)
            {
                // Each element-type case sets the attribute-type field name and code first, so
                // they are set even when the attribute does not match that element type.
                case DomainElementType.ModelingElement_BoundaryTank:
                    attributeFieldName = DomainFieldEnum.BoundaryTankAttributeType.ToString();
                    targetElementType = 0;
                    switch (attribute)
                    {
                        case TargetAttribute.ObservedBoundary_Tank_Level:
                            result = DomainFieldEnum.BoundaryTankType_BoundaryTankLevel.ToString();
                            attributeType = (int)BoundaryTankAttributeEnum.TankLevel;
                            break;
                        case TargetAttribute.ObservedBoundary_Tank_Rendatia:
                            result = DomainFieldEnum.BoundaryTankType_BoundaryTankHydraulicGrade.ToString();
                            attributeType = (int)BoundaryTankAttributeEnum.TankRENDATIA;
                            break;
                    }
                    break;
                case DomainElementType.ModelingElement_BoundaryPump:
                    attributeFieldName = DomainFieldEnum.BoundaryPumpAttributeType.ToString();
                    targetElementType = 2;
                    switch (attribute)
                    {
                        case TargetAttribute.ObservedBoundary_Pump_Status:
                            result = DomainFieldEnum.BoundaryPumpStatus.ToString();
                            attributeType = (int)BoundaryPumpAttributeEnum.PumpStatus;
                            break;
                        case TargetAttribute.ObservedBoundary_Pump_Setting:
                            result = DomainFieldEnum.BoundaryPumpType_BoundaryPumpSetting.ToString();
                            attributeType = (int)BoundaryPumpAttributeEnum.PumpSetting;
                            break;
                    }
                    break;
                // All three of these valve types share the pressure-valve field names and enum.
                case DomainElementType.ModelingElement_BoundaryPressureControlValve:
                case DomainElementType.ModelingElement_BoundaryBackflowPreventer:
                case DomainElementType.ModelingElement_BoundaryPressureReducingValve:
                    attributeFieldName = DomainFieldEnum.BoundaryPressureValveAttributeType.ToString();
                    targetElementType = 3;
                    switch (attribute)
                    {
                        case TargetAttribute.ObservedBoundary_PRV_Status:
                            result = DomainFieldEnum.BoundaryPressureValveStatus.ToString();
                            attributeType = (int)BoundaryPressureValveAttributeEnum.ValveStatus;
                            break;
                        case TargetAttribute.ObservedBoundary_PRV_Pressure:
                            result = DomainFieldEnum.BoundaryPressureValveType_BoundaryPressureSetting.ToString();
                            attributeType = (int)BoundaryPressureValveAttributeEnum.ValveSetting;
                            break;
                    }
                    break;
                case DomainElementType.ModelingElement_BoundaryThrottleControlValve:
                    attributeFieldName = DomainFieldEnum.BoundaryTcvAttributeType.ToString();
                    targetElementType = 6;
                    switch (attribute)
                    {
                        case TargetAttribute.ObservedBoundary_TCV_Status:
                            result = DomainFieldEnum.BoundaryTcvStatus.ToString();
                            attributeType = (int)BoundaryTCVAttributeEnum.ValveStatus;
                            break;
                        case TargetAttribute.ObservedBoundary_TCV_Headloss:
                            result = DomainFieldEnum.BoundaryTcvType_BoundaryHeadlossSetting.ToString();
                            attributeType = (int)BoundaryTCVAttributeEnum.ValveSetting;
                            break;
                    }
                    break;
                case DomainElementType.ModelingElement_BoundaryFlowControlValve:
                    attributeFieldName = DomainFieldEnum.BoundaryFcvAttributeType.ToString();
                    targetElementType = 7;
                    switch (attribute)
                    {
                        case TargetAttribute.ObservedBoundary_FCV_Status:
                            result = DomainFieldEnum.BoundaryFcvStatus.ToString();
                            attributeType = (int)BoundaryFCVAttributeEnum.ValveStatus;
                            break;
                        case TargetAttribute.ObservedBoundary_FCV_Flow:
                            result = DomainFieldEnum.BoundaryFcvType_BoundaryFlowSetting.ToString();
                            attributeType = (int)BoundaryFCVAttributeEnum.ValveSetting;
                            break;
                    }
                    break;
                // The general purpose valve and pipe cases set no attribute-type field name or
                // attribute type, so those stay empty and 0.
                case DomainElementType.ModelingElement_BoundaryGeneralPurposeValve:
                    targetElementType = 4;
                    switch (attribute)
                    {
                        case TargetAttribute.ObservedBoundary_GPV_Status:
                            result = DomainFieldEnum.BoundaryGpvStatus.ToString();
                            break;
                    }
                    break;
                case DomainElementType.ModelingElement_BoundaryPipe:
                    targetElementType = 5;
                    switch (attribute)
                    {
                        case TargetAttribute.ObservedBoundary_Pipe_Status:
                            result = DomainFieldEnum.BoundaryPipeStatus.ToString();
                            break;
                    }
                    break;
                // Meters, treatment plants and any other types keep the defaults and return an
                // empty string.
                case DomainElementType.ModelingElement_BoundaryMeter:
                case DomainElementType.ModelingElement_BoundaryWaterTreatmentPlant:
                default:
                    break;
            }

            return result;
        }
    }
}
