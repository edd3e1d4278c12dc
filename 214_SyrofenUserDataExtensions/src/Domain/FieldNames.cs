/*
 * Holds the string constants the editor uses as names, grouped by purpose. The groups are the
 * ...FieldName keys, the matching property names, the enumeration, id, math function and unit
 * names, and the message keys. Both structs only hold static strings and have no instance members.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.UserDataExtensions.Domain
{
	public struct FieldNames
	{
		/// <summary>
		/// These fields are static but not readonly, so any assignment changes the value for all
		/// code that reads it afterwards.
		/// </summary>
		public static string AlternativeFieldName = "AlternativeFieldName";
		public static string DataTypeFieldName = "DataTypeFieldName";
		public static string NameFieldName = "NameFieldName";
		public static string LabelFieldName = "LabelFieldName";
		public static string CategoryFieldName = "CategoryFieldName";
		public static string FieldOrderFieldName = "FieldOrderFieldName";
		public static string DescriptionFieldName = "DescriptionsFieldName"; 
		public static string DimensionFieldName = "DimensionFieldName";
		public static string StorageUnitIndexFieldName = "StorageUnitIndexFieldName";
		public static string FormatterFieldName = "FormatterFieldName";
		public static string DomainElementTypeFieldName = "DomainElementTypeFieldName";
		public static string NotesFieldName = "NotesFieldName";
		public static string ExpressionFieldName = "ExpressionFieldName";
		public static string DefaultValueFieldName = "DefaultValueFieldName";
		public static string DefaultValueIntegerFieldName = "DefaultValueIntegerFieldName";
		public static string DefaultValueRealFieldName = "DefaultValueRealFieldName";
		public static string DefaultValueTextFieldName = "DefaultValueTextFieldName";
		public static string DefaultValueLongTextFieldName = "DefaultValueLongTextFieldName";
		public static string DefaultValueDateTimeFieldName = "DefaultValueDateTimeFieldName";
		public static string DefaultValueBooleanFieldName = "DefaultValueBooleanFieldName";
		public static string DefaultValueEnumeratedFieldName = "DefaultValueEnumeratedFieldName";
		public static string ReferencesFieldName = "ReferencesFieldName";
		
		/// <summary>
		/// These are property names, as opposed to the ...FieldName keys above.
		/// DomainElementTypeManager, for example, passes Label and Id to its field objects but keys
		/// its index map by LabelFieldName and IdFieldName.
		/// </summary>
		public static string Alternative = "Alternative";
		public static string DataType = "DataType";
		public static string IsStandardAlternativeType = "IsStandardAlternativeType";
		public static string AlternativeTypeName = "AlternativeTypeName";
		public static string Name = "Name";
		public static string Label = "Label";
		public static string Category = "Category";
		public static string FieldOrder = "FieldOrder";
		public static string Description = "Description"; 
		public static string Dimension = "Dimension"; 
		public static string StorageUnitIndex = "StorageUnitIndex";
		public static string Formatter = "Formatter";
		public static string DefaultValue = "DefaultValue";
		public static string References = "References";
        public static string DomainElementTypeId = "DomainElementTypeId";
		public static string Notes = "Notes";
		public static string Expression = "Expression";

		/// <summary>
		/// These reuse the strings "Name" and "Label", the same values as Name and Label above, so
		/// either constant reaches the same key.
		/// </summary>
		public static string EnumeratedFieldName = "Name";
		public static string EnumeratedFieldLabel = "Label";
		public static string EnumeratedFieldValue = "EnumerationValue";
		
		/// <summary>
		/// In DomainElementTypeManager, IdFieldName keys the index map and names the id attribute
		/// definition, while Id is handed to the id field object.
		/// </summary>
		public static string IdFieldName = "IdFieldName";
		public static string Id = "Id";

		/// <summary>
		/// Field names, labels and notes of the math function list of the formula editor
		/// (MathFunctionElementManager).
		/// </summary>
		public static string MathFunctionFunctionLabelFieldName = "MathFunctionFunctionLabelFieldName";
		/// <summary>
		/// The ...FieldName constants name the math function list's fields, the ...Notes constants
		/// give their note keys, and the last four give their property names.
		/// </summary>
		public static string MathFunctionMethodNameFieldName = "MathFunctionMethodNameFieldName";
		public static string MathFunctionDescriptionFieldName = "MathFunctionDescriptionFieldName";
		public static string MathFunctionParameterCountFieldName = "MathFunctionParameterCountFieldName";
		public static string MathFunctionFunctionLabelNotes = "FunctionLabelNotes";
		public static string MathFunctionMethodNameNotes = "MethodNameNotes";
		public static string MathFunctionDescriptionNotes = "DescriptionNotes";
		public static string MathFunctionParameterCountNotes = "ParameterCountNotes";
		public static string MathFunctionFunctionLabel = "FunctionLabel";
		public static string MathFunctionMethodName = "MethodName";
		/// <summary>
		/// This has the same value as Description above, so both resolve to one key.
		/// </summary>
		public static string MathFunctionDescription = "Description";
		public static string MathFunctionParameterCount = "ParameterCount";

		/// <summary>
		/// Field names and properties of the unit list of the formula editor (UnitElementManager).
		/// </summary>
		public static string UnitLabelFieldName = "UnitLabel";
		/// <summary>
		/// For units the field name and the property name are one string: UnitNameFieldName and
		/// UnitName are both "UnitName", and the label pair works the same way.
		/// </summary>
		public static string UnitNameFieldName = "UnitName";
		public static string UnitLabel = "UnitLabel";
		public static string UnitName = "UnitName";
	}

	/// <summary>
	/// Defines the message keys that map to user messages for the UDX Editor
	/// </summary>
	public struct UDXMessageKeys
	{
        /// <summary>
        /// These values act as lookup keys for user messages, so changing a string changes which
        /// message is found.
        /// </summary>
        public static string InvalidAlternativeId = "InvalidAlternativeId";
		public static string InvalidDimension = "InvalidDimension";
		public static string InvalidStorageUnit = "InvalidStorageUnit";
		public static string InvalidFormatter = "InvalidFormatter";
		public static string InvalidName = "InvalidName";
		public static string InvalidFieldName = "InvalidFieldName";
		public static string DuplicateName = "DuplicateName";
		public static string DuplicateLabel = "DupliateLabel";
		public static string DuplicateEnumerationValue = "DuplicateEnumerationValue";
        public static string InvalidEnumerationDefaultValue = "InvalidEnumerationDefaultValue";
    }
}
