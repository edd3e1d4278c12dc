/*
 * Extends an enumerated alternative field so that every write also sets the
 * "Physical_HasConduitShapeLabelChanged" alternative flag to true for the affected elements. There
 * is no element-type check. Each setter stores the value through the base class, then sets the
 * flag field's ActiveAlternativeID to this field's, then writes the flag. The order matters: if
 * the alternative were copied after the flag write, the flag could land in whichever alternative
 * the shared flag field last held. The flag field is resolved lazily and cached.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    public class ConduitPhysicalEnumeratedAlternativeField : DomainElementEnumeratedAlternativeFieldBase
    {
        /// <summary>
        /// Null until the first write resolves it through HasConduitChangedField.
        /// </summary>
        private IEditDomainElementField m_fieldHasConduitChanged;

        public ConduitPhysicalEnumeratedAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        public override void SetValue(int elementID, bool makeLocal, object value)
        {
            base.SetValue(elementID, makeLocal, value);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            // Written after the base call, so a failed value write leaves the flag unchanged.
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
            // The flag always uses Set with true, regardless of the operation applied to the
            // enumerated value.
            HasConduitChangedField.SetValues(SetValuesOperation.Set, true);
        }

        /// <summary>
        /// The filter is reused for the flag, so only the rows it selects are marked; this relies
        /// on the flag field also implementing ISelectableField.
        /// </summary>
        public override void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            base.SetValues(operation, value, filterContextCollection);

            ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
            ((ISelectableField)HasConduitChangedField).SetValues(SetValuesOperation.Set, true, filterContextCollection);
        }
        
        private IEditDomainElementField GetHasConduitChangedField()
        {
            // The 0 argument and the names are passed unchanged; the as cast yields null if the
            // field is not editable.
            return DomainDataSet.FieldManager.AlternativeField(
                "Physical_HasConduitShapeLabelChanged", "Physical", "Conduit", 0) as IEditDomainElementField;
        }

        private IEditDomainElementField HasConduitChangedField
        {
            get
            {
                // A null lookup is not cached, so it is retried on the next access.
                if (m_fieldHasConduitChanged == null)
                {
                    m_fieldHasConduitChanged = GetHasConduitChangedField();
                }
                return m_fieldHasConduitChanged;
            }
        }
    }
}
