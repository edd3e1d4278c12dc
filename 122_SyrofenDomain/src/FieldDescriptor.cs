/*
 * Bundles a DomainFieldType with a field name and two further descriptor strings, as a value type
 * with public, writable fields.
 */
namespace Syrofen.Domain
{
    public struct FieldDescriptor
    {
        public DomainFieldType DomainFieldType;
        public string FieldName;
        public string Descriptor1;
        public string Descriptor2;

        public FieldDescriptor(DomainFieldType type, string name, string descriptor1, string descriptor2)
        {
            DomainFieldType = type;
            FieldName = name;
            Descriptor1 = descriptor1;
            Descriptor2 = descriptor2;
        }
    }
}
