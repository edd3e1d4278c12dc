
namespace Bentley.Collaboration.RealTime.EventModels
{
    /// <summary>
    /// Enumeration to read and write file transfer events
    /// </summary>
    public enum RtpFileDirection
    {
        /// <summary>
        /// Incoming file transfers
        /// </summary>
        Incoming,
        /// <summary>
        /// Outgoing file transfers
        /// </summary>
        Outgoing
    }

    /// <summary>
    /// Enumeration of the various status changes that happen during a file transfer.
    /// </summary>
    public enum RtpFileTransferStatus
    {
        /// <summary>
        /// State where no file transfer event is triggered or is in progress.
        /// </summary>
        None,
        /// <summary>
        /// State when an outgoing file transfer is pending establisment.
        /// </summary>
        Pending,
        /// <summary>
        /// State when an file transfer is established and being connected. Data transfer has not started yet.
        /// </summary>
        Started,
        /// <summary>
        /// State when an file transfer is started and transfering data.
        /// </summary>
        InProgress,
        /// <summary>
        /// State when the file transfer has ended. Data transfer is complete.
        /// </summary>
        Ended,
        /// <summary>
        /// State when either the client/peer have aborted an ongoing file transfer
        /// </summary>
        Canceled,
        /// <summary>
        /// State when either the client/peer have declined an ongoing file transfer
        /// </summary>
        Declined,
        /// <summary>
        /// State when an error occured during file transfer.
        /// </summary>
        Error
    }
}
