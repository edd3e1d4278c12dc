/*
 * Describes a support element field to the field-name machinery. It is built either from a name,
 * label and data type or from an ISupportElementField, and always reports FieldType.Support.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Names a field of a support element type.
    /// </summary>
    public class SupportFieldNameProperties : FieldNameProperties
    {
        public SupportFieldNameProperties(string name, string label, FieldDataType fieldDataType)
            : base(name, label, fieldDataType)
        {
        }

        public SupportFieldNameProperties(ISupportElementField field)
            : this(field.Name, field.Label, field.FieldDataType)
        {
        }

        public override FieldType FieldType
        {
            get { return FieldType.Support; }
        }
    }
}
