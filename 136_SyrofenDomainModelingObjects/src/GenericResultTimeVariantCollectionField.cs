/*
 * Time-variant result field whose value is a collection. Besides the base behaviour, it can hand
 * out an empty collection list manager for its field type, built by the record data broker.
 */
using System.Data;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region GenericResultTimeVariantCollectionField

	internal sealed class GenericResultTimeVariantCollectionField : ResultTimeVariantFieldBase, ICollectionField
	{
        #region ICollectionField Members

        public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
        {
            // The broker also returns the data table behind the new manager through this out
            // parameter, but the table is not used here. The cast throws InvalidCastException
            // unless the record broker derives from ResultRecordDataBrokerBase and the field type
            // implements IResultFieldType.
            DataTable dataTable;

            //Generic results always store the data in the database, no need to get the collection field list manager from here.
            return ((ResultRecordDataBrokerBase)ResultRecordDataBroker).NewEmptyCollectionFieldListManager((IResultFieldType)FieldType, 
                CollectionFieldListManagerBase.NullFilterID, out dataTable);
        }

        #endregion  

        #region Constructors

        public GenericResultTimeVariantCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, 
            INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,  IResultRecordDataBroker resultRecordDataBroker) :
            base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker) { }
        #endregion
    }

    #endregion GenericResultTimeVariantCollectionField

}
