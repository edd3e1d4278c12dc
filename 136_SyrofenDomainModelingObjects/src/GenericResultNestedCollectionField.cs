/*
 * Collection field nested inside an item of another result collection. The base constructor does
 * not take the numerical engine field type broker or the result record type, so this class keeps
 * both itself. It hands them on whenever it makes a list manager for an item, so deeper levels
 * build their fields with the same result types.
 */
using System.Data;

using Syrofen.Domain.DataObjects;

using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    #region GenericResultNestedCollectionField

    internal sealed class GenericResultNestedCollectionField : NestedCollectionFieldBase
    {
        private IResultRecordType resultRecordType;
        private INumericalEngineFieldTypeDataBroker numericalEngineFieldTypeDataBroker;

        #region Constructors

        public GenericResultNestedCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, Syrofen.Support.Support.IField countField, DataView dataView,
            ICollectionFieldListManager collectionFieldListManager, INumericalEngineFieldTypeDataBroker numericalEngineFieldTypeDataBroker, IResultRecordType resultRecordType,
            DataView parentDataView) : base(domainDataSet, fieldType, countField, dataView, collectionFieldListManager, parentDataView)
        {
            // Both values are kept only to be forwarded in NewCollectionFieldListManager.
            this.numericalEngineFieldTypeDataBroker = numericalEngineFieldTypeDataBroker;
            this.resultRecordType = resultRecordType;
        }

        #endregion

        #region Public members

        /// <summary>
        /// Creates a new collection fieldlist manager
        /// </summary>
        protected override ICollectionFieldListManager NewCollectionFieldListManager(int itemID)
        {

            // Each item ID yields a fresh GenericResultCollectionFieldListManager over the main
            // data table. That manager makes a GenericResultNestedCollectionField for any
            // collection field it holds, so nesting can recurse to any depth.
            return new GenericResultCollectionFieldListManager(DomainDataSet, FieldType, MainDataTable, NumericalEngineFieldTypeDataBroker, ResultRecordType, itemID);
        }

        #endregion

        #region Private members
        private INumericalEngineFieldTypeDataBroker NumericalEngineFieldTypeDataBroker
        {
            get { return numericalEngineFieldTypeDataBroker; }
        }

        private IResultRecordType ResultRecordType
        {
            get { return resultRecordType; }
        }


        #endregion
    }

    #endregion GenericResultNestedCollectionField

}
