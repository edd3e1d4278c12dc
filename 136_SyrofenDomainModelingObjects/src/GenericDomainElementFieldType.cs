/*
 * Represents a domain element field type whose nested collection field types are built as the same
 * class with the same broker and alternative type.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>Capable of creating collection types.</summary>
	internal sealed class GenericDomainElementFieldType : DomainElementFieldTypeBase
	{
		#region Constructors

		//----------------------------------------------------------------------------
		//  Constructors
		//----------------------------------------------------------------------------

		public GenericDomainElementFieldType(int id,
		   IDomainElementFieldTypeDataBroker dataBroker,
		   IAlternativeType alternativeType,
		   IEnumeratedTypeMember parentEnumeratedTypeMember,
		   IFieldType parentCollectionFieldType)
			: base(id, dataBroker, alternativeType, parentEnumeratedTypeMember, parentCollectionFieldType)
		{ }

		#endregion

		#region Non Public Interface

		//----------------------------------------------------------------------------
		//  Non Public Interface
		//----------------------------------------------------------------------------

		protected override IFieldType NewCollectionFieldType(int fieldTypeId,
		   IEnumeratedTypeMember parentEnumeratedTypeMember,
		   IFieldType collectionFieldTypeParent)
		{
			// Every child shares this instance's broker and alternative type, so a whole
			// collection tree stays in one alternative type; only the id, enumerated member and
			// collection parent differ.
			return new GenericDomainElementFieldType(fieldTypeId,
				DomainElementFieldTypeDataBroker, AlternativeType,
				parentEnumeratedTypeMember, collectionFieldTypeParent);
		}

		#endregion
	}
}
