/*
 * Declares storage for result field types produced by numerical engines, each owned by a result
 * record type. A field type records whether it varies with time, an expression with its
 * ExpressionType, and links to the numerical engine types and domain element types that support
 * it. FieldTypeIDs narrows from result record type to engine type to domain element type, and
 * collection fields hang off a collectionAttributeParentID.
 */
using System;
using System.Data;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
	public interface INumericalEngineFieldTypeDataBroker : IFieldTypeDataBroker
	{
        /// <summary>
        /// Time variance is a per-field-type flag read and written on its own.
        /// </summary>
        bool GetIsTimeVariant(int fieldTypeID);
        void SetIsTimeVariant(int fieldTypeID, bool isTimeVariant);

		int GetResultRecordTypeID(int fieldTypeID);
        int GetId(string name, int resultRecordTypeId);

		bool Exists(int fieldTypeID, int resultRecordTypeID);
        bool Exists(string fieldTypeName, int resultRecordTypeID);

        int Add(string name, int resultRecordTypeID, FieldDataType type);

        /// <summary>
        /// The two overloads differ only by collectionAttributeParentID.
        /// </summary>
        int AddEnumeratedMemberFieldType(string name, int resultRecordTypeID, FieldDataType type, int enumeratedTypeMemberID);
        int AddEnumeratedMemberFieldType(string name, int resultRecordTypeID, FieldDataType type, int enumeratedTypeMemberID, int collectionAttributeParentID);
        int AddFieldTypeForCollection(string name, int resultRecordTypeID, FieldDataType type, int collectionAttributeParentID);

        HmIDCollection FieldTypeIDs(int resultRecordTypeID);
        HmIDCollection FieldTypeIDs(int resultRecordTypeID, int numericalEngineTypeID);
        HmIDCollection FieldTypeIDs(int resultRecordTypeID, int numericalEngineTypeID, int domainElementTypeID);

		HmIDCollection FieldTypeIDsForNumericalEngineType(int numericalEngineTypeID);
		HmIDCollection FieldTypeIDsForDomainElementType(int resultRecordTypeID, int domainElementTypeID);

		/// <summary>
		/// Engine support is stored as links added and dropped one ID pair at a time;
		/// NumericalEngineSupportsFieldTypeID checks one such pair.
		/// </summary>
		void AddSupportedNumericalEngineType(int numericalEngineTypeID, int fieldTypeID);
		void DropSupportedNumericalEngineType(int numericalEngineTypeID, int fieldTypeID);
		HmIDCollection SupportedNumericalEngineTypeIDs(int numericalEngineTypeID);

		/// <summary>
		/// Domain element support follows the same add, drop and check pattern, with
		/// SupportsDomainElementTypeID testing one pair.
		/// </summary>
		void AddSupportedDomainElementType(int domainElementTypeID, int fieldTypeID);
		void DropSupportedDomainElementType(int domainElementTypeID, int fieldTypeID);
		bool SupportsDomainElementTypeID(int fieldTypeID, int domainElementTypeID);
		HmIDCollection SupportedDomainElementTypeIDs(int fieldTypeID);

		/// <summary>
		/// The collection table depends on both the field type and its result record type.
		/// </summary>
		DataTable GetCollectionDataTable(int fieldTypeID, int resultRecordTypeID);

        bool NumericalEngineSupportsFieldTypeID(int fieldTypeID, int numericalEngineTypeId);

        /// <summary>
        /// The expression is a string, and its ExpressionType is stored apart from the text.
        /// </summary>
        String GetExpression(int fieldTypeID);
        void SetExpression(int fieldTypeID, String expression);

        ExpressionType GetExpressionType(int fieldTypeId);
        void SetExpressionType(int fieldTypeID, ExpressionType expressionType);
	}
}
