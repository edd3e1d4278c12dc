/*
 * A sealed system record collection field that adds no members. Its constructor hands the data
 * set, field type, alternative type and system record broker unchanged to
 * SystemRecordCollectionFieldBase.
 */
using Syrofen.Support.Support;
using Bentley.ECObjects.Instance;

namespace Syrofen.Domain.ModelingObjects
{
    #region Class Declarations

    sealed class GenericSystemRecordCollectionField : SystemRecordCollectionFieldBase
    {
        #region Constructors

        public GenericSystemRecordCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType,
            IAlternativeType alternativeType, Syrofen.Domain.DataObjects.ISystemAlternativeRecordDataBroker systemRecordDataBroker)
            : base(domainDataSet, fieldType, alternativeType, systemRecordDataBroker)
        {
        }
        #endregion
    }
    #endregion
}
