/*
 * Extends a non-alternative unitized field so that writes for the element type named "Conduit"
 * also set the "Physical_HasConduitShapeLabelChanged" flag to true. All four setters store the
 * value through the base class first and only then test the type name. Fields built for other
 * element types therefore store values without touching the flag. No active alternative is copied,
 * because both this field and the flag are non-alternative. The flag field is cached after the
 * first lookup.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    public class ConduitPhysicalUnitizedField : DomainElementUnitizedFieldBase
    {
        /// <summary>
        /// Cached flag field; only resolved when a conduit value is first written.
        /// </summary>
        private IEditDomainElementField m_fieldHasConduitChanged;

        public ConduitPhysicalUnitizedField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }
        
        public override void SetValue(int elementID, object value)
        {
            base.SetValue(elementID, value);

            // The name test comes after the base write, so for example a field on another element
            // type still stores the value but sets no flag.
            if (DomainElementType.Name == "Conduit")
            {
                HasConduitChangedField.SetValue(elementID, true);
            }
        }

        public override void SetValue(int elementID, bool makeLocal, object value)
        {
            base.SetValue(elementID, makeLocal, value);

            if (DomainElementType.Name == "Conduit")
            {
                // makeLocal is forwarded so the flag is stored the same way as the value.
                HasConduitChangedField.SetValue(elementID, makeLocal, true);
            }
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            base.SetValues(operation, value);

            if (DomainElementType.Name == "Conduit")
            {
                // The flag is written with Set and true whatever operation was applied to the
                // unitized values.
                HasConduitChangedField.SetValues(SetValuesOperation.Set, true);
            }
        }

        public override void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            base.SetValues(operation, value, filterContextCollection);

            // With a filter, only the filtered conduit rows are flagged; this needs the flag field
            // to implement ISelectableField.
            if (DomainElementType.Name == "Conduit")
            {
                ((ISelectableField)HasConduitChangedField).SetValues(SetValuesOperation.Set, true, filterContextCollection);
            }
        }


        private IEditDomainElementField GetHasConduitChangedField()
        {
            // Three-argument lookup with no alternative index; the as cast yields null for a
            // non-editable field.
            return DomainDataSet.FieldManager.DomainElementField(
                "Physical_HasConduitShapeLabelChanged", "Physical", "Conduit")
                as IEditDomainElementField;
        }

        private IEditDomainElementField HasConduitChangedField
        {
            get
            {
                // Lazy lookup; retried on each access while it returns null.
                if (m_fieldHasConduitChanged == null)
                {
                    m_fieldHasConduitChanged = GetHasConduitChangedField();
                }
                return m_fieldHasConduitChanged;
            }
        }
    }
}
