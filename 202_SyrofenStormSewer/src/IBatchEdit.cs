/*
 * Batch editing contract: a begin call, item arrays to add, and an end call.
 */
namespace Syrofen.StormSewer
{
    public interface IBatchEdit
    {
        void BeginBatchEdit();
        void EndBatchEdit();
        void BatchAddNew(object[] aitemArray);
    }
}
