using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface for a modeling element type.
   /// </summary>
   public interface IModelingElementType : IElementType
   {
      /// <summary>
      /// Gets the domain data set type.
      /// </summary>
      /// <returns>The domain data set type.</returns>
      IDomainDataSetType DomainDataSetType { get; }

      /// <summary>
      /// Get a field type by field type unique identifier.
      /// </summary>
      /// <param name="fieldTypeId">Unique identifier for the field type to retrieve.</param>
      /// <returns>The field type retrieved by its unique identifier.</returns>
      IFieldType FieldType(int fieldTypeId);

      /// <summary>
      /// Retrieves a field type by name.
      /// </summary>
      /// <param name="name">Name of the field type to check the existence of.</param>
      /// <returns>A matching field type.</returns>
      IFieldType FieldType(string name);

      /// <summary>
      /// Checks the existence of a field type by name.
      /// </summary>
      /// <param name="name">Name of the field type to check the existence of.</param>
      /// <returns>True or false if the named field type exists (or not) in this field type.</returns>
      bool FieldTypeExists(string name);

      /// <summary>
      /// Gets all the field types of this field type.
      /// </summary>
      /// <returns>A field type collection of the field types of this field type.</returns>
      FieldTypeCollection FieldTypes();
   }
}
