using System.Data;

using Syrofen.Support.Units;
using Syrofen.Support.Support;

using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.LibraryObjects
{
    //
    // This class represents a Field that can exist in 0 to many Collections for a
    // given parent
    //
    internal sealed class GenericCollectionField : CollectionFieldBase
    {
        #region Public Constructors

        public GenericCollectionField(IFieldType fieldType,
            DataColumn dataColumn,
            DataView mainDataView,
            ICollectionFieldListManager collectionFieldListManager)
            : base(null, fieldType, dataColumn, mainDataView, collectionFieldListManager)
        {
        }

        #endregion
    }
}
