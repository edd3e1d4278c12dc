/*
 * Declares an element type that can add fields to its modeling elements and look those fields up.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Domain
{
	public interface IStandardModelingElementType : IModelingElementType, IElementType
	{
		/// <summary>
		/// Adds a scalar field of the given data type.
		/// </summary>
		IFieldType AddModelingElementFieldType(string fieldName, FieldDataType type);
		/// <summary>
		/// A collection field takes a binary-serialization flag rather than a data type.
		/// </summary>
		IFieldType AddModelingElementCollectionFieldType(string fieldName, bool serializeAsBinary);
		/// <summary>
		/// The existence check is scoped by element type ID, unlike the single-field lookup below.
		/// </summary>
		bool ModelingElementFieldTypeExists(string fieldName, int elementTypeID);
		IFieldType ModelingElementFieldType(string fieldName);
		FieldTypeCollection ModelingElementFieldTypes(int elementTypeID);
		ModelingElementType ModelingElementType { get; }
	}
}
