/*
 * Gives, for each SCADA element, the label of the display unit used for its target attribute. The
 * target element and attribute pick an entry in the attribute map and the result field for the
 * target's element type. That field's numeric formatter name is then looked up in the presentation
 * unit manager. Elements with no resolvable target field, or an enumerated one, get an empty
 * string. The batch paths call GetValue once per element.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
    using Syrofen.Domain;

    public class ScadaElementTargetElementDisplayUnitField : ResultNonTimeVariantFieldBase
    {
        #region Construction

        /// <summary>
        /// Only the target element and attribute references are built here; this field reads no
        /// signal reference.
        /// </summary>
        public ScadaElementTargetElementDisplayUnitField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager,
            INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
        {
            InitializeAttributeFieldMap();
            TargetElementIDField = new DomainReferenceField(domainDataSet.FieldManager.AlternativeField("Scada_TargetElement",
                "Scada", "ScadaElement", 0) as IEditField);
            TargetAttributeField = domainDataSet.FieldManager.AlternativeField("TargetAttribute",
                "Scada", "ScadaElement", 0);
        }

        #endregion Construction

        #region IField interface

        public override bool HasResults(int scenarioId)
        {
            return true;
        }

        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        /// <summary>
        /// Returns the Label of the display unit for the target field's numeric formatter. A null
        /// from GetTargetField gives string.Empty rather than the not-applicable text.
        /// </summary>
        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            int targetElementID;
            var targetField = GetTargetField(elementID, scenarioID, out targetElementID);
            if (targetField != null)
            {
                // The target field is expected to implement IDomainField; the as-cast is
                // dereferenced directly.
                return PresentationUnitManager.GetDisplayUnitFor((targetField as IDomainField).FieldType.NumericFormatterName).Label;
            }
            return string.Empty;
        }

        /// <summary>
        /// Fills a dictionary typed for this field's data type, one GetValue call per ID, in the
        /// order of ids; the time step is not read.
        /// </summary>
        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
        {
            IDictionary returnVal = TypeLibrary.NewTypedDictionaryFor(FieldType.FieldDataType(), ids.Count);

            for (int i = 0; i < ids.Count; ++i)
            {
                returnVal[ids[i]] = GetValue(ids[i], scenarioID);
            }
            return returnVal;
        }

        /// <summary>
        /// Expands element type IDs to element IDs through the main engine's result data
        /// connection. The time step 0 passed on is ignored by the batch method above.
        /// </summary>
        protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            var engine = DomainDataSet.NumericalEngine(DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            HmIDCollection elementIDs = ((ResultDataConnectionBase)engine.ResultDataConnection).ElementIDs(domainElementTypeIDs);
            return GetValuesForElementIDsImpl(elementIDs, scenarioID, 0);
        }

        #endregion IField interface

        #region Private Methods

        /// <summary>
        /// A target ID of 0 has no separate check here; DoesElementTypeSupportAttribute returns
        /// false for it. Enumerated result fields are replaced by null after the alternative
        /// switch, so they produce no unit label.
        /// </summary>
        private IField GetTargetField(int elementID, int scenarioID, out int targetElementID)
        {
            IField returnVal = null;

            SetAlternativeID(TargetElementIDField, scenarioID);
            SetAlternativeID(TargetAttributeField, scenarioID);

            targetElementID = (int)TargetElementIDField.GetValue(elementID);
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

            SetAlternativeID(returnVal, scenarioID);

            if (returnVal is IEnumeratedField)
            {
                returnVal = null;
            }

            return returnVal;
        }

        /// <summary>
        /// Acts only on IAlternativeField instances, setting the alternative that the scenario uses
        /// for the field's alternative type. The change stays on the shared field object, and
        /// scenarioID must name an IScenario.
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

        #endregion Private Methods

        /// <summary>
        /// The data set must implement IDomainDataSetUnitPresentation; otherwise the as-cast yields
        /// null and the property access throws.
        /// </summary>
        private IPresentationUnitsManager PresentationUnitManager
        {
            get { return (DomainDataSet as IDomainDataSetUnitPresentation).PresentationUnitManager; }
        }

        #region Private Properties

        /// <summary>
        /// Filled once by InitializeAttributeFieldMap in the constructor, keyed by the attribute
        /// type values read from TargetAttributeField.
        /// </summary>
        private IDictionary<int, ITargetAttributeFieldData> AttributeFieldMap { get; set; }
        private IDictionary<int, HmIDCollection> AttributeElementTypeMap { get; set; }
        private IField TargetElementIDField { get; set; }
        private IField TargetAttributeField { get; set; }

        #endregion Private Properties
    }
}
