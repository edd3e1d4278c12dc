/*
 * Extends a non-alternative reference field so that every write also sets the
 * "Physical_HasConduitShapeLabelChanged" flag to true for the same elements. There is no
 * element-type check and no alternative to copy. Each setter therefore just stores the value
 * through the base class and then writes the flag with matching arguments. The flag field is
 * resolved by name through the plain domain element lookup on first use and cached.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    public class ConduitPhysicalReferenceField : DomainElementReferenceFieldBase
    {

        private IEditDomainElementField m_fieldHasConduitChanged;
        public ConduitPhysicalReferenceField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }
        public override void SetValue(int elementID, bool makeLocal, object value)
        {
            base.SetValue(elementID, makeLocal, value);
            // makeLocal is forwarded unchanged so the flag is stored like the value.
            HasConduitChangedField.SetValue(elementID, makeLocal, true);
        }

        public override void SetValue(int elementID, object value)
        {
            base.SetValue(elementID, value);
            // Runs after the base write, so the flag is only raised once the reference has been
            // stored.
            HasConduitChangedField.SetValue(elementID, true);
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            base.SetValues(operation, value);
            // The flag is set with Set and true whatever operation was used on the reference
            // values.
            HasConduitChangedField.SetValues(SetValuesOperation.Set, true);
        }
        /// <summary>
        /// The filter is also applied to the flag through ISelectableField, so unfiltered rows keep
        /// their previous flag.
        /// </summary>
        public override void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            base.SetValues(operation, value, filterContextCollection);
            ((ISelectableField)HasConduitChangedField).SetValues(SetValuesOperation.Set, true, filterContextCollection);
        }

        private IEditDomainElementField GetHasConduitChangedField()
        {
            // Three-argument lookup with no alternative index, matching this non-alternative
            // field; the cast gives null if the field is not editable.
            return DomainDataSet.FieldManager.DomainElementField(
                "Physical_HasConduitShapeLabelChanged", "Physical", "Conduit")
                as IEditDomainElementField;
        }

        private IEditDomainElementField HasConduitChangedField
        {
            get
            {
                // A null lookup result triggers another lookup on the next access.
                if (m_fieldHasConduitChanged == null)
                {
                    m_fieldHasConduitChanged = GetHasConduitChangedField();
                }
                return m_fieldHasConduitChanged;
            }
        }
    }
}
