/*
 * Field names for a relabeling operation, grouped by mode. Append adds a prefix or suffix. Replace
 * finds text, with an optional case match. Renumber builds labels from a next number, an
 * increment, a prefix, a digit count and a suffix. The operation field and a preview field sit
 * alongside these groups.
 */
namespace Syrofen.Framework.Manager
{
    public struct ElementRelabelingFieldNames
    {
        public const string RelabelOperationField = "RelabelOperation";
        public const string PreviewField = "Preview";
        public const string AppendPrefixField = "AppendPrefix";
        public const string AppendSuffixField = "AppendSuffix";
        public const string ReplaceFindField = "ReplaceFind";
        public const string ReplaceReplaceWithField = "ReplaceReplaceWith";
        public const string ReplaceMatchCaseField = "ReplaceMatchCase";
        public const string RenumberNextField = "RenumberNext";
        public const string RenumberIncrementField = "RenumberIncrement";
        public const string RenumberPrefixField = "RenumberPrefix";
        public const string RenumberDigitsField = "RenumberDigits";
        public const string RenumberSuffixField = "RenumberSuffix";
    }
}
