using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A reference to a field of the modeling element itself (label, id, ...).
    /// </summary>
    public class ModelingElementFieldNameProperties : FieldNameProperties
    {
        public ModelingElementFieldNameProperties(string name, string label, FieldDataType fieldDataType)
            : base(name, label, fieldDataType)
        {
        }

        public ModelingElementFieldNameProperties(IField field)
            : base(field.Name, field.Label, field.FieldDataType)
        {
        }

        public override FieldType FieldType
        {
            get { return FieldType.Modeling; }
        }
    }
}
