/*
 * Makes a unitized alternative field also record that a conduit was edited. Each single-element or
 * bulk write to this field also writes true to the "Physical_HasConduitShapeLabelChanged"
 * alternative field of the "Physical" group on "Conduit". Every setter follows the same order: the
 * base class stores the value, then the flag field is pointed at this field's active alternative,
 * then the flag is written. This puts the flag in the same alternative as the value. The flag
 * field is looked up once and held in a private member.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    public class ConduitPhysicalAlternativeUnitizedField : AlternativeUnitizedFieldBase
    {
        /// <summary>
        /// Cached flag field; stays null until HasConduitChangedField first asks for it.
        /// </summary>
        private IEditDomainElementField m_fieldHasConduitChanged;

        public ConduitPhysicalAlternativeUnitizedField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        public override void SetValue(int elementID, object value)
        {
            base.SetValue(elementID, value);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            // The flag is written only after the base write returns, so if the base write throws,
            // the flag is not touched.
            HasConduitChangedField.SetValue(elementID, true);
        }

        public override void SetValue(int elementID, bool makeLocal, object value)
        {
            base.SetValue(elementID, makeLocal, value);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            // makeLocal is passed through so the flag is stored at the same locality as the value.
            HasConduitChangedField.SetValue(elementID, makeLocal, true);
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            base.SetValues(operation, value);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            // The flag is written with Set and true whatever operation was applied to the value,
            // so any bulk operation on this field marks all targeted rows as changed.
            HasConduitChangedField.SetValues(SetValuesOperation.Set, true);
        }

        public override void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            base.SetValues(operation, value, filterContextCollection);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            ((ISelectableField)HasConduitChangedField).SetValues(SetValuesOperation.Set, true, filterContextCollection);
        }

        /// <summary>
        /// The names and the trailing 0 are passed as they stand; the as cast gives null if the
        /// returned field is not an IEditDomainElementField.
        /// </summary>
        private IEditDomainElementField GetHasConduitChangedField()
        {
            return DomainDataSet.FieldManager.AlternativeField(
                "Physical_HasConduitShapeLabelChanged", "Physical", "Conduit", 0) as IEditDomainElementField;
        }

        private IEditDomainElementField HasConduitChangedField
        {
            get
            {
                // A null lookup result is not remembered, so the lookup repeats on each access
                // until it returns a field.
                if (m_fieldHasConduitChanged == null)
                {
                    m_fieldHasConduitChanged = GetHasConduitChangedField();
                }
                return m_fieldHasConduitChanged;
            }
        }
    }
}
