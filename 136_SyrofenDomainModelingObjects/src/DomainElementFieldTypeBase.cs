/*
 * Base class for field types that belong to one alternative type. The alternative type given to
 * the constructor provides the data set type and resolves child field types. Its ID is also
 * attached to new enumerated members and new collection field types. Table names, supported
 * element types, renames and new collection members go to the domain element field type broker,
 * keyed by this field type's ID.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Domain.ModelingObjects
  {
  public abstract class DomainElementFieldTypeBase: FieldTypeUpdatableBase, IDomainElementFieldType
    {
    #region Data members
    private readonly IAlternativeType alternativeType;

    #endregion

    public DomainElementFieldTypeBase( int id, 
      IDomainElementFieldTypeDataBroker dataBroker, IAlternativeType alternativeType,
      IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType  )
      :base( id, dataBroker, parentEnumeratedTypeMember, parentCollectionFieldType )
      {
      this.alternativeType = alternativeType;
      }

    public virtual IAlternativeType AlternativeType
      {
      get
        {
        return alternativeType;
        }

      }

    public string TableName( int domainElementTypeID )
      {
      // The same field type can resolve to a different table for each element type, because the
      // lookup takes both IDs.
      return DomainElementFieldTypeDataBroker.GetTableName(
        this.Id, domainElementTypeID );
      }

    public HmIDCollection SupportedDomainElementTypeIDs()
      {
      return DomainElementFieldTypeDataBroker.SupportedDomainElementTypeIDs( this.Id );
      }

    public override void  SetName(string newName)
      {
      // Renames only through the domain broker and does not call the base SetName.
      DomainElementFieldTypeDataBroker.SetName( Id, newName );
      }

    #region Implementation
    protected override IFieldType NewFieldType(int fieldTypeId)
      {
      // Child field types are looked up from the owning alternative type instead of being built
      // here.
      return this.AlternativeType.FieldType(fieldTypeId);
      }
     
    protected override IEnumeratedTypeMember  NewEnumeratedTypeMember(
      int id, IFieldType parentFieldType)
      {
      return new GenericDomainElementEnumeratedTypeMember( id, 
        EnumeratedTypeMemberDataBroker, parentFieldType,
        AlternativeType.Id);
      }

    protected override int NewFieldTypeForCollection( string name, FieldDataType type, int id )
      {
      // Registers the collection member under this alternative type and returns the ID that the
      // broker reports.
      return DomainElementFieldTypeDataBroker.AddFieldTypeForCollection( 
        name, this.AlternativeType.Id, type, id ); 
      }
    #endregion

    #region Properties
    protected override IDomainDataSetType DomainDataSetType 
      { 
      get 
        {
        return this.AlternativeType.DomainDataSetType; 
        } 
      }

    protected virtual IDomainElementFieldTypeDataBroker DomainElementFieldTypeDataBroker
      {
      get
        {
        // Relies on TypeDataBroker being the IDomainElementFieldTypeDataBroker given to the
        // constructor; any other broker makes this cast throw.
        return (IDomainElementFieldTypeDataBroker)base.TypeDataBroker;
        }

      }

    protected override IEnumeratedTypeMemberDataBroker  EnumeratedTypeMemberDataBroker
      {
      get
        {
        // Enumerated members come from the domain element member broker on the same connection as
        // this type's broker.
        return this.DomainElementFieldTypeDataBroker.Connection.DomainElementEnumeratedTypeMemberDataBroker;
        }
      }

    #endregion
    } // class DomainElementFieldTypeBase
  } // namespace Syrofen.Domain.ModelingObjects
