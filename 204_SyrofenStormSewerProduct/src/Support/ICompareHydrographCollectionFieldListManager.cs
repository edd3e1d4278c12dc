/*
 * List manager for compared hydrographs: add or remove a hydrograph by id, and get a series label
 * by index.
 */
namespace Syrofen.StormSewerProduct.Support
{
    public interface ICompareHydrographCollectionFieldListManager : Syrofen.Domain.ICollectionFieldListManager, Syrofen.Support.Support.IOrderedListManager, Syrofen.Support.Support.IListManager
    {
        void AddHydrograph(int id);
        void RemoveHydrograph(int id);
        string SeriesLabel(int index);
    }
}
