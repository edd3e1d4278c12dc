/*
 * Extends a text alternative field so that every edit also sets the
 * "Physical_HasConduitShapeLabelChanged" alternative flag to true for the edited elements. There
 * is no element-type check. Each setter stores the text through the base class. It then sets the
 * flag field's ActiveAlternativeID to this field's before writing the flag, so the mark and the
 * text share one alternative. The flag field is looked up lazily through the alternative lookup
 * and cached.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    public class ConduitPhysicalTextAlternativeField : DomainElementAlternativeFieldBase
    {
        /// <summary>
        /// Null until the first setter resolves it.
        /// </summary>
        private IEditDomainElementField m_fieldHasConduitChanged;

        public ConduitPhysicalTextAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        public override void SetValue(int elementID, object value)
        {
            base.SetValue(elementID, value);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            // Written only after the text is stored, so an exception from the base write leaves
            // the flag as it was.
            HasConduitChangedField.SetValue(elementID, true);
        }

        public override void SetValue(int elementID, bool makeLocal, object value)
        {
            base.SetValue(elementID, makeLocal, value);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            // makeLocal is forwarded so the flag follows the same locality as the text.
            HasConduitChangedField.SetValue(elementID, makeLocal, true);
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            base.SetValues(operation, value);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            // The flag always uses Set with true, even when the text was changed by another
            // operation.
            HasConduitChangedField.SetValues(SetValuesOperation.Set, true);
        }

        /// <summary>
        /// The filter is reused for the flag so only selected rows are marked; the flag field must
        /// implement ISelectableField.
        /// </summary>
        public override void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            base.SetValues(operation, value, filterContextCollection);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            ((ISelectableField)HasConduitChangedField).SetValues(SetValuesOperation.Set, true, filterContextCollection);
        }

        private IEditDomainElementField GetHasConduitChangedField()
        {
            // The names and the 0 argument are passed as they stand; the as cast yields null for a
            // non-editable field.
            return DomainDataSet.FieldManager.AlternativeField(
                "Physical_HasConduitShapeLabelChanged", "Physical", "Conduit", 0)
                as IEditDomainElementField;
        }

        private IEditDomainElementField HasConduitChangedField
        {
            get
            {
                // Retried on each access while the lookup keeps returning null.
                if (m_fieldHasConduitChanged == null)
                {
                    m_fieldHasConduitChanged = GetHasConduitChangedField();
                }
                return m_fieldHasConduitChanged;
            }
        }
    }
}
