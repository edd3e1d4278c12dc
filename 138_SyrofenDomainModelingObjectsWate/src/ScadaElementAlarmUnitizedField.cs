/*
 * Stores a SCADA element's alarm value in the storage unit of the result field it targets, then
 * converts it to that field's display unit on read and back on write. The target field is found by
 * mapping the element's target attribute type and target element type to a result field, and
 * enumerated fields are excluded. An element can record its own storage unit, which overrides the
 * target field's. Reads return NaN for elements without active alarms. Each read first points the
 * helper alternative fields at this field's alternative.
 */
using System;
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using System.Collections.Generic;
using System.Linq;


namespace Syrofen.Domain.ModelingObjects.Water
{
    public class ScadaElementAlarmUnitizedField : DomainElementUnitizedFieldBase
    {
        #region Constructor

        public ScadaElementAlarmUnitizedField(IDomainDataSet domainDataSet,
                                              IFieldType fieldType,
                                              IDomainElementType domainElementType,
                                              IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
            // The attribute map must exist before GetTargetField runs, so it is loaded first.
            InitializeAttributeFieldMap();

            // Helper fields for the target element, its attribute type and the active alarm count,
            // all read from the Scada alternative of ScadaElement.
            TargetElementIDField = new DomainReferenceField(domainDataSet.FieldManager
                                                                .AlternativeField("Scada_TargetElement", "Scada", "ScadaElement") as IEditField);
            TargetAttributeField = domainDataSet.FieldManager
                                                .AlternativeField("TargetAttribute", "Scada", "ScadaElement");
            ActiveAlarmsField = domainDataSet.FieldManager
                                             .AlternativeField("ActiveAlarms", "Scada", "ScadaElement");
        }

        #endregion

        #region IField Methods

        /// <summary>
        /// Returns NaN when alarms are inactive. Otherwise it reads the stored number and, if a
        /// non-enumerated target field exists, converts it from the storage unit to the display
        /// unit.
        /// </summary>
        public override object GetValue(int elementID)
        {
            // Points ActiveAlarms at this field's alternative before reading it.
            SetAlternativeID(ActiveAlarmsField);

            // Example: ActiveAlarms 0 returns NaN without reading the stored value.
            if ((int)ActiveAlarmsField.GetValue(elementID) == 0)
                return double.NaN;

            double myValue = (double)base.GetValue(elementID);

            // A stored NaN on an element with active alarms is read as 0.
            if (double.IsNaN(myValue))
            {
                myValue = 0;
            }

            //Alarm value will be stored in terms of targetElement
            IField targetField = GetTargetField(elementID);

            if (targetField != null)
            {
                Unit presentationUnit = PresentationUnitsManager.GetDisplayUnitFor(((IDomainField)targetField).FieldType.NumericFormatterName);
                //This value was stored in the units of the target element, thus they might not be the current display size.
                Unit storedUnit = GetStorageUnit(elementID, UnitConversionManager.Current.UnitAt(((IUnitizedField)targetField).StorageUnitIndex));

                // Converts only when both units measure the same dimension, and otherwise returns
                // the stored number unchanged.
                if (presentationUnit.Dimension == storedUnit.Dimension)
                {
                    myValue = presentationUnit.ConvertFrom(myValue, storedUnit);
                }
            }

            return myValue;
        }

        /// <summary>
        /// Unboxes GetValue, so inactive alarms give NaN.
        /// </summary>
        public override double GetDoubleValue(int id)
        {
            return (double)GetValue(id);
        }

        /// <summary>
        /// Bulk counterpart of GetValue. It walks every stored value and either converts it, copies
        /// it unchanged or writes NaN, depending on the alarm count and the target field.
        /// </summary>
        public override IDictionary GetValues()
        {
            SetAlternativeID(ActiveAlarmsField);

            var values = (IHmIDToDoubleDictionary)base.GetValues();
            var alarmValues = (IHmIDToObjectDictionary)ActiveAlarmsField.GetValues();
            IHmIDToDoubleDictionaryEnumerator valueEnumerator = values.GetEnumerator();

            IHmIDToDoubleDictionary returnValues = DictionaryLibrary.NewHmIDToDoubleDictionary(values.Count);
            while (valueEnumerator.MoveNext())
            {
                // Only a count above 0 counts as active, and anything else yields NaN.
                if ((int)alarmValues[valueEnumerator.Int32Key] > 0)
                {
                    IField targetField = GetTargetField(valueEnumerator.Int32Key);
                    if (targetField != null)
                    {
                        Unit presentationUnit = PresentationUnitsManager.GetDisplayUnitFor(((IDomainField)targetField).FieldType.NumericFormatterName);
                        //This value was stored in the units of the target element, thus they might not be the current display size.
                        Unit storedUnit = GetStorageUnit(valueEnumerator.Int32Key, UnitConversionManager.Current.UnitAt(((IUnitizedField)targetField).StorageUnitIndex));
                        // When the units have the same dimension, equal units are copied and
                        // different units are converted.
                        if (presentationUnit.Dimension == storedUnit.Dimension)
                        {
                            //Alarm value will be stored in terms of targetElement and be converted to presentation unit for returned value.
                            if (presentationUnit != storedUnit)
                                returnValues[valueEnumerator.Int32Key] = presentationUnit.ConvertFrom(valueEnumerator.DoubleValue, storedUnit);
                            else
                                returnValues[valueEnumerator.Int32Key] = valueEnumerator.DoubleValue;
                        }
                        else
                        {
                            returnValues[valueEnumerator.Int32Key] = valueEnumerator.DoubleValue;
                        }
                    }
                    else
                    {
                        returnValues[valueEnumerator.Int32Key] = valueEnumerator.DoubleValue;
                    }
                }
                else
                {
                    returnValues[valueEnumerator.Int32Key] = double.NaN;
                }
            }

            return returnValues;
        }

