/*
 * Supplies the design-constraint base with the 'Design_SpecifyLocalInletConstraints' flag field.
 * The field is looked up once as a domain element field for this field's alternative and element
 * types.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    public class InletDesignConstraintField : DesignConstraintField
    {
        private IField m_fieldSpecifyLocalConstraints;

        public InletDesignConstraintField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Syrofen.Domain.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker, string alternativeFieldName)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, alternativeFieldName) { }

        override protected IField SpecifyLocalConstraintsField
        {
            get
            {
                // Cached after the first lookup. The alternative subclass overrides this property
                // to fetch the flag per alternative.
                if (m_fieldSpecifyLocalConstraints == null)
                    m_fieldSpecifyLocalConstraints = DomainDataSet.FieldManager.DomainElementField("Design_SpecifyLocalInletConstraints", AlternativeType.Name, DomainElementType.Name);
                return m_fieldSpecifyLocalConstraints;
            }
        }
    }
}
