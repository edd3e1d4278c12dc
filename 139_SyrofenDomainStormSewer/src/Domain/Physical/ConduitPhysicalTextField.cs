/*
 * Extends a non-alternative text field so that each edit also sets the
 * "Physical_HasConduitShapeLabelChanged" flag to true for the same elements. There is no
 * element-type check and no active alternative to copy. Each setter stores the text through the
 * base class and then writes the flag with matching element, locality or filter. The flag field
 * comes from the plain domain element lookup and is cached after first use.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    public class ConduitPhysicalTextField : DomainElementFieldBase
    {
        private IEditDomainElementField m_fieldHasConduitChanged;

        public ConduitPhysicalTextField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        public override void SetValue(int elementID, object value)
        {
            base.SetValue(elementID, value);
            // Called after the base write, so the flag is raised only once the text is stored.
            HasConduitChangedField.SetValue(elementID, true);
        }

        public override void SetValue(int elementID, bool makeLocal, object value)
        {
            base.SetValue(elementID, makeLocal, value);
            // makeLocal is passed through so the flag and the text are stored alike.
            HasConduitChangedField.SetValue(elementID, makeLocal, true);
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            base.SetValues(operation, value);
            // The flag is set with Set and true regardless of the text operation.
            HasConduitChangedField.SetValues(SetValuesOperation.Set, true);
        }

        /// <summary>
        /// The same filter limits the flag write through ISelectableField, so rows outside it keep
        /// their previous flag.
        /// </summary>
        public override void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            base.SetValues(operation, value, filterContextCollection);
            ((ISelectableField)HasConduitChangedField).SetValues(SetValuesOperation.Set, true, filterContextCollection);
        }

        
        private IEditDomainElementField GetHasConduitChangedField()
        {
            // No alternative index here, matching this non-alternative field; the cast gives null
            // if the field is not editable.
            return DomainDataSet.FieldManager.DomainElementField(
                "Physical_HasConduitShapeLabelChanged", "Physical", "Conduit") 
                as IEditDomainElementField;
        }

        private IEditDomainElementField HasConduitChangedField
        {
            get
            {
                // A null lookup is not remembered and is repeated on the next access.
                if (m_fieldHasConduitChanged == null)
                {
                    m_fieldHasConduitChanged = GetHasConduitChangedField();
                }
                return m_fieldHasConduitChanged;
            }
        }
    }
}
