/*
 * Keeps generic system record field types in one family: the factory overrides the base class
 * calls for enumerated members, nested collection types and collection member ids all produce
 * generic system record objects bound to the same alternative type.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
  internal class GenericSystemRecordFieldType : SystemRecordFieldTypeBase
  {
    public GenericSystemRecordFieldType(int id, ISystemRecordFieldTypeDataBroker dataBroker, IAlternativeType alternativeType, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType)
      : base(id, dataBroker, alternativeType, parentEnumeratedTypeMember, parentCollectionFieldType)
    {
    }

    protected override IEnumeratedTypeMember NewEnumeratedTypeMember(int id, IFieldType parentFieldType)
    {
      return new GenericSystemRecordEnumeratedTypeMember(id, EnumeratedTypeMemberDataBroker, parentFieldType, AlternativeType.Id);
    }

    protected override IFieldType NewCollectionFieldType(int fieldTypeId, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType collectionFieldTypeParent)
    {
      // A nested collection type reuses this type's broker and alternative type, so its children
      // are stored under the same alternative.
      return new GenericSystemRecordFieldType(fieldTypeId, SystemRecordFieldTypeDataBroker, AlternativeType, parentEnumeratedTypeMember, collectionFieldTypeParent);
    }

    protected override int NewFieldTypeForCollection(string name, FieldDataType type, int id)
    {
      return SystemRecordFieldTypeDataBroker.AddFieldTypeForCollection(name, AlternativeType.Id, type, id);
    }
  }
}
