/*
 * Registers a .NET enum as an enumerated field type in a MetaDataCache: AddFieldType adds a field
 * type row, then one member row per enum constant is attached to it and returned through the out
 * array, so callers can later pick a member by value with LookUpEnumeratedTypeMemberRow. The two
 * Add methods differ only in whether the new field type's parent is another field type row or an
 * enumeration member row.
 */
using Syrofen.Domain.DataObjects;
using System;

namespace Syrofen.Domain.LibraryObjects
{
  internal partial class StandardEngineeringTypeSchemaBuilder
  {
    #region Methods
    private MetaDataCache.FieldTypeRow AddEnumeratedFieldTypeToCollection(MetaDataCache metaDataCache, string fieldTypeName, Type enumType, string label, MetaDataCache.FieldTypeRow parentMemberRow,
                                                                          out MetaDataCache.EnumeratedTypeMemberRow[] memberRows)
    {
      MetaDataCache.FieldTypeRow fieldTypeRow =
        AddFieldType(metaDataCache, fieldTypeName, Support.Support.FieldDataType.Enumerated, Support.Units.UnitConversionManager.UnitIndex.None, parentMemberRow, null, label);
      string[] names = Enum.GetNames(enumType);
      // The cast needs an enum whose underlying type is int. Enum.GetNames and Enum.GetValues
      // return entries in the same order, so names[i] and values[i] describe the same constant.
      int[] values = (int[])Enum.GetValues(enumType);

      memberRows = new MetaDataCache.EnumeratedTypeMemberRow[values.Length];
      for (int i = 0; i < names.Length; i++)
      {
        // Each member uses the enum name as both name and label, has empty notes and is passed
        // true in the position where LoadEnumeratedMembers passes IsStandardType.
        memberRows[i] = metaDataCache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow(names[i], names[i], "", fieldTypeRow, values[i], true, null, null);
      }
      return fieldTypeRow;
    }

    private MetaDataCache.FieldTypeRow AddEnumeratedFieldType(MetaDataCache metaDataCache, string fieldTypeName, Type enumType, string label, MetaDataCache.EnumeratedTypeMemberRow parentEnumerationMemberRow,
                                                              out MetaDataCache.EnumeratedTypeMemberRow[] memberRows)
    {
      MetaDataCache.FieldTypeRow fieldTypeRow =
        AddFieldType(metaDataCache, fieldTypeName, Support.Support.FieldDataType.Enumerated, Support.Units.UnitConversionManager.UnitIndex.None, null, parentEnumerationMemberRow, label);
      string[] names = Enum.GetNames(enumType);
      int[] values = (int[])Enum.GetValues(enumType);

      memberRows = new MetaDataCache.EnumeratedTypeMemberRow[values.Length];
      for (int i = 0; i < names.Length; i++)
      {
        memberRows[i] = metaDataCache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow(names[i], names[i], "", fieldTypeRow, values[i], true, null, null);
      }
      return fieldTypeRow;
    }

    /// <summary>
    /// Scans linearly and returns the first row whose MemberValue equals enumValue, so an enum with
    /// aliased values resolves to the earliest row. Returns null when nothing matches or the array
    /// is empty.
    /// </summary>
    private MetaDataCache.EnumeratedTypeMemberRow LookUpEnumeratedTypeMemberRow(MetaDataCache.EnumeratedTypeMemberRow[] rows, int enumValue)
    {
      foreach (MetaDataCache.EnumeratedTypeMemberRow memberRow in rows)
      {
        if (memberRow.MemberValue == enumValue)
          return memberRow;
      }
      return null;
    }
    #endregion
  }
}
