/*
 * Base class for domain elements. It gets each element's type from the data broker by ID, and it
 * extends the inherited field list with the fields of every alternative type that this element
 * type supports. The type ID is not cached, so every read of DomainElementTypeID queries the
 * broker again. ElementTypeID, DomainElementType and SupportedFields all depend on that lookup.
 * Field lookups by name are forwarded to the manager, which must implement IDomainElementManager
 * or the casts throw.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
  {
  public abstract class DomainElementBase: ModelingElementBase, IDomainElement
    {
    public DomainElementBase( int id, 
                              IDomainElementManager manager, 
                              IDomainElementManagerDataBroker domainElementDataBroker )
                              :base( id, manager, domainElementDataBroker )
      {
      }

    #region Properties
	/// <summary>
	/// Maps the base class's element type onto the domain-specific type ID, so both properties
	/// return the same broker lookup.
	/// </summary>
	protected override int ElementTypeID
		{
		get
			{
			return this.DomainElementTypeID;
			}
		}

    public virtual int DomainElementTypeID
      {
      get
        {
        return this.DomainElementManagerDataBroker.GetDomainElementTypeID( Id );
        }

      }

    protected virtual IDomainElementManagerDataBroker DomainElementManagerDataBroker
      {
      get
        {
        // The cast depends on the base broker being the IDomainElementManagerDataBroker that the
        // constructor requires and passes to the base.
        return (IDomainElementManagerDataBroker)base.ModelingElementDataBroker;
        }
      }

    #endregion

    #region GetFields
    public override FieldCollection SupportedFields()
      {
      FieldCollection fields = base.SupportedFields();
      // Appends one range of fields per supported alternative type. With two alternative types,
      // two ranges follow the base fields; an empty ID collection returns the base fields
      // unchanged.
      HmIDCollection alternativeTypeIDs = this.DomainElementType().SupportedAlternativeTypeIDs();
      for ( int index = 0; index < alternativeTypeIDs.Count; index ++ )
        {
        fields.AddRange( FieldManager.DomainElementFields( alternativeTypeIDs[ index] , this.DomainElementTypeID ) );
        }
      return fields;
      }

    #endregion

    #region IDomainElement Members

    public virtual IDomainElementType DomainElementType()
      {
      return Manager.DomainDataSet.DomainDataSetType().DomainElementType(
        this.DomainElementTypeID );
      }

    public IField DomainElementField( string fieldName )
      {
      return ( (IDomainElementManager)Manager).DomainElementField( fieldName );
      }
    public IField DomainElementField( string attributeName, string alternativeTypeName )
      {
      return ((IDomainElementManager)Manager).DomainElementField( attributeName, alternativeTypeName );
      }

      #endregion
    } // class DomainElementBase
  } // namespace Syrofen.Domain.ModelingObjects
