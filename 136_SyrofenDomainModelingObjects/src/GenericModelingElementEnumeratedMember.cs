/*
 * Represents one enumerated member of a field on a modeling element. The base class does the
 * member logic, and this class supplies new child fields through an injected field manager, scoped
 * to the stored modeling element type and the element type id.
 */
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// This implementation can be used for new ModelingElement types which
	/// do not have Public APIs.
	/// </summary>
	/// <exclude />
    public class GenericModelingElementEnumeratedMember : EnumeratedMemberBase
	{
		#region Constructors

		/// <summary>
		/// The base call casts parentAttribute to IDomainField and its FieldType to
		/// IModelingElementFieldType to obtain the element type id. If either cast fails, an
		/// InvalidCastException is thrown before this body runs.
		/// </summary>
		public GenericModelingElementEnumeratedMember( IEnumeratedTypeMember enumeratedTypeMember,
			IField parentAttribute, ModelingElementType type, IFieldManager fieldManager )
			: base( enumeratedTypeMember, parentAttribute, ((IModelingElementFieldType) ((IDomainField) parentAttribute).FieldType).ElementTypeID )
		{
			this.fieldManager = fieldManager;
			this.modelingElementType = type;
		}

		#endregion Constructors

		#region Base Class Member Overrides

		/// <summary>
		/// Builds each child field from the attribute name plus the stored modeling element type
		/// and the element type id from the base class.
		/// </summary>
		protected override IField NewField( string attributeTypeName )
		{
			return FieldManager.ModelingElementField( attributeTypeName, ModelingElementType, this.ElementTypeID );
		}

		#endregion Base Class Member Overrides

		#region Private Members

		private IFieldManager FieldManager
		{
			get { return fieldManager; }
		}

		private ModelingElementType ModelingElementType
		{
			get { return modelingElementType; }
		}

		IFieldManager fieldManager;
		ModelingElementType modelingElementType;

		#endregion Private Members
	}
}
