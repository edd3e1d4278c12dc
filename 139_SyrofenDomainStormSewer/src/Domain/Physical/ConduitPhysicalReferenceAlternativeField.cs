/*
 * Extends a reference alternative field so that changing which element it refers to also sets the
 * "Physical_HasConduitShapeLabelChanged" alternative flag to true. The flag is written for the
 * same elements as the value, with no element-type check. Every setter calls the base write first.
 * It then gives the flag field this field's ActiveAlternativeID, so the flag is stored in the
 * alternative under edit. The flag field is found through the alternative lookup and kept in a
 * private member after the first call.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    public class ConduitPhysicalReferenceAlternativeField : DomainElementReferenceAlternativeFieldBase
    {
        /// <summary>
        /// Cached flag field, filled by HasConduitChangedField.
        /// </summary>
        private IEditDomainElementField m_fieldHasConduitChanged;

        public ConduitPhysicalReferenceAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        public override void SetValue(int elementID, bool makeLocal, object value)
        {
            base.SetValue(elementID, makeLocal, value);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            // If the base write throws, control never reaches this line and no flag is set.
            HasConduitChangedField.SetValue(elementID, makeLocal, true);
        }

        public override void SetValue(int elementID, object value)
        {
            base.SetValue(elementID, value);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            HasConduitChangedField.SetValue(elementID, true);
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            base.SetValues(operation, value);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            // The flag write uses Set and true no matter which operation changed the references.
            HasConduitChangedField.SetValues(SetValuesOperation.Set, true);
        }

        /// <summary>
        /// The same filter drives the flag write, so only selected rows are marked; the flag field
        /// must implement ISelectableField for the cast to succeed.
        /// </summary>
        public override void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            base.SetValues(operation, value, filterContextCollection);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            ((ISelectableField)HasConduitChangedField).SetValues(SetValuesOperation.Set, true, filterContextCollection);
        }

        private IEditDomainElementField GetHasConduitChangedField()
        {
            // The names and the 0 are passed as they stand; the as cast returns null for a
            // non-editable field.
            return DomainDataSet.FieldManager.AlternativeField(
            "Physical_HasConduitShapeLabelChanged", "Physical", "Conduit", 0)
                as IEditDomainElementField;
        }

        private IEditDomainElementField HasConduitChangedField
        {
            get
            {
                // Lazy lookup; retried on each access while the lookup returns null.
                if (m_fieldHasConduitChanged == null)
                {
                    m_fieldHasConduitChanged = GetHasConduitChangedField();
                }
                return m_fieldHasConduitChanged;
            }
        }
    }
}
