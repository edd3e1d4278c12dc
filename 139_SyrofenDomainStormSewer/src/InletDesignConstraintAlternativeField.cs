/*
 * Inlet design-constraint field bound to an alternative. The flag field that tells whether local
 * inlet constraints apply is fetched as an alternative field, and it is kept on the same active
 * alternative as this field.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    public class InletDesignConstraintAlternativeField : InletDesignConstraintField, IAlternativeField
    {
        private IField m_fieldSpecifyLocalConstraints;
        private int m_alternativeID;

        public InletDesignConstraintAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, string alternativeFieldName)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, alternativeFieldName) { }

        public int ActiveAlternativeID
        {
            get { return m_alternativeID; }
            // The getter creates the flag field on first use from the old m_alternativeID. The
            // value is then pushed to it. Example: the first set to 5 creates the flag field with
            // ID 0 and then switches it to 5, so both end on 5.
            set
            {
                ((IAlternativeField)SpecifyLocalConstraintsField).ActiveAlternativeID = value;
                m_alternativeID = value;
            }
        }

        override protected IField SpecifyLocalConstraintsField
        {
            get
            {
                if (m_fieldSpecifyLocalConstraints == null)
                {
                    // Created once and reused; later alternative changes go through the
                    // ActiveAlternativeID setter instead.
                    m_fieldSpecifyLocalConstraints = DomainDataSet.FieldManager.AlternativeField("Design_SpecifyLocalInletConstraints", (AlternativeType).Name, (DomainElementType).Name, ActiveAlternativeID);
                }
                return m_fieldSpecifyLocalConstraints;
            }
        }
    }
}
