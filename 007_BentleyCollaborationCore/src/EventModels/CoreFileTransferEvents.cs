/*
 * Direction and lifecycle status of a file transfer; an unset status holds None, value 0.
 */
namespace Bentley.Collaboration.Core.EventModels
{
    public enum CoreFileDirection
    {
        Incoming,
        Outgoing
    }

    public enum FileTransferStatus
    {
        None,
        Pending,
        Started,
        InProgress,
        Ended,
        Canceled,
        Declined,
        Error
    }
}
