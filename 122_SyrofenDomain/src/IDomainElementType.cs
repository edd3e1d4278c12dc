using Syrofen.Support.Support;
using System.Collections.Specialized;

namespace Syrofen.Domain {
	/// <summary>
	/// Element type in a type tree; child types inherit field types from parents.
	/// </summary>
	public interface IDomainElementType : ITreeElementType, IModelingElementType {
		DomainElementShapeType DomainElementShapeType();

		/// <summary>
		/// Attaches an existing field type to this element type.
		/// </summary>
		void AddFieldType(int domainElementFieldTypeID);

		IFieldType AddFieldType(string name, FieldDataType dataType);

		bool SupportsFieldType(int domainElementFieldTypeID);
		/// <summary>
		/// With includeParentTypes, field types of parent types count too.
		/// </summary>
		bool SupportsFieldType(int domainElementFieldTypeID, bool includeParentTypes);

		bool SupportsResultFieldType(int resultFieldTypeID);
		bool SupportsResultFieldType(int resultFieldTypeID, bool includeParentTypes);

		/// <summary>
		/// Detaches the field type from this type.
		/// </summary>
		void DropFieldType(int domainElementFieldTypeID);

		/// <summary>
		/// Moves the field type between this type and the parent element type.
		/// </summary>
		void RefactorFieldTypeUp(int domainElementFieldTypeID,int parentElementTypeID);

		/// <summary>
		/// Moves the field type in the other direction.
		/// </summary>
		void RefactorFieldTypeDown(int domainElementFieldTypeID,int parentElementTypeID);

		void AddResultFieldType(int resultFieldTypeID);

		void DropResultFieldType(int resultFieldTypeID);

		/// <summary>
		/// With nonAlternativeFieldTypesOnly, only fields outside alternatives are returned.
		/// </summary>
		FieldTypeCollection FieldTypes(bool nonAlternativeFieldTypesOnly);

		FieldTypeCollection FieldTypes(int alternativeTypeID);
		FieldTypeCollection FieldTypes(int alternativeTypeID, bool includeParentTypes);

		HmIDCollection SupportedAlternativeTypeIDs();

		/// <summary>
		/// Checks if a domain element type supports a particular alternative type. 
		/// </summary>
		/// <param name="alternativeTypeID">The alternative ID to check for.</param>
		/// <param name="includeParentTypes">A boolean determining if parent domain element types should also be considered.</param>
		/// <returns>True if the element type supports the alternative type, otherwise false.</returns>
		bool SupportsAlternativeType(int alternativeTypeID, bool includeParentTypes);

      /// <summary>
      /// Deletes the field type.
      /// </summary>
      void DeleteFieldType(int fieldTypeId);

		/// <summary>
		/// Names of the result record types this type supports.
		/// </summary>
		StringCollection SupportedResultRecordTypeNames();
	}
}
