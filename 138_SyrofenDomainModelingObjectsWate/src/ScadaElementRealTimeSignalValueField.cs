/*
 * Supplies the real-time SCADA signal of a SCADA element as a number in the display unit of its
 * target attribute. GetValueImpl takes the base class's value and resolves a storage unit through
 * the data source of the element's real-time signal. It converts the value when the display unit
 * shares that unit's dimension. The target element, target attribute and signal reference fields
 * are shared by every lookup and are switched to the scenario's alternative before each read.
 * Requests by element type are expanded to element IDs and handed to the inherited per-ID batch
 * method.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class ScadaElementRealTimeSignalValueField : ResultNonTimeVariantUnitizedFieldBase
    {
        #region Construction

        /// <summary>
        /// Builds the attribute map before the three reference fields, which read each element's
        /// target, attribute and real-time signal.
        /// </summary>
        public ScadaElementRealTimeSignalValueField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager,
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

        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        public override bool HasResults(int scenarioId)
        {
            return true;
        }

        /// <summary>
        /// Returns the base value unconverted when no storage unit or formatter is found, or when
        /// the dimensions differ. Otherwise the value is converted: for instance, 10 stored in
        /// metres with a feet display unit returns about 32.81.
        /// </summary>
        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            string formatterName = null;
            UnitConversionManager.UnitIndex storageUnit = GetSCADASignalStorageUnit(elementID, scenarioID, out formatterName);

            // Read after the storage-unit lookup, which has already put the reference fields on
            // this scenario's alternative. The base value must unbox as a double.
            var value = (double)base.GetValueImpl(elementID, scenarioID);
            if (storageUnit != UnitConversionManager.UnitIndex.None && !string.IsNullOrEmpty(formatterName))
            {
                Unit displayUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
                Unit underlyingUnit = UnitConversionManager.Current.UnitAt(storageUnit);
                if (displayUnit.Dimension == underlyingUnit.Dimension)
                {
                    value = displayUnit.ConvertFrom(value, underlyingUnit);
                }
            }
            return value;
        }

        /// <summary>
        /// Maps element type IDs to element IDs through the main numerical engine's result data
        /// connection. It then calls the inherited GetValuesForElementIDsImpl with time step -1.
        /// </summary>
        protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            var engine = DomainDataSet.NumericalEngine(DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            HmIDCollection elementIDs = ((ResultDataConnectionBase)engine.ResultDataConnection).ElementIDs(domainElementTypeIDs);
            return GetValuesForElementIDsImpl(elementIDs, scenarioID, -1);
        }

        #endregion IField interface

        #region Private methods

        /// <summary>
        /// Resolves the unit only through the real-time signal's data source. The attribute must
        /// name a storage unit field, the element must reference an existing signal, and the unit
        /// is read from that field on the signal's data source. Every other case returns None with
        /// a null formatter, including enumerated targets and attributes without a storage unit
        /// field name, so GetValueImpl leaves the value as read.
        /// </summary>
        private UnitConversionManager.UnitIndex GetSCADASignalStorageUnit(int elementID, int scenarioID, out string formatterName)
        {
            IField fieldValue = null;
            UnitConversionManager.UnitIndex returnVal = UnitConversionManager.UnitIndex.None;
            formatterName = null;
            SetAlternativeID(TargetElementIDField, scenarioID);
            SetAlternativeID(TargetAttributeField, scenarioID);
            SetAlternativeID(fieldValue, scenarioID);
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

            if (fieldValue is IEnumeratedField)
            {
                fieldValue = null;
            }

            if (fieldValue != null)
            {
                string formatterUnitsFieldName = attributeData.StorageUnitFieldName;
                if (!string.IsNullOrEmpty(formatterUnitsFieldName))
                {
                    var scadaSourceField = DomainDataSet.FieldManager.SupportElementField("ScadaSignal_ScadaDatasourceID", "ScadaSignal");
                    var realTimeSCADASignalID = (int)RealTimeSCADASignalField.GetValue(elementID);
                    // A signal ID of 0 or below, or one not in the data set, leaves both the unit
                    // and the formatter unset.
                    if (realTimeSCADASignalID > 0 && DomainDataSet.Exists(realTimeSCADASignalID))
                    {
                        var scadaDataSourceID = (int)scadaSourceField.GetValue(realTimeSCADASignalID);
                        var scadaDataSourceStorageUnitField =
                            DomainDataSet.FieldManager.SupportElementField(formatterUnitsFieldName, "ScadaDataSource");
                        returnVal = (UnitConversionManager.UnitIndex)scadaDataSourceStorageUnitField.GetValue(scadaDataSourceID);

                        formatterName = (fieldValue as IDomainField).FieldType.NumericFormatterName;
                    }
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Acts only on IAlternativeField instances, and the change stays on the shared field
        /// object; scenarioID must name an IScenario.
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

        private void InitializeAttributeFieldMap()
        {
            AttributeFieldMap = ScadaElementLibrary.GetTargetAttributeFieldData(DomainDataSet);
        }

        /// <summary>
        /// The indexer needs targetAttributeType as a key, and the caller checks ContainsKey first.
        /// Target IDs at or below zero, or not in the data set, give false.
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

        private IDictionary<int, ITargetAttributeFieldData> AttributeFieldMap { get; set; }
        private IDictionary<int, HmIDCollection> AttributeElementTypeMap { get; set; }
        private IField TargetElementIDField { get; set; }
        private IField TargetAttributeField { get; set; }
        private IField RealTimeSCADASignalField { get; set; }
        private Stopwatch StopWatch { get; set; }
        #endregion
    }
}
