/*
 * Contract for bulk adds, where each BatchAddNew call receives one new item's values as an object
 * array.
 */
using Syrofen.Support.Support;


namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    public interface IBatchEdit
    {
        void BeginBatchEdit();
        void EndBatchEdit();
        void BatchAddNew(object [] aitemArray);
    }
}
