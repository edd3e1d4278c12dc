/*
 * An enumerated library field that relies on its base for everything except creating members. Its
 * factory override makes each member a GenericEngineeringLibraryEnumeratedMember, and Clone yields
 * a field on the same broker and field type.
 */
namespace Syrofen.Domain.LibraryObjects
{
    #region Using Directives

    using Syrofen.Domain.DaoInterop;
    using Syrofen.Support.Support;

    #endregion
    internal sealed class GenericEngineeringLibraryEnumeratedField : EngineeringLibraryEnumeratedFieldBase
    {
        #region ICloneable Members

        public override object Clone()
        {
            return new GenericEngineeringLibraryEnumeratedField(EngineeringLibraryDataBroker, FieldType);
        }

        #endregion

        public GenericEngineeringLibraryEnumeratedField(IEngineeringLibraryDataBroker broker, IFieldType fieldType)
            : base(broker, fieldType)
        {
        }

        /// <summary>
        /// Hands the type member, owning field and broker straight to the member constructor,
        /// adding no state of its own.
        /// </summary>
        protected override IEnumeratedMember NewEnumeratedMember(IEnumeratedTypeMember typeMember,
            IField parentAttribute, IEngineeringLibraryDataBroker broker)
        {
            return new GenericEngineeringLibraryEnumeratedMember(typeMember, parentAttribute, broker);
        }
    }
}
