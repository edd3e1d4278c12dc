/*
 * Extends a collection alternative field so that writing a value for an element also sets the
 * "Physical_HasConduitShapeLabelChanged" alternative flag to true. This happens only when the
 * field belongs to the element type named "Conduit". Both SetValue overloads store the value
 * through the base class first. They then copy this field's active alternative onto the flag field
 * and set the flag. Only these two setters raise the flag; bulk writes go straight to the base
 * class.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer.Domain.Physical
{
    public class ConduitPhysicalCollectionAlternativeField : DomainElementCollectionAlternativeFieldBase
    {
        private IEditDomainElementField m_fieldHasConduitChanged;
        public ConduitPhysicalCollectionAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        public override void SetValue(int elementID, bool makeLocal, object value)
        {
            base.SetValue(elementID, makeLocal, value);

            // The name test runs after the value is stored, so instances built for other element
            // types still save the value but leave the flag alone.
            if (DomainElementType.Name == "Conduit")
            {
                ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
                // Copying ActiveAlternativeID first makes the flag land in the alternative
                // currently being edited here.
                HasConduitChangedField.SetValue(elementID, makeLocal, true);
            }
        }

        public override void SetValue(int elementID, object value)
        {
            base.SetValue(elementID, value);

            if (DomainElementType.Name == "Conduit")
            {
                ((IAlternativeField)HasConduitChangedField).ActiveAlternativeID = ActiveAlternativeID;
                HasConduitChangedField.SetValue(elementID, true);
            }
        }

        /// <summary>
        /// Resolved through the alternative lookup, so the flag is kept per alternative; the cast
        /// gives null for a field that is not editable.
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
                // Looked up on first use and reused by later writes.
                if (m_fieldHasConduitChanged == null)
                {
                    m_fieldHasConduitChanged = GetHasConduitChangedField();
                }
                return m_fieldHasConduitChanged;
            }
        }
    }
}
