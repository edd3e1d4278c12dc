/*
 * Holds a reference to a domain field by name, label, data type and alternative type name. It is
 * built either from those parts, as ReadFieldNameProperties does, or from a live field. Write
 * stores the alternative type name beside the base attributes so that reading restores it.
 */
using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A reference to a domain (input) field, which is found again by its name and the name of
    /// the alternative type that holds it.
    /// </summary>
    public class DomainElementFieldNameProperties : FieldNameProperties
    {
        public DomainElementFieldNameProperties(string name, string label, string alternativeTypeName, FieldDataType fieldDataType)
            : base(name, label, fieldDataType)
        {
            m_alternativeTypeName = alternativeTypeName;
        }

        public DomainElementFieldNameProperties(IDomainElementField field)
            : this(field.Name, field.Label, field.AlternativeType.Name, field.FieldDataType)
        {
        }

        public string AlternativeTypeName
        {
            get { return m_alternativeTypeName; }
        }

        public override FieldType FieldType
        {
            get { return FieldType.Domain; }
        }

        public override void Write(IStorageWriteStream stream)
        {
            base.Write(stream);
            stream.WriteAttribute("AlternativeTypeName", AlternativeTypeName);
        }

        public override bool Equals(object obj)
        {
            // The cast cannot fail, because base.Equals is true only when obj has exactly this
            // type. Two references that name one field under different alternative types are
            // unequal.
            return base.Equals(obj) && ((DomainElementFieldNameProperties)obj).AlternativeTypeName == AlternativeTypeName;
        }

        public override int GetHashCode()
        {
            // Name alone is enough for the hash, since equal references always share a name.
            return base.GetHashCode();
        }

        private string m_alternativeTypeName;
    }
}
