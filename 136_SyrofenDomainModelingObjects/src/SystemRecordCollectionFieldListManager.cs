/*
 * Builds the field objects for a system record collection held in an in-memory DataTable, choosing
 * the field class from the field type's data type. It keeps the system record field type broker
 * and the alternative type so that any nested collection field it creates can build list managers
 * of the same kind for its own items. The public constructor passes NullFilterID as the item ID.
 * The internal one takes a specific item ID.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using System.Data;
    using Syrofen.Domain.DataObjects;
    using Syrofen.Support.Support;

    /// <summary>
    /// List manager that handles System Records.  
    /// </summary>
    internal sealed class SystemRecordCollectionFieldListManager : InMemoryCollectionFieldListManagerBase
    {
        private ISystemRecordFieldTypeDataBroker systemRecordFieldTypeDataBroker;
        private IAlternativeType alternativeType;

        public SystemRecordCollectionFieldListManager(IDomainDataSet domainDataSet, IFieldType collectionFieldType, DataTable dataTable,
                                               ISystemRecordFieldTypeDataBroker systemRecordFieldTypeDataBroker,
                                               IAlternativeType alternativeType) :
            this(domainDataSet, collectionFieldType, dataTable, systemRecordFieldTypeDataBroker, alternativeType, NullFilterID) {
        }

        internal SystemRecordCollectionFieldListManager(IDomainDataSet domainDataSet, IFieldType collectionFieldType, DataTable dataTable,
                                               ISystemRecordFieldTypeDataBroker systemRecordFieldTypeDataBroker,
                                               IAlternativeType alternativeType, int itemID) :
            base(domainDataSet, collectionFieldType, dataTable, itemID) {
            this.systemRecordFieldTypeDataBroker = systemRecordFieldTypeDataBroker;
            this.alternativeType = alternativeType;
        }

        /// <summary>
        /// Real fields get unit handling, and Referenced and Enumerated fields get their own
        /// classes. Any other data type, other than Collection, falls through to a plain
        /// GenericCollectionField.
        /// </summary>
        protected override IField NewField(IFieldType fieldType) {
            switch (fieldType.FieldDataType()) {
                case FieldDataType.Real:
                    return new GenericCollectionUnitizedField(DomainDataSet, fieldType, DataColumn(fieldType), DataView, this);
                case FieldDataType.Collection:
                    // The count field is found by name: a collection field type named "Pumps" uses
                    // the field "PumpsCount". The nested field views the default view of its
                    // column's table, and this manager's DataView is passed as its parent view.
                    return new SystemRecordNestedCollectionField(DomainDataSet, fieldType, Field(fieldType.Name + "Count"),
                                                             DataColumn(fieldType).Table.DefaultView,
                                                             this, SystemRecordFieldTypeDataBroker, AlternativeType, DataView);
                case FieldDataType.Referenced:
                    return new GenericCollectionReferenceField(DomainDataSet, fieldType, DataColumn(fieldType), DataView, this);
                case FieldDataType.Enumerated:
                    return new GenericCollectionEnumeratedField(DomainDataSet, fieldType, DataColumn(fieldType), DataView, this);
                default:
                    return new GenericCollectionField(DomainDataSet, fieldType, DataColumn(fieldType), DataView, this);
            }
        }

        private ISystemRecordFieldTypeDataBroker SystemRecordFieldTypeDataBroker
        {
            get { return systemRecordFieldTypeDataBroker; }
        }
        
        private IAlternativeType AlternativeType
        {
            get { return alternativeType; }
        }
    }
}
