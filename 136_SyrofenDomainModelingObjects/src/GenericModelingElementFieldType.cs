/*
 * Provides a modeling element field type for element types defined without their own code. It
 * supplies the two factory hooks the base class calls, so nested collection field types stay this
 * same class with the same broker and owner. Enumerated members are built as
 * GenericModelingElementEnumeratedTypeMember objects backed by the connection's support element
 * enumerated member broker.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
	/// Summary description for GenericModelingElementFieldType.
	/// </summary>
	///<exclude/>
	internal sealed class GenericModelingElementFieldType : ModelingElementFieldTypeBase
	{
		#region Constructors

		public GenericModelingElementFieldType( int id, IModelingElementFieldTypeDataBroker dataBroker, IModelingElementType
			imodelingElementType, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType)
			: base(id, dataBroker, imodelingElementType, parentEnumeratedTypeMember, parentCollectionFieldType)
		{}

		#endregion Constructors

		#region Base Class Member Overrides


		/// <summary>
		/// Each nested collection child reuses this instance's broker and owning modeling element
		/// type; only the id and the two parents change.
		/// </summary>
		protected override IFieldType NewCollectionFieldType( int fieldTypeId, IEnumeratedTypeMember
			parentEnumeratedTypeMember, IFieldType collectionFieldTypeParent )
		{
			return new GenericModelingElementFieldType( fieldTypeId, ModelingElementFieldTypeDataBroker,
				this.IModelingElementType, parentEnumeratedTypeMember, collectionFieldTypeParent );
		}

		/// <summary>
		/// Uses the connection's SupportElementEnumeratedTypeMemberDataBroker and passes this field
		/// type's element type id and modeling element type down, so the member's later child field
		/// types resolve against the same broker.
		/// </summary>
		protected override IEnumeratedTypeMember NewEnumeratedTypeMember( int id, IFieldType parentFieldType )
		{
			return new GenericModelingElementEnumeratedTypeMember( id,
				TypeDataBroker.Connection.SupportElementEnumeratedTypeMemberDataBroker, parentFieldType,
				ElementTypeID, this.ModelingElementType, this.IModelingElementType );
		}

		#endregion Base Class Member Overrides
	}
}
