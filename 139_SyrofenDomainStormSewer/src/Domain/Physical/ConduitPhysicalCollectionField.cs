/*
 * Extends a non-alternative collection field so that writing a value for an element also sets the
 * "Physical_HasConduitShapeLabelChanged" flag to true for that element. This happens only when the
 * field's element type is named "Conduit". Unlike the alternative variants, no active alternative
 * is copied to the flag field. The flag is found through the plain domain element lookup and
 * cached after first use.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    public class ConduitPhysicalCollectionField : DomainElementCollectionFieldBase
    {

        private IEditDomainElementField m_fieldHasConduitChanged;
        public ConduitPhysicalCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }
        public override void SetValue(int elementID, bool makeLocal, object value)
        {
            base.SetValue(elementID, makeLocal, value);
            // Checked after the base write, so the value is stored for every element type but only
            // conduits get the flag.
            if (DomainElementType.Name == "Conduit")
            {
                // makeLocal is passed through unchanged so the flag is written the same way as the
                // value.
                HasConduitChangedField.SetValue(elementID, makeLocal, true);
            }
        }

        public override void SetValue(int elementID, object value)
        {
            base.SetValue(elementID, value);
            if (DomainElementType.Name == "Conduit")
            {
                HasConduitChangedField.SetValue(elementID, true);
            }
        }

        private IEditDomainElementField GetHasConduitChangedField()
        {
            // Three-argument lookup with no alternative index, matching this field's
            // non-alternative storage.
            return DomainDataSet.FieldManager.DomainElementField(
                "Physical_HasConduitShapeLabelChanged", "Physical", "Conduit")
                as IEditDomainElementField;
        }

        private IEditDomainElementField HasConduitChangedField
        {
            get
            {
                // Lazy lookup; a null result leads to another lookup on the next access.
                if (m_fieldHasConduitChanged == null)
                {
                    m_fieldHasConduitChanged = GetHasConduitChangedField();
                }
                return m_fieldHasConduitChanged;
            }
        }
    }
}
