using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A reference by name alone, of no known kind: what is read back from a file, a renamed
    /// field and the free-form text pseudo-field. It is resolved by searching the manager's
    /// supported fields for the name.
    /// </summary>
    public class GenericFieldNameProperties : FieldNameProperties
    {
        public GenericFieldNameProperties(string name, string label, FieldDataType fieldDataType)
            : base(name, label, fieldDataType)
        {
        }

        /// <summary>
        /// FreeFormText when the name is that of the free-form annotation text pseudo-field.
        /// </summary>
        public override FieldType FieldType
        {
            get { return Name == TextManager.Current["hms.FreeFormAnnotationFieldName"] ? FieldType.FreeFormText : FieldType.Unassigned; }
        }
    }
}
