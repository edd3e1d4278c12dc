/*
 * Names of a query element's fields, in pairs. Each constant ending in Field has a value that also
 * ends in Field, for example LabelField is "LabelField" beside Label "Label". The pairs cover the
 * label, notes, SQL statement, element type ID and element type label.
 */
namespace Syrofen.Framework.Manager
{
    public struct QueryElementFieldNames
    {
        public const string LabelField = "LabelField";
        public const string Label = "Label";
        public const string NotesField = "NotesField";
        public const string Notes = "Notes";
        public const string SQLStatementField = "SQLStatementField";
        public const string SQLStatement = "SQLStatement";
        public const string DomainElementTypeIdField = "DomainElementTypeIdField";
        public const string DomainElementTypeId = "DomainElementTypeId";
        public const string DomainElementTypeLabelField = "DomainElementTypeLabelField";
        public const string DomainElementTypeLabel = "DomainElementTypeLabel";
    }
}
