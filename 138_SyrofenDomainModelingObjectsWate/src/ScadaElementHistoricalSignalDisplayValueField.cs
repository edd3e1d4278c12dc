/*
 * Turns the historical SCADA signal value recorded for a SCADA element into display text in the
 * presentation unit of the attribute it targets. Each read first resolves the SCADA element's
 * target element and target attribute under the scenario's active alternatives. It then picks the
 * target result field and the unit the signal is stored in, which is either the field's own
 * storage unit or one named on the signal's SCADA data source. The raw value from the result
 * broker is converted to the display unit of the field's numeric formatter when both units share a
 * dimension, and the unit label is appended. The single and bulk reads give unresolved elements
 * the not-applicable text. The field objects held in properties are shared, so each lookup
 * re-points their active alternative before reading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// Derives from the time-variant result field base, which supplies the DomainDataSet and
    /// ResultRecordDataBroker used by every read below.
    /// </summary>
    public class ScadaElementHistoricalSignalDisplayValueField : ResultTimeVariantFieldBase
    {
        #region Constructor(s)

        /// <summary>
        /// Builds the attribute map first, then opens the three SCADA alternative fields: target
        /// element, target attribute and historical signal. The two reference fields are wrapped in
        /// DomainReferenceField and cast to int when read, and a target element of 0 is treated as
        /// no target.
        /// </summary>
        public ScadaElementHistoricalSignalDisplayValueField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
            InitializeAttributeFieldMap();
            TargetElementIDField = new DomainReferenceField(domainDataSet.FieldManager.AlternativeField(ScadaAlternativeId.Scada_TargetElement, ElementTypeXRefNames.Scada, typeof(ScadaElement).Name, 0) as IEditField);
            TargetAttributeField = domainDataSet.FieldManager.AlternativeField(ScadaAlternativeId.TargetAttribute, ElementTypeXRefNames.Scada, typeof(ScadaElement).Name, 0);
            HistoricalSCADASignalField = new DomainReferenceField(domainDataSet.FieldManager.AlternativeField(ScadaAlternativeId.Scada_SignalHistorical, ElementTypeXRefNames.Scada, typeof(ScadaElement).Name, 0) as IEditField);
        }

        #endregion Constructor(s)

        #region Public Methods

        /// <summary>
        /// Reports results for every scenario without consulting the base class.
        /// </summary>
        public override bool HasResults(int scenarioId)
        {
            return true;
        }

        /// <summary>
        /// Likewise reports the field as active regardless of the scenario ID.
        /// </summary>
        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Reads the signal value at time step 0 and returns it as a number rather than text. When
        /// the value is not NaN, a unit and formatter were resolved and the formatter's display
        /// unit has the same dimension, the value is converted and unitIndex becomes the display
        /// unit's index. Otherwise the raw value and the resolved index, possibly None, come back.
        /// Example: if the target attribute is enumerated, unitIndex is None and the stored value
        /// is returned unchanged.
        /// </summary>
        public double GetDisplayValueAndUnitIndex(int elementID, int scenarioID, out UnitConversionManager.UnitIndex unitIndex)
        {
            string formatterName;
            unitIndex = GetSCADASignalStorageUnit(elementID, scenarioID, out formatterName);
            double displayValue = (double)ResultRecordDataBroker.GetValue(elementID, scenarioID, ResultDataFieldNames.ScadaNumericalResults.ScadaElementData_SignalValueHistorical, 0);

            // A NaN value, a None unit or a missing formatter skips conversion and returns the
            // stored value as is.
            if (!double.IsNaN(displayValue) && unitIndex != UnitConversionManager.UnitIndex.None && !string.IsNullOrEmpty(formatterName))
            {
                Unit storageUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
                Unit unitIndexUnit = UnitConversionManager.Current.UnitAt(unitIndex);
                // If the dimensions differ, the value stays in its stored unit and unitIndex is
                // left as resolved.
                if (storageUnit.Dimension == unitIndexUnit.Dimension)
                {
                    displayValue = storageUnit.ConvertFrom(displayValue, unitIndexUnit);
                    unitIndex = UnitConversionManager.Current.UnitIndexFor(storageUnit);
                }
            }
            return displayValue;
        }

        /// <summary>
        /// Returns text, not a number. The text is the converted value, a space and the display
        /// unit label. It is the not-applicable text when the target is enumerated, no unit or
        /// formatter resolves, the value is NaN or the dimensions differ.
        /// </summary>
        protected override object GetValueImpl(int elementID, int scenarioID, int timeStep)
        {
            object val = TextManager.Current[TextManager.TextKey.notApplicable];
            int targetElementID;
            // The target field is looked up here only to reject enumerated attributes before any
            // unit work is done.
            IField targetField = GetTargetField(elementID, scenarioID, out targetElementID);

            if (targetField is IEnumeratedField)
            {
                return val;
            }

            double displayValue;
            string formatterName = null;
            // Resolves the unit the signal is recorded in. None means no conversion is possible,
            // and the not-applicable text is kept.
            var unitIndex = GetSCADASignalStorageUnit(elementID, scenarioID, out formatterName);
            displayValue = (double)ResultRecordDataBroker.GetValue(elementID, scenarioID, ResultDataFieldNames.ScadaNumericalResults.ScadaElementData_SignalValueHistorical, timeStep);

            if (!double.IsNaN(displayValue) && unitIndex != UnitConversionManager.UnitIndex.None && !String.IsNullOrEmpty(formatterName))
            {
                Unit storageUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
                Unit unitIndexUnit = UnitConversionManager.Current.UnitAt(unitIndex);
                if (storageUnit.Dimension == unitIndexUnit.Dimension)
                {
                    displayValue = storageUnit.ConvertFrom(displayValue, unitIndexUnit);
                    // Formats the converted number through the attribute's numeric formatter and
                    // appends a space and the display unit's label.
                    val = PresentationUnitManager.StringFromDoubleUnit(displayValue, formatterName, storageUnit) + " " + storageUnit.Label;
                }
            }
            return val;
        }

        /// <summary>
        /// Maps element type IDs to the element IDs held by the main numerical engine's result
        /// connection, then reuses the per-element bulk path.
        /// </summary>
        protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep)
        {
            INumericalEngine sbsNumericalEngine = DomainDataSet.NumericalEngine(DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            HmIDCollection elementIDs = ((ResultDataConnectionBase)sbsNumericalEngine.ResultDataConnection).ElementIDs(domainElementTypeIDs);
            return GetValuesForElementIDsImpl(elementIDs, scenarioID, timeStep);
        }

        /// <summary>
        /// Bulk form of GetValueImpl at one time step. Target fields, storage units and raw values
        /// are each fetched once for the whole collection, and every element is then resolved from
        /// those dictionaries. Elements with no target field entry, a null target field or no
        /// resolved storage unit get the not-applicable text.
        /// </summary>
        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection elementIDs, int scenarioID, int timeStep)
        {
            object val = TextManager.Current[TextManager.TextKey.notApplicable];
            IDictionary<int, IField> targetFieldMap;
            IDictionary targetElementIDs;
            targetFieldMap = GetTargetFields(elementIDs, scenarioID, out targetElementIDs);

            IDictionary displayValue = DictionaryLibrary.NewHmIDToObjectDictionary(elementIDs.Count);
            IDictionary<int, UnitConversionManager.UnitIndex> unitIndices;
            IDictionary<int, string> formatterNames;
            // The formatter name lookup below relies on unitIndices and formatterNames being
            // filled together, so any key in the first is also in the second.
            unitIndices = GetSCADASignalStorageUnits(elementIDs, scenarioID, out formatterNames);

            // The values are read at the requested time step.
            IHmIDToDoubleDictionary result = (IHmIDToDoubleDictionary)ResultRecordDataBroker.GetValuesForElementIDs(elementIDs, scenarioID,
                ResultDataFieldNames.ScadaNumericalResults.ScadaElementData_SignalValueHistorical, timeStep);

            foreach (int elementID in elementIDs)
            {
                if (targetFieldMap.ContainsKey(elementID))
                {
                    IField field = targetFieldMap[elementID];
                    // SetAlternativeID ignores null because its type test fails, so it can run
                    // before the null check.
                    SetAlternativeID(field, scenarioID);
                    if (field != null)
                    {
                        if (unitIndices.ContainsKey(elementID))
                        {
                            UnitConversionManager.UnitIndex unitIndex = unitIndices[elementID];
                            string formatterName = formatterNames[elementID];
                            // The broker was queried with the same collection being iterated, so
                            // it is indexed directly by this element ID.
                            double displayValue1 = result[elementID];

                            if (!double.IsNaN(displayValue1))
                            {
                                Unit storageUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
                                Unit unitIndexUnit = UnitConversionManager.Current.UnitAt(unitIndex);
                                if (storageUnit.Dimension == unitIndexUnit.Dimension)
                                {
                                    displayValue1 = storageUnit.ConvertFrom(displayValue1, unitIndexUnit);
                                    displayValue.Add(elementID, PresentationUnitManager.StringFromDoubleUnit(displayValue1, formatterName, storageUnit) + " " + storageUnit.Label);
                                }
                            }
                        }
                        else
                        {
                            // No unit was resolved for this element: its target is enumerated, its
                            // signal or data source is missing, or it has no storage unit.
                            displayValue.Add(elementID, val);
                        }
                    }
                    else
                    {
                        displayValue.Add(elementID, val);
                    }
                }
                else
                {
                    displayValue.Add(elementID, val);
                }
            }
            return displayValue;
        }

        /// <summary>
        /// Reads the full historical series for one element and returns one formatted string per
        /// time step. The unit pair is resolved once per element and applied to every step.
        /// </summary>
        protected override System.Array GetValuesOverTimeImpl(int elementID, int scenarioID)
        {
            string formatterName = null;
            UnitConversionManager.UnitIndex siUnitIndex = GetSCADASignalStorageUnit(elementID, scenarioID, out formatterName);

            // The broker returns the series as a double array, and its length sets the length of
            // the result.
            double[] displayValues = (double[])ResultRecordDataBroker.GetValuesOverTime(elementID, scenarioID, ResultDataFieldNames.ScadaNumericalResults.ScadaElementData_SignalValueHistorical);
            string[] returnValues = new string[displayValues.Length];

            if (siUnitIndex != UnitConversionManager.UnitIndex.None && !string.IsNullOrEmpty(formatterName))
            {
                var storageUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
                var unitIndexUnit = UnitConversionManager.Current.UnitAt(siUnitIndex);
                if (storageUnit.Dimension == unitIndexUnit.Dimension)
                {
                    for (int i = 0; i < displayValues.Length; i++)
                    {
                        double convertedValue = storageUnit.ConvertFrom(displayValues[i], unitIndexUnit);
                        returnValues[i] = PresentationUnitManager.StringFromDoubleUnit(convertedValue, formatterName, storageUnit) + " " + storageUnit.Label;
                    }
                }
            }
            return returnValues;
        }

        /// <summary>
        /// Resolves which result field the SCADA element points at under the scenario. It rejects
        /// an unset target element (0), an attribute absent from the map, or an attribute the
        /// element's type does not support, then asks the attribute data for the result field of
        /// that element type. It returns null in each rejected case or when the type has no result
        /// field, and targetElementID is set even then.
        /// </summary>
        private IField GetTargetField(int elementID, int scenarioID, out int targetElementID)
        {
            IField targetField = null;

            // Both fields must be switched to the scenario's alternatives before reading, or they
            // would return values from whichever alternative was set last.
            SetAlternativeID(TargetElementIDField, scenarioID);
            SetAlternativeID(TargetAttributeField, scenarioID);
            targetElementID = (int)TargetElementIDField.GetValue(elementID);

            if (targetElementID == 0)
            {
                return null;
            }

            int targetAttributeType = (int)TargetAttributeField.GetValue(elementID);

            if (!AttributeFieldMap.ContainsKey(targetAttributeType))
            {
                return null;
            }

            if (!DoesElementTypeSupportAttribute(targetElementID, targetAttributeType))
            {
                return null;
            }

            ITargetAttributeFieldData targetFieldData = AttributeFieldMap[targetAttributeType];
            var elementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);

            if (targetFieldData.SupportsResultField(elementTypeID))
            {
                targetField = targetFieldData.ResultFieldFor(elementTypeID);
            }

            // The returned field is also pointed at the scenario, so callers can read it directly.
            SetAlternativeID(targetField, scenarioID);
            return targetField;
        }

        /// <summary>
        /// Bulk counterpart of GetTargetField. Elements skipped by any check are absent from the
        /// returned map, while elements whose type has no result field are present with a null
        /// value, and callers treat both cases as not applicable. Returned fields are not switched
        /// to the scenario here.
        /// </summary>
        private IDictionary<int, IField> GetTargetFields(HmIDCollection elementIDs, int scenarioID, out IDictionary targetElementIDs)
        {
            IDictionary<int, IField> targetFields = DictionaryLibrary.NewDictionary<int, IField>(elementIDs.Count);

            SetAlternativeID(TargetElementIDField, scenarioID);
            SetAlternativeID(TargetAttributeField, scenarioID);
            // A batch read can omit an element or hold null for it, so both cases are checked
            // before casting.
            targetElementIDs = TargetElementIDField.GetValues(elementIDs);

            var targetAttributes = TargetAttributeField.GetValues(elementIDs);

            foreach (var elementID in elementIDs)
            {
                if (!targetElementIDs.Contains(elementID))
                {
                    continue;
                }

                object temp = targetElementIDs[elementID];
                if (temp == null)
                {
                    continue;
                }

                var targetElementID = (int)temp;
                if (!targetAttributes.Contains(elementID))
                {
                    continue;
                }

                int targetAttributeType = (int)targetAttributes[elementID];

                if (!AttributeFieldMap.ContainsKey(targetAttributeType))
                {
                    continue;
                }

                if (!DoesElementTypeSupportAttribute(targetElementID, targetAttributeType))
                {
                    continue;
                }

                ITargetAttributeFieldData targetFieldData = AttributeFieldMap[targetAttributeType];
                var elementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);
                IResultField targetField = null;

                if (targetFieldData.SupportsResultField(elementTypeID))
                {
                    targetField = targetFieldData.ResultFieldFor(elementTypeID);
                }

                targetFields.Add(elementID, targetField);
            }
            return targetFields;
        }

        private double[] GetGraphableStatusValuesOverTimeImpl(IResultTimeVariantField targetField, int targetElementID, int scenarioID, int timeStepCount)
        {
            double[] values = new double[timeStepCount];

            for (int i = 0; i < timeStepCount; i++)
            {
                values[i] = (int)targetField.GetValue(targetElementID, scenarioID, i);
            }
            return values;
        }

        /// <summary>
        /// Finds the unit in which the signal's stored values are expressed, and the target
        /// attribute's numeric formatter. After the same checks as GetTargetField, an enumerated
        /// target yields None. If the attribute data names a storage unit field, the unit is read
        /// by going from the element's historical signal to its data source ID and then to the
        /// named field on that data source. A signal ID of 0 or a missing element leaves None and a
        /// null formatter. Without such a name, the target field's own storage unit index is used.
        /// </summary>
        private UnitConversionManager.UnitIndex GetSCADASignalStorageUnit(int elementID, int scenarioID, out string formatterName)
        {
            IField targetField = null;
            UnitConversionManager.UnitIndex unitIndex = UnitConversionManager.UnitIndex.None;
            formatterName = null;

            SetAlternativeID(TargetElementIDField, scenarioID);
            SetAlternativeID(TargetAttributeField, scenarioID);
            // The signal reference is also alternative-based and is read further down, so it is
            // switched together with the other two.
            SetAlternativeID(HistoricalSCADASignalField, scenarioID);
            int targetElementID = (int)TargetElementIDField.GetValue(elementID);

            if (targetElementID == 0)
            {
                return UnitConversionManager.UnitIndex.None;
            }

            int targetAttributeType = (int)TargetAttributeField.GetValue(elementID);

            if (!AttributeFieldMap.ContainsKey(targetAttributeType))
            {
                return UnitConversionManager.UnitIndex.None;
            }

            if (!DoesElementTypeSupportAttribute(targetElementID, targetAttributeType))
            {
                return UnitConversionManager.UnitIndex.None;
            }

            ITargetAttributeFieldData targetFieldData = AttributeFieldMap[targetAttributeType];
            var elementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);

            if (targetFieldData.SupportsResultField(elementTypeID))
            {
                targetField = targetFieldData.ResultFieldFor(elementTypeID);
            }

            // Enumerated targets are cleared here so that no unit or formatter is resolved for
            // them.
            if (targetField is IEnumeratedField)
            {
                targetField = null;
            }

            if (targetField != null)
            {
                SetAlternativeID(targetField, scenarioID);
                string dynamicUnitFieldName = targetFieldData.StorageUnitFieldName;

                if (!string.IsNullOrEmpty(dynamicUnitFieldName))
                {
                    // Support field that holds, on each SCADA signal element, the ID of that
                    // signal's data source.
                    IField scadaSourceElementID = DomainDataSet.FieldManager.SupportElementField(ScadaElementDataFieldNames.ScadaNumericalResults.ScadaSignal_ScadaDatasourceID, DomainModelingElementFactory.ScadaSignal);
                    int alternativeElementID = (int)HistoricalSCADASignalField.GetValue(elementID);

                    if (alternativeElementID > 0 && DomainDataSet.Exists(alternativeElementID))
                    {
                        int datasourceId = (int)scadaSourceElementID.GetValue(alternativeElementID);
                        IField unitField = DomainDataSet.FieldManager.SupportElementField(dynamicUnitFieldName, ElementTypeXRefNames.ScadaDataSource);
                        // The unit is configured per data source, so elements whose signals share
                        // a data source share a unit.
                        unitIndex = (UnitConversionManager.UnitIndex)unitField.GetValue(datasourceId);
                        formatterName = (targetField as IDomainField).FieldType.NumericFormatterName;
                    }
                }
                else
                {
                    formatterName = (targetField as IDomainField).FieldType.NumericFormatterName;
                    unitIndex = (targetField as IUnitizedField).StorageUnitIndex;
                }
            }

            return unitIndex;
        }

        /// <summary>
        /// Bulk form of GetSCADASignalStorageUnit. Elements whose attribute uses a fixed storage
        /// unit take the target field's own storage unit, as in the single-element path.
        /// </summary>
        private IDictionary<int, UnitConversionManager.UnitIndex> GetSCADASignalStorageUnits(HmIDCollection elementIDs, int scenarioID, out IDictionary<int, string> formatterNames)
        {
            // Both dictionaries receive an entry only when a unit is resolved, and always
            // together.
            formatterNames = DictionaryLibrary.NewDictionary<int, string>(elementIDs.Count);
            IDictionary<int, UnitConversionManager.UnitIndex> unitIndices = DictionaryLibrary.NewDictionary<int, UnitConversionManager.UnitIndex>(elementIDs.Count);

            SetAlternativeID(TargetElementIDField, scenarioID);
            SetAlternativeID(TargetAttributeField, scenarioID);
            SetAlternativeID(HistoricalSCADASignalField, scenarioID);

            // The target, attribute and signal references are each read in one batch, while the
            // data source and its unit field are still read per element below.
            var targetElementIDs = TargetElementIDField.GetValues(elementIDs);
            var targetAttributes = TargetAttributeField.GetValues(elementIDs);
            IField scadaSourceElementID = DomainDataSet.FieldManager.SupportElementField(ScadaElementDataFieldNames.ScadaNumericalResults.ScadaSignal_ScadaDatasourceID, DomainModelingElementFactory.ScadaSignal);
            var alternativeElementIDs = HistoricalSCADASignalField.GetValues(elementIDs);

            foreach (var elementID in elementIDs)
            {
                if (!targetElementIDs.Contains(elementID))
                {
                    continue;
                }

                IField targetField = null;
                object temp = targetElementIDs[elementID];
                if (temp == null)
                {
                    continue;
                }

                var targetElementID = (int)temp;
                if (!targetAttributes.Contains(elementID))
                {
                    continue;
                }

                int targetAttributeType = (int)targetAttributes[elementID];

                if (!AttributeFieldMap.ContainsKey(targetAttributeType))
                {
                    continue;
                }

                if (!DoesElementTypeSupportAttribute(targetElementID, targetAttributeType))
                {
                    continue;
                }

                ITargetAttributeFieldData targetFieldData = AttributeFieldMap[targetAttributeType];
                var elementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);

                if (targetFieldData.SupportsResultField(elementTypeID))
                {
                    targetField = targetFieldData.ResultFieldFor(elementTypeID);
                }

                if (targetField is IEnumeratedField)
                {
                    targetField = null;
                }

                // Elements without a usable field are left out of both dictionaries, not stored
                // with None.
                if (targetField == null)
                {
                    continue;
                }

                SetAlternativeID(targetField, scenarioID);
                string dynamicUnitFieldName = targetFieldData.StorageUnitFieldName;

                if (string.IsNullOrEmpty(dynamicUnitFieldName))
                {
                    unitIndices.Add(elementID, (targetField as IUnitizedField).StorageUnitIndex);
                    formatterNames.Add(elementID, (targetField as IDomainField).FieldType.NumericFormatterName);
                    continue;
                }

                // An unset reference comes back as null in the batch read and is treated as no
                // signal.
                object signalHolder = alternativeElementIDs[elementID];
                var alternativeElementId = signalHolder is null ? 0 : (int)signalHolder;
                if (alternativeElementId <= 0 || !DomainDataSet.Exists(alternativeElementId))
                {
                    continue;
                }

                int datasourceId = (int)scadaSourceElementID.GetValue(alternativeElementId);
                IField unitField = DomainDataSet.FieldManager.SupportElementField(dynamicUnitFieldName, ElementTypeXRefNames.ScadaDataSource);
                unitIndices.Add(elementID, (UnitConversionManager.UnitIndex)unitField.GetValue(datasourceId));
                formatterNames.Add(elementID, (targetField as IDomainField).FieldType.NumericFormatterName);
            }
            return unitIndices;
        }

        /// <summary>
        /// Points an alternative-backed field at the alternative the scenario uses for that field's
        /// alternative type. Fields of other kinds, and null, are left alone because the type test
        /// fails. The field objects are instance properties, so this changes what every later read
        /// through them returns until the next call.
        /// </summary>
        private void SetAlternativeID(IField field, int scenarioID)
        {
            if (field is IAlternativeField)
            {
                var scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
                int alternativeId = scenario.AlternativeID((field as IAlternativeField).AlternativeType.Name);
                (field as IAlternativeField).ActiveAlternativeID = alternativeId;
            }
        }

        /// <summary>
        /// Keys the map by target attribute enumeration value. It is set only here, from the
        /// constructor, and is not rebuilt afterwards.
        /// </summary>
        private void InitializeAttributeFieldMap()
        {
            AttributeFieldMap = ScadaElementLibrary.GetTargetAttributeFieldData(DomainDataSet);
        }

        /// <summary>
        /// Rejects IDs of 0 or below and IDs with no element in the data set, then asks the
        /// attribute's data whether the element's type supports it. Callers must first check that
        /// the attribute is in AttributeFieldMap, because the lookup here uses the indexer.
        /// </summary>
        private bool DoesElementTypeSupportAttribute(int targetElementID, int targetAttributeType)
        {
            if (targetElementID <= 0 || (targetElementID > 0 && !DomainDataSet.Exists(targetElementID)))
            {
                return false;
            }

            int elementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);
            ITargetAttributeFieldData targetFieldData = AttributeFieldMap[targetAttributeType];
            return targetFieldData.SupportsAttribute(elementTypeID);
        }

        #endregion Private Methods

        #region Private Properties

        /// <summary>
        /// Maps each target attribute value to its data: which element types support it, which
        /// result field applies, and any storage-unit field name.
        /// </summary>
        private IDictionary<int, ITargetAttributeFieldData> AttributeFieldMap { get; set; }
        /// <summary>
        /// The SCADA element's target element reference; a read of 0 is treated as no target.
        /// </summary>
        private IField TargetElementIDField { get; set; }
        private IField TargetAttributeField { get; set; }
        /// <summary>
        /// Reference from the SCADA element to its historical SCADA signal element, used to reach
        /// the data source that defines the unit.
        /// </summary>
        private IField HistoricalSCADASignalField { get; set; }
        /// <summary>
        /// Resolved from DomainDataSet on each access rather than cached.
        /// </summary>
        private IPresentationUnitsManager PresentationUnitManager { get { return (DomainDataSet as IDomainDataSetUnitPresentation).PresentationUnitManager; } }

        #endregion Private Properties
    }
}
