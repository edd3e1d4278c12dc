using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A stored reference to a field by name, label and data type, which a symbology, annotation
    /// or colour-coding definition keeps in place of the field itself and resolves again against
    /// an element manager. Each kind of field (modeling, domain, result) has its own subclass, so
    /// the lookup knows where to search.
    /// </summary>
    public abstract class FieldNameProperties
    {
        protected FieldNameProperties(string name, string label, FieldDataType fieldDataType)
        {
            m_name = name;
            m_label = label;
            m_fieldDataType = fieldDataType;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Label
        {
            get { return m_label; }
        }

        public FieldNameProperties Self { get { return this; } }

        public FieldDataType FieldDataType
        {
            get { return m_fieldDataType; }
        }

        public abstract FieldType FieldType { get; }

        /// <summary>
        /// Writes the reference as attributes of the current element; ReadFieldNameProperties reads
        /// it back as the same kind.
        /// </summary>
        public virtual void Write(IStorageWriteStream stream)
        {
            stream.WriteAttribute("FieldType", (int)FieldType);
            stream.WriteAttribute("Name", Name);
            stream.WriteAttribute("Label", Label);
            stream.WriteAttribute("FieldDataType", (int)FieldDataType);
        }

        public static FieldNameProperties ReadFieldNameProperties(IStorageReadStream stream, int version)
        {
            IStorageXmlReadStream xstream = (IStorageXmlReadStream)stream;
            FieldType fieldType = (FieldType)xstream.ReadIntAttribute("FieldType", (int)FieldType.Unassigned);
            string name = xstream.ReadStringAttribute("Name", string.Empty);
            string label = xstream.ReadStringAttribute("Label", string.Empty);
            FieldDataType fieldDataType = (FieldDataType)xstream.ReadIntAttribute("FieldDataType", (int)FieldDataType.Text);

            switch (fieldType)
            {
                case FieldType.Modeling:
                    return new ModelingElementFieldNameProperties(name, label, fieldDataType);
                case FieldType.Domain:
                    return new DomainElementFieldNameProperties(name, label, xstream.ReadStringAttribute("AlternativeTypeName", string.Empty), fieldDataType);
                case FieldType.Result:
                    return new ResultFieldNameProperties(name, label, xstream.ReadStringAttribute("RecordTypeName", string.Empty), fieldDataType);
                default:
                    return new GenericFieldNameProperties(name, label, fieldDataType);
            }
        }

        /// <summary>
        /// Two references are equal when they are of the same kind and name the same field.
        /// </summary>
        public FieldNameProperties Clone()
        {
            return (FieldNameProperties)MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            FieldNameProperties other = obj as FieldNameProperties;
            return other != null && other.GetType() == GetType() && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return (Name == null) ? 0 : Name.GetHashCode();
        }

        public override string ToString()
        {
            return Label;
        }

        private string m_name;
        private string m_label;
        private FieldDataType m_fieldDataType;
    }
}
