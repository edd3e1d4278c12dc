/*
 * Holds the string keys that name parameters for custom form creation, so the code that supplies a
 * value and the code that reads it agree on one spelling. Each value is the mixed-case form of its
 * constant's name. The struct has only constants and needs no instance. Because they are const,
 * the values are compiled into each assembly that uses them, so a changed value reaches other
 * assemblies only when they are rebuilt.
 */
namespace Syrofen.Framework.Library
{
    /// <summary>
    /// Use these names in profile product dll for custom form creation. 
    /// </summary>
    public struct ParameterNames
    {
        public const string ACTIONASSEMBLYNAME = "ActionAssemblyName";
        public const string COLLECTIONTABLEASSEMBLYNAME = "CollectionTableAssemblyName";
        public const string COLLECTIONTABLETYPE = "CollectionTableType";
        public const string COLLECTIONFORMNAME = "CollectionFormName";
        public const string HELPID = "HelpID";
        public const string HASGRAPH = "HasGraph";
        public const string POSTEDITCOMMAND = "PostEditCommand";
        public const string ASSOCIATEDCOLLECTIONFIELDNAME = "AssociatedCollectionFieldName";
        public const string HASACTIONDEFINED = "HasActionDefined";
        public const string EDITSSUPPORTELEMENT = "EditsSupportElement";
        public const string REFERENCEDELEMENTTYPE = "ReferencedElementType";
        public const string ASSOCIATEDFIELDNAME = "AssociatedFieldName";
        public const string ASSOCIATEDFIELDALTERNATIVETYPE = "AssociatedFieldAlternativeType";
        /// <summary>
        /// Unlike the other keys, this value keeps its prefix and underscore.
        /// </summary>
        public const string SUDA_ISREADONLY = "SUDA_IsReadOnly";
    }
}
