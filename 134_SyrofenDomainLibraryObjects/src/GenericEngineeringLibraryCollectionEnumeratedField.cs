/*
 * Collection field for enumerated columns that lists its allowed values as member objects.
 * GetEnumeratedMembers builds a new member for every type member of the field type on each call,
 * in the same order, each tied to this field and to the list manager so a member can reach sibling
 * fields of the same collection.
 */
using System.Data;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.LibraryObjects
{
    internal sealed class GenericEngineeringLibraryCollectionEnumeratedField : CollectionFieldBase, IEnumeratedField
    {
        #region IEnumeratedField members

        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            IEnumeratedTypeMember[] types = FieldType.GetEnumeratedTypeMembers();
            IEnumeratedMember[] members = new IEnumeratedMember[types.Length];

            for (int i = 0; i < types.Length; i++)
            {
                members[i] = new GenericEngineeringLibraryCollectionEnumeratedMember(
                    types[i], this, CollectionFieldListManager);
            }

            return members;
        }

        #endregion

        //
        // Child instances of this class are added to the Collection and maintained
        // by the Collection.
        //
        public GenericEngineeringLibraryCollectionEnumeratedField(IFieldType fieldType,
            DataColumn dataColumn,
            DataView mainDataView,
            ICollectionFieldListManager collectionFieldListManager)
            : base(null, fieldType, dataColumn, mainDataView, collectionFieldListManager)
        {
        }
    }
}
