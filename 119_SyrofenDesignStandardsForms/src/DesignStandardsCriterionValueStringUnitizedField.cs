/*
 * Adapts a list-attribute model whose criterion values are stored as strings, so that numeric
 * entries appear in the field's display unit while the store keeps the storage unit. GetValue and
 * SetValue parse each string as a double. Text that fails to parse passes through untouched.
 * Numbers are converted between the field's storage unit and the display unit named by its numeric
 * formatter, but only when the two units share a dimension and differ. The bulk GetValues
 * overloads convert a double dictionary from the base model directly, or else call GetValue for
 * each key. Every conversion looks up the element's domain field through the definitions manager
 * given at construction.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Reporting;

namespace Syrofen.DesignStandards.Forms
{
    internal class DesignStandardsCriterionValueStringUnitizedField : UnitizedObjectListAttributeModel
    {
        private IField FieldNameField { get; set; }
        /// <summary>
        /// Reached through the manager's data set, which must be a DomainDataSetBase; otherwise the
        /// cast throws InvalidCastException on every access.
        /// </summary>
        private Syrofen.Domain.IPresentationUnitsManager PresentationUnitsManager
        {
            get
            {
                return ((Syrofen.Domain.ModelingObjects.DomainDataSetBase)DesignStandardsManager.DomainDataSet).PresentationUnitManager;
            }
        }

        /// <summary>
        /// The constructor's manager argument, kept under its concrete type so that Field and
        /// GetDomainField can be called on it.
        /// </summary>
        private DesignStandardQueryBasedDefinitionsManager DesignStandardsManager { get; set; }


        public DesignStandardsCriterionValueStringUnitizedField(IAttributeDefinition ad, IObjectListManager amanager, string fieldName)
            : base(ad, amanager, fieldName)
        {
            // Throws InvalidCastException when the manager is any other kind of
            // IObjectListManager.
            DesignStandardsManager = (DesignStandardQueryBasedDefinitionsManager)amanager;
            FieldNameField = DesignStandardsManager.Field(fieldName);
        }


        public override object GetValue(int elementID)
        {
            // The base model holds text for this attribute, so a non-string value would fail this
            // cast.
            string criterionValue = (string)base.GetValue(elementID);
            double dummyValue = -1;
            // TryParse uses the current culture, and SetValue writes numbers back with ToString in
            // that same culture, so a value round-trips as long as the culture stays the same
            // between write and read.
            bool parse = Double.TryParse(criterionValue, out dummyValue);
            if (!parse)
            {
                // Non-numeric criteria such as "abc" come back as the original string, not as a
                // double.
                return criterionValue;
            }
            // With no domain field for the element, the parsed number is returned as it is; for
            // example "2.5" yields the double 2.5.
            Syrofen.Domain.IUnitizedField f = DesignStandardsManager.GetDomainField(elementID);
            if (f != null)
            {
                // The unitized field must also be an IDomainField; otherwise the as-cast yields
                // null and reading FieldType throws.
                Unit fieldDisplayUnit = PresentationUnitsManager.GetDisplayUnitFor((f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName);
                Unit fieldStorageUnit = GetStorageUnit(elementID, UnitConversionManager.Current.UnitAt(f.StorageUnitIndex));
                // Units of different dimensions cannot be converted, so the number is returned in
                // storage terms; identical units need no conversion.
                if (fieldDisplayUnit.Dimension == fieldStorageUnit.Dimension && fieldDisplayUnit != fieldStorageUnit)
                {
                    dummyValue = fieldDisplayUnit.ConvertFrom(dummyValue, fieldStorageUnit);
                }
            }
            // Boxed double whenever parsing succeeded, so callers get a string or a double
            // depending on the content.
            return dummyValue;
        }

        public override void SetValue(int elementID, object value)
        {
            // Null is stored directly, with no parsing or unit lookup.
            if (value == null)
            {
                base.SetValue(elementID, value);
                return;
            }
            Syrofen.Domain.IUnitizedField f = DesignStandardsManager.GetDomainField(elementID);
            double dummyValue = -1;
            bool parse = Double.TryParse(value.ToString(), out dummyValue);
            // Text that is not a number is stored verbatim, mirroring GetValue, which returns such
            // text unchanged.
            if (!parse)
            {
                base.SetValue(elementID, value);
                return;
            }
            if (f != null)
            {
                Unit fieldDisplayUnit = PresentationUnitsManager.GetDisplayUnitFor((f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName);
                Unit fieldStorageUnit = GetStorageUnit(elementID, UnitConversionManager.Current.UnitAt(f.StorageUnitIndex));
                if (fieldDisplayUnit.Dimension == fieldStorageUnit.Dimension && fieldDisplayUnit != fieldStorageUnit)
                {
                    // Inverse of GetValue: the entered number is in display units and is converted
                    // back to the storage unit before saving.
                    dummyValue = fieldStorageUnit.ConvertFrom(dummyValue, fieldDisplayUnit);
                }
            }
            // Written back as text so the attribute keeps holding strings; a value of 12 is saved
            // as "12".
            base.SetValue(elementID, dummyValue.ToString());
        }

        public override IDictionary GetValues()
        {
            // An ID-to-double dictionary from the base model is converted below. Any other type,
            // such as stored strings, is converted entry by entry through GetValue.
            IDictionary values = base.GetValues();
            IHmIDToDoubleDictionary orglist = values as IHmIDToDoubleDictionary;
            if (orglist == null)
            {
                return ConvertStringValues(values);
            }
            IHmIDToDoubleDictionaryEnumerator orgenumerator = orglist.GetEnumerator();
            // A fresh dictionary sized to the source is filled, so the base model's dictionary is
            // not modified.
            IHmIDToDoubleDictionary newlist = Syrofen.Support.Library.DictionaryLibrary.NewHmIDToDoubleDictionary(orglist.Count);
            while (orgenumerator.MoveNext())
            {
                Syrofen.Domain.IUnitizedField f = DesignStandardsManager.GetDomainField(orgenumerator.Int32Key);
                if (f != null)
                {
                    Unit fieldDisplayUnit = PresentationUnitsManager.GetDisplayUnitFor((f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName);
                    Unit fieldStorageUnit = GetStorageUnit(orgenumerator.Int32Key, UnitConversionManager.Current.UnitAt(f.StorageUnitIndex));
                    // When display and storage dimensions differ, the entry is not copied at all,
                    // so such elements are absent from the result, whereas GetValue returns them
                    // unconverted.
                    if (fieldDisplayUnit.Dimension == fieldStorageUnit.Dimension)
                    {
                        if (fieldDisplayUnit != fieldStorageUnit)
                        {
                            newlist[orgenumerator.Int32Key] = fieldDisplayUnit.ConvertFrom(orgenumerator.DoubleValue, fieldStorageUnit);
                        }
                        else
                        {
                            newlist[orgenumerator.Int32Key] = orgenumerator.DoubleValue;
                        }
                    }
                }
                else
                {
                    // Elements without a domain field keep their stored number.
                    newlist[orgenumerator.Int32Key] = orgenumerator.DoubleValue;
                }
            }
            return newlist;
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
        }

        /// <summary>
        /// Same conversion as the parameterless overload, limited to the IDs the base model returns
        /// for the given collection.
        /// </summary>
        public override IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary values = base.GetValues(ids);
            IHmIDToDoubleDictionary orglist = values as IHmIDToDoubleDictionary;
            if (orglist == null)
            {
                return ConvertStringValues(values);
            }
            IHmIDToDoubleDictionaryEnumerator orgenumerator = orglist.GetEnumerator();
            IHmIDToDoubleDictionary newlist = Syrofen.Support.Library.DictionaryLibrary.NewHmIDToDoubleDictionary(orglist.Count);

            while (orgenumerator.MoveNext())
            {
                Syrofen.Domain.IUnitizedField f = DesignStandardsManager.GetDomainField(orgenumerator.Int32Key);
                if (f != null)
                {
                    Unit fieldDisplayUnit = PresentationUnitsManager.GetDisplayUnitFor((f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName);
                    Unit fieldStorageUnit = GetStorageUnit(orgenumerator.Int32Key, UnitConversionManager.Current.UnitAt(f.StorageUnitIndex));
                    if (fieldDisplayUnit.Dimension == fieldStorageUnit.Dimension)
                    {
                        if (fieldDisplayUnit != fieldStorageUnit)
                        {
                            newlist[orgenumerator.Int32Key] = fieldDisplayUnit.ConvertFrom(orgenumerator.DoubleValue, fieldStorageUnit);
                        }
                        else
                        {
                            newlist[orgenumerator.Int32Key] = orgenumerator.DoubleValue;
                        }
                    }
                }
                else
                {
                    newlist[orgenumerator.Int32Key] = orgenumerator.DoubleValue;
                }
            }
            return newlist;
        }

        private IDictionary ConvertStringValues(IDictionary values)
        {
            // Keys are element IDs and must be accepted by Convert.ToInt32; each value becomes
            // whatever GetValue returns for that ID, a string or a double.
            Hashtable converted = new Hashtable(values.Count);
            foreach (DictionaryEntry entry in values)
            {
                converted[entry.Key] = GetValue(Convert.ToInt32(entry.Key));
            }
            return converted;
        }

        /// <summary>
        /// Callers pass the unit at the field's storage index as a fallback, returned only when
        /// that index is None. GetDomainField is dereferenced without a null check, so this is only
        /// called after the caller has confirmed the field exists.
        /// </summary>
        private Unit GetStorageUnit(int elementID, Unit unit)
        {
            UnitConversionManager.UnitIndex index = DesignStandardsManager.GetDomainField(elementID).StorageUnitIndex;
            if (index != UnitConversionManager.UnitIndex.None)
            {
                return UnitConversionManager.Current.UnitAt(index);
            }
            else
            {
                return unit;
            }
        }


    }
}
