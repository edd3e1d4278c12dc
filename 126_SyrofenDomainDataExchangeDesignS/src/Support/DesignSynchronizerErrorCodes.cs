/*
 * Status codes the synchronizer process returns as one four-byte integer: 0 and 1 mean success or
 * cancellation, values from 1000 mean errors.
 */
namespace Syrofen.Domain.DataExchange.DesignSync.Support
{
    internal enum DesignSynchronizerErrorCodes
    {
        SUCCESS_DONE = 0,
        SUCCESS_CANCELLED = 1,
        ERROR_COULD_NOT_OPEN_APPLICATION_REPOSITORY = 1000,
        ERROR_CONSENSUS_REPOSITORY_DOES_NOT_EXIST = 1001,
        ERROR_COULD_NOT_OPEN_CONSENSUS_REPOSITORY = 1002,
        ERROR_COULD_NOT_GET_DGN_REPOSITORY_CONNECTION = 1003,
        ERROR_CONSENSUS_REPOSITORY_IS_READ_ONLY = 1004,
        ERROR_APPLICATION_REPOSITORY_HAS_NO_INSTANCES = 1005
    }
}
