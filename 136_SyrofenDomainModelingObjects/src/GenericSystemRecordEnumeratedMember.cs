/*
 * Supplies enumerated members whose fields are system record fields: the base class calls NewField
 * with an attribute type name, and the field manager resolves that name against the alternative
 * type id given at construction.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
  internal sealed class GenericSystemRecordEnumeratedMember : EnumeratedMemberBase
  {
    private int alternativeTypeID;

    private IFieldManager fieldManager;

    public GenericSystemRecordEnumeratedMember(IEnumeratedTypeMember enumeratedTypeMember, IField parentAttribute, IFieldManager fieldManager, int alternativeTypeID)
      : base(enumeratedTypeMember, parentAttribute, alternativeTypeID)
    {
      this.alternativeTypeID = alternativeTypeID;
      this.fieldManager = fieldManager;
    }

    /// <summary>
    /// Each call goes to the field manager; this class caches no field.
    /// </summary>
    protected override IField NewField(string attributeTypeName)
    {
      return FieldManager.SystemRecordField(attributeTypeName, AlternativeTypeID);
    }

    private IFieldManager FieldManager
    {
      get { return fieldManager; }
    }

    private int AlternativeTypeID
    {
      get { return alternativeTypeID; }
    }
  }
}
