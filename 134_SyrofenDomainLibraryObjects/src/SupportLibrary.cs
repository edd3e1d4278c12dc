/*
 * Builds a SchemaVersion whose MetaDataCache describes one support element type and its fields.
 * InitializeSchema copies the version numbers, adds the support element type row and three fixed
 * fields, then hands each top-level field type to LoadFieldType. LoadFieldType writes one field
 * type row and recurses. Collection fields go through LoadCollectionFieldTypes and enumerated
 * fields through LoadEnumeratedMembers, and both call LoadFieldType again for nested fields,
 * carrying the owning member ID and collection field type ID down. Only rows that end up outside
 * every collection are attached to the support element type through BasicLoadFieldType.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;

namespace Syrofen.Domain.LibraryObjects
{
  /// <summary>
  /// The support library contains methods to turn field types into
  /// metadata rows of a schema.
  /// </summary>
  internal sealed class SupportLibrary
  {
    #region Methods

    public static SchemaVersion InitializeSchema(string name, FieldTypeCollection fieldTypes, Version version)
    {
      SchemaVersion schemaVersion = new SchemaVersion();
      schemaVersion.Major = version.Major;
      schemaVersion.Minor = version.Minor;
      schemaVersion.Build = version.Build;
      schemaVersion.Revision = version.Revision;

      MetaDataCache metaDataCache = schemaVersion.MetaDataCache;
      MetaDataCache.SupportElementTypeRow supportTypeRow = metaDataCache.SupportElementType.AddSupportElementTypeRow(name, "", "", true, "", String.Empty);

      //load standard fields
      LoadStandardFieldTypes(metaDataCache, supportTypeRow);

      //load remaining fields
      for (int i = 0; i < fieldTypes.Count; i++)
      {
        IFieldType type = fieldTypes[i];
        // Field is valid to load only if it is not
        // a member of an enumeration.
        if (!type.IsEnumeratedMemberField)
        {
          LoadFieldType(metaDataCache, type, supportTypeRow, 0, 0);
        }
      }

      return schemaVersion;
    }

    private static void LoadCollectionFieldTypes(MetaDataCache metaDataCache, IFieldType fieldType, MetaDataCache.SupportElementTypeRow supportTypeRow, int enumeratedTypeMemberID, int parentFieldTypeId)
    {
      FieldTypeCollection fieldTypes = fieldType.CollectionFieldTypes();
      for (int i = 0; i < fieldTypes.Count; i++)
      {
        IFieldType iFieldType = fieldTypes[i];

        // Only a child that is itself an enumerated member field inherits the member ID from the
        // enclosing enumeration. Other children get 0, which LoadFieldType treats as having no
        // parent member.
        int collectionFieldTypeID = (iFieldType.IsEnumeratedMemberField) ? enumeratedTypeMemberID : 0;
        MetaDataCache.FieldTypeRow fieldTypeRow = 
          LoadFieldType(metaDataCache, iFieldType, supportTypeRow, collectionFieldTypeID, parentFieldTypeId);
        // A null row means LoadFieldType skipped the field because a collection field type of the
        // same name already exists, so no second collection entry is added.
        if (fieldTypeRow != null)
        {
          metaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(fieldTypeRow, iFieldType.Name);
        }
      }
    }

    private static void LoadEnumeratedMembers(MetaDataCache metaDataCache, IFieldType fieldType, MetaDataCache.FieldTypeRow fieldTypeRow, MetaDataCache.SupportElementTypeRow supportTypeRow, int collectionFieldTypeID)
    {
      IEnumeratedTypeMember[] typeMembers = fieldType.GetEnumeratedTypeMembers();
      for (int j = 0; j < typeMembers.Length; j++)
      {
        IEnumeratedTypeMember typeMember = typeMembers[j];
        IList<string> productFiltering = typeMember.GetFilteringByProduct();
        // An absent or empty product list is stored as null. Otherwise the product names are
        // joined with StringLibrary.ToCsv.
        string productFilter = productFiltering == null || productFiltering.Count == 0 ? null :
            StringLibrary.ToCsv(productFiltering);

        MetaDataCache.EnumeratedTypeMemberRow memberRow = metaDataCache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow(
            typeMember.Name, typeMember.Label, typeMember.Notes,
            fieldTypeRow, typeMember.EnumerationValue, fieldType.IsStandardType, productFilter, null);

        FieldTypeCollection fieldTypes = typeMembers[j].FieldTypes();
        for (int i = 0; i < fieldTypes.Count; i++)
        {
          // A field nested under a member gets that member's ID as its parent and keeps the
          // enclosing collection ID. As a result, a member field inside a collection also stays
          // off the support element type.
          MetaDataCache.FieldTypeRow fieldTypeRow1 = 
            LoadFieldType(metaDataCache, fieldTypes[i], supportTypeRow, memberRow.EnumeratedTypeMemberID, collectionFieldTypeID);
          // The nested field is registered as a collection field type only when the enumerated
          // field itself is a collection member.
          if ((fieldTypeRow1 != null) && (fieldType.IsCollectionMemberField))
          {
            metaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(fieldTypeRow1, fieldTypes[i].Name);
          }
        }
      }
    }

    private static MetaDataCache.FieldTypeRow LoadFieldType(MetaDataCache metaDataCache, IFieldType fieldType, MetaDataCache.SupportElementTypeRow supportTypeRow, int enumeratedTypeMemberID, int collectionFieldTypeID)
    {
      Support.Support.FieldDataType dataType = fieldType.FieldDataType();

      #region Make a new field type row
      if ((fieldType.IsEnumeratedMemberField) && (fieldType.IsCollectionMemberField))
      {
        // Single quotes are doubled so the name can sit inside the quoted DataTable.Select filter.
        // For example, O'Neil becomes Name = 'O''Neil'.
        string escapedName = fieldType.Name == null ? null : fieldType.Name.Replace("'", "''");
        MetaDataCache.CollectionFieldTypeRow[] foundRows = (MetaDataCache.CollectionFieldTypeRow[])
                                                           metaDataCache.CollectionFieldType.Select(string.Format(System.Globalization.CultureInfo.InvariantCulture,"Name = '{0}'", escapedName));
        // A field that is both an enumeration member and a collection member is loaded once per
        // name. If a collection field type row with that name already exists, nothing is added and
        // null is returned.
        if (foundRows.Length != 0)
        {
          return null;
        }
      }


      //Persist this field, its child types, its enumeration and collection members recursively.
      MetaDataCache.FieldTypeRow fieldTypeRow = metaDataCache.FieldType.NewFieldTypeRow();
      fieldTypeRow.FieldDataType = (int)dataType;
      fieldTypeRow.Label = fieldType.Label;
      fieldTypeRow.Category = fieldType.Category;
      fieldTypeRow.Notes = fieldType.Notes;
      fieldTypeRow.Type = fieldType.Type().ToString();
      fieldTypeRow.StorageUnit = (int)fieldType.StorageUnit();
      fieldTypeRow.TextLength = fieldType.TextLength();
      fieldTypeRow.ReferencedElementType = string.Empty;
      fieldTypeRow.ReferencedTypeId = 0;
      fieldTypeRow.ReferenceCardinality = 0;
      fieldTypeRow.DefaultValue = TypeLibrary.SerializeToString(dataType, fieldType.DefaultValue());
      fieldTypeRow.EnumeratedTypeMemberParentID = enumeratedTypeMemberID;
      fieldTypeRow.CollectionFieldTypeID = collectionFieldTypeID;
      fieldTypeRow.IsStandardType = fieldType.IsStandardType;
      fieldTypeRow.OrderIndex = 0;
      IList<string> minProductsList = fieldType.GetFilteringByProduct();
      if (minProductsList == null || minProductsList.Count == 0)
      {
        fieldTypeRow.SetProductFilteringNull();
      }
      else
      {
        fieldTypeRow.ProductFiltering = StringLibrary.ToCsv(minProductsList);
      }

      // The row is added before the switch, so it is already in the table when its collection
      // children and member rows, which refer to it, are created.
      metaDataCache.FieldType.AddFieldTypeRow(fieldTypeRow);
      #endregion

      switch (dataType)
      {
        case Support.Support.FieldDataType.Collection:
          // The new row's own FieldTypeID becomes the collectionFieldTypeID of every child, which
          // keeps those children off the support element type at the end of LoadFieldType.
          LoadCollectionFieldTypes(metaDataCache, fieldType, supportTypeRow, enumeratedTypeMemberID, fieldTypeRow.FieldTypeID);
          break;
        case Support.Support.FieldDataType.Enumerated:
          LoadEnumeratedMembers(metaDataCache, fieldType, fieldTypeRow, supportTypeRow, collectionFieldTypeID);
          break;
      }

      // The field is attached to the support element type only when it is not inside a collection,
      // and either it has no parent member or that member's enumerated field type row has
      // CollectionFieldTypeID 0. For example, a member field whose enumeration sits inside a
      // collection is not attached.
      if ((collectionFieldTypeID == 0) &&
          ((enumeratedTypeMemberID == 0) ||
           ((metaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(enumeratedTypeMemberID).FieldTypeRow.CollectionFieldTypeID == 0))))
      {
        BasicLoadFieldType(metaDataCache, fieldTypeRow, supportTypeRow, fieldType.Name);
      }

      return fieldTypeRow;
    }

    private static void LoadStandardFieldTypes(MetaDataCache metaDataCache, MetaDataCache.SupportElementTypeRow supportTypeRow)
    {
      // Adds the three fields InitializeSchema puts on every schema before any supplied field: an
      // integer ID, a text label and long-text notes. All three get text length 255 and the
      // standard flag, and they are attached under the names ElementID, Label and Notes. The ID
      // row gets no default value.
      MetaDataCache.FieldTypeRow IdFieldTypeRow = metaDataCache.FieldType.NewFieldTypeRow();
      MetaDataCache.FieldTypeRow LabelFieldTypeRow = metaDataCache.FieldType.NewFieldTypeRow();
      MetaDataCache.FieldTypeRow NotesFieldTypeRow = metaDataCache.FieldType.NewFieldTypeRow();
      IdFieldTypeRow.FieldDataType = (int)Support.Support.FieldDataType.Integer;
      LabelFieldTypeRow.FieldDataType = (int)Support.Support.FieldDataType.Text;
      NotesFieldTypeRow.FieldDataType = (int)Support.Support.FieldDataType.LongText;

      //Assign label fields.
      IdFieldTypeRow.Label = "domainIDFieldLabel";
      LabelFieldTypeRow.Label = "domainLabelFieldLabel";
      NotesFieldTypeRow.Label = "domainNotesFieldLabel";
      IdFieldTypeRow.TextLength = LabelFieldTypeRow.TextLength = NotesFieldTypeRow.TextLength = 255;
      LabelFieldTypeRow.DefaultValue = NotesFieldTypeRow.DefaultValue = "";
      IdFieldTypeRow.IsStandardType = LabelFieldTypeRow.IsStandardType = NotesFieldTypeRow.IsStandardType = true;

      metaDataCache.FieldType.AddFieldTypeRow(IdFieldTypeRow);
      metaDataCache.FieldType.AddFieldTypeRow(LabelFieldTypeRow);
      metaDataCache.FieldType.AddFieldTypeRow(NotesFieldTypeRow);

      BasicLoadFieldType(metaDataCache, IdFieldTypeRow, supportTypeRow, "ElementID");
      BasicLoadFieldType(metaDataCache, LabelFieldTypeRow, supportTypeRow, "Label");
      BasicLoadFieldType(metaDataCache, NotesFieldTypeRow, supportTypeRow, "Notes");
    }

    private static void BasicLoadFieldType(MetaDataCache metaDataCache, MetaDataCache.FieldTypeRow fieldTypeRow, MetaDataCache.SupportElementTypeRow supportTypeRow, string name)
    {
      //add this field to this support element type
      metaDataCache.SupportElementFieldType.AddSupportElementFieldTypeRow(fieldTypeRow, supportTypeRow, name);
    }
    #endregion
  }
}