        /// <summary>
        /// Reverses the read conversion. Example: with a display unit of feet and a storage unit of
        /// meters, 10 is stored as 3.048.
        /// </summary>
        public override void SetValue(int elementID, bool makeLocal, object value)
        {
            IField targetField = GetTargetField(elementID);
            // The value must be a boxed double, or the cast throws.
            double myValue = (double)value;
            //Alarm value will be stored in terms of targetElement
            //Target stores things in storage units(which happen to be SI for alarms, but check just in case
            if (targetField != null)
            {
                Unit presentationUnit = PresentationUnitsManager.GetDisplayUnitFor(((IDomainField)targetField).FieldType.NumericFormatterName);
                // The fallback unit here is the target's storage unit, as on reads. It is
                // overridden when the element records its own storage
                // unit.
                Unit storedUnit = GetStorageUnit(elementID, UnitConversionManager.Current.UnitAt(((IUnitizedField)targetField).StorageUnitIndex));

                if (presentationUnit.Dimension == storedUnit.Dimension)
                {
                    myValue = storedUnit.ConvertFrom(myValue, presentationUnit);
                }
            }
            // NaN is stored as 0, which a read on an element with active alarms returns as 0.
            if (double.IsNaN(myValue))
            {
                myValue = 0;
            }

            base.SetValue(elementID, makeLocal, myValue);
        }

        /// <summary>
        /// Uses the element's recorded storage unit, but when that is UnitIndex.None it returns the
        /// supplied fallback (the target field's storage unit).
        /// </summary>
        private Unit GetStorageUnit(int elementID, Unit unit)
        {
            var storageUnit = DomainDataSet.FieldManager.AlternativeField("Scada_TargetElementStorageUnit", "Scada", "ScadaElement");
            // The field is resolved on each call, and its alternative is set only if it shares
            // this field's alternative type.
            SetAlternativeID(storageUnit);
            var storedUnit = (UnitConversionManager.UnitIndex)storageUnit.GetValue(elementID);
            if (storedUnit != UnitConversionManager.UnitIndex.None)
                return UnitConversionManager.Current.UnitAt(storedUnit);

            return unit;
        }
        #endregion

        /// <summary>
        /// Looked up from the data set on every access through its unit presentation interface.
        /// </summary>
        private Syrofen.Domain.IPresentationUnitsManager PresentationUnitsManager
        {
            get
            {
                IDomainDataSetUnitPresentation unitPresentationLocator = (DomainDataSet as IDomainDataSetUnitPresentation);
                IPresentationUnitsManager presentationUnitsManager = unitPresentationLocator.PresentationUnitManager;

                return presentationUnitsManager;
            }
        }

        /// <summary>
        /// Returns null when the attribute type is not mapped, when the target ID is not positive
        /// or does not exist, or when the element type has no result field for the attribute.
        /// </summary>
        private IField GetTargetField(int elementID)
        {
            IField targetField = null;

            SetAlternativeID(TargetElementIDField);
            SetAlternativeID(TargetAttributeField);

            int targetElementID = (int)TargetElementIDField.GetValue(elementID);
            int targetAttributeType = (int)TargetAttributeField.GetValue(elementID);

            if (!AttributeFieldMap.ContainsKey(targetAttributeType))
            {
                return null;
            }
            ITargetAttributeFieldData targetFieldData = AttributeFieldMap[targetAttributeType];
            if (targetElementID > 0 && DomainDataSet.Exists(targetElementID))
            {
                int targetElementType = DomainDataSet.DomainElementTypeID(targetElementID);

                if (targetFieldData.SupportsResultField(targetElementType))
                {
                    targetField = targetFieldData.ResultFieldFor(targetElementType);
                }
            }
            // Enumerated targets are treated as having no target field, so their values pass
            // through unconverted.
            if (targetField is IEnumeratedField)
                targetField = null;
            return targetField;
        }

        /// <summary>
        /// Builds the map from target attribute type to the data describing supported element types
        /// and result fields.
        /// </summary>
        private void InitializeAttributeFieldMap()
        {
            AttributeFieldMap = ScadaElementLibrary.GetTargetAttributeFieldData(DomainDataSet);
        }

        /// <summary>
        /// Returns false for non-positive or nonexistent target IDs; the map indexer throws
        /// KeyNotFoundException for an unmapped attribute type.
        /// </summary>
        private bool DoesElementTypeSupportAttribute(int targetElementID, int targetAttributeType)
        {
            if (targetElementID <= 0 || ((targetElementID > 0) && !DomainDataSet.Exists(targetElementID)))
                return false;

            int targetElementType = DomainDataSet.DomainElementTypeID(targetElementID);
            ITargetAttributeFieldData targetFieldData = AttributeFieldMap[targetAttributeType];
            return targetFieldData.SupportsAttribute(targetElementType);
        }

        /// <summary>
        /// Keyed by target attribute type as stored in TargetAttribute.
        /// </summary>
        private IDictionary<int, ITargetAttributeFieldData> AttributeFieldMap { get; set; }

        protected IField TargetElementIDField { get; private set; }

        protected IField TargetAttributeField { get; private set; }

        protected IField ActiveAlarmsField { get; private set; }

        /// <summary>
        /// Sets the active alternative only on alternative fields of the same alternative type as
        /// this field, and leaves any other field as it is.
        /// </summary>
        private void SetAlternativeID(IField field)
        {
            if ((field is IAlternativeField) && (field as IAlternativeField).AlternativeType.Name == this.AlternativeType.Name)
                ((IAlternativeField)field).ActiveAlternativeID = AlternativeID();
        }
    }
}
