/*
 * Collection fields whose values are enumerated, plus the member and reference field types that go
 * with them. GetEnumeratedMembers wraps each enumerated type member of the field type in a
 * GenericCollectionEnumeratedMember, giving each the field's collection field list manager. Each
 * member then resolves its fields by name through that manager rather than through a domain-level
 * field manager.
 */
using System.Data;
using Bentley.ECObjects.Instance;
using Syrofen.Support.Support;
using Bentley.ECObjects.Schema;

namespace Syrofen.Domain.ModelingObjects
{
    public class GenericCollectionEnumeratedField : CollectionFieldBase, IEnumeratedField
    {
        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            IEnumeratedTypeMember[] enumeratedTypeMembers = FieldType.GetEnumeratedTypeMembers();
            // One member per type member, in the order the field type returns them; an empty type
            // gives an empty array. A new array and new member objects are built on every call.
            IEnumeratedMember[] enumeratedMembers = new IEnumeratedMember[enumeratedTypeMembers.Length];
            for (int i = 0; i < enumeratedTypeMembers.Length; i++)
            {
                enumeratedMembers[i] = new GenericCollectionEnumeratedMember(enumeratedTypeMembers[i], this, CollectionFieldListManager);
            }
            return enumeratedMembers;
        }

        public GenericCollectionEnumeratedField(IDomainDataSet domainDataSet, IFieldType fieldType, DataColumn dataColumn, DataView mainDataView, ICollectionFieldListManager collectionFieldListManager)
            : base(domainDataSet, fieldType, dataColumn, mainDataView, collectionFieldListManager)
		{ }
	}

    internal sealed class GenericCollectionEnumeratedMember : EnumeratedMemberBase
    {
        private ICollectionFieldListManager collectionFieldListManager;

        public GenericCollectionEnumeratedMember(IEnumeratedTypeMember enumeratedTypeMember,
            IField parentAttribute, ICollectionFieldListManager collectionFieldListManager)
            : base(enumeratedTypeMember, parentAttribute, 0)
        {
            this.collectionFieldListManager = collectionFieldListManager;
        }

        protected override IField NewField(string attributeTypeName)
        {
            // Field names are looked up in the collection's own field list, so they resolve only
            // to fields of that collection.
            return CollectionFieldListManager.Field(attributeTypeName);
        }
        
        private ICollectionFieldListManager CollectionFieldListManager
        {
            get { return collectionFieldListManager; }
        }
    }

	internal sealed class GenericCollectionReferenceField : CollectionReferenceFieldBase
	{
        public GenericCollectionReferenceField(IDomainDataSet domainDataSet, IFieldType fieldType, DataColumn dataColumn, DataView mainDataView, ICollectionFieldListManager collectionFieldListManager)
            : base(domainDataSet, fieldType, dataColumn, mainDataView, collectionFieldListManager)
		{ }
	}
}
