/*
 * Turns the real-time SCADA signal value of a SCADA element into display text. Each element names
 * a target element and a target attribute; these pick an entry in the attribute map and, for the
 * target's element type, a result field. If that result field is enumerated, the signal value is
 * shown as the matching member label. Otherwise a storage unit and a formatter name are resolved,
 * and the value is converted to the presentation display unit and formatted with that unit's
 * label. The single and batch paths share the reference fields, whose active alternative is set
 * from the scenario before every read, and both fall back to the not-applicable text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class ScadaElementRealTimeSignalDisplayValueField : ResultNonTimeVariantFieldBase
    {
        #region Construction

        /// <summary>
        /// The attribute map is built first. The three reference fields read each SCADA element's
        /// target element, target attribute and real-time signal. Every lookup reuses these same
        /// field objects, so their active alternative follows the scenario of each call.
        /// </summary>
        public ScadaElementRealTimeSignalDisplayValueField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager,
            INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
            InitializeAttributeFieldMap();
            TargetElementIDField = new DomainReferenceField(domainDataSet.FieldManager.AlternativeField("Scada_TargetElement",
                "Scada", "ScadaElement", 0) as IEditField);
            TargetAttributeField = domainDataSet.FieldManager.AlternativeField("TargetAttribute",
                "Scada", "ScadaElement", 0);
            RealTimeSCADASignalField = new DomainReferenceField(domainDataSet.FieldManager.AlternativeField("Scada_SignalRealtime",
                "Scada", "ScadaElement", 0) as IEditField);
        }

        #endregion Construction

        #region IField interface

        /// <summary>
        /// Reports active for every scenario ID; HasResults below likewise reports true for every
        /// scenario.
        /// </summary>
        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        public override bool HasResults(int scenarioId)
        {
            return true;
        }

        /// <summary>
        /// Numeric counterpart of GetValueImpl: returns the signal value and, through unitIndex,
        /// the unit it is in. The value is converted, and unitIndex becomes the display unit's
        /// index, only when four things hold: the value isn't NaN, a storage unit and formatter
        /// were resolved, and the display unit shares the storage unit's dimension. In every other
        /// case the raw value comes back with the storage index, which is None when resolution
        /// failed.
        /// </summary>
        public double GetDisplayValueAndUnitIndex(int elementID, int scenarioID, out UnitConversionManager.UnitIndex unitIndex)
        {
            string formatterName;
            // Enumerated targets and unresolvable targets give None here, so their raw value is
            // returned unchanged.
            unitIndex = GetSCADASignalStorageUnit(elementID, scenarioID, out formatterName);

            double value = (double)ResultRecordDataBroker.GetValue(elementID, scenarioID, "ScadaElementData_SignalValueRealtime", 0);
            if (!double.IsNaN(value) && unitIndex != UnitConversionManager.UnitIndex.None && !string.IsNullOrEmpty(formatterName))
            {
                Unit displayUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
                Unit storageUnit = UnitConversionManager.Current.UnitAt(unitIndex);
                if (displayUnit.Dimension == storageUnit.Dimension)
                {
                    // For instance, 10 stored in metres with a formatter displayed in feet becomes
                    // about 32.81, and unitIndex then names feet so the caller can label the
                    // number.
                    value = displayUnit.ConvertFrom(value, storageUnit);
                    unitIndex = UnitConversionManager.Current.UnitIndexFor(displayUnit);
                }
            }
            return value;
        }

        /// <summary>
        /// Single-element path returning an object. The result is a member label for enumerated
        /// targets, or a formatted value followed by a space and the unit label. It is the
        /// not-applicable text when there is no target, no resolved unit, a NaN value or a
        /// dimension mismatch.
        /// </summary>
        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            var returnVal = (object)TextManager.Current["notApplicable"];

            int targetElementID;
            var targetField = GetTargetField(elementID, scenarioID, out targetElementID);
            // Enumerated targets skip unit handling entirely; the signal value is mapped to a
            // member label instead.
            if (targetField is IEnumeratedField)
            {
                return GetEnumerationDisplayValue(targetField, elementID, targetElementID, scenarioID);
            }

            string formatterName;
            UnitConversionManager.UnitIndex storageUnit = GetSCADASignalStorageUnit(elementID, scenarioID, out formatterName);

            var value = (double)ResultRecordDataBroker.GetValue(elementID, scenarioID, "ScadaElementData_SignalValueRealtime", 0);
            // All three checks and the dimension match below must pass before formatting.
            // Otherwise returnVal stays the not-applicable text, and no unconverted number is
            // shown.
            if (!double.IsNaN(value) && storageUnit != UnitConversionManager.UnitIndex.None && !string.IsNullOrEmpty(formatterName))
            {
                Unit displayUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
                Unit underlyingUnit = UnitConversionManager.Current.UnitAt(storageUnit);
                if (displayUnit.Dimension == underlyingUnit.Dimension)
                {
                    value = displayUnit.ConvertFrom(value, underlyingUnit);
                    // The text is the formatter's number string, one space, then the display
                    // unit's label.
                    returnVal = PresentationUnitManager.StringFromDoubleUnit(value, formatterName, displayUnit) + " " + displayUnit.Label;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Expands the requested domain element type IDs into element IDs through the result data
        /// connection of the data set's main numerical engine, then reuses the batch path; the -1
        /// time step is not read there.
        /// </summary>
        protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            var engine = DomainDataSet.NumericalEngine(DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            HmIDCollection elementIDs = ((ResultDataConnectionBase)engine.ResultDataConnection).ElementIDs(domainElementTypeIDs);
            return GetValuesForElementIDsImpl(elementIDs, scenarioID, -1);
        }

        /// <summary>
        /// Batch path: target fields, storage units and signal values are each fetched once for all
        /// IDs, and then every element is classified. Enumerated targets get their member label,
        /// and numeric targets with a resolved unit get formatted text. Elements with no entry in
        /// fields, a null field, or no resolved unit receive the not-applicable object.
        /// </summary>
        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection elementIDs, int scenarioID, int timeStep)
        {
            var returnVal = (object)TextManager.Current["notApplicable"];
            // eIDs keeps the raw target element IDs from the batch read; the enumerated branch
            // passes them on to GetEnumerationDisplayValue.
            IDictionary<int, IField> fields = GetTargetFields(elementIDs, scenarioID, out var eIDs);

            IDictionary resultDictionary = DictionaryLibrary.NewHmIDToObjectDictionary(elementIDs.Count);
            IDictionary<int, UnitConversionManager.UnitIndex> formatterIndexes =
                GetSCADASignalStorageUnits(elementIDs, scenarioID, out var formatterNames);

            // One broker call for all elements takes the place of the per-element reads made by
            // GetValueImpl.
            var valueDictionary = (IHmIDToDoubleDictionary)ResultRecordDataBroker.GetValuesForElementIDs(elementIDs, scenarioID,
                "ScadaElementData_SignalValueRealtime", 0);

            foreach (int elementID in elementIDs)
            {
                if (fields.ContainsKey(elementID))
                {
                    IField targetField = fields[elementID];
                    // The target field is switched to the scenario's alternative before use, as
                    // GetTargetField does on the single path.
                    SetAlternativeID(targetField, scenarioID);

                    if (targetField is IEnumeratedField)
                    {
                        resultDictionary.Add(elementID, GetEnumerationDisplayValue(targetField, elementID, (int)eIDs[elementID], scenarioID));
                    }
                    else if (targetField != null)
                    {
                        // formatterIndexes only holds elements whose storage unit could be
                        // resolved; the rest fall to the default text here.
                        if (formatterIndexes.ContainsKey(elementID))
                        {
                            UnitConversionManager.UnitIndex storageIndex = formatterIndexes[elementID];
                            string formatterName = formatterNames[elementID];
                            double value = valueDictionary[elementID];
                            if (!double.IsNaN(value))
                            {
                                Unit displayUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
                                Unit storageUnit = UnitConversionManager.Current.UnitAt(storageIndex);
                                if (displayUnit.Dimension == storageUnit.Dimension)
                                {
                                    value = displayUnit.ConvertFrom(value, storageUnit);
                                    resultDictionary.Add(elementID, PresentationUnitManager.StringFromDoubleUnit(value, formatterName, displayUnit) + " " + displayUnit.Label);
                                }
                            }
                        }
                        else
                        {
                            resultDictionary.Add(elementID, returnVal);
                        }
                    }
                    else if (targetField == null)
                    {
                        // A null entry means the attribute is valid for the target, but the
                        // target's element type has no result field for it.
                        resultDictionary.Add(elementID, returnVal);
                    }
                }
                else
                {
                    // No entry means no target, an attribute type not in the map, or a target that
                    // is missing or doesn't support the attribute.
                    resultDictionary.Add(elementID, returnVal);
                }
            }

            return resultDictionary;
        }

        #endregion IField interface

        #region Private methods

        /// <summary>
        /// Resolves the result field a SCADA element points at. It returns null when the target ID
        /// is 0, when the attribute type is not in the map, or when the target is missing or its
        /// type doesn't support the attribute. It also returns null when the attribute has no
        /// result field for the target's type. targetElementID is set before any of these returns.
        /// </summary>
        private IField GetTargetField(int elementID, int scenarioID, out int targetElementID)
        {
            IField returnVal = null;

            // Both reference fields must be switched before GetValue. The same field objects are
            // shared by every call and keep whichever alternative was set on them last.
            SetAlternativeID(TargetElementIDField, scenarioID);
            SetAlternativeID(TargetAttributeField, scenarioID);

            targetElementID = (int)TargetElementIDField.GetValue(elementID);
            if (targetElementID == 0)
            {
                return null;
            }
            int attributeType = (int)TargetAttributeField.GetValue(elementID);
            if (!AttributeFieldMap.ContainsKey(attributeType))
            {
                return null;
            }
            if (!DoesElementTypeSupportAttribute(targetElementID, attributeType))
            {
                return null;
            }

            ITargetAttributeFieldData attributeData = AttributeFieldMap[attributeType];

            int targetDomainElementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);

            if (attributeData.SupportsResultField(targetDomainElementTypeID))
            {
                returnVal = attributeData.ResultFieldFor(targetDomainElementTypeID);
            }
            
            // A null result passes through, because SetAlternativeID only acts on alternative
            // fields.
            SetAlternativeID(returnVal, scenarioID);

            return returnVal;
        }

        /// <summary>
        /// Batch form of GetTargetField. An element gets an entry only if it has a non-null target
        /// ID and an attribute type that is in the map and supported by the target. The entry's
        /// value is null when the attribute has no result field for the target's type.
        /// targetElementIDs hands the raw batch read back to the caller.
        /// </summary>
        private IDictionary<int, IField> GetTargetFields(HmIDCollection elementIDs, int scenarioID, out IDictionary targetElementIDs)
        {
            IDictionary<int, IField> retDictionary = DictionaryLibrary.NewDictionary<int, IField>(elementIDs.Count);
            SetAlternativeID(TargetElementIDField, scenarioID);
            SetAlternativeID(TargetAttributeField, scenarioID);
            targetElementIDs = TargetElementIDField.GetValues(elementIDs);
            IDictionary attributeTypes = TargetAttributeField.GetValues(elementIDs);

            foreach (int elementID in elementIDs)
            {
                if (!targetElementIDs.Contains(elementID))
                {
                    continue;
                }
                object holder = targetElementIDs[elementID];
                // An unset reference can come back as null in the batch read; such elements are
                // left out of the result.
                if (holder is null)
                {
                    continue;
                }
                int targetElementID = (int)holder;
                if (!attributeTypes.Contains(elementID))
                {
                    continue;
                }

                int attributeType = (int)attributeTypes[elementID];
                if (!AttributeFieldMap.ContainsKey(attributeType))
                {
                    continue;
                }
                // A target ID of 0 is rejected here as well, because
                // DoesElementTypeSupportAttribute returns false for IDs at or below zero.
                if (!DoesElementTypeSupportAttribute(targetElementID, attributeType))
                {
                    continue;
                }

                var attributeData = AttributeFieldMap[attributeType];

                int targetDomainElementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);

                IResultField returnVal = null;
                if (attributeData.SupportsResultField(targetDomainElementTypeID))
                {
                    returnVal = attributeData.ResultFieldFor(targetDomainElementTypeID);
                }
                retDictionary.Add(elementID, returnVal);
            }

            return retDictionary;
        }


        /// <summary>
        /// Maps the element's real-time signal value to an enumerated member label. NaN gives the
        /// not-applicable text. Otherwise the value is rounded by Convert.ToInt32 and compared with
        /// each member's EnumerationValue, and the first match wins.
        /// </summary>
        private string GetEnumerationDisplayValue(IField targetField, int elementID, int targetElementID, int scenarioID)
        {
            var enumField = targetField as IEnumeratedField;
            double value = (double)ResultRecordDataBroker.GetValue(elementID, scenarioID, "ScadaElementData_SignalValueRealtime", 0);
            if (double.IsNaN(value))
            {
                return TextManager.Current["notApplicable"];
            }
            // Convert.ToInt32 rounds half to even: 2.6 becomes 3 and 2.5 becomes 2. A value
            // outside the int range throws OverflowException.
            value = Convert.ToInt32(value);
            IEnumeratedMember[] members = enumField.GetEnumeratedMembers();
            foreach (IEnumeratedMember member in members)
            {
                if (member.EnumerationValue == (int)value)
                {
                    return member.Label;
                }
            }
            // No member with that enumeration value gives an empty string, not the not-applicable
            // text.
            return string.Empty;
        }

        /// <summary>
        /// Finds the unit the element's stored signal value is in, and the numeric formatter name
        /// of the target result field. Targets with no result field, or with an enumerated one,
        /// give None and a null formatter. If the attribute data names a storage unit field, the
        /// unit is read from the SCADA data source of the element's real-time signal: signal, then
        /// its data source ID, then that field on the data source. Otherwise the unit is the target
        /// result field's own StorageUnitIndex.
        /// </summary>
        private UnitConversionManager.UnitIndex GetSCADASignalStorageUnit(int elementID, int scenarioID, out string formatterName)
        {
            IField fieldValue = null;
            UnitConversionManager.UnitIndex returnVal = UnitConversionManager.UnitIndex.None;
            formatterName = null;
            // All three reference fields are set up front, since the signal field may be read
            // further down.
            SetAlternativeID(TargetElementIDField, scenarioID);
            SetAlternativeID(TargetAttributeField, scenarioID);
            SetAlternativeID(RealTimeSCADASignalField, scenarioID);

            int targetElementID = (int)TargetElementIDField.GetValue(elementID);
            if (targetElementID == 0)
            {
                return UnitConversionManager.UnitIndex.None;
            }
            int attributeType = (int)TargetAttributeField.GetValue(elementID);
            if (!AttributeFieldMap.ContainsKey(attributeType))
            {
                return UnitConversionManager.UnitIndex.None;
            }
            if (!DoesElementTypeSupportAttribute(targetElementID, attributeType))
            {
                return UnitConversionManager.UnitIndex.None;

            }

            ITargetAttributeFieldData attributeData = AttributeFieldMap[attributeType];

            int targetDomainElementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);

            if (attributeData.SupportsResultField(targetDomainElementTypeID))
            {
                fieldValue = attributeData.ResultFieldFor(targetDomainElementTypeID);
            }

            // Enumerated targets have no unit; clearing the field here makes them end with None.
            if (fieldValue is IEnumeratedField)
            {
                fieldValue = null;
            }

            if (fieldValue != null)
            {
                SetAlternativeID(fieldValue, scenarioID);

                string formatterUnitsFieldName = attributeData.StorageUnitFieldName;
                if (!string.IsNullOrEmpty(formatterUnitsFieldName))
                {
                    // The ScadaSignal and ScadaDataSource support-element fields are read without
                    // any alternative switch. Only the reference fields on the SCADA element
                    // follow the scenario.
                    var scadaSourceField = DomainDataSet.FieldManager.SupportElementField("ScadaSignal_ScadaDatasourceID", "ScadaSignal");
                    var realTimeSCADASignalID = (int)RealTimeSCADASignalField.GetValue(elementID);
                    // Without a signal ID above zero that exists in the data set, both the unit
                    // and the formatter stay unset, and callers show the not-applicable text.
                    if (realTimeSCADASignalID > 0 && DomainDataSet.Exists(realTimeSCADASignalID))
                    {
                        var scadaDataSourceID = (int)scadaSourceField.GetValue(realTimeSCADASignalID);
                        var scadaDataSourceStorageUnitField =
                            DomainDataSet.FieldManager.SupportElementField(formatterUnitsFieldName, "ScadaDataSource");
                        returnVal = (UnitConversionManager.UnitIndex)scadaDataSourceStorageUnitField.GetValue(scadaDataSourceID);

                        // In both branches the formatter comes from the target result field, so
                        // the display unit follows the target attribute even when the storage unit
                        // comes from the data source.
                        formatterName = (fieldValue as IDomainField).FieldType.NumericFormatterName;
                    }
                }
                else
                {
                    // The target field is expected to implement both IDomainField and
                    // IUnitizedField here; the as-casts are dereferenced directly.
                    formatterName = (fieldValue as IDomainField).FieldType.NumericFormatterName;
                    returnVal = (fieldValue as IUnitizedField).StorageUnitIndex;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Batch form of GetSCADASignalStorageUnit. Elements whose storage unit cannot be resolved
        /// get no entry.
        /// </summary>
        private IDictionary<int, UnitConversionManager.UnitIndex> GetSCADASignalStorageUnits(
            HmIDCollection elementIDs, int scenarioID, out IDictionary<int, string> formatterNames)
        {
            // Both output dictionaries are filled together, so an element in one is also in the
            // other. The batch caller indexes formatterNames after a ContainsKey on the returned
            // map.
            formatterNames = DictionaryLibrary.NewDictionary<int, string>(elementIDs.Count);
            IDictionary<int, UnitConversionManager.UnitIndex> returnVal = 
                DictionaryLibrary.NewDictionary<int, UnitConversionManager.UnitIndex>(elementIDs.Count);

            SetAlternativeID(TargetElementIDField, scenarioID);
            SetAlternativeID(TargetAttributeField, scenarioID);
            SetAlternativeID(RealTimeSCADASignalField, scenarioID);

            // Three batch reads replace the per-element reads of the single path. The data source
            // lookups for each signal are still made one element at a time.
            IDictionary dict = TargetElementIDField.GetValues(elementIDs);
            IDictionary attributes = TargetAttributeField.GetValues(elementIDs);

            // Fetched once, outside the loop, and then reused for every element's signal.
            var scadaSourceField = DomainDataSet.FieldManager.SupportElementField("ScadaSignal_ScadaDatasourceID", "ScadaSignal");
            IDictionary values = RealTimeSCADASignalField.GetValues(elementIDs);

            foreach (int elementID in elementIDs)
            {
                if (dict.Contains(elementID))
                {
                    IField fieldValue = null;
                    object holder = dict[elementID];
                    if (holder is null)
                    {
                        continue;
                    }
                    int targetElementID = (int)holder;
                    if (attributes.Contains(elementID))
                    {
                        int attributeType = (int)attributes[elementID];
                        if (AttributeFieldMap.ContainsKey(attributeType) &&
                            DoesElementTypeSupportAttribute(targetElementID, attributeType))
                        {
                            ITargetAttributeFieldData attributeData = AttributeFieldMap[attributeType];
                            int targetDomainElementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);
                            if (attributeData.SupportsResultField(targetDomainElementTypeID))
                            {
                                fieldValue = attributeData.ResultFieldFor(targetDomainElementTypeID);
                            }

                            if (fieldValue is IEnumeratedField)
                            {
                                fieldValue = null;
                            }
                            if (fieldValue != null)
                            {
                                string formatterUnitsFieldName = attributeData.StorageUnitFieldName;
                                if (!string.IsNullOrEmpty(formatterUnitsFieldName))
                                {
                                    // An unset reference comes back as null in the batch read and
                                    // is treated as no signal.
                                    object signalHolder = values[elementID];
                                    int realTimeSCADASignalID = signalHolder is null ? 0 : (int)signalHolder;
                                    if (realTimeSCADASignalID > 0 && DomainDataSet.Exists(realTimeSCADASignalID))
                                    {
                                        int scadaDataSourceID = (int)scadaSourceField.GetValue(realTimeSCADASignalID);
                                        IField scadaDataSourceStorageUnitField =
                                            DomainDataSet.FieldManager.SupportElementField(formatterUnitsFieldName, "ScadaDataSource");
                                        returnVal.Add(elementID, (UnitConversionManager.UnitIndex)scadaDataSourceStorageUnitField.GetValue(scadaDataSourceID));
                                        formatterNames.Add(elementID, (fieldValue as IDomainField).FieldType.NumericFormatterName);
                                    }
                                }
                                else
                                {
                                    returnVal.Add(elementID, (fieldValue as IUnitizedField).StorageUnitIndex);
                                    formatterNames.Add(elementID, (fieldValue as IDomainField).FieldType.NumericFormatterName);
                                }
                            }
                        }
                    }
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Points an alternative field at the alternative that the scenario uses for the field's
        /// alternative type. Other fields, including null, are left alone. The change stays on the
        /// shared field object, so every reader sets it for its own scenario before reading.
        /// scenarioID must name an IScenario in the scenario manager, because the as-cast result is
        /// dereferenced.
        /// </summary>
        private void SetAlternativeID(IField field, int scenarioID)
        {
            if (field is IAlternativeField)
            {
                IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
                int alternativeID = scenario.AlternativeID((field as IAlternativeField).AlternativeType.Name);
                (field as IAlternativeField).ActiveAlternativeID = alternativeID;
            }
        }

        /// <summary>
        /// Called from the constructor before any lookup. The map is keyed by the attribute type
        /// values read from TargetAttributeField.
        /// </summary>
        private void InitializeAttributeFieldMap()
        {
            AttributeFieldMap = ScadaElementLibrary.GetTargetAttributeFieldData(DomainDataSet);
        }

        /// <summary>
        /// Precondition: targetAttributeType must be a key of AttributeFieldMap, since the indexer
        /// needs it; every caller in this class checks ContainsKey first. IDs at or below zero and
        /// IDs not in the data set give false.
        /// </summary>
        private bool DoesElementTypeSupportAttribute(int targetElementID, int targetAttributeType)
        {
            if (targetElementID <= 0 || (targetElementID > 0 && !DomainDataSet.Exists(targetElementID)))
            {
                return false;
            }

            int elementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);
            ITargetAttributeFieldData attributeData = AttributeFieldMap[targetAttributeType];
            return attributeData.SupportsAttribute(elementTypeID);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The data set must implement IDomainDataSetUnitPresentation; otherwise the as-cast yields
        /// null and the property access throws.
        /// </summary>
        private IPresentationUnitsManager PresentationUnitManager
        {
            get { return (DomainDataSet as IDomainDataSetUnitPresentation).PresentationUnitManager; }
        }

        /// <summary>
        /// Set once in the constructor and only read afterwards.
        /// </summary>
        private IDictionary<int, ITargetAttributeFieldData> AttributeFieldMap { get; set; }
        private IDictionary<int, HmIDCollection> AttributeElementTypeMap { get; set; }
        private IField TargetElementIDField { get; set; }
        private IField TargetAttributeField { get; set; }
        private IField RealTimeSCADASignalField { get; set; }
        #endregion
    }
}
