using System.Collections.Generic;

namespace Syrofen.Domain
{
   /// <summary>
   /// EnumeratedTypeMember interface
   /// </summary>
   public interface IEnumeratedTypeMember : IElementType
   {
      /// <summary>
      /// Create a new field type of the type listed for this member, and add it, to this enumerated type member type.
      /// </summary>
      /// <param name="name">The field type name.</param>
      /// <param name="type">The field type of the field type.</param>
      /// <returns>The created field type.</returns>
      IFieldType AddFieldType(string name, Syrofen.Support.Support.FieldDataType type);

      /// <summary>
      /// Create a new collection field type to this enumerated type member.
      /// </summary>
      /// <param name="name">The field type name.</param>
      /// <param name="serializeAsBinary">Should the field type be serialized as binary data.</param>
      /// <returns>The created collection field type.</returns>
      IFieldType AddCollectionFieldType(string name, bool serializeAsBinary);

      /// <summary>
      /// Get a field type from this enumerated type member by name.
      /// </summary>
      /// <param name="name">The field type name.</param>
      /// <returns>The retrieved field type.</returns>
      IFieldType GetFieldTypeNamed(string name);

      /// <summary>
      /// Get the field types of this enumerated type member.
      /// </summary>
      /// <returns>A collection of IFieldType objects.</returns>
      FieldTypeCollection FieldTypes();

      /// <summary>
      /// Delete a field type from this enumerated type member.
      /// </summary>
      /// <param name="attributeTypeID">The unique identifier for the attribute type to delete.</param>
      void DeleteFieldType(int attributeTypeID);

      /// <summary>
      /// Get the parent field type of the parent enumerated type member.
      /// </summary>
      IFieldType ParentFieldType { get; }

      /// <summary>
      /// Get the enumeration value.
      /// </summary>
      int EnumerationValue { get; }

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
      /// Gets the collection of numerical engine type names to be used for filtering.
      /// </summary>
      /// <returns>The numerical engine type names.</returns>
      IList<string> GetFilteringByNumericalEngineType();
      /// <summary>
      /// Sets the collection of numerical engine type names to be used for filtering.
      /// </summary>
      /// <param name="numericalEngineTypeNames">The numerical engine type names to use for filtering.</param>
      void SetFilteringByNumericalEngineType(IList<string> numericalEngineTypeNames);
   }


   /// <summary>
   /// Since adding this as a method directly on IEnumeratedTypeMember would
   /// break backwards compatibility, and therefore require updating lots of
   /// engine DLLs and the like, an additional interface is provided that allows
   /// one to check for support for the partcular method, hopefully without 
   /// throwing an exception.
   /// </summary>
   public interface IEnumeratedTypeMemberUpdatable
   {
      /// <summary>
      /// Turns the named enumerated sub-field type into a field type that is no longer enumerated.
      /// Callers should check for this interface before they call it, since a type member may not
      /// implement it.
      /// </summary>
      void RefactorSubEnumFieldTypeToNonEnumerated(string name);
   }
}
