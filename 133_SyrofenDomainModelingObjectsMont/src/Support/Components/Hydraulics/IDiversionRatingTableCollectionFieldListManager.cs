/*
 * Declares a storable, named list manager for a diversion rating table: outfalls and elevations
 * are added one by one, and it exposes its columns and table size.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydraulics
{
    public interface IDiversionRatingTableCollectionFieldListManager : ICollectionFieldListManager, IOrderedListManager, IListManager, INamable, IStorageAtom
    {
        void AddOutfall(int outfallID, string outfallLabel);
        void AddElevation(double elevation);
        FieldCollection Columns();
        long TableSize { get; }
    }
}
