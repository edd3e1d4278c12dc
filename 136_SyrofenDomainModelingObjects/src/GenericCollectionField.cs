/*
 * Plain collection field that NewField picks for data types with no dedicated class. It adds
 * nothing to CollectionFieldBase and only forwards the data set, field type, column, view and list
 * manager to it.
 */
using System.Data;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
  {
  internal sealed class GenericCollectionField: CollectionFieldBase
    {
    public GenericCollectionField( IDomainDataSet domainDataSet, 
                                     IFieldType       fieldType, 
                                     DataColumn       dataColumn,
                                     DataView         mainDataView,
                                     ICollectionFieldListManager    collectionFieldListManager )
                                     : base( domainDataSet, fieldType, dataColumn, mainDataView, 
                                              collectionFieldListManager)
      {
      }

    } // class GenericCollectionField
  } // namespace Syrofen.Domain.ModelingObjects
