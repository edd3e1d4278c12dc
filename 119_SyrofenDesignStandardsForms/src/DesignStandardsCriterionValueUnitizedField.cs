/*
 * Presents a numeric criterion value in the display unit chosen for its field, while the base
 * model keeps it in the field's storage unit. GetValue converts from storage to display and
 * SetValue converts from display back to storage, both only when the two units share a dimension
 * but differ. The GetValues overloads apply the storage-to-display direction to a whole
 * ID-to-double dictionary. Each conversion finds the element's domain field through the
 * definitions manager given to the constructor, and the display unit comes from that manager's
 * data set.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Reporting;

namespace Syrofen.DesignStandards.Forms {
    class DesignStandardsCriterionValueUnitizedField : UnitizedObjectListAttributeModel {
        private IField FieldNameField { get; set; }
        /// <summary>
        /// Requires the manager's data set to be a DomainDataSetBase; any other type throws
        /// InvalidCastException on each access.
        /// </summary>
        private Syrofen.Domain.IPresentationUnitsManager PresentationUnitsManager {
            get {
                return ((Syrofen.Domain.ModelingObjects.DomainDataSetBase)DesignStandardsManager.DomainDataSet).PresentationUnitManager;
            }
        }

        private DesignStandardQueryBasedDefinitionsManager DesignStandardsManager { get; set; }


        public DesignStandardsCriterionValueUnitizedField(IAttributeDefinition ad, IObjectListManager amanager, string fieldName)
            : base(ad, amanager, fieldName) {
            // The manager must be a DesignStandardQueryBasedDefinitionsManager, or construction
            // throws InvalidCastException.
            DesignStandardsManager = (DesignStandardQueryBasedDefinitionsManager)amanager;
            FieldNameField = DesignStandardsManager.Field(fieldName);
        }


        public override object GetValue(int elementID) {
            // Unboxing requires the base model to return a double for this element; anything else
            // throws.
            double criterionValue = (double)base.GetValue(elementID);
            Syrofen.Domain.IUnitizedField f = DesignStandardsManager.GetDomainField(elementID);
            if (f != null) {
                // The display unit is keyed by the field type's numeric formatter name; the field
                // must also implement IDomainField for the as-cast to be non-null.
                Unit fieldDisplayUnit = PresentationUnitsManager.GetDisplayUnitFor((f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName);
                Unit fieldStorageUnit = GetStorageUnit(elementID, UnitConversionManager.Current.UnitAt(f.StorageUnitIndex));
                // With no domain field, mismatched dimensions or equal units, the stored number is
                // returned unchanged.
                if (fieldDisplayUnit.Dimension == fieldStorageUnit.Dimension && fieldDisplayUnit != fieldStorageUnit) {
                    criterionValue = fieldDisplayUnit.ConvertFrom(criterionValue, fieldStorageUnit);
                }
            }
            return criterionValue;
        }

        public override void SetValue(int elementID, object value) {
            Syrofen.Domain.IUnitizedField f = DesignStandardsManager.GetDomainField(elementID);
            // The value must be a boxed double; null or another type throws when unboxed.
            double criterionValue = (double)value;
            if (f != null) {
                Unit fieldDisplayUnit = PresentationUnitsManager.GetDisplayUnitFor((f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName);
                Unit fieldStorageUnit = GetStorageUnit(elementID, UnitConversionManager.Current.UnitAt(f.StorageUnitIndex));
                if (fieldDisplayUnit.Dimension == fieldStorageUnit.Dimension && fieldDisplayUnit != fieldStorageUnit) {
                    // Reverse of GetValue, so a number entered in display units is saved in
                    // storage units, and reading it back gives the entered number again, up to
                    // rounding.
                    criterionValue = fieldStorageUnit.ConvertFrom(criterionValue, fieldDisplayUnit);
                }
            }
            base.SetValue(elementID, criterionValue);
        }

        public override IDictionary GetValues() {
            // The base result is cast directly, so a dictionary of any other type throws
            // InvalidCastException here.
            IHmIDToDoubleDictionary orglist = (IHmIDToDoubleDictionary)base.GetValues();
            IHmIDToDoubleDictionaryEnumerator orgenumerator = orglist.GetEnumerator();
            IHmIDToDoubleDictionary newlist = Syrofen.Support.Library.DictionaryLibrary.NewHmIDToDoubleDictionary(orglist.Count);

           while (orgenumerator.MoveNext()) {
               Syrofen.Domain.IUnitizedField f = DesignStandardsManager.GetDomainField(orgenumerator.Int32Key);
               if (f != null) {
                    Unit fieldDisplayUnit = PresentationUnitsManager.GetDisplayUnitFor((f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName);
                    Unit fieldStorageUnit = GetStorageUnit(orgenumerator.Int32Key, UnitConversionManager.Current.UnitAt(f.StorageUnitIndex));
                    // An element whose units have different dimensions gets no entry in the new
                    // dictionary, so the result can hold fewer IDs than the base dictionary.
                    if (fieldDisplayUnit.Dimension == fieldStorageUnit.Dimension) {
                        if (fieldDisplayUnit != fieldStorageUnit) {
                            newlist[orgenumerator.Int32Key] = fieldDisplayUnit.ConvertFrom(orgenumerator.DoubleValue, fieldStorageUnit);
                        } else {
                            newlist[orgenumerator.Int32Key] = orgenumerator.DoubleValue;
                        }
                    }
                } else {
                   // Without a domain field, the stored value is copied as it is.
                   newlist[orgenumerator.Int32Key] = orgenumerator.DoubleValue;
               }
            }  
            return newlist;
        }

        public override void SetValues(SetValuesOperation operation, object value) {
        }

        /// <summary>
        /// Applies the same per-entry conversion, restricted to the requested IDs.
        /// </summary>
        public override IDictionary GetValues(HmIDCollection ids) {
            IHmIDToDoubleDictionary orglist = (IHmIDToDoubleDictionary)base.GetValues(ids);
            IHmIDToDoubleDictionaryEnumerator orgenumerator = orglist.GetEnumerator();
            IHmIDToDoubleDictionary newlist = Syrofen.Support.Library.DictionaryLibrary.NewHmIDToDoubleDictionary(orglist.Count);

            while (orgenumerator.MoveNext()) {
                Syrofen.Domain.IUnitizedField f = DesignStandardsManager.GetDomainField(orgenumerator.Int32Key);
                if (f != null) {
                    Unit fieldDisplayUnit = PresentationUnitsManager.GetDisplayUnitFor((f as Syrofen.Domain.IDomainField).FieldType.NumericFormatterName);
                    Unit fieldStorageUnit = GetStorageUnit(orgenumerator.Int32Key, UnitConversionManager.Current.UnitAt(f.StorageUnitIndex));
                    if (fieldDisplayUnit.Dimension == fieldStorageUnit.Dimension) {
                        if (fieldDisplayUnit != fieldStorageUnit) {
                            newlist[orgenumerator.Int32Key] = fieldDisplayUnit.ConvertFrom(orgenumerator.DoubleValue, fieldStorageUnit);
                        } else {
                            newlist[orgenumerator.Int32Key] = orgenumerator.DoubleValue;
                        }
                    }
                } else {
                    newlist[orgenumerator.Int32Key] = orgenumerator.DoubleValue;
                }
            }
            return newlist;
        }

        /// <summary>
        /// Returns the unit at the field's storage index, or the supplied unit when that index is
        /// None. It reads StorageUnitIndex without a null check, so callers invoke it only after
        /// their own null check on the field.
        /// </summary>
        private Unit GetStorageUnit(int elementID, Unit unit) {
            UnitConversionManager.UnitIndex index = DesignStandardsManager.GetDomainField(elementID).StorageUnitIndex;
            if (index != UnitConversionManager.UnitIndex.None) {
                return UnitConversionManager.Current.UnitAt(index);
            } else {
                return unit;
            }
        }


    }
}
