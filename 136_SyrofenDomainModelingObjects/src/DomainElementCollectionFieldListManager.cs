/*
 * Builds the field objects for a collection field whose data sits in an in-memory DataTable,
 * picking the field class from each field type's data type. The shorter constructor forwards to
 * the longer one with NullFilterID as the item ID. The longer one passes the table and item ID to
 * the base class and keeps the field type broker and alternative type. Those two are only used
 * when a nested collection field is built.
 */
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
  {
  public class DomainElementCollectionFieldListManager: InMemoryCollectionFieldListManagerBase
    {
    private IDomainElementFieldTypeDataBroker attributeTypeDataBroker;
    private IAlternativeType alternativeType;

    public DomainElementCollectionFieldListManager( IDomainDataSet domainDataSet, 
      IFieldType collectionFieldType, 
      DataTable dataTable,
      IDomainElementFieldTypeDataBroker attributeTypeDataBroker,
      IAlternativeType alternativeType ) 
      : this( domainDataSet, collectionFieldType, dataTable, attributeTypeDataBroker, alternativeType,
               NullFilterID)
      {
      }

    public DomainElementCollectionFieldListManager(
      IDomainDataSet domainDataSet,
      IFieldType collectionFieldType,
      DataTable dataTable,
      IDomainElementFieldTypeDataBroker attributeTypeDataBroker,
      IAlternativeType alternativeType, 
      int itemID ) 
      : base( domainDataSet, collectionFieldType, dataTable, itemID)
      {
      this.attributeTypeDataBroker = attributeTypeDataBroker;
      this.alternativeType = alternativeType;
      }

    #region Properties
    private IDomainElementFieldTypeDataBroker DomainElementFieldTypeDataBroker
      {
      get
        {
        return attributeTypeDataBroker;
        }
      }

    private IAlternativeType AlternativeType
      {
      get
        {
        return alternativeType;
        }
      }
    #endregion Properties

    /// <summary>
    /// Real values get unit-aware fields, while referenced and enumerated values get their own
    /// classes. All of them are built over this manager's column and DataView. Any data type not
    /// listed, including new ones, falls through to the plain GenericCollectionField.
    /// </summary>
    protected override IField NewField( IFieldType fieldType )
      {
      switch( fieldType.FieldDataType() )
        {
        case FieldDataType.Real:
          return new GenericCollectionUnitizedField( DomainDataSet, fieldType, 
            DataColumn( fieldType ), DataView, this );
        case FieldDataType.Referenced:
          return new GenericCollectionReferenceField( DomainDataSet, fieldType, 
            DataColumn( fieldType ), DataView, this );
        case FieldDataType.Collection:
          // A nested collection is tied to a sibling field whose name adds the suffix Count; for a
          // field type named Pumps, that is PumpsCount. It uses its column table's default view,
          // and this manager's DataView is passed last as a separate argument.
          return new DomainElementNestedCollectionField( DomainDataSet, fieldType,
            Field( fieldType.Name + "Count" ), 
            DataColumn( fieldType ).Table.DefaultView,
            this, DomainElementFieldTypeDataBroker, this.AlternativeType, DataView );
        case FieldDataType.Enumerated:
          return new GenericCollectionEnumeratedField( DomainDataSet, fieldType,
            DataColumn( fieldType ), DataView, this );
        default:
          return new GenericCollectionField( DomainDataSet, fieldType, 
            DataColumn( fieldType ), DataView, this );
        }
      }
    } // class DomainElementCollectionFieldListManager
  } // namespace Syrofen.Domain.ModelingObjects
