/*
 * Base for enumerated library fields that turns the field type's enumerated type members into
 * member objects tied to this field and its broker, leaving the concrete member class to derived
 * types through NewEnumeratedMember.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.LibraryObjects
{
    public abstract class EngineeringLibraryEnumeratedFieldBase : EngineeringLibraryFieldBase, IEnumeratedField 
    {
        #region IEnumeratedField Members

        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            IEnumeratedTypeMember[] typeMembers = FieldType.GetEnumeratedTypeMembers();
            IEnumeratedMember[] enumeratedMembers = new IEnumeratedMember[typeMembers.Length];

            for (int i = 0; i < typeMembers.Length; i++)
            {
                // One member per type member, in the same order, each given this field as its
                // parent.
                enumeratedMembers[i] =  NewEnumeratedMember(typeMembers[i], this, EngineeringLibraryDataBroker);
            }

            return enumeratedMembers;
        }

        protected abstract IEnumeratedMember NewEnumeratedMember(IEnumeratedTypeMember typeMember, IField parentAttribute, IEngineeringLibraryDataBroker broker);

        #endregion
        #region Constructors

        public EngineeringLibraryEnumeratedFieldBase(IEngineeringLibraryDataBroker broker, IFieldType fieldType) : base(broker, fieldType) { }

        #endregion 
    }
}
