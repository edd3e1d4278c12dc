/*
 * Represents a domain element type whose non-alternative field types are built as
 * GenericModelingElementFieldType objects.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Capable of creating FieldTypes.
	/// </summary>
	internal sealed class GenericDomainElementType : DomainElementTypeBase
	{
		public GenericDomainElementType(int id,
		    IDomainElementTypeDataBroker dataBroker, IDomainDataSetType domainDataSetType) 
            : base(id, dataBroker, domainDataSetType)
		{ }

		#region Overrides of DomainElementTypeBase

		protected override IFieldType NewNonAlternativeFieldType(int fieldTypeID,
			 IEnumeratedTypeMember enumeratedTypeMember, IFieldType parentCollectionFieldType)
		{
			// The broker is requested for the DomainElement modeling element kind, and this type
			// is passed as the owner together with the member and collection parent the base class
			// supplies.
			return new GenericModelingElementFieldType(fieldTypeID,
				DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementType.DomainElement),
				this, enumeratedTypeMember, parentCollectionFieldType);
		}

		#endregion
	}
}
