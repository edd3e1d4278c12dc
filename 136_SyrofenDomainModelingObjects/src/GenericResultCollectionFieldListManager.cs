/*
 * Builds the field object for one item of a result collection, choosing the field class by the
 * field type's data type. Each field it makes is tied to the shared data set, to the column for
 * that field and to this manager's data view. The constructor only forwards its arguments to
 * ResultCollectionFieldListManagerBase, and NewField is the factory override it supplies.
 */
using System.Data;

using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    internal sealed class GenericResultCollectionFieldListManager : ResultCollectionFieldListManagerBase
    {
        #region Constructors

        public GenericResultCollectionFieldListManager(IDomainDataSet domainDataSet, IFieldType collectionFieldType, DataTable dataTable, 
            INumericalEngineFieldTypeDataBroker numericalEngineFieldTypeDataBroker, IResultRecordType resultRecordType,
            int itemID) : base(domainDataSet, collectionFieldType, dataTable, numericalEngineFieldTypeDataBroker, resultRecordType, itemID) { }
        #endregion

        #region Protected members

        protected override Syrofen.Support.Support.IField NewField(IFieldType fieldType)
        {
            switch (fieldType.FieldDataType())
            {
                case Syrofen.Support.Support.FieldDataType.Real:
                    return new GenericCollectionUnitizedField(DomainDataSet, fieldType, DataColumn(fieldType), DataView, this);

                case Syrofen.Support.Support.FieldDataType.Enumerated:
                    return new GenericCollectionEnumeratedField(DomainDataSet, fieldType, DataColumn(fieldType), DataView, this);

                case Syrofen.Support.Support.FieldDataType.Referenced:
                    return new GenericCollectionReferenceField(DomainDataSet, fieldType, DataColumn(fieldType), DataView, this);

                case Syrofen.Support.Support.FieldDataType.Collection:
                    // Nested collections use the sibling field named after the collection plus
                    // "Count" as their count field. For example, field type "Layers" uses field
                    // "LayersCount". They view the column's own table default view and keep this
                    // manager's view as their parent view.
                    return new GenericResultNestedCollectionField(DomainDataSet, fieldType, Field(fieldType.Name + "Count"), DataColumn(fieldType).Table.DefaultView,
                        this, NumericalEngineFieldTypeDataBroker, ResultRecordType, DataView);

                    // Any data type not matched above falls back to the plain collection field.
                    default:
                    return new GenericCollectionField(DomainDataSet, fieldType, DataColumn(fieldType), DataView, this);

            }
        }

        #endregion
    }
}
