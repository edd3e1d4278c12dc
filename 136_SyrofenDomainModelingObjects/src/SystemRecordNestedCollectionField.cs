/*
 * A nested collection field for system records that carries the system record field type broker
 * and the alternative type. It uses them to create, for each item, a list manager of the matching
 * system record kind. That list manager can create further nested fields of this class, so the
 * same pair of objects passes down every level of nesting.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using System.Data;
    using Syrofen.Domain.DataObjects;
    using Syrofen.Support.Support;

    /// <summary>
    /// Field that holds a collection of system record fields
    /// </summary>
    internal sealed class SystemRecordNestedCollectionField : NestedCollectionFieldBase
    {
        private ISystemRecordFieldTypeDataBroker systemRecordFieldTypeDataBroker;
        private IAlternativeType alternativeType;

        public SystemRecordNestedCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IField countField, DataView dataView,
                                        ICollectionFieldListManager collectionFieldListManager,
                                        ISystemRecordFieldTypeDataBroker systemRecordFieldTypeDataBroker,
                                        IAlternativeType alternativeType, DataView parentDataView)
		    : base(domainDataSet, fieldType, countField, dataView, collectionFieldListManager, parentDataView)
        {
            this.alternativeType = alternativeType;
            this.systemRecordFieldTypeDataBroker = systemRecordFieldTypeDataBroker;
        }
		
		/// <summary>
		/// Builds a new list manager over the main data table for the given itemID each time it is
		/// called. It passes along this field's FieldType, broker and alternative type.
		/// </summary>
		protected override ICollectionFieldListManager NewCollectionFieldListManager(int itemID)
		{
			return new SystemRecordCollectionFieldListManager(DomainDataSet, FieldType, MainDataTable,
                                                 SystemRecordFieldTypeDataBroker, AlternativeType, itemID);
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
