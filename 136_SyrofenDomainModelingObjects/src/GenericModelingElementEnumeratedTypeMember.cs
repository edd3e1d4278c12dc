/*
 * Represents an enumerated type member whose child field types live in the modeling element field
 * type broker for one modeling element type. Adding or looking up a field type goes to that
 * broker, which returns an id. NewFieldType then wraps that id in a CalculationOptionsFieldType or
 * a GenericModelingElementFieldType, depending on the modeling element type the broker records for
 * the id. New field types are tied to this member and to the parent field's collection parent, so
 * nested collections keep their chain of parents.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// This implementation can be used for new ModelingElement types which
    /// do not have Public APIs.
    /// </summary>
    /// <remarks>This implementation supports collections</remarks>
    /// <exclude />
    internal sealed class GenericModelingElementEnumeratedTypeMember : EnumeratedTypeMemberBase
	{
		#region Constructors

		public GenericModelingElementEnumeratedTypeMember( int id, IEnumeratedTypeMemberDataBroker
			enumeratedTypeMemberDataBroker, IFieldType attributeType, int elementTypeId,
			ModelingElementType modelingElementType, IModelingElementType imodelingElementType )
			: base( id, enumeratedTypeMemberDataBroker, attributeType )
		{
			this.elementTypeId = elementTypeId;
			this.modelingElementType = modelingElementType;
			this.imodelingElementType = imodelingElementType;
		}

		#endregion Constructors

		#region Base Class Member Overrides

		/// <summary>
		/// Rejects names the broker deems invalid with a localized ArgumentException before
		/// anything is written. The parent collection id is passed only when the parent field is
		/// itself a collection member; otherwise 0 marks "no collection parent".
		/// </summary>
		public override IFieldType AddFieldType( string name, Syrofen.Support.Support.FieldDataType type )
		{
			if( !ModelingElementFieldTypeDataBroker.IsValidName( name ) )
			{
				throw new ArgumentException( TextManager.Current[ @"ex_InvalidSupportElementFieldTypeName", name ] );
			}

			return NewFieldType( ModelingElementFieldTypeDataBroker.AddEnumeratedMemberFieldType( name, type,
				ModelingElementType, ElementTypeID, Id, ( ParentFieldType.IsCollectionMemberField ) ?
				ParentFieldType.ParentCollectionFieldType.Id : 0,
				/* serializeAsBinary not applicable */false ) );
		}

		/// <summary>
		/// Creates a child of data type Collection, using the same parent-collection rule as
		/// AddFieldType; unlike AddFieldType, it hands the name to the broker without a validity
		/// check here.
		/// </summary>
		public override IFieldType AddCollectionFieldType( string name,
			bool serializeAsBinary )
		{
			return NewFieldType( ModelingElementFieldTypeDataBroker.AddEnumeratedMemberFieldType( name,
				Syrofen.Support.Support.FieldDataType.Collection, ModelingElementType, ElementTypeID, Id, ( ParentFieldType.IsCollectionMemberField ) ?
				ParentFieldType.ParentCollectionFieldType.Id : 0, serializeAsBinary ) );
		}

		/// <summary>
		/// Resolves the name to an id through the broker and wraps it; what happens for an unknown
		/// name depends on the broker's GetId.
		/// </summary>
		public override IFieldType GetFieldTypeNamed( string name )
		{
			return NewFieldType( ModelingElementFieldTypeDataBroker.GetId( name, ElementTypeID, ModelingElementType ) );
		}

		#endregion Base Class Member Overrides

		#region Protected Members

		/// <summary>
		/// The concrete class follows the broker's record for this id, not this member's own
		/// modeling element type. For example, an id the broker reports as CalculationOptions
		/// yields a CalculationOptionsFieldType, and any other id yields a
		/// GenericModelingElementFieldType.
		/// </summary>
		protected override IFieldType NewFieldType( int id )
		{
			ModelingElementType type = ModelingElementFieldTypeDataBroker.ModelingElementType( id );

			if( type == ModelingElementType.CalculationOptions )
			{
				return new CalculationOptionsFieldType( id, ModelingElementFieldTypeDataBroker,
					IModelingElementType, this, ParentFieldType.ParentCollectionFieldType );
			}
			else
			{
				return new GenericModelingElementFieldType( id, ModelingElementFieldTypeDataBroker,
					IModelingElementType, this, ParentFieldType.ParentCollectionFieldType );
			}
		}

		#endregion Protected Members

		#region Private Members

		private IModelingElementFieldTypeDataBroker ModelingElementFieldTypeDataBroker
		{
			// Fetched from the connection on every access rather than cached, keyed by the stored
			// modeling element type.
			get { return TypeDataBroker.Connection.ModelingElementFieldTypeDataBroker( ModelingElementType ); }
		}

		private int ElementTypeID
		{
			get { return elementTypeId; }
		}

		private ModelingElementType ModelingElementType
		{
			get { return modelingElementType; }
		}

		private IModelingElementType IModelingElementType
		{
			get { return imodelingElementType; }
		}

		int elementTypeId;
		ModelingElementType modelingElementType;
		IModelingElementType imodelingElementType;

		#endregion Private Members
	}
}
