/*
 * Extends a non-alternative enumerated field in two ways. Every write also sets the
 * "Physical_HasConduitShapeLabelChanged" flag to true, and reads return a value only for conduit
 * elements. Each setter stores the value through the base class before writing the flag with the
 * same element, locality or filter. GetValue does not use the flag. It checks the element's type
 * ID and gives -1 for any element that is not of the conduit element type. The flag field comes
 * from the plain domain element lookup and is cached on first use.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    public class ConduitPhysicalEnumeratedField : DomainElementEnumeratedFieldBase
    {
        private IEditDomainElementField m_fieldHasConduitChanged;
        public ConduitPhysicalEnumeratedField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }
        public override void SetValue(int elementID, bool makeLocal, object value)
        {
            base.SetValue(elementID, makeLocal, value);
            // makeLocal is forwarded so the flag and the value are stored alike.
            HasConduitChangedField.SetValue(elementID, makeLocal, true);
        }

        public override void SetValue(int elementID, object value)
        {
            base.SetValue(elementID, value);
            HasConduitChangedField.SetValue(elementID, true);
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            base.SetValues(operation, value);
            // Whatever operation was applied, the flag is set to true with Set on the same bulk
            // scope.
            HasConduitChangedField.SetValues(SetValuesOperation.Set, true);
        }
        public override void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            // The filter is passed to the flag write through ISelectableField so only filtered
            // rows are marked.
            base.SetValues(operation, value, filterContextCollection);
            ((ISelectableField)HasConduitChangedField).SetValues(SetValuesOperation.Set, true, filterContextCollection);
        }

        public override object GetValue(int elementID)
        {
            // The element's type ID is compared with the ConduitElementManager member cast to int;
            // only a match reaches the stored value.
            if (DomainDataSet.DomainElementTypeID(elementID) == (int)Syrofen.Domain.DomainElementType.ConduitElementManager) 
            {
                return base.GetValue(elementID);
            }
            else
            {
                // For example, an element whose type ID differs from that member reads back as the
                // boxed int -1, not a value of the enumerated type.
                return -1;
            }
        }

        private IEditDomainElementField GetHasConduitChangedField()
        {
            // Looked up without an alternative index, matching this non-alternative field.
            return DomainDataSet.FieldManager.DomainElementField(
                "Physical_HasConduitShapeLabelChanged", "Physical", "Conduit")
                as IEditDomainElementField;
        }

        private IEditDomainElementField HasConduitChangedField
        {
            get
            {
                if (m_fieldHasConduitChanged == null)
                {
                    // Resolved once and reused; a null result causes another lookup next time.
                    m_fieldHasConduitChanged = GetHasConduitChangedField();
                }
                return m_fieldHasConduitChanged;
            }
        }
    }
}
