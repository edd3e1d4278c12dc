/*
 * Supplies the historical SCADA signal value of a SCADA element as a number in the display unit of
 * the attribute it targets, rather than as labelled text. Raw values come from the unitized result
 * base class. Each read resolves, under the scenario's alternatives, the target element, the
 * target attribute and the unit configured on the data source of the element's historical signal.
 * It converts the value when the formatter's display unit has the same dimension. Attributes
 * without a storage-unit field name, enumerated targets and missing signals resolve no unit, so
 * their values pass through unconverted.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class ScadaElementHistoricalSignalValueField : ResultTimeVariantUnitizedFieldBase
    {
        #region Constructor(s)

        /// <summary>
        /// Opens the same three SCADA alternative fields as the display-text field, with the
        /// attribute map built first.
        /// </summary>
        public ScadaElementHistoricalSignalValueField(IDomainDataSet domainDataSet, IFieldType fieldType
            , IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType
            , IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
            InitializeAttributeFieldMap();
            TargetElementIDField = new DomainReferenceField(
                domainDataSet.FieldManager.AlternativeField(
                    ScadaAlternativeId.Scada_TargetElement, ElementTypeXRefNames.Scada
                    , typeof(ScadaElement).Name, 0) as IEditField);
            TargetAttributeField = domainDataSet.FieldManager.AlternativeField(
                ScadaAlternativeId.TargetAttribute, ElementTypeXRefNames.Scada
                , typeof(ScadaElement).Name, 0);
            HistoricalSCADASignalField = new DomainReferenceField(
                domainDataSet.FieldManager.AlternativeField(
                    ScadaAlternativeId.Scada_SignalHistorical, ElementTypeXRefNames.Scada
                    , typeof(ScadaElement).Name, 0) as IEditField);
            StopWatch = new Stopwatch();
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
        /// Reads the raw value through the base class and converts it only when a unit and
        /// formatter are resolved and the dimensions match. Example: when the attribute data names
        /// no storage-unit field, unitIndex stays None and the base value is returned unchanged.
        /// </summary>
        protected override object GetValueImpl(int elementID, int scenarioID, int timeStep)
        {
            string formatterName = null;
            UnitConversionManager.UnitIndex unitIndex = GetSCADASignalStorageUnit(elementID, scenarioID, out formatterName);
            // The base result is unboxed as a double, so the underlying result must be
            // double-valued.
            double displayValue = (double)base.GetValueImpl(elementID, scenarioID, timeStep);

            if (unitIndex != UnitConversionManager.UnitIndex.None && !string.IsNullOrEmpty(formatterName))
            {
                Unit storageUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
                Unit unitIndexUnit = UnitConversionManager.Current.UnitAt(unitIndex);
                if (storageUnit.Dimension == unitIndexUnit.Dimension)
                {
                    displayValue = storageUnit.ConvertFrom(displayValue, unitIndexUnit);
                }
            }
            return displayValue;
        }

        /// <summary>
        /// Resolves element IDs through the main numerical engine's result connection and hands
        /// them to GetValuesForElementIDsImpl. This class does not override that method, so bulk
        /// values skip the per-element conversion done here.
        /// </summary>
        protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep)
        {
            INumericalEngine sbsNumericalEngine = DomainDataSet.NumericalEngine(DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            HmIDCollection elementIDs = ((ResultDataConnectionBase)sbsNumericalEngine.ResultDataConnection).ElementIDs(domainElementTypeIDs);
            return GetValuesForElementIDsImpl(elementIDs, scenarioID, timeStep);
        }

        /// <summary>
        /// Converts the whole series in place with one unit pair resolved once for the element, and
        /// returns the same array the base produced.
        /// </summary>
        protected override System.Array GetValuesOverTimeImpl(int elementID, int scenarioID)
        {
            string formatterName = null;
            UnitConversionManager.UnitIndex siUnitIndex = GetSCADASignalStorageUnit(elementID, scenarioID, out formatterName);
            double[] displayValues = (double[])base.GetValuesOverTimeImpl(elementID, scenarioID);

            if (siUnitIndex != UnitConversionManager.UnitIndex.None && !string.IsNullOrEmpty(formatterName))
            {
                Unit storageUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
                Unit unitIndexUnit = UnitConversionManager.Current.UnitAt(siUnitIndex);
                if (storageUnit.Dimension == unitIndexUnit.Dimension)
                {
                    for (int i = 0; i < displayValues.Length; i++)
                    {
                        displayValues[i] = storageUnit.ConvertFrom(displayValues[i], unitIndexUnit);
                    }
                }
            }
            return displayValues;
        }

        /// <summary>
        /// Uses the same lookup as the display-text field, except that only the data-source route
        /// exists. A unit and formatter come back only when the attribute data names a storage unit
        /// field and the historical signal reference points at an existing element. Every other
        /// case returns None with a null formatter.
        /// </summary>
        private UnitConversionManager.UnitIndex GetSCADASignalStorageUnit(int elementID, int scenarioID, out string formatterName)
        {
            IField targetField = null;
            UnitConversionManager.UnitIndex unitIndex = UnitConversionManager.UnitIndex.None;
            formatterName = null;

            SetAlternativeID(TargetElementIDField, scenarioID);
            SetAlternativeID(TargetAttributeField, scenarioID);
            SetAlternativeID(targetField, scenarioID);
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

            if (targetField is IEnumeratedField)
            {
                targetField = null;
            }

            if (targetField != null)
            {
                string dynamicUnitFieldName = targetFieldData.StorageUnitFieldName;

                if (!string.IsNullOrEmpty(dynamicUnitFieldName))
                {
                    IField scadaSourceElementID = DomainDataSet.FieldManager.SupportElementField(ScadaElementDataFieldNames.ScadaNumericalResults.ScadaSignal_ScadaDatasourceID, DomainModelingElementFactory.ScadaSignal);
                    // A value of 0 or below, or an ID with no element, means no signal and leaves
                    // the unit None.
                    int alternativeElementID = (int)HistoricalSCADASignalField.GetValue(elementID);

                    if (alternativeElementID > 0 && DomainDataSet.Exists(alternativeElementID))
                    {
                        int datasourceId = (int)scadaSourceElementID.GetValue(alternativeElementID);
                        IField unitField = DomainDataSet.FieldManager.SupportElementField(dynamicUnitFieldName, ElementTypeXRefNames.ScadaDataSource);
                        // The unit comes from the signal's data source, so signals on the same
                        // source share it.
                        unitIndex = (UnitConversionManager.UnitIndex)unitField.GetValue(datasourceId);
                        formatterName = (targetField as IDomainField).FieldType.NumericFormatterName;
                    }
                }
            }

            return unitIndex;
        }

        /// <summary>
        /// Sets the active alternative of alternative-backed fields to the scenario's choice for
        /// that alternative type. Other fields and null are ignored. This changes the shared field
        /// objects used by later reads.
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

        private void InitializeAttributeFieldMap()
        {
            AttributeFieldMap = ScadaElementLibrary.GetTargetAttributeFieldData(DomainDataSet);
        }

        /// <summary>
        /// Returns false for IDs of 0 or below or for absent elements. The attribute key must
        /// already be in AttributeFieldMap, because the indexer is used.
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
        /// Fetched from DomainDataSet on each access.
        /// </summary>
        private IPresentationUnitsManager PresentationUnitManager { get { return (DomainDataSet as IDomainDataSetUnitPresentation).PresentationUnitManager; } }
        /// <summary>
        /// Keyed by target attribute enumeration value and built once in the constructor.
        /// </summary>
        private IDictionary<int, ITargetAttributeFieldData> AttributeFieldMap { get; set; }
        private IDictionary<int, HmIDCollection> AttributeElementTypeMap { get; set; }
        private IField TargetElementIDField { get; set; }
        private IField TargetAttributeField { get; set; }
        private IField HistoricalSCADASignalField { get; set; }

        private Stopwatch StopWatch { get; set; }

        #endregion Private Properties
    }
}
