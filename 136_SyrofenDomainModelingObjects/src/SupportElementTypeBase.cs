using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	// *******************************************************************************
	/// <summary>
	/// Provides the base generic support of the <see cref="ISupportElementType"/> interface.
	/// </summary>
	// *******************************************************************************
	public abstract class SupportElementTypeBase : ModelingElementTypeBase, ISupportElementType
	{

		// ---------------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="SupportElementTypeBase"/> class.
		/// </summary>
		/// <param name="id">The id of the underlying element type record.</param>
		/// <param name="dataBroker">The data broker used to interact with the underlying database.</param>
		/// <param name="domainDataSetType">Object set type the specified element type belongs to.</param>
		// ---------------------------------------------------------------------
		public SupportElementTypeBase( int id, ISupportElementTypeDataBroker dataBroker, IDomainDataSetType domainDataSetType )
			: base( id, dataBroker, domainDataSetType, ModelingElementType.SupportElement )
		{
		}

		#region Support Element Field Types

        // -----------------------------------------------------------------------------
        /// <summary>
        /// Creates a new support element field type instance.
        /// </summary>
        /// <param name="id">The id of the field type record.</param>
        /// <param name="parentEnumeratedTypeMember">The parent enumerated type member, if any.</param>
        /// <param name="parentCollectionFieldType">The parent collection field type, if any.</param>
		// ---------------------------------------------------------------------
		protected abstract ISupportElementFieldType NewSupportElementFieldType(int id, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType);

		// -----------------------------------------------------------------------------
		/// <summary>
		/// Adds a new field type.
		/// </summary>
		/// <param name="name">The name of the field type.</param>
		/// <param name="type">The data type of the field type.</param>
		// ---------------------------------------------------------------------
		public virtual ISupportElementFieldType AddFieldType( string name, FieldDataType type )
		{
			// Enum field type id 0 and an empty member list mean no enumerated members are shared.
			return this.AddFieldType( name, type, 0, new string[ 0 ] );
		}

		// -----------------------------------------------------------------------------
		/// <summary>
		/// Adds a new collection field type.
		/// </summary>
		/// <param name="name">The name of the field type.</param>
		/// <param name="serializeAsBinary">Whether the collection is stored in binary form.</param>
		// ---------------------------------------------------------------------
		public ISupportElementFieldType AddCollectionFieldType( string name, bool serializeAsBinary )
		{
			// Collection field types are always added with the StringCollection data type and no
			// shared enumerated members.
			return this.AddFieldType( name, FieldDataType.Collection, 0, new string[ 0 ], serializeAsBinary );
		}

		// -----------------------------------------------------------------------------
		/// <summary>
		/// Adds a new field type.
		/// </summary>
		/// <param name="name">The name of the field type.</param>
		/// <param name="type">The data type of the field type.</param>
		/// <param name="enumFieldTypeID">The id of the field type whose enumerated members are shared.</param>
		/// <param name="sharedEnumMembers">The names of the shared enumerated members.</param>
		// ---------------------------------------------------------------------
		public ISupportElementFieldType AddFieldType( string name, FieldDataType type, int enumFieldTypeID, string[] sharedEnumMembers )
		{
			return this.AddFieldType( name, type, enumFieldTypeID, sharedEnumMembers, false );
		}

		// -----------------------------------------------------------------------------
		/// <summary>
		/// Adds a new field type.
		/// </summary>
		/// <param name="name">The name of the field type.</param>
		/// <param name="type">The data type of the field type.</param>
		/// <param name="enumFieldTypeID">The id of the field type whose enumerated members are shared.</param>
		/// <param name="sharedEnumMembers">The names of the shared enumerated members.</param>
		/// <param name="serializeAsBinary">Whether the value is stored in binary form.</param>
		// ---------------------------------------------------------------------
		public ISupportElementFieldType AddFieldType( string name, FieldDataType type, int enumFieldTypeID, string[] sharedEnumMembers, bool serializeAsBinary )
		{
			// The name is checked before anything is written, so an invalid name throws
			// ArgumentException and leaves the database unchanged.
			if( !this.SupportElementFieldTypeDataBroker.IsValidName( name ) )
				throw new System.ArgumentException( TextManager.Current[ "ex_InvalidSupportElementFieldTypeName", name ] );

			// The new record's id goes through the cached lookup, so the returned instance is the
			// same one later lookups of that id return.
			return FieldType( this.SupportElementFieldTypeDataBroker.Add( name, this.Id, type, serializeAsBinary, this.GetSharedEnumMemberIDs( enumFieldTypeID, sharedEnumMembers ) ) );
		}

		// -----------------------------------------------------------------------------
		/// <summary>
		/// Gets all field types of this element type.
		/// </summary>
		// ---------------------------------------------------------------------
		public override FieldTypeCollection FieldTypes()
		{
            // The list comes from the database on each call, while each instance comes from the
            // cache, so field types added or deleted elsewhere show up here.
            HmIDCollection supportElementFieldTypeIDs = this.SupportElementFieldTypeDataBroker.FieldTypeIDs( this.Id );

			FieldTypeCollection modelingElementFields = new FieldTypeCollection();

			foreach( int supportElementFieldTypeID in supportElementFieldTypeIDs )
				modelingElementFields.Add( FieldType( supportElementFieldTypeID ) );

			return modelingElementFields;
		}

		// -----------------------------------------------------------------------------
		/// <summary>
		/// Determines whether a field type with the given name exists.
		/// </summary>
		/// <param name="name">The name of the field type.</param>
		// ---------------------------------------------------------------------
		public override bool FieldTypeExists( string name )
		{
			// GetId returns 0 when no field type of this element type has the given name.
			return ( SupportElementFieldTypeDataBroker.GetId( name, this.Id ) != 0 );
		}

		// -----------------------------------------------------------------------------
		/// <summary>
		/// Gets the field type with the given name.
		/// </summary>
		/// <param name="name">The name of the field type.</param>
		// ---------------------------------------------------------------------
		public ISupportElementFieldType FieldType( string name )
		{
			return this.FieldType( SupportElementFieldTypeDataBroker.GetId( name, this.Id ) );
		}

		// -----------------------------------------------------------------------------
		/// <summary>
		/// Gets the field type with the given id.
		/// </summary>
		/// <param name="fieldTypeId">The id of the field type.</param>
		// ---------------------------------------------------------------------
		public ISupportElementFieldType FieldType( int fieldTypeId )
		{
			// An id of 0 is what the broker returns when no record matches. It yields null here
			// instead of a cached instance, so FieldType(name) returns null for an unknown name.
			if( fieldTypeId == 0 )
				return null;

			return FieldTypeImpl( fieldTypeId );
		}

		// -----------------------------------------------------------------------------
		/// <summary>
		/// Deletes the field type with the given id.
		/// </summary>
		/// <param name="supportElementFieldTypeID">The id of the field type.</param>
		// ---------------------------------------------------------------------
		public virtual void DeleteFieldType( int supportElementFieldTypeID )
		{
			// The database record is removed, then any cached instance for this id is dropped so
			// FieldType(id) no longer returns it.
			this.SupportElementFieldTypeDataBroker.Delete( supportElementFieldTypeID );
			SupportElementFieldTypes.Remove( supportElementFieldTypeID );
		}

		#region Associated Action
		// -------------------------------------------------------------------
		/// <summary>
		/// Gets the factory class name, method name, and parameters for an
		/// action that should be performed when adding a new support element.
		/// </summary>
		/// <param name="factoryClassName"></param>
		/// <param name="methodName"></param>
		/// <param name="parameters"></param>
		// -------------------------------------------------------------------
		public void GetAssociatedAction( out string factoryClassName, out string methodName, out IDictionary<string, string> parameters )
		{
			// The action is read from the database for this element type's id, and nothing is
			// cached.
			this.SupportElementTypeDataBroker.GetAssociatedAction( this.Id, out factoryClassName, out methodName, out parameters );
		}
		
		// -------------------------------------------------------------------
		/// <summary>
		/// Sets the factory class name, method name, and parameters for an
		/// action that should be performed when adding a new support element.
		/// </summary>
		/// <param name="factoryClassName"></param>
		/// <param name="methodName"></param>
		/// <param name="parameters"></param>
		// -------------------------------------------------------------------
		public void SetAssociatedAction( string factoryClassName, string methodName, IDictionary<string, string> parameters )
		{
			// The action is written straight to the database for this element type's id.
			this.SupportElementTypeDataBroker.SetAssociatedAction( this.Id, factoryClassName, methodName, parameters );
		}
		#endregion

		#endregion

		#region Support Element Type Data Brokers

		// -----------------------------------------------------------------------------
		/// <summary>
		/// Gets the data braker wer're interacting with for support element types.
		/// </summary>
		/// <value>The support element type data broker.</value>
		// ---------------------------------------------------------------------
		protected virtual ISupportElementTypeDataBroker SupportElementTypeDataBroker
		{
			// The cast assumes the base class holds the support element broker passed to the
			// constructor. It holds for instances built through this class's constructor.
			get { return (ISupportElementTypeDataBroker)TypeDataBroker; }
		}

		// -----------------------------------------------------------------------------
		/// <summary>
		/// Gets the data broker we're interacting with for support element field types.
		/// </summary>
		/// <value>The support element field type data broker.</value>
		// ---------------------------------------------------------------------
		protected virtual ISupportElementFieldTypeDataBroker SupportElementFieldTypeDataBroker
		{
			// The field type broker is reached through the type broker's connection on each
			// access, so both brokers share one connection.
			get { return SupportElementTypeDataBroker.Connection.SupportElementFieldTypeDataBroker; }
		}

		#endregion

		// -----------------------------------------------------------------------------
		/// <summary>
		/// Creates a new modeling element field type instance.
		/// </summary>
		/// <param name="fieldTypeId">The id of the field type record.</param>
		/// <param name="parentEnumeratedTypeMember">The parent enumerated type member, if any.</param>
		/// <param name="parentCollectionFieldType">The parent collection field type, if any.</param>
		// ---------------------------------------------------------------------
		protected override IFieldType NewModelingElementFieldType( int fieldTypeId, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType )
		{
			// The base class creates field types through this hook, and the concrete subclass
			// decides the instance type.
			return NewSupportElementFieldType( fieldTypeId, parentEnumeratedTypeMember, parentCollectionFieldType );
		}

		#region Private Support Element Field Type Methods

		// -----------------------------------------------------------------------------
		/// <summary>
		/// Gets the cached field type instance, creating it when needed.
		/// </summary>
		/// <param name="id">The id of the field type record from the database.</param>
		// ---------------------------------------------------------------------
		private ISupportElementFieldType FieldTypeImpl( int id )
		{
			// Field type instances are created once per id and then reused, so repeated lookups
			// return the same object. A miss builds the instance only after its parents exist,
			// because the constructor receives them.
			if( SupportElementFieldTypes[ id ] == null )
			{
				// If this field type instance is an enumerated type member field type, retrieve the enumerated type member.
				IEnumeratedTypeMember parentEnumeratedTypeMember = null;
                int parentEnumeratedTypeMemberID = SupportElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(id );

				// If this field type belongs to a collection, retrieve the parent collection field type.
                int parentCollectionFieldTypeID = SupportElementFieldTypeDataBroker.GetCollectionFieldTypeParentID( id );

				if( parentEnumeratedTypeMemberID != 0 )
				{
					int enumeratedTypeMemberParentFieldTypeID = this.SupportElementFieldTypeDataBroker.Connection.SupportElementEnumeratedTypeMemberDataBroker.GetFieldTypeID( parentEnumeratedTypeMemberID );
					// The field type that owns the enumerated member is resolved first, through
					// the same cache, so the member can be taken from its own list rather than
					// built again. This recursion ends only if the parent chain in the database
					// has no cycle.
					ISupportElementFieldType enumeratedTypeMemberParentFieldType = FieldTypeImpl( enumeratedTypeMemberParentFieldTypeID );

					IEnumeratedTypeMember[] enumeratedTypeMembers = enumeratedTypeMemberParentFieldType.GetEnumeratedTypeMembers();
					// If no member in the parent's list has the stored id,
					// parentEnumeratedTypeMember stays null and the field type is created as if it
					// had no enumerated parent.
					for( int i = 0; i < enumeratedTypeMembers.Length; i ++ )
					{
						if( enumeratedTypeMembers[i].Id == parentEnumeratedTypeMemberID )
						{
							parentEnumeratedTypeMember = enumeratedTypeMembers[i];
							break;
						}
					}
				}

				// The parent collection field type is resolved recursively before this instance is
				// stored. An id of 0 means the field type has no collection parent, so null is
				// passed.
				SupportElementFieldTypes[ id ] = NewSupportElementFieldType( id, parentEnumeratedTypeMember, ( parentCollectionFieldTypeID == 0 ? null : FieldTypeImpl( parentCollectionFieldTypeID ) ) );
			}

			// The cache holds values as object, so the entry is cast back. Every entry is stored
			// by this method from NewSupportElementFieldType, so the cast holds.
			return (ISupportElementFieldType)SupportElementFieldTypes[ id ];

		}
		#endregion

        #region Underlying Support
        // -----------------------------------------------------------------------------
        /// <summary>
        /// Gets the cache of field type instances keyed by id.
        /// </summary>
        // ---------------------------------------------------------------------
        private IDictionary SupportElementFieldTypes
		{
			get
			{
				// The cache is created on first use. A Hashtable returns null for a missing key
				// instead of throwing, and the lookup above relies on that.
				if( supportElementFieldTypes == null )
					supportElementFieldTypes = new Hashtable();

				return supportElementFieldTypes;
			}
		}
		private IDictionary supportElementFieldTypes;		
		#endregion

	}
}
