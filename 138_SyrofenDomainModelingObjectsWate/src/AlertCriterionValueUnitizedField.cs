/*
 * Stores an alert criterion value as a double and converts it between units when it is read or
 * written. Each alert message names a result field in a comma-separated descriptor string. The
 * display unit for that field's numeric format is compared with the user storage unit. The user
 * storage unit is the per-message stored unit when one is set, and otherwise the result field's
 * storage unit. When both units share a dimension but differ, values are converted into the
 * display unit on read and back into the storage unit on write. Values are left unchanged when no
 * unitized result field is found or when the dimensions differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Library;



namespace Syrofen.Domain.ModelingObjects.Water
{
    public interface IAlertCriterionValueUnitiedField : IUnitizedField
    {
         /// <summary>
         /// This method is implemented explicitly by the class, and it returns the unit-adjusted
         /// value from GetValue cast to double.
         /// </summary>
         double GetDoubleValue(int id);
    }

    public class AlertCriterionValueUnitizedField : SupportElementUnitizedFieldBase, IAlertCriterionValueUnitiedField
    {
        public AlertCriterionValueUnitizedField(IDomainDataSet domainDataSet, IFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, attributeType, supportElementManagerDataBroker)
        {
            // The alert message's field-name column holds the descriptor string that
            // GetResultField parses to find the field whose units apply to this criterion.
            FieldNameField = domainDataSet.FieldManager.SupportElementField("AlertMessage_FieldName", "AlertMessage");
        }

        double IAlertCriterionValueUnitiedField.GetDoubleValue(int id)
        {
            return (double)GetValue(id);
        }

        public override object GetValue(int elementID)
        {
            // The base value is the number as stored, expressed in the user storage unit.
            double value = (double)base.GetValue(elementID);
            IUnitizedField unitizedField  = GetResultField(elementID);

            if(unitizedField != null)
            {
                // The target unit is the display unit registered for the result field's numeric
                // formatter name. It is compared with the user storage unit chosen by
                // GetStorageUnit.
                Unit engineStorageUnit = PresentationUnitsManager.GetDisplayUnitFor((unitizedField as IDomainField).FieldType.NumericFormatterName);
                Unit userStorageUnit = GetStorageUnit(elementID, UnitConversionManager.Current.UnitAt(unitizedField.StorageUnitIndex));

                // A conversion is applied only when both units measure the same dimension and are
                // not the same unit. For example, a value stored in feet is returned in the
                // display length unit, while a value whose two units match is returned as stored.
                if (engineStorageUnit.Dimension == userStorageUnit.Dimension)
                {
                    if(engineStorageUnit != userStorageUnit)
                    {
                        value = engineStorageUnit.ConvertFrom(value, userStorageUnit);
                    }
                }
            }
            return value;
        }

        public override void SetValue(int elementID, object value)
        {
            IUnitizedField unitizedField = GetResultField(elementID);

            double doubleValue = (double)value;

            if (unitizedField != null)
            {
                Unit engineStorageUnit = PresentationUnitsManager.GetDisplayUnitFor((unitizedField as IDomainField).FieldType.NumericFormatterName);
                Unit userStorageUnit = GetStorageUnit(elementID, UnitConversionManager.Current.UnitAt(unitizedField.StorageUnitIndex));

                if (engineStorageUnit.Dimension == userStorageUnit.Dimension)
                {
                    if (engineStorageUnit != userStorageUnit)
                    {
                        // This is the inverse of GetValue: the incoming value is taken to be in
                        // the display unit and is converted into the user storage unit before
                        // storage. A value read back through GetValue therefore returns in display
                        // units.
                        doubleValue = userStorageUnit.ConvertFrom(doubleValue, engineStorageUnit);
                    }
                }
            }
            base.SetValue(elementID, doubleValue);
        }

        public override IDictionary GetValues()
        {
            // The base dictionary is read once, and a new dictionary of the same size is filled
            // with each element's value, converted by the same per-element rules as GetValue.
            IHmIDToDoubleDictionary enumeratedIDtoDouble = (IHmIDToDoubleDictionary)base.GetValues();
            IHmIDToDoubleDictionaryEnumerator enumerator = enumeratedIDtoDouble.GetEnumerator();
            IHmIDToDoubleDictionary hashValues = DictionaryLibrary.NewHmIDToDoubleDictionary(enumeratedIDtoDouble.Count);

            while (enumerator.MoveNext())
            {
                // The result field is looked up separately for every element, because each alert
                // message can name a different field with different units.
                IUnitizedField unitizedField = GetResultField(enumerator.Int32Key);

                if (unitizedField != null)
                {
                    Unit engineStorageUnit = PresentationUnitsManager.GetDisplayUnitFor((unitizedField as IDomainField).FieldType.NumericFormatterName);
                    Unit userStorageUnit = GetStorageUnit(enumerator.Int32Key, UnitConversionManager.Current.UnitAt(unitizedField.StorageUnitIndex));

                    // An element whose units differ in dimension keeps its raw value here, as
                    // GetValue returns it.
                    hashValues[enumerator.Int32Key] = enumerator.DoubleValue;
                    if (engineStorageUnit.Dimension == userStorageUnit.Dimension)
                    {
                        if (engineStorageUnit != userStorageUnit)
                            hashValues[enumerator.Int32Key] = engineStorageUnit.ConvertFrom(enumerator.DoubleValue, userStorageUnit);
                        else
                            hashValues[enumerator.Int32Key] = enumerator.DoubleValue;
                    }
                }
                else
                {
                    hashValues[enumerator.Int32Key] = enumerator.DoubleValue;
                }
            }

            return hashValues;
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
        }

        public override void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            // This applies the same per-element conversion as the parameterless GetValues, but
            // only to the requested ids.
            IHmIDToDoubleDictionary enumeratedIDtoDouble = (IHmIDToDoubleDictionary)base.GetValues(ids);
            IHmIDToDoubleDictionaryEnumerator enumerator = enumeratedIDtoDouble.GetEnumerator();
            IHmIDToDoubleDictionary hashValues = DictionaryLibrary.NewHmIDToDoubleDictionary(enumeratedIDtoDouble.Count);

            while (enumerator.MoveNext())
            {
                IUnitizedField unitizedField = GetResultField(enumerator.Int32Key);

                if (unitizedField != null)
                {
                    Unit engineStorageUnit = PresentationUnitsManager.GetDisplayUnitFor((unitizedField as IDomainField).FieldType.NumericFormatterName);
                    Unit userStorageUnit = GetStorageUnit(enumerator.Int32Key, UnitConversionManager.Current.UnitAt(unitizedField.StorageUnitIndex));

                    hashValues[enumerator.Int32Key] = enumerator.DoubleValue;
                    if (engineStorageUnit.Dimension == userStorageUnit.Dimension)
                    {
                        if (engineStorageUnit != userStorageUnit)
                            hashValues[enumerator.Int32Key] = engineStorageUnit.ConvertFrom(enumerator.DoubleValue, userStorageUnit);
                        else
                            hashValues[enumerator.Int32Key] = enumerator.DoubleValue;
                    }
                }
                else
                {
                    hashValues[enumerator.Int32Key] = enumerator.DoubleValue;
                }
            }

            return hashValues;
        }

        /// <summary>
        /// Returns null when the element has no field name, or when the named field is not
        /// unitized. In both cases callers leave the value unconverted.
        /// </summary>
        private IUnitizedField GetResultField(int elementID)
        {
            string field = (string)FieldNameField.GetValue(elementID);

            IField resultField = null;

            // The descriptor is parsed and resolved through the domain data set's persistent field
            // lookup.
            if (!string.IsNullOrEmpty(field))
                resultField = Syrofen.Domain.FieldLibrary.GetFieldFromPersistantData(DomainDataSet, GetFieldDescriptorFrom(field));

            return resultField as IUnitizedField;
        }

        private string GetFieldDescriptorAsString(FieldDescriptor descriptor)
        {
            return descriptor.DomainFieldType.ToString() + "," + descriptor.FieldName + "," + descriptor.Descriptor1 + "," + descriptor.Descriptor2;
        }

        private FieldDescriptor GetFieldDescriptorFrom(string field)
        {
            // The string must contain at least four comma-separated tokens: the DomainFieldType
            // name, matched case-insensitively, then the field name and two descriptors. Fewer
            // tokens cause an IndexOutOfRangeException, and an unknown type name causes Enum.Parse
            // to throw an ArgumentException.
            string[] tokens = StringLibrary.GetTokens(field, ',');

            return new FieldDescriptor((DomainFieldType)Enum.Parse(typeof(DomainFieldType), tokens[0], true), tokens[1], tokens[2], tokens[3]);
        }

        /// <summary>
        /// A stored unit index of 0 means no unit was recorded for this message, so the fallback
        /// unit passed in by the caller (the result field's storage unit) is used instead.
        /// </summary>
        private Unit GetStorageUnit(int elementID, Unit unit)
        {
            // The storage-unit field is looked up again on every call rather than being kept in a
            // member.
            IField storageUnitField = DomainDataSet.FieldManager.SupportElementField("AlertMessage_CriterionValueStorageUnit", "AlertMessage");
            UnitConversionManager.UnitIndex storageIndex = (UnitConversionManager.UnitIndex)storageUnitField.GetValue(elementID);

            if(storageIndex != 0)
            {
                Unit storedUnit = UnitConversionManager.Current.UnitAt(storageIndex);
                return storedUnit;
            }
            return unit;
        }

        private IField FieldNameField
        {
            get; 
            set;
        }

        private IPresentationUnitsManager PresentationUnitsManager
        {
            // This cast assumes the domain data set also implements
            // IDomainDataSetUnitPresentation. If it does not, the as-cast yields null and
            // accessing the property throws.
            get { return ((DomainDataSet as IDomainDataSetUnitPresentation).PresentationUnitManager); }
        }

        private bool IsEngineLoading
        {
            get; 
            set;
        }
    }
}
