/*
 * Adds and looks up field types below an enumerated type member, storing them through the
 * connection's system record field type broker under the alternative type id. Every path gets an
 * id from the broker, and NewFieldType wraps it in a GenericSystemRecordFieldType tied to this
 * member.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
  internal sealed class GenericSystemRecordEnumeratedTypeMember : EnumeratedTypeMemberBase
  {
    private int alternativeTypeId;

    public override IFieldType AddFieldType(string name, FieldDataType type)
    {
      // Only AddFieldType checks the name; AddCollectionFieldType hands its name to the broker
      // unchecked.
      if (!SystemRecordFieldTypeDataBroker.IsValidName(name))
      {
        throw new ArgumentException(TextManager.Current["ex_InvalidSupportElementFieldTypeName", name]);
      }

      // When the parent field type sits inside a collection, that collection's id is passed so the
      // new type joins it, otherwise 0; the final false means no binary serialization.
      return NewFieldType(SystemRecordFieldTypeDataBroker.AddEnumeratedMemberFieldType(name, AlternativeTypeID, type, Id, ParentFieldType.IsCollectionMemberField ? ParentFieldType.ParentCollectionFieldType.Id : 0, false));
    }

    public override IFieldType AddCollectionFieldType(string name, bool serializeAsBinary)
    {
      return NewFieldType(SystemRecordFieldTypeDataBroker.AddEnumeratedMemberFieldType(name, AlternativeTypeID, FieldDataType.Collection, Id, ParentFieldType.IsCollectionMemberField ? ParentFieldType.ParentCollectionFieldType.Id : 0, serializeAsBinary));
    }

    public override IFieldType GetFieldTypeNamed(string name)
    {
      return NewFieldType(SystemRecordFieldTypeDataBroker.GetId(name, AlternativeTypeID));
    }

    public GenericSystemRecordEnumeratedTypeMember(int id, IEnumeratedTypeMemberDataBroker enumeratedTypeMemberDataBroker, IFieldType attributeType, int alternativeTypeId)
      : base(id, enumeratedTypeMemberDataBroker, attributeType)
    {
      this.alternativeTypeId = alternativeTypeId;
    }

    public int AlternativeTypeID
    {
      get { return alternativeTypeId; }
    }

    protected override IFieldType NewFieldType(int id)
    {
      // The parent field type must implement ISystemRecordFieldType or this cast throws
      // InvalidCastException; its alternative type and parent collection pass on to the new field
      // type.
      return new GenericSystemRecordFieldType(id, SystemRecordFieldTypeDataBroker, ((ISystemRecordFieldType)ParentFieldType).AlternativeType, this, ParentFieldType.ParentCollectionFieldType);
    }

    private ISystemRecordFieldTypeDataBroker SystemRecordFieldTypeDataBroker
    {
      // Resolved from the connection on every access rather than held in a field.
      get { return TypeDataBroker.Connection.SystemRecordFieldTypeDataBroker; }
    }
  }
}
