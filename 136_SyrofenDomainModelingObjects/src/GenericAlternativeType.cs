/*
 * Generic alternative type that creates its own field types. It builds domain element field types
 * and system record field types, each with the matching broker taken from the base. It also passes
 * itself as owner, together with the given parent enumerated member and parent collection field
 * type.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
namespace Syrofen.Domain.ModelingObjects
{
	internal sealed class GenericAlternativeType : AlternativeTypeBase
	{
		#region Constructors
		public GenericAlternativeType(int id, IAlternativeTypeDataBroker dataBroker, IDomainDataSetType domainDataSetType)
			: base(id, dataBroker, domainDataSetType)
		{
		}
		#endregion

		protected override IDomainElementFieldType NewDomainElementFieldType(int id, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType collectionFieldTypeParent)
		{
			return new GenericDomainElementFieldType(id, DomainElementFieldTypeDataBroker, this, parentEnumeratedTypeMember, collectionFieldTypeParent);
		}

		protected override ISystemRecordFieldType NewSystemRecordFieldType(int id, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType collectionFieldTypeParent)
		{
			// The system record variant differs only in its class and in the broker it uses.
			return new GenericSystemRecordFieldType(id, SystemRecordFieldTypeDataBroker, this, parentEnumeratedTypeMember, collectionFieldTypeParent);
		}
	}
}
