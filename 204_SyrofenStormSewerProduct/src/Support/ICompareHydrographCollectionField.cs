/*
 * A time-series collection field tied to one hydrograph id that can update a DataColumn.
 */
namespace Syrofen.StormSewerProduct.Support
{
    public interface ICompareHydrographCollectionField : ITimeSeriesCollectionField
    {
        int HydrographID
        {
            get;
        }

        void UpdateDataColumn(System.Data.DataColumn column);
    }
}
