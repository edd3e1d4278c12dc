/*
 * Declares a connection with begin, commit and rollback transaction calls.
 */
namespace Syrofen.Domain
{
    public interface ITransactionalConnection
    {
        void BeginTransaction();
        void CommitTransaction();
        void RollbackTransaction();
    }
}
