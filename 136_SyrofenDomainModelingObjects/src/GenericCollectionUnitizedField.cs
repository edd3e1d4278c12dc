/*
 * Collection field for the Real data type, built by
 * DomainElementCollectionFieldListManager.NewField. It adds no members of its own, so unit
 * handling, column binding and view access all come from CollectionUnitizedFieldBase.
 */
using System.Data;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
  {
  internal sealed class GenericCollectionUnitizedField: CollectionUnitizedFieldBase
    {
    /// <summary>
    /// All arguments are forwarded to the base class unchanged.
    /// </summary>
    public GenericCollectionUnitizedField( IDomainDataSet domainDataSet, 
                                             IFieldType       fieldType, 
                                             DataColumn       dataColumn,
                                             DataView         mainDataView,
                                             ICollectionFieldListManager    collectionFieldListManager )
                                             : base( domainDataSet, fieldType, dataColumn, mainDataView, 
                                                     collectionFieldListManager)
      {
      }

    } // class GenericCollectionUnitizedField
  } // namespace Syrofen.Domain.ModelingObjects
