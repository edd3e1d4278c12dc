/*
 * States of a file transfer in the UI; None is 0 and therefore the default value.
 */
namespace Bentley.Collaboration.UI.EventModels
{
    public enum FileUITransferStatus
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
