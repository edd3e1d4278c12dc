/*
 * Enumerated member used by collection fields: it passes null as the base's third argument and
 * resolves attribute fields by name from the collection's field list manager instead. NewField
 * therefore returns whatever field that manager holds for the name, so members and the collection
 * share the same field objects.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.LibraryObjects
{
    internal sealed class GenericEngineeringLibraryCollectionEnumeratedMember : EngineeringLibraryEnumeratedMemberBase
    {
        #region Public Constructors

        public GenericEngineeringLibraryCollectionEnumeratedMember(IEnumeratedTypeMember enumeratedTypeMember,
            IField parentAttribute, ICollectionFieldListManager collectionFieldListManager)
            : base(enumeratedTypeMember, parentAttribute, null)
        {
            this.collectionFieldListManager = collectionFieldListManager;
        }

        #endregion

        #region EngineeringLibraryEnumeratedMemberBase Members

        protected override IField NewField(string attributeTypeName)
        {
            return CollectionFieldListManager.Field(attributeTypeName);
        }

        #endregion

        #region Private Properties

        private ICollectionFieldListManager CollectionFieldListManager
        {
            get { return collectionFieldListManager; }
        }

        #endregion

        #region Private Variables

        private ICollectionFieldListManager collectionFieldListManager;

        #endregion
    }
}
