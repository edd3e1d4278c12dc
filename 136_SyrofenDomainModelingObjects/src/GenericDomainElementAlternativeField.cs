using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// This is an Generic alternative field object.
    /// </summary>
    internal sealed class GenericDomainElementAlternativeField : DomainElementAlternativeFieldBase
    {
        #region Construction
        /// <summary>
        /// Default constructor for alternative data fields
        /// </summary>
        /// <param name="domainDataSet">DomainDataSet these fields are associated with.</param>
        /// <param name="fieldType">FieldType associated with these fields.</param>
        /// <param name="domainElementType">DomainElementType which the fields belong to</param>
        /// <param name="alternativeRecordDataBroker">DataBroker which provides elements for this field</param>
        public GenericDomainElementAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType,
                                         IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker) { }
        #endregion
    }
}
