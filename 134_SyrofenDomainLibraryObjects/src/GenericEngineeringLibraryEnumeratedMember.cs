/*
 * A concrete enumerated member with no behaviour beyond its base, which
 * GenericEngineeringLibraryEnumeratedField creates from NewEnumeratedMember.
 */
namespace Syrofen.Domain.LibraryObjects
{
    #region Using Directives

    using Syrofen.Support.Support;

    #endregion

    internal sealed class GenericEngineeringLibraryEnumeratedMember : EngineeringLibraryEnumeratedMemberBase
    {
        public GenericEngineeringLibraryEnumeratedMember(IEnumeratedTypeMember enumeratedTypeMember,
            IField parentAttribute, IEngineeringLibraryDataBroker broker)
            : base(enumeratedTypeMember, parentAttribute, broker)
        {
        }
    }
}
