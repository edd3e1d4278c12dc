/*
 * Enter and Exit calls bracket a bulk operation of a given type, which CurrentBulkOperationState
 * reads.
 */
namespace Syrofen.Domain
{
    public interface IDomainDataSetBulkOperations
    {
        BulkOperationType CurrentBulkOperationState { get; }

        void EnterBulkOperationState(BulkOperationType type);

        void ExitBulkOperationState();
    }
}
