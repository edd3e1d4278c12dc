using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface for accessing field types.
   /// </summary>
   public interface IFieldType : IElementType
   {
      /// <summary>
      /// Grouping label for the field type, and it can be changed at run time.
      /// </summary>
      string Category
      {
         // Returns the category the field type is grouped under.
         get;
         // Sets the category; this does not change the field's data type.
         set;
      }

      /// <summary>
      /// Gets the field data type of the field type.
      /// </summary>
      /// <returns>The field data type of the field type.</returns>
      FieldDataType FieldDataType();

      /// <summary>
      /// Sets the field data type of the field type.
      /// </summary>
      /// <param name="type">The field data type of the field type.</param>
      void FieldDataType(FieldDataType type);

      /// <summary>
      /// Gets the .Net type of the field type.
      /// </summary>
      /// <returns>The .Net type of the field type.</returns>
      Type Type();

      /// <summary>
      /// Sets the .Net type of the field type.
      /// </summary>
      /// <param name="type">The .Net type of the field type.</param>
      void Type(Type type);

      /// <summary>
      /// Gets the storage unit of the field type.
      /// </summary>
      /// <returns>The storage unit of the field type.</returns>
      UnitConversionManager.UnitIndex StorageUnit();

      /// <summary>
      /// Sets the storage unit of the field type.
      /// </summary>
      /// <param name="unit">The storage unit of the field type.</param>
      void StorageUnit(UnitConversionManager.UnitIndex unit);

      /// <summary>
      /// Gets the text length of the field type.
      /// </summary>
      /// <returns>The text length of the field type.</returns>
      int TextLength();

      /// <summary>
      /// Sets the text length of the field type.
      /// </summary>
      /// <param name="length">The text length of the field type.</param>
      void TextLength(int length);

      /// <summary>
      /// Gets the reference element type of the field type.
      /// </summary>
      /// <returns>The reference element type of the field type.</returns>
      IElementType GetReferenceElementType();

      /// <summary>
      /// Sets the reference element type of the field type.
      /// </summary>
      /// <param name="elementType">The reference element type of the field type.</param>
      void SetReferenceElementType(IElementType elementType);

      /// <summary>
      /// Sets the field type to read only.
      /// </summary>
      /// <param name="value">True/false represents read only.</param>
      void SetIsReadOnly(bool value);

      /// <summary>
      /// Gets the field type reference cardinality.
      /// </summary>
      /// <returns>The field type reference cardinality.</returns>
      ReferenceCardinality GetReferenceCardinality();

      /// <summary>
      /// Sets the field type reference cardinality.
      /// </summary>
      /// <param name="cardinality">The field type reference cardinality.</param>
      void SetReferenceCardinality(ReferenceCardinality cardinality);

      /// <summary>
      /// Gets the default value of the field type.
      /// </summary>
      /// <returns>The default value of the field type.</returns>
      object DefaultValue();

      /// <summary>
      /// Sets the default value of the field type.
      /// </summary>
      /// <param name="value">The default value of the field type.</param>
      void DefaultValue(object value);

      /// <summary>
      /// Gets a value indicating whether this field type is an EnumeratedTypeMember field type.
      /// </summary>
      bool IsEnumeratedMemberField { get; }

      /// <summary>
      /// Gets a value indicating whether this field type is a shared enumerated type member field type.
      /// </summary>
      bool IsSharedEnumeratedMemberField { get; }

      /// <summary>
      /// Get the parent EnumeratedTypeMember object if this field type is an EnumeratedTypeMemberField.
      /// </summary>
      IEnumeratedTypeMember ParentEnumeratedTypeMember { get; }

      /// <summary>
      /// Gets a value indicating whether this field type is an collection member field type.
      /// </summary>
      bool IsCollectionMemberField { get; }

      /// <summary>
      /// Get the collection field type that owns this collection member field type (or parent).
      /// </summary>
      IFieldType ParentCollectionFieldType { get; }
      /// <summary>
      /// Read-only state of the field type, as set through SetIsReadOnly.
      /// </summary>
      bool IsReadOnly { get; }

      /// <summary>
      /// Adds a collection type as a field type to this field type.
      /// </summary>
      /// <param name="name">Name of the collection type.</param>
      /// <param name="type">Field type of the collection type (should normally be FieldDataType.Array).</param>
      /// <returns>A collection field type that has been added.</returns>
      IFieldType AddCollectionFieldType(string name, FieldDataType type);

      /// <summary>
      /// Get the collection field type by its unique identifier.
      /// </summary>
      /// <param name="fieldTypeId">Unique identifier for the field type to retrieve.</param>
      /// <returns>The field type retrieved by its unique identifier.</returns>
      IFieldType CollectionFieldType(int fieldTypeId);

      /// <summary>
      /// Retrieves a collection field type by name.
      /// </summary>
      /// <param name="name">Name of the collection field type to check the existence of.</param>
      /// <returns>A matching collection field type.</returns>
      IFieldType CollectionFieldType(string name);

      /// <summary>
      /// Checks the existence of a collection field type by name.
      /// </summary>
      /// <param name="name">Name of the collection field type to check the existence of.</param>
      /// <returns>True or false if the named collection field type exists (or not) in this field type.</returns>
      bool CollectionFieldTypeExists(string name);

      /// <summary>
      /// Gets all the collection field types of this field type.
      /// </summary>
      /// <returns>A field type collection of the collection field types of this field type.</returns>
      FieldTypeCollection CollectionFieldTypes();

      /// <summary>
      /// Check to see if the EnumeratedTypeMember object exists for an argument built-in int value.
      /// </summary>
      /// <param name="value">Built-in integer type value.</param>
      /// <returns>True or false if the EnumeratedTypeMember object exists for an argument built-in int value.</returns>
      bool EnumeratedTypeMemberExists(int value);

      /// <summary>
      /// Gets the enumerated type members.
      /// </summary>
      IEnumeratedTypeMember[] GetEnumeratedTypeMembers();

      /// <summary>
      /// Sets the enumerated type members, will remove any and all existing.
      /// </summary>
      IEnumeratedTypeMember[] SetEnumeratedTypeMembers(string[] names, int[] values);

      /// <summary>
      /// Get the minimum and maximum values for the field type.
      /// </summary>
      void GetNumericalRange(out double minValue, out double maxValue);

      /// <summary>
      /// Set the minimum and maximum values for the field type.
      /// </summary>
      void SetNumericalRange(double minValue, double maxValue);

      /// <summary>
      /// True if the field type should be serialized as binary data. This only applies to
      /// collection field types.
      /// </summary>
      bool IsSerializedAsBinary { get; set; }

      /// <summary>
      /// orderIndex in not persisted in the database.
      /// </summary>
      int OrderIndex { get; set; }

      /// <summary>
      /// NumericFormatterName
      /// </summary>
      string NumericFormatterName { get; set; }

      /// <summary>
      /// Get shared enumerated members if applicable.
      /// </summary>
      IEnumeratedTypeMember[] GetSharedEnumeratedMembers();

      /// <summary>
      /// Gets the collection of product identifiers to be used for filtering.
      /// </summary>
      /// <returns>The product identifiers.</returns>
      IList<string> GetFilteringByProduct();
      /// <summary>
      /// Sets the collection of product identifiers to be used for filtering.
      /// </summary>
      /// <param name="products">The product identifiers.</param>
      void SetFilteringByProduct(IList<string> products);

      /// <summary>
      /// Persistent identifier of the field type, kept apart from its integer ID.
      /// </summary>
      Guid GetUniqueId();
      /// <summary>
      /// Replaces the persistent identifier. Two field types should not share one value, or lookups
      /// by identifier become ambiguous.
      /// </summary>
      void SetUniqueId(Guid uuid);

      /// <summary>
      /// Gets the actions to 'run' when the field type value is changed.
      /// </summary>
      void GetAssociatedAction(out string factoryClassName, out string methodName, out IDictionary<string, string> parameters);
      /// <summary>
      /// Sets the actions to 'run' when the field type value is changed.
      /// </summary>
      void SetAssociatedAction(string factoryClassName, string methodName, IDictionary<string, string> parameters);
   }
}
